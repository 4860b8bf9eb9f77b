/*
 * Hides a trap that explodes on a player who stays inside its trigger, and briefly reveals itself
 * when the player comes close. Entering the trigger starts explode, which sets the animator flag
 * and waits 0.25 s. If the player has not left by then, it pushes every collider named
 * "PlayerPinpoint" within blastRadius away through that collider's root Rigidbody2D, enables the
 * explosion object and destroys itself 0.075 s later. Separately, while a Player-layer collider is
 * within 1 unit, Update shows the sprite at 0.2 alpha for a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IllusionBase : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField] private float blastRadius;
    [SerializeField] private int force;

    [Header("References")]
    private Animator _animator;
    private SpriteRenderer _spriteRenderer;
    [SerializeField] private GameObject explosion;

    // General Info
    private bool canExplode;
    private bool glimpsed;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canExplode = true;

            StartCoroutine(explode());
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canExplode = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            canExplode = false;

            // Leaving cancels a pending explode during its 0.25 s wait, so the blast happens only
            // if the player stays inside; this also stops any running glimpse coroutines.
            StopAllCoroutines();
        }
    }

    private void Update()
    {
        Collider2D player = Physics2D.OverlapCircle(transform.position, 1f, LayerMask.GetMask("Player"));

        if (player != null)
        {
            glimpsed = true;

            StartCoroutine(glimpse());
        }
    }

    private IEnumerator explode()
    {
        _animator.SetBool("canExplode", canExplode);

        yield return new WaitForSeconds(0.25f);

        // The body ends in yield break, so this acts as a single check, after the delay, that the
        // player is still inside.
        while (canExplode)
        {
            foreach (Collider2D collision in Physics2D.OverlapCircleAll(transform.position, blastRadius))
            {
                if (collision != null && collision.name == "PlayerPinpoint")
                {
                    // Points from the collider toward the illusion; negated below, it pushes the
                    // collider away. For example, with the illusion at (0, 0) and the pinpoint at
                    // (2, 0), this is (-1, 0) and the impulse is (force, 0).
                    Vector2 awayFromPlayer = 
                        ((Vector2)transform.position - (Vector2)collision.gameObject.transform.position).normalized;

                    collision.transform.root.GetComponent<Rigidbody2D>().AddForce(-awayFromPlayer * force,
                        ForceMode2D.Impulse);
                }
            }

            explosion.SetActive(true);

            Destroy(gameObject, 0.075f);

            yield break;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(transform.position, blastRadius);
    }

    private IEnumerator glimpse()
    {
        _spriteRenderer.color = new Color(1f, 1f, 1f, 0.2f);

        yield return new WaitForSeconds(1f);

        _spriteRenderer.color = new Color(1f, 1f, 1f, 0f);

        glimpsed = false;
    }
}
