using UnityEngine;

/// <summary>
/// Player robot state that the level reads: whether it is dead and whether robots were switched.
/// </summary>
public class EventHandler : MonoBehaviour
{
    public bool charactersSwitched;

    // Dead while the robot on this object has no health left.
    public PlayerState state
    {
        get { return GetComponent<PlayerBase>().health <= 0 ? PlayerState.Dead : PlayerState.Alive; }
    }
}
