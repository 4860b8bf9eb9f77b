/*
 * Handles one enemy's non-movement behaviour: finding a clear point near the player, acting on an
 * ally through assist, being confused, and dying. Start looks up the player, the AIPath, the
 * assist-point container and the AudioManager, then launches obstructionCheck, which fills
 * validPoint for assist. takeDamage, also reached through damage, calls death only once, when
 * health reaches zero. assist writes to another EnemyBase's aip and runs its confuse, so enemies
 * under the same enemyParent change each other's state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Pathfinding;

public class EnemyBase : MonoBehaviour, HealthBarsystem
{
    [Header("Stats")]
    public float health = 50;
    /// <summary>
    /// Only zero lets assist act on an ally; any other value sends it to the helper-spawn branch.
    /// </summary>
    [SerializeField] int assistLevel = 0;
    [SerializeField] int ammoPickupNo = 0;
    [SerializeField] int healthPickupNo = 0;
    [SerializeField] float confusionTime;
    /// <summary>
    /// Wait before confuse hides the first child of child 1; each later child waits 0.2 s longer
    /// than this.
    /// </summary>
    [SerializeField] float confuseDelay = 0.2f;
    [SerializeField] bool randomizeERD;  
    public bool isTrigger = false;

    [Header("References")]
    Animator _animator;
    SpriteRenderer _spriteRenderer;
    [SerializeField] GameObject acid;
    [SerializeField] GameObject assistEnemy;
    [SerializeField] LayerMask obstacleLM;
    [SerializeField] Transform enemyParent;
    [SerializeField] GameObject quesMark;
    [SerializeField] GameObject ammoPickup;
    [SerializeField] GameObject healthPickup;
    [SerializeField] GameObject deathEffect;
    public AudioManager audioManager;

    bool glimpsed;
    public bool aware;
    GameObject player;
    AIPath aip;
    
    public bool canOC = false;
    public bool canSetERD = false;
    public Transform _assistPoints;
    bool canConfuse;
    public bool canClone;
    /// <summary>
    /// Written only by obstructionCheck, which stops after its first successful pass, so it keeps
    /// that point.
    /// </summary>
    Transform validPoint = null;

    bool isDead;    

    void Awake(){
        _animator = GetComponent<Animator>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Start()
    {      
             
        player = FindObjectOfType<PlayerBase>().gameObject;

        aip = GetComponent<AIPath>();

        // Expects child 1 to have a child holding the ray origins; with too few children GetChild
        // throws before the null check is reached.
        _assistPoints = transform.GetChild(1).GetChild(0);
        if(!_assistPoints) Debug.LogError("Missing Assist Points on " + gameObject.name);

        StartCoroutine(obstructionCheck());

        if(canClone){

            GameObject g = new GameObject();
            g.transform.position = transform.position;
            g.transform.rotation = transform.rotation;
            g.transform.localScale = transform.localScale;
            g.transform.parent = enemyParent;
            g.AddComponent<ObsClone>();
        }

        audioManager = FindObjectOfType<AudioManager>();
        if(audioManager == null){
            Debug.LogError("No AudioManager found.");
        }
    }

    void Update()
    {
         
        
    }

    /// <summary>
    /// Every 0.5 s casts a 1-unit ray from each assist point toward the player against obstacleLM;
    /// a point with nothing in the way becomes validPoint. The pass still finishes after a clear
    /// ray, so the last clear point in child order wins, and the loop ends after that pass.
    /// </summary>
    IEnumerator obstructionCheck(){

        int i = 0;

        while(i == 0){

            foreach(Transform child in _assistPoints){

                Vector2 rayDir = new Vector2(player.transform.position.x - child.transform.position.x, player.transform.position.y - child.transform.position.y).normalized;

                RaycastHit2D hit = Physics2D.Raycast(
                                    child.transform.position,
                                    rayDir,
                                    1f,
                                    obstacleLM);

                Debug.DrawRay(child.transform.position, rayDir, Color.red);
                
                if(hit.collider == null){

                    print(gameObject.name + " Raycast is valid.");

                    validPoint = child;

                    i = 1;
                }
            }

            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Acts on the first other object under enemyParent whose type is exactly EnemyBase, skipping
    /// subclasses: a roll of 0.3 or less moves it to this enemy's validPoint, above 0.7 confuses
    /// it, and anything between does nothing. In every case it then hides this enemy's children and
    /// shows deathEffect.
    /// </summary>
    public void assist(){
        
        // canConfuse starts false and only resetCanConfuse sets it true, so after a recovered
        // confuse this enemy takes the spawn branch.
        if(assistLevel == 0 && !canConfuse){

            foreach(EnemyBase eB in enemyParent.GetComponentsInChildren<EnemyBase>()){

                if(eB == this){

                    continue;
                    
                } else if(eB.GetType() == typeof(EnemyBase)){

                    float rand = Random.value;

                    // validPoint stays null until obstructionCheck finds a clear point; until then
                    // the ally stays where it is.
                    if(rand <= 0.3f && validPoint != null){

                        eB.aip.destination = validPoint.position;
                        print(gameObject.name + " Assist Initiated");

                        
                    } else if(rand > 0.7f){

                        StartCoroutine(eB.confuse());

                        print(gameObject.name + " confused nearby Scientist");

                    }

                    break;
                }
            }

        } else if(assistEnemy != null && SortingLayer.IDToName(player.GetComponent<SpriteRenderer>().sortingLayerID) == "Floor"){

            // Needs a helper prefab and the player's sprite on the "Floor" sorting layer; the
            // helper appears one unit right and up and aims at the player.
            GameObject g = Instantiate(assistEnemy, transform.position + new Vector3(1, 1, 0), Quaternion.identity, enemyParent);

            g.GetComponent<EnemyC>().target = player.transform;


        }//ENDOF IF ASSISTLEVEL


        for (int i = 0; i < transform.childCount; i++){        
                Transform child = transform.GetChild(i);

                child.gameObject.SetActive(false);
         }
        
        deathEffect.SetActive(true);
        
    }

    /// <summary>
    /// Acts once, and only with a question mark assigned: shows it for 1 s, sets distanceToWaypoint
    /// to 5 and marks glimpsed, so later calls only wait a frame.
    /// </summary>
    IEnumerator glimpse(){

        if(!glimpsed){
            if(quesMark != null){

                _animator.SetBool("running", true);
                _animator.SetBool("glimpsed", true);

                quesMark.SetActive(true);

                yield return new WaitForSeconds(1);

                quesMark.SetActive(false);
                aip.distanceToWaypoint = 5;
                _animator.SetBool("glimpsed", false);
                glimpsed = true;

                yield return new WaitForSeconds(1);

            }
        }

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Further hits push health below zero; isDead keeps death, its sound and the enemyDead call to
    /// a single run.
    /// </summary>
    public void takeDamage(float _damage, bool playerKill = true){

        health -= _damage;
        
        if(health <= 0){
            if(isDead) return;
            death(playerKill);
            isDead = true;
        }
    }

    public void damage(float _damage){

        takeDamage(_damage);
    }

    /// <summary>
    /// Hides each child of child 1 in turn, for example at 0.2, 0.6 and 1.0 s for confuseDelay 0.2
    /// and three children, then hides child 0 and schedules resetCanConfuse 7 s later.
    /// </summary>
    public IEnumerator confuse(){
        int i = 0;
        foreach(Transform child in transform.GetChild(1)){
            if(i == 0){
                yield return new WaitForSeconds(confuseDelay);
            } else {
                yield return new WaitForSeconds(confuseDelay + 0.2f);
            }
            child.gameObject.SetActive(false);
            i ++;
        }


        _animator.SetBool("confused", true);

        canConfuse = false;
        transform.GetChild(0).gameObject.SetActive(false);

        Invoke("resetCanConfuse", 7);
    }

    void resetCanConfuse(){

        canConfuse = true;
        _animator.SetBool("confused", false);
    }

    /// <summary>
    /// A player kill leaves the object in place with only deathEffect active; otherwise the object
    /// is destroyed, which Unity defers to the end of the frame, so the sound and enemyDead still
    /// run.
    /// </summary>
    void death(bool playerKill = true){ 

        if(playerKill){
            for (int i = 0; i < transform.childCount; i++){        

                if(transform.GetChild(i).gameObject != deathEffect){

                    Transform child = transform.GetChild(i);
                    child.gameObject.SetActive(false);
                } else {
                    Transform child = transform.GetChild(i);

                    child.gameObject.SetActive(true);
                }
                

            }
        } else {
            Destroy(gameObject);
        }

        audioManager._Play("Scientist_Death");
        StateMachine.instance.enemyDead();

        return;
        
    }
}
