/*
 * Drives a charge-up weapon. Update takes a round from _ammo to arm a charge, and _charge grows
 * that charge while it is called. shoot then releases one bullet whose impulse scales with the
 * stored charge, and arms the next round from the magazine or draws down the reserve instead. The
 * counters and the canCharge, canShoot and canReload flags are shared between these calls, and
 * each shot starts a brief camera shake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PlayerH : MonoBehaviour
{
    [Header("Stats:")]
    [SerializeField] private float damage;
    [SerializeField] private float bulletForce;
    /// <summary>
    /// Starting magazine count, copied into the live _ammo at Start; the total label adds it to
    /// maxAmmo, so ammo 10 with maxAmmo 30 shows "/40".
    /// </summary>
    public int ammo;
    public int maxAmmo;
    [SerializeField] private int reloadTime;
    [SerializeField] private float bulletSpread;
    [SerializeField] private float maxCharge;
    [SerializeField] private bool replicate;
    [SerializeField] private float chargeFactor;
    [SerializeField] private float cameraAmplitude;


    [Header("References")]
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject firepoint;
    [SerializeField] private  CinemachineVirtualCamera camera;
    [SerializeField] private Text ammoText;
    [SerializeField] private Text totalAmmoText;
    

    
    public int _ammo;
    private bool canCharge;
    private bool canShoot;
    private float charge;
    private float timer;
    private bool canReload;
    private bool playedChargeSFX;
    
    void Start()
    {
        _ammo = ammo;
        timer = reloadTime;
        canReload = true;
        canShoot = true;
        canCharge = false;
        charge = 0;
    }

    void Update()
    {
      
        // Arms a charge when a round is loaded and none is armed. With ammo 10 the first frame
        // leaves _ammo at 9, and once shoot has armed a round itself this block is skipped.
        if (_ammo >= 1 && canCharge == false && canReload == true)
        {
            _ammo -= 1;
            canCharge = true;
        }
        ammoText.text = "" + _ammo;
        totalAmmoText.text = "/" + (ammo + maxAmmo);
    }
    public void _charge()
    {
        if (canCharge)
        {
            charge += chargeFactor * Time.deltaTime;

            if (charge >= maxCharge)
            {
                charge = maxCharge;
            }

        }

    }
    public void shoot()
    {

        if (canShoot)
        {

            // Unnormalised vector from this object to the firepoint, so the firepoint's distance
            // scales every impulse just as bulletForce does.
            Vector2 shootDirection = firepoint.transform.position - transform.position;

            // Below a fifth of maxCharge nothing happens and the charge is kept. With maxCharge 10
            // the charge must reach 2, so a full charge gives five times the weakest impulse.
            if (charge >= 1f / 5 * maxCharge)
            {
                if (bulletSpread > 0)
                {
                    // One random value is added to both components, so the offset lies along the
                    // (1,1) diagonal rather than turning the aim.
                    float random = Random.Range(-bulletSpread, bulletSpread);
                    GameObject _bullet = Instantiate(bullet, firepoint.transform.position, firepoint.transform.rotation);
                    _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2((shootDirection.x + random) * charge * bulletForce, (shootDirection.y + random) * charge * bulletForce), ForceMode2D.Impulse);
                    charge = 0;
                    StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));
                  
                }
                else
                {
                    GameObject _bullet = Instantiate(bullet, firepoint.transform.position, firepoint.transform.rotation);
                    _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(shootDirection.x * charge * bulletForce, shootDirection.y * charge * bulletForce), ForceMode2D.Impulse);
                    charge = 0;
                    StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));
                   
                }
                // resetShoot at the end of this block sets canShoot back to true before the call
                // returns, so no cooldown holds between shots.
                canShoot = false;
                // A shot disarms the charge; the next one is armed here with a round from the
                // magazine, or with an empty magazine the reserve count is reduced instead.
                canCharge = false;
                if (_ammo > 0)
                {
                    canCharge = true;
                    _ammo -= 1;
                }
                else
                {
                    maxAmmo -= 1;
                }
                resetShoot();
            }
        }
    }
    /// <summary>
    /// Waits delay seconds, then sets the Perlin noise amplitude to maximum and lerps it to minimum
    /// over timer seconds. The timer parameter is reused as the elapsed counter, and the last line
    /// pins minimum after the final partial step.
    /// </summary>
    IEnumerator cameraShake(CinemachineVirtualCamera virtualCamera, float maximum, float minimum, float timer, float delay)
    {
        yield return new WaitForSeconds(delay);
        float duration = timer;
        CinemachineBasicMultiChannelPerlin test = virtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
        test.m_AmplitudeGain = maximum;
        timer = 0;
        while (timer <= duration)
        {
            test.m_AmplitudeGain = Mathf.Lerp(maximum, minimum, timer / duration);
            timer += Time.deltaTime;
            yield return null;
        }
        test.m_AmplitudeGain = minimum;
    }
    private void resetShoot()
    {
        canShoot = true;
        canReload = true;
        
    }
    private void reload()
    {   
        

        canReload = false;
        // This local hides the field _ammo, so the live magazine count is untouched. For example,
        // ammo 30 and maxAmmo 10 give a difference of 20, leaving ammo 10 and maxAmmo 20.
        int _ammo = ammo - maxAmmo;
        if ( _ammo == 0)
        {
            //no ammo left
        }
        else
        {
            ammo = maxAmmo;
            maxAmmo = _ammo;
        }
        
    }
}
