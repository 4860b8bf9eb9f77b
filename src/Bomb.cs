/*
 * Unity 2D component with an inspector-set explosion radius explosionR and force, and a private
 * canExplode flag. It declares a 2D trigger-entry callback, a private explode method and a gizmo
 * hook that runs when the object is selected.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    // Fields
    [Header("Stats")]
    [SerializeField]
    private float explosionR;

    [SerializeField]
    private float force;

    private bool canExplode;

    // Methods
    private void OnTriggerEnter2D(Collider2D other)
    {
    }

    private void explode()
    {
    }

    private void OnDrawGizmosSelected()
    {
    }
}
