/*
 * Runs a 2D boss enemy that faces the player, periodically picks one of its attacks, performs
 * dashes, ray bursts, shots and teleports, and dies when its health runs out. Nothing happens in
 * Update until _setup has set setupDone and aware is true (fightSetup sets aware). After that, a
 * random countdown in timer starts decideAttack, which draws a weighted number and runs one range
 * check; the checks set canAttack and, for the dash, rdAttack. The attack, effect and teleport
 * methods share timer, canAttack, deccelerate and teleporting, and several of them shake the
 * Cinemachine camera through cameraShake. takeDamage lowers health and calls death, which notifies
 * StateMachine and deactivates the boss.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using Cinemachine;
using Random = UnityEngine.Random;

public partial class AlphaBase : MonoBehaviour
{
    [Header("General Stats")]
    [SerializeField] float health , maxHealth, attackDelayMin, attackDelayMax;
    /// <summary>
    /// Read as ascending cumulative thresholds by decideAttack, which uses index 2 as the exclusive
    /// upper bound of its draw, so the array needs at least three entries.
    /// </summary>
    [SerializeField] int[] attacksFrequency;

    public bool aware;

    [Header("References")]
    [SerializeField] Animator _animator;
    [SerializeField] Rigidbody2D _rigidbody;
    [SerializeField] float cameraAmplitude;
    [SerializeField] CinemachineVirtualCamera camera;
    [SerializeField] GameObject acid, deathEffect;
    public GameObject player;
    public AudioManager audioManager;

    [Header("Revolving Objects")]
    [SerializeField] float roSpeed;
    [SerializeField] Transform roTransform;
    float zRot;

    [Header("Rapid Dash")]
    [SerializeField] float rangeMinRD;
    [SerializeField] float rangeMaxRD;
    /// <summary>
    /// While deccelerate is true, FixedUpdate damps velocity every physics step. rapidDash sets it,
    /// and resetRapidDash and wipeout clear it.
    /// </summary>
    bool deccelerate, rdCollided;
    [SerializeField] GameObject rdInitiate;
    [SerializeField] int rdDamage;
    [SerializeField] LayerMask rdLayer, enemyLayer, playerLayer;
    [SerializeField] float rdSpeed;

    [Header("Directional Rays")]
    [SerializeField] int raysNo;
    [SerializeField] GameObject raysObject;
    [SerializeField] Transform launcher;
    [SerializeField] float rangeMinDR;
    [SerializeField] float rangeMaxDR;
    [SerializeField] GameObject drdInitiate;
    [SerializeField] int drDamage;

    [Header("Wipeout")]
    [SerializeField] int ammo;
    [SerializeField] GameObject bullet;
    [SerializeField] Transform firepoint;
    [SerializeField] float wDamage, bulletSpread, bulletForce;
    [SerializeField] float rangeMinW, rangeMaxW;
    [SerializeField] GameObject wInitiate;

    [Header("Teleport")]
    [SerializeField] float rangeMinT;
    [SerializeField] float rangeMaxT;
    [SerializeField] GameObject sprites, tInitiateVFX, tExitVFX;

    [Header("Illusion")]
    [SerializeField] float rangeMinI;
    [SerializeField] float rangeMaxI;
    [SerializeField] int illusionLevel;
    GameObject locValidator;
    [SerializeField] Transform[] pointsParent;
    [SerializeField] GameObject assistEnemy;
    [SerializeField] float delay;
    
    /// <summary>
    /// setupDone is set only by _setup. canAttack is written by the validation methods and by
    /// teleport, and decideAttack waits on it.
    /// </summary>
    bool setupDone, canAttack, canFaceToPlayer;
    public bool rdAttack;
    float timer;
    bool teleporting = false;

    private void Start()
    {
        timer = (Random.Range(attackDelayMin, attackDelayMax));
        rdAttack = false;
        deccelerate = false;
        player = GameObject.FindGameObjectWithTag("Player");
        audioManager = FindObjectOfType<AudioManager>();
    }

    public void _setup() { setupDone = true; }

    private void Update()
    {
        // player must have been found in Start by its "Player" tag before this point is passed.
        if(!setupDone||!aware) return;
        // The sprite is mirrored on X at a fixed magnitude of 3. A player to the left gives scale
        // (3,3,3), and a player to the right or level with the boss gives (-3,3,3).
        if(player.transform.position.x - transform.position.x < 0)
        _animator.transform.localScale = new Vector3(3,3,3);
        else
        _animator.transform.localScale = new Vector3(-3,3,3);

        timer -= Time.deltaTime;

        // decideAttack resets timer before its first yield, and that part runs inside
        // StartCoroutine, so one coroutine starts each time the timer expires rather than one per
        // frame.
        if(timer <= 0) StartCoroutine(decideAttack());
    }

    void FixedUpdate()
    {
        if(canFaceToPlayer)
        rotateTowards(player.transform.position);

        if(deccelerate)
        _rigidbody.velocity = Vector2.Lerp(_rigidbody.velocity, Vector2.zero, 0.999f);
    }

    IEnumerator decideAttack()
    {
        timer = (Random.Range(attackDelayMin, attackDelayMax));
        // The integer Random.Range excludes its maximum. With thresholds {3,6,9}, the draw is 1–8:
        // 1–2 picks the dash, 3–5 the rays and 6–8 wipeout.
        int attackChoice = Random.Range(1, attacksFrequency[2]);

        canAttack = false;
        if(attackChoice < attacksFrequency[0])
        rapidDashValidation();

        else if(attackChoice >= attacksFrequency[0] && attackChoice < attacksFrequency[1])
        directionalRaysValidation();

        else if(attackChoice >= attacksFrequency[1] && attackChoice < attacksFrequency[2])
        wipeoutValidation();

        // If the chosen check leaves canAttack false, this coroutine keeps waiting until some
        // other method sets it true.
        yield return new WaitUntil(() => canAttack);
        yield return null;
    }

    void fightSetup()
    {
        _animator.SetBool("Speed", false);
        // Setting aware here is what lets Update start facing the player and counting down.
        GameObject _acid = Instantiate(acid, transform.position, transform.rotation);
        aware = true;
    }

    void rapidDashValidation()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        float distance = Vector3.Distance(_player.transform.position, transform.position);
        if(distance <= rangeMaxRD)
        {
            canAttack = true;
            rdAttack = true;
        }
        else
            canAttack = false;
    }
    /// <summary>
    /// The player angle is turned back into a unit vector and scaled by rdSpeed and Time.deltaTime.
    /// The impulse therefore depends on the frame time when this method is called.
    /// </summary>
    void rapidDash()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        float playerAngle = Mathf.Atan2(_player.transform.position.y - transform.position.y, _player.transform.position.x - transform.position.x) * Mathf.Rad2Deg;
        // Velocity is cleared first so the dash replaces any current motion instead of adding to
        // it.
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.AddForce( rdSpeed * Time.deltaTime * new Vector2(Mathf.Cos(playerAngle * Mathf.Deg2Rad), Mathf.Sin(playerAngle * Mathf.Deg2Rad)   ), ForceMode2D.Impulse);
        deccelerate = true;
        // After a 0.15 s delay, the shake holds cameraAmplitude for 0.5 s and then settles at 0.5.
        StartCoroutine(cameraShake(camera, cameraAmplitude, 0.5f, 0.5f, 0.15f));
        audioManager._Play("Rapid Dash");
    }

    void resetRapidDash()
    {
        // rdDamage is set to 0 here and this class never sets it back.
        rdDamage = 0;
        rdCollided = false;
        deccelerate = false;
    }

    void RDEVFX()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        Vector2 direction = _player.transform.position - transform.position;
        float disFromPlayer = Vector2.Distance(_player.transform.position, transform.position);

        // The ray reaches only as far as the player and hits only rdLayer. The effect appears at
        // the first hit, and nothing spawns on a miss.
        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, disFromPlayer, rdLayer);
        if (hit.collider != null)
        {
            Debug.DrawLine(transform.position, hit.point, Color.red);
        Instantiate(rdInitiate, hit.point, Quaternion.identity);}

    }

    void directionalRaysValidation()
    {
        // Only distance against rangeMaxDR is checked; rangeMinDR is not used here.
        float distance = Vector3.Distance(player.transform.position, transform.position);
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        if(distance <= rangeMaxDR)
        {
            canAttack = true;
        }
        else
            canAttack = false;
    }
    IEnumerator directionalRays()
    {
        float rayAngle, launcherAngle;
        for(int i = 0;i < raysNo; i++)
        {
            // 360 / raysNo is integer division, and the +1 and +2 are added after the multiply.
            // With raysNo = 8 the step is 45, so ray 2 sits at 91° and the launcher at 92°. With
            // raysNo = 7 the step is 51. If raysNo is 0 the loop never runs.
            rayAngle = ((360 / raysNo) * i + 1);
            launcherAngle = ((360 / raysNo) * i + 2);
            launcher.localRotation = Quaternion.Euler(0f, 0f, launcherAngle);
            GameObject rays = Instantiate(raysObject, transform.position, transform.rotation);
            rays.transform.localRotation = Quaternion.Euler(0f, 0f, rayAngle);
        }
        StartCoroutine(cameraShake(camera, cameraAmplitude, 0.5f, 0.5f, 0.15f));
        yield return new WaitForSeconds(1);
    }

    void DRDIVFX()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        Vector2 direction = _player.transform.position - transform.position;
        float disFromPlayer = Vector2.Distance(_player.transform.position, transform.position);

        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, disFromPlayer, enemyLayer);
        if (hit.collider != null)
        {
            Debug.DrawLine(transform.position, hit.point, Color.red);
        Instantiate(drdInitiate, hit.point, Quaternion.identity);}

    }

    void wipeoutValidation()
    {
        float distance = Vector3.Distance(player.transform.position, transform.position);
        if (distance <=rangeMaxW)
        {
            canAttack = true;
            ammo = 100;
        }
        else
            canAttack = false;
    }
    void wipeout()
    {
        StartCoroutine(wipeoutShoot());
        ammo = 100;
        deccelerate = false;
    }
    IEnumerator wipeoutShoot()
    {
            GameObject _bullet = Instantiate(bullet, transform.position, transform.rotation);
            // StartCoroutine runs this line before wipeout sets ammo to 100, so it uses whatever
            // ammo held before. With ammo = 100, 360 / 100 gives 3 in integer math, and the single
            // bullet is turned 3°.
            _bullet.transform.rotation = Quaternion.Euler(0f, 0f, ((360 / ammo) * 1));
        StartCoroutine(cameraShake(camera, cameraAmplitude, 0.5f, 0.5f, 0.15f));
        yield return new WaitForSeconds(1);
    }

    void WIVFX()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        Vector2 direction = _player.transform.position - transform.position;
        float disFromPlayer = Vector2.Distance(_player.transform.position, transform.position);

        RaycastHit2D hit = Physics2D.Raycast(transform.position, direction, disFromPlayer, enemyLayer);
        // The full line to the player is drawn even when the raycast hits nothing.
        Debug.DrawLine(transform.position, _player.transform.position, Color.red);
        if (hit.collider != null)
        {
            Debug.DrawLine(transform.position, hit.point, Color.red);
        Instantiate(wInitiate, hit.point, Quaternion.identity);}

    }

    void teleportValidation()
    {
        // Float Random.Range returns a value between rangeMinT and rangeMaxT inclusive, so
        // whenever rangeMinT ≤ rangeMaxT this check passes and hide runs.
        float distance = Random.Range(rangeMinT, rangeMaxT);
        if(distance <= rangeMaxT)
        {
            canAttack = true;
            hide();
        }
        else
            canAttack = false;

        
    }
    void hide()
    {
        // The timer is pushed to 3 s, and teleporting is set so that teleport() moves the boss
        // instead of only resetting the timer.
        timer = 3;
        tIVFX();
        _animator.SetTrigger("Teleport");
        teleporting = true;
    }
    void tIVFX()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
        // The exit effect spawns at the location that FindClosestLocation returns for the player,
        // while the entry effect spawns at the boss's current spot.
        Transform loc = FindClosestLocation(_player);
        Instantiate(tInitiateVFX, transform.position, Quaternion.identity);
        Instantiate(tExitVFX, loc.transform.position,  Quaternion.identity); 
    }

    void teleport()
    {
        if(!teleporting) timer = 3;
        else
        {
            sprites.SetActive(false);
            GameObject _player = GameObject.FindGameObjectWithTag("Player");
            GameObject[] locations = GameObject.FindGameObjectsWithTag("tLocation");
            // The first location in the returned array that lies within rangeMinT of the player is
            // used, and the method returns there.
            foreach (GameObject loc in locations)
            	{
		            float distance = Vector2.Distance(loc.transform.position, _player.transform.position);
                    float dis;
                    dis = distance;
	            if (dis <= rangeMinT)
	            	{
		                transform.position = loc.transform.position;
                        timer = 3;
                        _animator.SetTrigger("Show");
                        audioManager._Play("Teleport");
                        sprites.SetActive(true);
                        // A location near the player stands; the random pick below is only for
                        // when none is near.
                        canAttack = false;
                        teleporting = false;
                        return;
	            	}
            	}

            	// If no location is near and canAttack is still true, the method returns with the
            	// sprites hidden and teleporting still set. Otherwise the boss moves to a random
            	// tagged location.
            	if (canAttack)
	            {
		            return;
	            }
	            else
	            {
		            GameObject loc1 = locations[Random.Range(0, locations.Length)];
		                transform.position = loc1.transform.position;
                        timer = 3;
                        _animator.SetTrigger("Show");
                        audioManager._Play("Teleport");
                        sprites.SetActive(true);
                        canAttack = false;
                        teleporting = false;
                        return;
	            }
        }
    }

    void tEVFX()
    {
        GameObject _player = GameObject.FindGameObjectWithTag("Player");
    }

    // FORCES

    void illusionValidation()
    {
        // stopValidation is called only when illusionLevel is positive. Otherwise canAttack is
        // left unchanged.
        if(illusionLevel > 0) {canAttack = true; 
        stopValidation(); }
    }
    IEnumerator illusion()
    {
        canAttack=false;
        // "spark" repeats every 1.5 s after a 0.5 s start. After 10 s, CancelInvoke stops every
        // Invoke on this behaviour, but only if illusionLevel is 0 or less.
        InvokeRepeating("spark", 0.5f, 1.5f);

        yield return new WaitForSeconds(10);
        if(illusionLevel <= 0)
        CancelInvoke();
    }

    //UTILITY FUNCTION
    
    void rotateTowards(Vector2 target)
    {
        // The transform's up axis is turned toward target, closing 15% of the remaining angle per
        // call. Because FixedUpdate calls it every step, the turn slows as it nears the target.
        // _rotateTowards does the same on any transform with 25%.
        transform.rotation = Quaternion.Lerp(transform.rotation,Quaternion.FromToRotation(Vector3.up, target - new Vector2(transform.position.x, transform.position.y)), 0.15f);
    }

    void _rotateTowards(Transform obj, Vector2 target)
    {
        obj.rotation = Quaternion.Lerp(obj.rotation,Quaternion.FromToRotation(Vector3.up, target - new Vector2(obj.position.x, obj.position.y)), 0.25f);
    }

    IEnumerator cameraShake(CinemachineVirtualCamera virtualCamera, float maximum, float minimum, float timer, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The noise component is looked up in the virtual camera's children. Its gain is set to
        // maximum and then to minimum, not back to its earlier value, so when shakes overlap, the
        // last one to finish decides the final gain.
        CinemachineBasicMultiChannelPerlin ts = virtualCamera.GetComponentInChildren<CinemachineBasicMultiChannelPerlin>();
        ts.m_AmplitudeGain = maximum;
        yield return new WaitForSeconds(timer);
        ts.m_AmplitudeGain = minimum;
    }

    public void takeDamage(float _damage)
    {
        Debug.Log("Damage Received (" + _damage + ")");
        // health is not clamped. Every call that leaves it at or below zero runs death.
        health -= _damage;

        if(health <= 0)
        { death(); }
    }

    void death()
    {
        // The death effect is activated only after the boss object is deactivated. Physics
        // simulation is switched off before that, and StateMachine.instance is notified between
        // the two steps.
        _animator.SetTrigger("REST");
        GameObject _deathEffect = Instantiate(deathEffect, transform.position, transform.rotation);
        StateMachine.instance.alphaDeath();
        _rigidbody.simulated = false;
        gameObject.SetActive(false);
        _deathEffect.SetActive(true);
    }

    private void OnDrawGizmosSelected()
    {
        // These spheres show the teleport radii rangeMinT and rangeMaxT in the editor when the
        // object is selected.
        Gizmos.color = Color.black;
        Gizmos.DrawWireSphere(transform.position, rangeMinT);
        Gizmos.color = Color.grey;
        Gizmos.DrawWireSphere(transform.position, rangeMaxT);
    }
}
