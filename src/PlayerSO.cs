/*
 * A Unity asset that describes one player robot: its stats, text, sprite, prefabs and shop flags.
 * Whether the robot is bought is not stored here. It is read live from the ResourceManager
 * singleton's boughtC collection, so that singleton must exist before the shop properties are
 * read.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player", menuName = "Player", order = 1)]
public class PlayerSO : ScriptableObject
{
	[Header("General")]
	public string _name;

	public string id;

	public float speed;

	public float damage;

	public float health;

	[TextArea]
	public string description;

	public string shortDesc;

	public int cost;

	public Sprite loadoutSprite;

	[Header("Properties")]
	public int level;

	public string[] properties;

	public float[] propertiesV;

	public float[] propertiesIV;

	[Header("Prefabs")]
	public GameObject prefab;

	public GameObject homePrefab;

	public GameObject shopPrefab;

	[Header("Shop")]
	public bool equipped;

	public bool secondaryEquipped;

	public bool locked;

	public bool trial;

	public bool trialUsed;

	public float trialReset;

	/// <summary>
	/// The robot's index in ResourceManager.robots, which the save file keeps.
	/// </summary>
	public int purchaseNo;

	public bool bought
	{
		// This is true only when this exact asset is in boughtC. If ResourceManager.instance is
		// null, reading it throws.
		get { return ResourceManager.instance.boughtC.Contains(this); }
	}

	public bool boughtNotE
	{
		// This is true only when the robot is owned and not currently equipped. For example,
		// bought with equipped false gives true.
		get { return bought && !equipped; }
	}
}
