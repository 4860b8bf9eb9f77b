/*
 * Unity component that configures one arm's shooting. Its inspector-set stats are damage,
 * bulletForce, bulletSpread and cameraAmplitude, and its references are a bullet object,
 * firepointL, the opposite arm armR, a Cinemachine virtual camera and the player.
 */
using Cinemachine;
using UnityEngine;

public class ArmLTAR : MonoBehaviour
{
    // Fields
    [Header("Stats:")]
    [SerializeField]
    private float damage;

    [SerializeField]
    private float bulletForce;

    [SerializeField]
    private float bulletSpread;

    [SerializeField]
    private float cameraAmplitude;

    [Header("References")]
    [SerializeField]
    private GameObject bullet;

    [SerializeField]
    private GameObject firepointL;

    [SerializeField]
    private GameObject armR;

    [SerializeField]
    private CinemachineVirtualCamera camera;

    [SerializeField]
    private GameObject player;

    private float timer;
    /// <summary>
    /// loop is the only public field, so other scripts can read or set it; timer and _base stay
    /// private to this component.
    /// </summary>
    public bool loop;
    private PlayerTAR _base;

    // Methods
    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// shootL and loopL are public so other scripts can call them.
    /// </summary>
    public void shootL()
    {
    }

    public void loopL()
    {
    }
}
