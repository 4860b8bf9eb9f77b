/*
 * Unity component that mirrors ArmLTAR field for field. It uses firepointR and the opposite arm
 * armL where ArmLTAR uses firepointL and armR, and keeps the same stats and references.
 */
using Cinemachine;
using UnityEngine;

public class ArmRTAR : MonoBehaviour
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
    private GameObject firepointR;

    [SerializeField]
    private GameObject armL;

    [SerializeField]
    private CinemachineVirtualCamera camera;

    [SerializeField]
    private GameObject player;

    private float timer;
    /// <summary>
    /// As in ArmLTAR, loop is public while timer and the cached PlayerTAR _base are private.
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
    /// shootR and loopR are public so other scripts can call them.
    /// </summary>
    public void shootR()
    {
    }

    public void loopR()
    {
    }
}
