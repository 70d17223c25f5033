// Stand-in for the ConsoliAds ad SDK, which can't be had here and is not rebuilt: it shows no ad.
// ShowInterstitial logs the call and counts it, so the example can tell how many were asked for.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance = new ConsoliAds();
    public int interstitialsAsked;

    public void ShowInterstitial(int sceneIndex)
    {
        interstitialsAsked++;
        Debug.Log("ConsoliAds stand-in: interstitial asked for scene " + sceneIndex);
    }
}
