/*
 * Non-MonoBehaviour class with one static method that takes a CompositeCollider2D and a
 * selfShadows flag.
 */
using UnityEngine;

public class ShadowCaster2DGenerator
{
    // Methods
    public static void GenerateTilemapShadowCasters(CompositeCollider2D collider, bool selfShadows)
    {
    }
}
