/*
 * A Unity component that holds an enemy's range, attack delay and clone limit, its AIPath, a
 * LayerMask of enemy layers, and its attack, assist and awareness flags.
 */
using Pathfinding;
using UnityEngine;

public class EnemyF : MonoBehaviour
{
	[SerializeField]
	[Header("Stats")]
	private float range;

	[SerializeField]
	private float attackDelay;

	public float _endReachedDistance;

	[SerializeField]
	private int cloneLimit;

	[Header("References")]
	private GameObject player;

	private Animator _animator;

	[SerializeField]
	private AIPath aip;

	[SerializeField]
	private LayerMask enemyLayer;

	private bool canAttack;

	[HideInInspector]
	public bool canAssist;

	public bool aware;
}
