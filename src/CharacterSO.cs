/*
 * A Unity asset that defines a character: its name, sprite, cost, primary weapon, level, property
 * arrays and the prefabs used in play and menus.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Character", menuName = "Character", order = 1)]
public class CharacterSO : ScriptableObject
{
	[Header("General")]
	public string _name;

	public Sprite type;

	public int cost;

	[Header("Equipment")]
	public WeaponSO primary;

	[Header("Properties")]
	public int level;

	public string[] properties;

	public float[] propertiesV;

	public float[] propertiesIV;

	[Header("Prefabs")]
	public GameObject prefab;

	public GameObject menuPrefab;
}
