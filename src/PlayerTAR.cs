/*
 * A player component that keeps the ammo count, maximum ammo and reload time. It also holds a
 * layer mask for enemies, the left and right arm objects, a Cinemachine virtual camera, and UI
 * Text fields for the current and total ammo.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;

public class PlayerTAR : MonoBehaviour
{
	[Header("Stats:")]
	public int ammo;

	[Header("Stats:")]
	public int maxAmmo;

	[SerializeField]
	private int reloadTime;

	[SerializeField]
	private LayerMask enemyMask;

	[SerializeField]
	[Header("References")]
	private GameObject armL;

	[SerializeField]
	private GameObject armR;

	[SerializeField]
	private CinemachineVirtualCamera camera;

	[SerializeField]
	private Text ammoText;

	[SerializeField]
	private Text totalAmmoText;

	/// <summary>
	/// This is public so other code can read or set it, but the inspector hides it, unlike the
	/// serialized ammo field.
	/// </summary>
	[HideInInspector]
	public int _ammo;

	private bool canShoot;

	private Vector2 target;

	private bool canRotate;

	private bool canReload;

	private void Start()
	{
	}

	private void Update()
	{
	}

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

	private void rotateArm(GameObject _object, Vector2 target)
	{
	}

	private void reload()
	{
	}
}
