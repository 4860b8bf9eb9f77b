/*
 * Unity component that holds an inspector-set float disableAfter and declares Start plus private
 * selfDisable and selfDestroy methods.
 */
using UnityEngine;

public class SelfDisable : MonoBehaviour
{
    // Fields
    [SerializeField]
    private float disableAfter;

    // Methods
    private void Start()
    {
    }

    private void selfDisable()
    {
    }

    private void selfDestroy()
    {
    }
}
