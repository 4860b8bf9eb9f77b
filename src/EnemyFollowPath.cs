/*
 * Turns an enemy in 2D toward either its current waypoint or a follow-point object, and trigger
 * contacts tagged FTR choose which one. A contact named "FalseFTRPoint" shows a question mark,
 * places a copy of ftrPoint at approxLoc and starts ftrRoutine. That routine waits, waits again
 * until the enemy is within 1 unit of the copy, renames the copy, hides the marker, waits once
 * more and then advances the waypoint index. A contact named "FTRPoint" is ignored while falseFTR
 * is set; otherwise it makes Update face ftrPoint until within 0.5 units and locks waypoint
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyFollowPath : MonoBehaviour
{
    [Header("General")]
    public Transform[] waypoints;

    [SerializeField] private float lookoutDelay;
    [SerializeField] private float ftrDelay;
    [SerializeField] private float ftrRadius;

    [SerializeField] private GameObject ftrPoint;
    [SerializeField] private float ftrRotSpeed;

    [SerializeField] private LayerMask rayMask;

    // General
    private int waypointIndex;

    [SerializeField] private GameObject quesMark;

    private bool canChangePath;
    private bool canCall;

    // Follow The Responder
    private bool canFollowPoint;

    [SerializeField] private float ftrResponseT;
    [SerializeField] private float falseFTRLookoutT;

    private bool falseFTR;

    public GameObject approxLoc;
    /// <summary>
    /// Current follow target: either ftrPoint itself or the copy spawned for a false contact.
    /// </summary>
    private GameObject _ftrPoint;

    private void Start()
    {
        waypointIndex = 0;

        quesMark.SetActive(false);

        canChangePath = true;
        canCall = false;
    }

    private void Update()
    {
        if (canFollowPoint)
        {
            rotateTowards(_ftrPoint.transform.position);

            if (Vector2.Distance(transform.position, _ftrPoint.transform.position) <= 0.5f)
            {
                // canChangePath stays false after arrival, so changeWaypoint no longer advances
                // the index from here on.
                canFollowPoint = false;
            }
        }
        else
        {
            rotateTowards(waypoints[waypointIndex].position);
        }
    }

    private IEnumerator ftrRoutine()
    {
        yield return new WaitForSeconds(ftrResponseT);

        while (Vector2.Distance(_ftrPoint.transform.position, transform.position) >= 1f)
        {
            yield return null;
        }

        falseFTR = false;

        // Instantiate appends "(Clone)" to the copy's name, so this gives it the exact name that
        // the FalseFTRPoint branch of OnTriggerEnter2D compares against.
        _ftrPoint.name = "FalseFTRPoint";

        quesMark.SetActive(false);

        yield return new WaitForSeconds(falseFTRLookoutT);

        changeWaypoint();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "FTR")
        {
            if (other.name == "FalseFTRPoint")
            {
                quesMark.SetActive(true);
                // The coroutine's first step only waits ftrResponseT seconds, so _ftrPoint is
                // assigned below before the coroutine reads it.
                StartCoroutine(ftrRoutine());

                falseFTR = true;

                _ftrPoint = Instantiate(ftrPoint);

                _ftrPoint.transform.position = approxLoc.transform.position;
            }
            else if (other.name == "FTRPoint")
            {
                if (!falseFTR)
                {
                    _ftrPoint = ftrPoint;

                    canChangePath = false;

                    canFollowPoint = true;
                }
            }
        }
    }

    private void resetFalseFTR()
    {
        falseFTR = false;
    }

    private void changeWaypoint()
    {
        if (canChangePath)
        {
            // Wraps to the start: with 3 waypoints, index 2 goes back to 0.
            if (waypointIndex < waypoints.Length - 1)
            {
                waypointIndex++;
            }
            else
            {
                waypointIndex = 0;
            }
        }
    }

    private void rotateTowards(Vector2 target)
    {
        Vector2 direction = target - (Vector2) transform.position;

        // While falseFTR is set, the question mark is recomputed every frame. It is shown only if
        // the first rayMask hit within 100 units toward the target is tagged Player.
        if (falseFTR)
        {
            // Get ray to point.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, 100f, rayMask);

            // Turn on the question mark if it'll look at the player.
            quesMark.SetActive(hit.collider != null && hit.collider.gameObject.tag == "Player" ? true : false);
        }

        // Aim at angle.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        // Rotation
        Quaternion targetRot = Quaternion.AngleAxis(angle - 90, Vector3.forward);

        // Subtracting 90 points the sprite's local up axis at the target; a target straight to the
        // right gives angle 0 and a -90 degree rotation. Each frame the slerp covers
        // Time.deltaTime * ftrRotSpeed of the remaining turn, so the turn rate follows frame time.
        Quaternion slerp = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * ftrRotSpeed);
        transform.rotation = slerp;
    }
}
