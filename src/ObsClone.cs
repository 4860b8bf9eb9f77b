using UnityEngine;

/// <summary>
/// Marks the empty clone an enemy leaves where it stood when the level starts.
/// </summary>
public class ObsClone : MonoBehaviour
{
}
