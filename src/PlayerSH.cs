/*
 * Runs a two-bullet weapon. Each shoot call with a loaded round fires one bullet from each of the
 * first two prefabs and spends one round, while an empty magazine instead pulls one round from the
 * reserve. Every call, fired or not, then narrows bulletSpread, so the scatter tightens with use.
 * Update rewrites the labels from the counters each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;

public class PlayerSH : MonoBehaviour
{
    [Header("Stats:")]
    [SerializeField] private float damage;
    [SerializeField] private float bulletForce;
    public int ammo;
    public int maxAmmo;
    [SerializeField] private int reloadTime;
    [SerializeField] private float bulletSpread;
    [SerializeField] private float minAngle;
    [SerializeField] private float cameraAmplitude;


    [Header("References")]
    [SerializeField] GameObject[] bullets;
    [SerializeField] private GameObject firepoint;
    [SerializeField] private CinemachineVirtualCamera camera;
    [SerializeField] private Text ammoText;
    [SerializeField] private Text totalAmmoText;

    public int _ammo;
    private float angleIncreament;
    private float _angleIncreament;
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
        totalAmmoText.text = "/" + (ammo + maxAmmo);
    }
   
    public void shoot()
    {

        Vector2 shootDirection = firepoint.transform.position - transform.position;

        // While spread exceeds minAngle, angleIncreament keeps the spread it had; the spread
        // itself only narrows below.
        if (bulletSpread > minAngle)
        {
            angleIncreament = bulletSpread;
            bulletSpread =  angleIncreament;
            

        }
        if (_ammo >= 1)
        {
            if (bulletSpread > 0)
            {
                float random = Random.Range(-bulletSpread, bulletSpread);
                GameObject _bullet = Instantiate(bullets[0], firepoint.transform.position, firepoint.transform.rotation);
                _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2((shootDirection.x + random) * bulletForce, (shootDirection.y + random) * bulletForce), ForceMode2D.Impulse);

                // The shake starts once per shot, from the first bullet's branch only.
                StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));

            }
            else
            {
                GameObject _bullet = Instantiate(bullets[0], firepoint.transform.position, firepoint.transform.rotation);
                _bullet.GetComponent<Rigidbody2D>().AddForce(new Vector2(shootDirection.x * bulletForce, shootDirection.y * bulletForce), ForceMode2D.Impulse);
                StartCoroutine(cameraShake(camera, cameraAmplitude, 0, 0.1f, 0f));
            }

            // The second bullet always draws its own offset, even when the first flew straight.
            // With spread at 0, Random.Range(0, 0) gives 0, so both go straight.
            GameObject _bullet2 = Instantiate(bullets[1], firepoint.transform.position, firepoint.transform.rotation);
            float random2 = Random.Range(-bulletSpread, bulletSpread);
            _bullet2.GetComponent<Rigidbody2D>().AddForce(new Vector2((shootDirection.x + random2) * bulletForce, (shootDirection.y + random2) * bulletForce), ForceMode2D.Impulse);
            _ammo -= 1;


        }

        else if (maxAmmo > 0)
        {
            // An empty magazine takes one round from the reserve instead of firing.
            maxAmmo -= 1;
            _ammo += 1;
        }
        
        // Each call narrows the spread by 0.01. Starting from 0.2, about 20 calls bring it to
        // zero, after which the first bullet takes the straight branch; nothing here clamps it, so
        // further calls push it below zero.
        bulletSpread -= 0.01f;
    }
    /// <summary>
    /// Sets the Perlin amplitude to maximum after delay, then eases it to minimum over timer
    /// seconds, reusing that parameter as the elapsed counter.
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
        // This local hides the field _ammo. Ammo 30 with maxAmmo 10 swaps to ammo 10 and maxAmmo
        // 20, while equal counts change nothing.
        int _ammo = ammo - maxAmmo;
        if (_ammo == 0)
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
