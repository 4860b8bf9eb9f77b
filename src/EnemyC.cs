/*
 * Makes a ranged enemy turn toward its target and fire bullets in a repeating cycle while aware or
 * canAssist is set. Start picks the target: the transform given by an EnemyBase spawn, or else the
 * object tagged Player. Update starts attack, which waits for the wind-up, calls shoot, and
 * schedules enableAttack to allow the next shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Pathfinding;

public class EnemyC : MonoBehaviour
{
    [Header("Stats")]
    [SerializeField] [Tooltip("How much damage does this enemy's attack inflict?")] float damage;
    [SerializeField] [Tooltip("How long does this enemy take to attack again?")] float attackDelay;
    [SerializeField] [Tooltip("How much force does each bullet shot have?")] float bulletForce;

    [Header("References")]
    [SerializeField] GameObject bullet;
    [SerializeField] GameObject firepoint;
    GameObject player;
    Animator _animator;
    [SerializeField] AIPath aIPath;
    bool canAttack = true;
    [HideInInspector] public bool canAssist;
    [HideInInspector] public bool aware;
    [HideInInspector] public Transform target;
        
    public float _endReachedDistance;
    void Start()
    {
        _endReachedDistance = aIPath.endReachedDistance;
        // A helper spawned by an ally aims at the target it was given.
        if(target){
            player = target.gameObject;
        } else if(GameObject.FindWithTag("Player")){
            player = GameObject.FindWithTag("Player");
        } else {
            Debug.LogError("No gameObject with tag:\"Player\" in scene.");
        }

        if(GetComponent<Animator>()){        
            _animator = GetComponent<Animator>();
        } else {
            Debug.LogError(gameObject.name + " is missing an animator!");
        }

    }

    void enableAttack(){

        canAttack = true;
    }

    /// <summary>
    /// canAttack starts true, so the first shot comes as soon as the enemy is aware.
    /// </summary>
    void Update()
    {
        if(aware || canAssist){
            rotateTowards(player.transform.position);
            if(canAttack){

                StartCoroutine(attack());      
                // Cleared at once so later frames don't start a second attack; shots come about
                // attackDelay plus the 0.21 s wind-up apart, e.g. 1.21 s for a delay of 1.
                canAttack = false;
            }
        }
    }

    /// <summary>
    /// Atan2 gives the world angle to the target, so the object's local x axis points at it; a
    /// target straight above gives 90 degrees.
    /// </summary>
    void rotateTowards(Vector2 target){

        Vector2 rotateTarget = target - (Vector2)transform.position;

        float angle = Mathf.Atan2(rotateTarget.y, rotateTarget.x) * Mathf.Rad2Deg;

        transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

    }

    IEnumerator attack(){

        _animator.SetBool("attacking", true);

        yield return new WaitForSeconds(0.21f);

        shoot();

        Invoke("enableAttack", attackDelay);

        _animator.SetBool("attacking", false);

        yield break;
    }

    void shoot(){

        Vector2 bulletDestination = player.transform.position;

        GameObject spawnedBullet = Instantiate(bullet , firepoint.transform.position, transform.rotation);


        Rigidbody2D rb = spawnedBullet.GetComponent<Rigidbody2D>();

        // The impulse points from the bullet's spawn point toward where the player was when shoot
        // ran, with size bulletForce at any distance.
        rb.AddForce(bulletForce*(bulletDestination - rb.position).normalized , ForceMode2D.Impulse);
        
    }
}
