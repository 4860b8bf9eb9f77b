/*
 * Unity component with a public valid flag other scripts can read, plus a private canCheck flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AssistPoint : MonoBehaviour
{
    public bool valid;
    private bool canCheck;

    private void Start()
    {
    }

    private IEnumerator validation()
    {
        yield break;
    }

    private void OnDrawGizmosSelected()
    {
    }
}
