/*
 * Static extension methods on the Universal Render Pipeline's ShadowCaster2D. SetPath takes a
 * Vector3 array and SetPathHash takes an integer, and both can be called as if they were instance
 * methods.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

public static class ShadowCaster2DExtensions
{
    // Methods
    public static void SetPath(this ShadowCaster2D shadowCaster, Vector3[] path)
    {
    }

    public static void SetPathHash(this ShadowCaster2D shadowCaster, int hash)
    {
    }
}
