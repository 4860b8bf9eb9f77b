using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class EnemyA : MonoBehaviour
{
    [Header("Stats:")]
    [SerializeField] private float damage;
    [SerializeField] private int ammo;
    [SerializeField] private float reloadTime;
    [SerializeField] private float attackDelay;
    [SerializeField] private float bulletForce;
    [SerializeField] private float bulletSpread;
    public float _endReachedDistance;
    [Header("References:")]
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject firepoint;
    private GameObject player;
    private bool canAttack = true;
    private int _ammo;
    private bool reloading = false;
    private int _state = 0;
    public bool canAssist;
    [HideInInspector]public bool aware;
    [SerializeField] private AIPath aip;
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _ammo = ammo;
    }

    void enableAttack(){
        canAttack = true;
    }
    // Update is called once per frame
    void Update()
    {

        rotateTowards(player.transform.position);

        if(_ammo <= 0 && reloading == false)
        {
            //Start reloading process
            reloading = true;
            // The reloading flag keeps this from queuing a second reload while one is pending,
            // since Update runs every frame at zero ammo.
            Invoke("reload", reloadTime);
        }

        //Attack when canAttack is true (attackDelay) and agent is aware (within Field of View)
        if(canAttack){
            if(aware) StartCoroutine(attack());
        }
    }
    
    void reload()
    {
        _ammo = ammo;
        reloading = false;
    }
    void rotateTowards(Vector2 target){
        // Velocity between -0.01 and 0.01 leaves the current facing unchanged, so the enemy
        // doesn't flicker when nearly still.
        if(aip.velocity.x >= 0.01f) 
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
            firepoint.transform.localEulerAngles = new Vector3(0,0,aip.rotation.eulerAngles.z);
        }
        else if (aip.velocity.x <= -0.01f)
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            firepoint.transform.localEulerAngles = new Vector3(0,180,aip.rotation.eulerAngles.z+180);
        }
    }
    
    IEnumerator attack()
    {
        // Cleared before the wait so Update does not start a new attack coroutine every frame
        // during the half-second windup.
        canAttack = false;
        //Attack if ammo is bigger than zero and not reloading
        if(_ammo > 0 && reloading == false)
        {
            _ammo--;
            //Animation
            Vector2 targetPos = player.transform.position;

            // The aim position is taken before the windup, so the shot goes where the player was
            // half a second earlier.
            _state = 1;
            yield return new WaitForSeconds(.5f);

            //Shoot bullet
            float x = Random.Range(-bulletSpread, bulletSpread);
            float y = Random.Range(-bulletSpread, bulletSpread);
            Vector2 bulletSpreadDir = new Vector2 (x, y);
            Vector2 direction = ((Vector2)firepoint.transform.position - targetPos).normalized + bulletSpreadDir;
            GameObject newBullet = Instantiate(bullet, firepoint.transform.position, Quaternion.identity);
            // direction points from the aim position back to the firepoint, so the bullet is pushed
            // along its reverse: toward the player, off by the spread.
            newBullet.GetComponent<Rigidbody2D>().AddForce(-direction * bulletForce);
            // The next attack becomes possible only after attackDelay, on top of the 0.5 second
            // windup.
            Invoke("enableAttack", attackDelay);
        }else{
            // With no ammo or while reloading, attacking is re-enabled right away and checked
            // again next frame until reload refills ammo.
            canAttack = true;
            StopCoroutine(attack());
        }
    }
}
