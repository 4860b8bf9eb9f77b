/*
 * A component that holds a damage amount set in the Inspector and a private canDamage flag.
 */
using UnityEngine;

public class EnemyEDamaging : MonoBehaviour
{
	[SerializeField]
	private float damage;

	private bool canDamage;
}
