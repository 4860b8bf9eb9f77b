/*
 * Unity component with Inspector stats for damage, bullet force, reload time, attack delay, spread
 * and camera amplitude, references to a bullet GameObject, fire point, Cinemachine virtual camera
 * and two UI Text fields, and public ammo counts.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerAR : MonoBehaviour
{
    [Header("Stats")] [SerializeField] private float damage;
    [SerializeField] private float bulletForce;
    public int ammo;
    public int maxAmmo;
    [SerializeField] private int reloadTime;
    [SerializeField] private float attackDelay;
    [SerializeField] private float bulletSpread;
    [SerializeField] private float cameraAmplitude;

    [Header("References")] [SerializeField]
    private GameObject bullet;

    [SerializeField] private GameObject firepoint;
    [SerializeField] private CinemachineVirtualCamera camera;
    [SerializeField] private Text ammoText;
    [SerializeField] private Text totalAmmoText;
    public int _ammo;
    private bool canShoot;
    private bool isPointerDown;
    private float timer;
    private bool canReload;

    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Public and parameterless, so it can be bound to a UnityEvent in the Inspector.
    /// </summary>
    public void _pointerDown()
    {
    }

    public void _pointerUp()
    {
    }

    private void resetShoot()
    {
    }

    private void shoot()
    {
    }

    /// <summary>
    /// Returns IEnumerator, so it is run as a coroutine through StartCoroutine.
    /// </summary>
    private IEnumerator cameraShake(CinemachineVirtualCamera virtualCamera, float maximum, float minimum, float timer,
        float delay)
    {
        yield break;
    }

    private void reload()
    {
    }
}
