using UnityEngine;

// The level's logic, held by Destination.
public class LogicController : MonoBehaviour
{
}
