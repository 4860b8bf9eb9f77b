/*
 * Unity component holding a Transform, a radius, a Points reference and two layer masks from the
 * Inspector, with public locFound and recheck flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocationValidator : MonoBehaviour
{
    [SerializeField] private Transform location;
    [SerializeField] private float radius;
    public bool locFound;
    public bool recheck;
    
    [SerializeField] private Points _parent;
    [SerializeField] private LayerMask obsLayer;
    [SerializeField] private LayerMask saLayer;

    private void Update()
    {
    }
    

    private void collisionCheck()
    {
    }

    /// <summary>
    /// Public, so other scripts can call it; default(Vector3) is the origin (0, 0, 0).
    /// </summary>
    public Vector3 locate()
    {
        return default(Vector3);
    }

    private IEnumerator relocate()
    {
        yield break;
    }

    private void OnDrawGizmosSelected()
    {
    }
}
