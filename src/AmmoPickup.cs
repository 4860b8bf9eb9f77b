/*
 * Unity component that holds an inspector-set integer ammoIncrease and declares a private _destroy
 * method.
 */
using UnityEngine;

public class AmmoPickup : MonoBehaviour
{
    // Fields
    [SerializeField]
    private int ammoIncrease;

    // Methods
    private void _destroy()
    {
    }
}
