/*
 * A Unity component that holds an enemy's attack delay, its AIPath, references to acid wave,
 * indicator and damaging objects, and its attack, assist, awareness and rotation flags.
 */
using Pathfinding;
using UnityEngine;

public class EnemyE : MonoBehaviour
{
	[SerializeField]
	[Header("Stats")]
	private float attackDelay;

	public float _endReachedDistance;

	[Header("References")]
	private GameObject player;

	private Animator _animator;

	[SerializeField]
	private AIPath aip;

	[SerializeField]
	private GameObject acidWave;

	[SerializeField]
	private GameObject indicator;

	[SerializeField]
	private GameObject damaging;

	private bool canAttack;

	[HideInInspector]
	public bool canAssist;

	public bool aware;

	/// <summary>
	/// This flag is private and not serialized, so it starts false.
	/// </summary>
	private bool canRotate;
}
