using UnityEngine;

// The camera's menu view, switched on by Destination once the passenger is dropped off.
public class MenuCamControl : MonoBehaviour
{
}
