using UnityEngine;

/// <summary>
/// Sits on the joystick's switch control; switching robots clears isActive.
/// </summary>
public class EventController : MonoBehaviour
{
    public bool isActive;
}
