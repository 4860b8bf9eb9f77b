/*
 * A Unity component that holds one enemy's Inspector-set stats (damage, attack delay, bullet
 * force, ray count), its bullet, firepoint, launcher and indicator references, an A* Pathfinding
 * AIPath, and awareness and attack flags.
 */
using Pathfinding;
using UnityEngine;

public class EnemyD : MonoBehaviour
{
	[SerializeField]
	[Header("Stats")]
	private float damage;

	[SerializeField]
	private float attackDelay;

	[SerializeField]
	private float bulletForce;

	[SerializeField]
	private int raysNo;

	public float _endReachedDistance;

	[SerializeField]
	[Header("References")]
	private GameObject bullet;

	[SerializeField]
	private GameObject firepoint;

	private GameObject player;

	private Animator _animator;

	[SerializeField]
	private AIPath aip;

	[SerializeField]
	private Transform launcher;

	[SerializeField]
	private GameObject indicator;

	/// <summary>
	/// This flag is private and not serialized, so it starts false and cannot be set in the
	/// Inspector.
	/// </summary>
	private bool canAttack;

	[HideInInspector]
	public bool canAssist;

	public bool aware;
}
