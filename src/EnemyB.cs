/*
 * Drives a self-destructing enemy that faces its pathing direction. Once the Player-tagged object
 * is within range while canExplode is set, it waits half a second and spawns an explosion effect.
 * If the player is still inside blastRadius, it damages and pushes the player, then destroys
 * itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class EnemyB : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private GameObject explosion;
    [SerializeField] private float range;
    [SerializeField] private AIPath aip;
    [Header("Stats")]
    [SerializeField] private float blastRadius;
    [SerializeField] private float damage;
    [SerializeField] private int force;
    public bool canExplode;
    [HideInInspector]public bool aware;
    [HideInInspector]public bool canAssist;
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {   
        rotateTowards(player.transform.position);
        //When close to target -> Explode!
        if(Vector2.Distance(transform.position, player.transform.position) < range && canExplode)
        {
            // Cleared before the coroutine starts so later frames in range don't start a second
            // explosion; nothing here sets it back to true.
            canExplode = false;
            StartCoroutine(explode());
        }
    }

    void rotateTowards(Vector2 target){
        // X velocity between -0.01 and 0.01 leaves the scale unchanged, so a stopped enemy keeps
        // its last facing.
        if(aip.velocity.x >= 0.01f) 
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (aip.velocity.x <= -0.01f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }
    IEnumerator explode()
    {                  
        yield return new WaitForSeconds(0.5f);
        GameObject boom = Instantiate(explosion, gameObject.transform.position, Quaternion.identity);
        Destroy(boom, 1f);
        //Player is attacked by explosion
        if(Vector2.Distance(transform.position, player.transform.position) < blastRadius)
        {
            player.GetComponent<PlayerBase>().takeDamage(damage);
            // The push uses the raw offset, not a normalized direction, so it grows with distance:
            // a player 2 units away with force 10 gets 20.
            player.GetComponent<Rigidbody2D>().AddForce((player.transform.position - gameObject.transform.position) * force);
        }
        Destroy(gameObject);
    }

    //Shows BlastRadius with a Wired-Sphere
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawWireSphere(transform.position, blastRadius);
    }
}
