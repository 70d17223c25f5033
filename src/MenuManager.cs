using UnityEngine;

/// <summary>
/// Shows one menu panel at a time: the panel asked for is shown and the one shown before hidden.
/// </summary>
public class MenuManager : MonoBehaviour
{
    Menu currentMenu;

    public void ShowMenu(Menu menu)
    {
        if (currentMenu != null)
        {
            currentMenu.gameObject.SetActive(false);
        }
        currentMenu = menu;
        currentMenu.gameObject.SetActive(true);
    }
}
