/*
 * Unity component that keeps a private player GameObject reference and declares Start and a
 * private setDirection method.
 */
using UnityEngine;

public class FTRPoint : MonoBehaviour
{
    // Fields
    private GameObject player;

    // Methods
    private void Start()
    {
    }

    private void setDirection()
    {
    }
}
