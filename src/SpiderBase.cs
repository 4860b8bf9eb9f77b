/*
 * Runs an enemy with health that hurts the player through proximity and dies when its health runs
 * out. Each frame it looks for Player-layer and Obstacles-layer colliders within 0.75 units.
 * Player proximity starts a one-second check that deals 15 damage and drops acid at the player if
 * the player is still in range. It also dims the sprites to 0.6 alpha when an obstacle is near at
 * the same time. takeDamage, also reached through damage, lowers health and either plays "Hurt" or
 * runs death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpiderBase : MonoBehaviour, HealthBarsystem
{
    [Header("Stats")]
    [SerializeField]
    public float health;

    [Header("References")]
    [SerializeField] private Animator _spiderAnimator;
    [SerializeField] private SpriteRenderer[] _spriteRenderers;
    [SerializeField] private GameObject acid;
    [SerializeField] private LayerMask obstacleLM;
    [SerializeField] private GameObject deathEffect;
    public AudioManager audioManager;

    // General Info
    private bool glimpsed;

    [HideInInspector] public bool aware;

    public bool isTrigger;

    private bool canConfuse;

    // AI Pathfinding Info
    private Pathfinding.AIPath aip;

    // Obstructions
    private bool canOC;
    private bool checkingOC;

    public bool canSetERD;

    private GameObject player;

    private bool isDead;

    private void Awake()
    {
        _spiderAnimator = GetComponent<Animator>();

        // Every instance starts at 100, overriding any inspector value.
        health = 100;

        audioManager = GetComponent<AudioManager>();
    }

    private void Start()
    {
        player = GameObject.Find("Player");

        aip = GetComponent<Pathfinding.AIPath>();
    }

    private void Update()
    {
        ////
        // Obstruction
        ////

        Collider2D playerOC = Physics2D.OverlapCircle(transform.position, 0.75f, LayerMask.GetMask("Player"));
        Collider2D obstacleOC = Physics2D.OverlapCircle(transform.position, 0.75f, LayerMask.GetMask("Obstacles"));

        if (playerOC != null)
        {
            canOC = true;

            // Starts a one-second check while none is running, so a player who stays within 0.75
            // units is damaged once a second, and only if still within range when it ends.
            if (!checkingOC) StartCoroutine(obstructionCheck());

            if (obstacleOC != null)
            {
                foreach (SpriteRenderer renderer in _spriteRenderers)
                {
                    renderer.color = new Color(1f, 1f, 1f, 0.6f);
                }
            }
            else
            {
                foreach (SpriteRenderer renderer in _spriteRenderers)
                {
                    renderer.color = new Color(1f, 1f, 1f, 1f);
                }
            }
        }
        else
        {
            canOC = false;

            foreach (SpriteRenderer renderer in _spriteRenderers)
            {
                renderer.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        if (canConfuse && !isDead)
        {
            // Negating reflects the player's position through the world origin, so a player at (3,
            // 2) gives the destination (-3, -2); the spider also turns toward that same point.
            aip.destination = -player.transform.position;

            // Get rot.
            Vector2 difference = -(Vector2)player.transform.position - (Vector2)transform.position;

            float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;

            // Rot.
            Quaternion targetRot = Quaternion.AngleAxis(rotZ - 90, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRot, Time.deltaTime * 20f);
        }
    }

    private IEnumerator obstructionCheck()
    {
        checkingOC = true;
        yield return new WaitForSeconds(1f);
        // Cleared before canOC is tested so that Update can start the next check; canOC holds the
        // result from the most recent frame.
        checkingOC = false;

        if (canOC)
        {
            player.GetComponent<PlayerBase>().takeDamage(15);

            GameObject newAcid = Instantiate(acid);

            newAcid.transform.position = player.transform.position;
        }
    }

    private IEnumerator glimpse()
    {
        aware = true;

        yield return new WaitForSeconds(1f);

        aware = false;
    }

    public void takeDamage(float _damage)
    {
        health -= _damage;

        // The isDead guard keeps death from running a second time.
        if (health <= 0 && !isDead)
        {
            death();
        }
        else
        {
            audioManager._Play("Hurt");
        }
    }

    public void damage(float _damage)
    {
        takeDamage(_damage);
    }

    private void death()
    {
        isDead = true;

        // Stops a pending obstructionCheck so that a dying spider cannot still damage the player.
        StopAllCoroutines();

        audioManager._Stop("Patrol");
        audioManager._Play("Die");

        // The effect is spawned as a separate object, so it remains after this spider is
        // destroyed.
        GameObject _deathEffect = Instantiate(deathEffect);
        _deathEffect.transform.position = transform.position;

        Destroy(gameObject);
    }
}
