using UnityEngine;

// Sits on a menu panel; MenuManager shows and hides the panel's GameObject.
public class Menu : MonoBehaviour
{
}
