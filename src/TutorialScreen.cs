/*
 * Unity component with no fields that declares only the Start and Update lifecycle callbacks.
 */
using UnityEngine;

public class TutorialScreen : MonoBehaviour
{
    // Methods
    private void Start()
    {
    }

    private void Update()
    {
    }
}
