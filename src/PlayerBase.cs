/*
 * Drives the player robot: reads joystick and keyboard input, moves the Rigidbody2D, runs dashes
 * and a slowing web effect, tracks health and disables the object on death, and shakes the camera.
 * Awake registers the object with handlePlayer, Start freezes movement and records max health,
 * Update handles input, controls visibility and death, and FixedUpdate moves the body from the
 * latest `movement` vector. The booleans `dashing`, `webbedMode` and `canMove` are shared between
 * Update, FixedUpdate and the coroutines, and decide which movement speed applies. Health changes
 * are reported to StateMachine, which also receives death, pause and resume.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PlayerBase : MonoBehaviour, HealthBarsystem
{
    [Header("Stats")]
    public float health;
    [HideInInspector]
    public float maxhealth;
    [SerializeField] private float speed;
    [SerializeField] private float cameraAmplitude;
    [SerializeField] private float dashSpeed;

    [Header("Demo")]
    [SerializeField] private bool firstRobot;
    [SerializeField] private GameObject secondRobot;

    [Header("References")]
    [SerializeField] private Joystick _joystick;
    [SerializeField] private ResetDash _resetDash;
    [SerializeField] private GameObject web;
    [SerializeField] private GameObject webEffect;
    public CinemachineVirtualCamera camera;
    [SerializeField] private GameObject dashEffect;
    [SerializeField] private GameObject _assistPoints;
    [SerializeField] private Transform[] teleportPoints;
    private Rigidbody2D _rigidbody;
    private Animator _animator;
    public AudioManager audioManager;
    [SerializeField] private Text healthText;
    [SerializeField] private GameObject controls;

    //Private fields
    private float horizontalMovement;
    private float verticalMovement;
    private bool dashing;
    private Vector3 movement;
    public float timer;
    private bool controlVis;
    private bool canMove;
    private GameObject _web;
    private GameObject _webEffect;
    private bool webbedMode;
    private float halfSpeed;
    private bool footstepSFX;
    private float counter;
    private bool clicked;

    //Initiate necessary components
    private void Awake()
    {
        handlePlayer.instance.assignPlayerInfo(gameObject);
        audioManager = gameObject.GetComponent<AudioManager>();
        _animator = GetComponent<Animator>();
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Movement starts locked with a zero vector, so the robot stays put until something calls
        // stopMovement(true) or allowMovement.
        stopMovement(false);
        // Max health is taken from the health value set in the inspector, so revive restores that
        // starting amount.
        maxhealth = health;
        healthText.text = "Health: " + health + "/" + maxhealth;
        // Arguments map to maximum offset, the unused minimum, 0.5 s per move, and a 0.01 s pause
        // between moves; the coroutine never ends.
        StartCoroutine(cameraShake(camera, cameraAmplitude, 0.1f, 0.5f, 0.01f));
    }

    // Update is called once per frame
    private void Update()
    {
        // controlVis still holds last frame's state here, because it is refreshed from
        // controls.activeSelf further down.
        if (Input.GetKeyDown(KeyCode.Alpha0) && controlVis)
        {
            hideControls();
        }
        else if (Input.GetKeyDown(KeyCode.Alpha0) && controlVis == false && GameObject.Find("boss_head") == null)
        {
            showControls();
        }

        if (Input.GetKeyDown(KeyCode.Q))
        {
            _resetDash.reset();
            _dash();
            // Cancelling first means each new dash restarts the 2 second countdown instead of
            // stacking several hide calls.
            CancelInvoke("hideControls");
            Invoke("hideControls", 2);
        }

        if (Input.GetKey(KeyCode.Z) && webbedMode == false)
        {
            // Adds one point per frame while Z is held, so the gain depends on frame rate.
            health++;
        }

        if (Input.GetKeyDown(KeyCode.LeftShift) && webbedMode == false)
        {
            _resetDash.reset();
            _dash();
            CancelInvoke("hideControls");
            Invoke("hideControls", 2);
        }

        if (health <= 0)
        //Player isn't dead, it is just disabled, respawn is handled by GameManager scripts
        {
            // Deactivating the object stops Update, so this branch runs once until revive
            // reactivates it.
            death();

            health = 0;
        }

        if (_joystick.Hittable())
        {
            if (controlVis)
            {
                hideControls();
            }

            _resetDash.reset();
            _dash();
            CancelInvoke("hideControls");
            Invoke("hideControls", 2);
        }

        // The block fires once the timer reaches 1 s without a joystick hit, or while clicked is
        // still set, as long as the timer is at most 2 s. Resetting the timer to 0 with clicked
        // set lets it fire again on the following frames.
        if (((timer>= 1 || clicked ) && timer <= 2) && _joystick.Hittable() == false)
        {
            _joystick.clicked();
            clicked = true;
            timer = 0;
        }

        controlVis = controls.activeSelf;
        timer += Time.deltaTime;

        // clicked clears only after 0.2 s have passed since the last reset with no joystick hit.
        if (_joystick.Hittable() == false && timer > 0.2f)
        {
            clicked = false;
        }

        _animator.SetFloat("XDIR", movement.x);
        _animator.SetFloat("YDIR", movement.y);
    }

    public void hideControls()
    {
        controls.SetActive(false);
    }

    public void showControls()
    {
        controls.SetActive(true);
    }

    /// <summary>
    /// Passing false zeroes the movement vector as well, so FixedUpdate stops moving the body even
    /// while a dash speed would apply.
    /// </summary>
    public void stopMovement(bool _allow = true)
    {
        if (_allow)
        {
            canMove = true;
            _joystick.allowTouch();
        }
        else
        {
            canMove = false;
            movement = new Vector3(0, 0, 0);
            _joystick.stopTouch();
        }
    }
    
    /// <summary>
    /// Parameterless wrapper so the string-based Invoke can re-enable movement.
    /// </summary>
    private void allowMovement()
    {
        stopMovement(true);
    }

    private void FixedUpdate()
    {
        if (canMove)
        {
            horizontalMovement = _joystick.Horizontal;
            verticalMovement = _joystick.Vertical;

            // Normalizing keeps speed the same in every direction, e.g. input (1, 1) becomes about
            // (0.71, 0.71).
            movement = new Vector3(horizontalMovement, verticalMovement, 0).normalized;
        }
        
        //Movement
        if (Input.GetKey(KeyCode.LeftShift) && webbedMode == false || dashing == true)
        {
            // Because && binds before ||, dash speed applies while LeftShift is held outside web
            // mode, or during any active dash.
            _rigidbody.MovePosition(_rigidbody.position + (Vector2)(movement * (speed + dashSpeed) * Time.fixedDeltaTime));
        }
        else if (webbedMode == false)
        {
            _rigidbody.MovePosition(_rigidbody.position + (Vector2)(movement * speed * Time.fixedDeltaTime));
        }
        else if (webbedMode && movement.magnitude != 0)
        {
            // In web mode each input gives a single half-speed step, then movement locks for one
            // second, which zeroes the vector so this branch waits until allowMovement runs.
            _rigidbody.MovePosition(_rigidbody.position + (Vector2)(movement * halfSpeed * Time.fixedDeltaTime));
            stopMovement(false);
            Invoke("allowMovement", 1);

        }
    }

    public void enterWebbedMode(float _duration)
    {
        stopMovement();
        StartCoroutine(webbed(_duration));
    }

    //Apply webbed mode
    IEnumerator webbed(float _duration)
    {
        // The dash still runs here because webbedMode only turns on after the one second wait
        // below.
        _dash();
        _web = Instantiate(web, transform.position, Quaternion.identity, transform);
        _webEffect = Instantiate(webEffect, transform.position, Quaternion.identity, transform);
        yield return new WaitForSeconds(1);
        webbedMode = true;
        // E.g. speed 4 gives 2; this also undoes any earlier halving done by teleport.
        halfSpeed = speed / 2;
        // The web holds for the duration it was given.
        yield return new WaitForSeconds(_duration);
        webbedMode = false;
        // The web objects are deactivated, not destroyed, and each call to webbed instantiates a
        // fresh pair.
        _web.SetActive(false);
        _webEffect.SetActive(false);
        Invoke("allowMovement", .25f);
    }

    //Skip the serial method cause you cant invoke that
    public void dashCall()
    {
        StartCoroutine(dash());
    }

    IEnumerator dash()
    {
        // Repeated calls during the 0.25 s window do nothing, and no dash starts while webbed.
        if (dashing == false && webbedMode == false)
        {
            dashing = true;

            DVFX();
            yield return new WaitForSeconds(.25f);
            dashing = false;
        }
    }

    public void _dash()
    {
        StartCoroutine(dash());
    }

    //Damaging enemy near player
    private void DVFX()
    {
        GameObject _FX;
        // The effect object removes itself after one second.
        _FX = Instantiate(dashEffect, transform.position, Quaternion.identity);
        Destroy(_FX, 1);

        //Damaging Enemy nearby player if they are touching the radius from player.
        Collider2D[] enemy = Physics2D.OverlapCircleAll(transform.position, 1.5f);
        if (enemy != null)
        {
            foreach (Collider2D _enemy in enemy)
            {
                if (_enemy.gameObject.tag == "Enemy")
                {

                    // Each Enemy-tagged collider must also carry EnemyBase, or this call fails.
                    _enemy.GetComponent<EnemyBase>().takeDamage(5);
                }
            }
        }
    }

    private void confuseEnemies()
    {
    }

    public void takeDamage(float _damage)
    {
        health -= _damage;
        // Passes health before and after the hit, e.g. 20 health and 5 damage gives checkHP(20,
        // 15, maxhealth). The health text is not updated here.
        StateMachine.instance.checkHP(health + _damage, health, maxhealth);
    }

    public void damage(float _damage)
    {
        takeDamage(_damage);
    }

    public void swtichHealthCheck()
    {

    }

    //Handling player death, but not deleting the instance as to not break main playfield scripts. Lose conditions are handled by wave manager.
    private void death()
    {

        _joystick.loseTouch();
        // Re-centres the joystick handle so it is not left deflected when the player returns.
        _joystick.joystickHandle.anchoredPosition = Vector2.zero;
        Invoke("deathSFX", 2f);
        gameObject.SetActive(false);
        StateMachine.instance.robotDied();
    }

    public void deathSFX()
    {
        audioManager._Play("Hurt1");
        audioManager._Play("RobotDie");
    }

    //Reviving player
    public void revive()
    {
        health = maxhealth;
        // Refreshes the text, since damage does not update it.
        healthText.text = "Health: " + health + "/" + maxhealth;
        gameObject.SetActive(true);
    }

    public IEnumerator cameraShake(CinemachineVirtualCamera virtualCamera, float maximum, float minimum, float timer, float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);

            // Each move starts from where the previous one left the camera, so offsets add onto
            // each other.
            Vector2 pointA = virtualCamera.transform.localPosition;

            Vector2 pointB = pointA + new Vector2(Random.Range(-maximum, maximum), Random.Range(-maximum, maximum));

            // loc grows by deltaTime / timer, so with timer 0.5 a move takes about half a second
            // of frames.
            for (float loc = 0f; loc < 1f; loc += (1 / timer) * Time.deltaTime)
            {
                virtualCamera.transform.localPosition = Vector2.Lerp(pointA, pointB, loc);

                yield return new WaitForEndOfFrame();
            }
        }
    }

    public void addAmmo(int ammoIncrease)
    {
    }

    public void teleport()
    {
        // Always uses the first point in the array, which must hold at least one entry.
        transform.position = teleportPoints[0].transform.position;
        // Halves the web-mode speed, e.g. 2 becomes 1, until webbed sets it again.
        halfSpeed = halfSpeed / 2;
    }


    //Game Managment Methods
    public void _pause()
    {
        StateMachine.instance.pause();
    }

    public void _resume()
    {
        StateMachine.instance.resume();
    }

    public void switching()
    {
    }

    public void initiateSFX()
    {
        audioManager._Play("RobotTalk");
    }


    // Draw circle to indicates attack radius on screen, available for debugging purposes.
    private void OnDrawGizmosSelected()
    {
        //attack collider radius
        Gizmos.color = Color.cyan;
        // Drawn only while the object is selected in the editor, centred on the assist points
        // object with radius 2.
        Gizmos.DrawWireSphere(_assistPoints.transform.position, 2f);
    }
}
