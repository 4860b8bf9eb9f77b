/*
 * Creates weapon assets with a name, type label, cost and sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Weapon", menuName = "Weapon", order = 1)]
public class WeaponSO : ScriptableObject
{
	[Header("General")]
	public string _name;

	public string type;

	public int cost;

	public Sprite sprite;
}
