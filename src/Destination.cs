/*
 * Runs a stop-and-drop-off sequence for the object carrying this trigger. Entering a collider
 * named "Point" or "Point2" turns it green, then either clears the level (if tagged "destination")
 * or starts filling the stop gauge while the object stays inside. Update fills the gauge and, once
 * full, calls _wait, which hides the UI after delays and sets the character walking toward
 * Chartarget.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class Destination : MonoBehaviour
{
    public MenuManager manager;
    public Menu show_level;
    public MenuCamControl camCon;
    public Animator characterAnim;
    public Transform Chartarget;
    public Image stop;
    public GameObject mainCanvas;
    public GameObject point;
    public LogicController logicControl;
    /// <summary>
    /// Set once the passenger is let off; from then on Update moves the character every frame.
    /// </summary>
    bool isWalk;
    bool stay;
    void Awake()
    {
       
    }
    void Update()
    {
        if (isWalk == true)
        {
            // Moves at most 0.1 units per frame and stops exactly on the target once reached.
            characterAnim.transform.position = Vector3.MoveTowards(characterAnim.transform.position, Chartarget.position, 0.1f);
        }

        if (stay == true)
        {
            // At 0.12 per second the gauge fills from 0 in about 8.3 seconds; Image clamps
            // fillAmount at 1, so the equality check is reached.
            stop.fillAmount += 0.12f * Time.deltaTime;
            if (stop.fillAmount == 1)
            {
                stay = false;
                _wait();

            }

        }


    }
    void OnTriggerEnter(Collider other)
    {
        if (other.name.Equals("Point") || other.name.Equals("Point2"))
        {
            other.GetComponent<Renderer>().material.color = Color.green;
            if (other.GetComponent<Renderer>().material.color == Color.green)
            {
                if (other.tag.Equals("destination"))
                {
                    StartCoroutine(levelCleared());

                }
                else
                {
                    stay = true;
                }
            }

        }

    }
    void OnTriggerExit(Collider other)
    {

        if (other.GetComponent<Renderer>().material.color == Color.green)
        {

            // Leaving early pauses filling but keeps the partial amount.
            stay = false;

        }

    }
    public void _wait()
    {
        StartCoroutine(LetPassengerOff());


    }
    IEnumerator LetPassengerOff()
    {
        yield return new WaitForSeconds(2);
        mainCanvas.SetActive(false);
        stop.gameObject.SetActive(false);
        point.SetActive(false);
        camCon.GetComponent<MenuCamControl>().enabled = true;

        yield return new WaitForSeconds(2);
        characterAnim.SetBool("walk", true);
        isWalk = true;
        // Resets the gauge for the next stop.
        stop.fillAmount = 0;
        stay = false;
    }

    IEnumerator levelCleared()
    {
        yield return new WaitForSeconds(2);
        camCon.GetComponent<AudioListener>().enabled = false;
        manager.ShowMenu(show_level);

        yield return new WaitForSeconds(1);
        ShowInterstitialAd();

       


        // Freezes scaled time, so any WaitForSeconds coroutine stops advancing.
        Time.timeScale = 0;

    }
    private void ShowInterstitialAd()
    {

        ConsoliAds.Instance.ShowInterstitial(4);
    }
}
