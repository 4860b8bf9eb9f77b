/*
 * Runs a weapon with no charge. Each shoot call either fires one bullet and spends a round from
 * _ammo, or, with the magazine empty, moves one round from the reserve maxAmmo into it. Update
 * only refreshes the two labels from those counters, and each fired bullet starts a short camera
 * shake.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PlayerS : MonoBehaviour
{
    [Header("Stats:")]
    [SerializeField] private float damage;
    [SerializeField] private float bulletForce;
    public int ammo;
    public int maxAmmo;
    [SerializeField] private int reloadTime;
    [SerializeField] private float bulletSpread;
    [SerializeField] private float cameraAmplitude;


    [Header("References")]
    [SerializeField] private GameObject bullet;
    [SerializeField] private GameObject firepoint;
    [SerializeField] private  CinemachineVirtualCamera camera;
    [SerializeField] private Text ammoText;
    [SerializeField] private Text totalAmmoText;
    

    
    public int _ammo;
   
    private float timer;
    private bool canReload;
   
    
    void Start()
    {
        _ammo = ammo;
        timer = reloadTime;
        canReload = true;

    }

    void Update()
    {
      
        
        ammoText.text = "" + _ammo;
        // The total label shows ammo plus maxAmmo rather than _ammo, so firing leaves it unchanged
        // while pulling a round from reserve lowers it.
        totalAmmoText.text = "/" + (ammo + maxAmmo);
    }
   
    public void shoot()
    {
        // Unnormalised vector from this object to the firepoint, so its length multiplies the
        // impulse along with bulletForce.
        Vector2 shootDirection = firepoint.transform.position - transform.position;
            // Fires only with a round loaded; an empty magazine instead takes one round from the
            // reserve into the magazine and fires nothing.
            if (_ammo >= 1 )
            {
                if (bulletSpread > 0)
                {
                    // One random value is added to both axes, shifting the shot along the (1,1)
                    // diagonal.
                    float random = Random.Range(-bulletSpread, bulletSpread);
                    GameObject _bullet = Instantiate(bullet, firepoint.transform.position, firepoint.transform.rotation);
                    _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2((shootDirection.x + random) * bulletForce, (shootDirection.y + random) *  bulletForce), ForceMode2D.Impulse);
                   
                    StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));
                  
                }
                else
                {
                    GameObject _bullet = Instantiate(bullet, firepoint.transform.position, firepoint.transform.rotation);
                    _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(shootDirection.x *  bulletForce, shootDirection.y *  bulletForce), ForceMode2D.Impulse);
                    StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));
                   
                }
                
                    // With _ammo 1 and maxAmmo 5, one call fires and the next only loads a round.
                    // A third call fires again, and with both counts at zero a call does nothing.
                    _ammo -= 1;
            }
            else if (maxAmmo > 0)
            {
               maxAmmo -= 1;
               _ammo += 1;
            }
        
    }
    /// <summary>
    /// Fades the camera's Perlin noise from maximum to minimum over timer seconds after delay,
    /// ending exactly on minimum.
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
   
    private void reload()
    {   
        

        canReload = false;
        // This local hides the field _ammo. Ammo 30 with maxAmmo 10 becomes ammo 10 and maxAmmo
        // 20, and equal counts leave both as they are.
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
