/*
 * Unity component that holds an inspector-set float delay and exposes a public parameterless reset
 * method.
 */
using UnityEngine;

public class ResetDash : MonoBehaviour
{
    // Fields
    [SerializeField]
    private float delay;

    // Methods
    public void reset()
    {
    }
}
