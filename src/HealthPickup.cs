/*
 * Unity component that holds an inspector-set float healthIncrease and declares a private _destroy
 * method.
 */
using UnityEngine;

public class HealthPickup : MonoBehaviour
{
    // Fields
    [SerializeField]
    private float healthIncrease;

    // Methods
    private void _destroy()
    {
    }
}
