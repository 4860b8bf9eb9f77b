/// <summary>
/// Patrol has value 0, so an enemy starts on patrol.
/// </summary>
public enum EnemyState
{
	Patrol,
	Battle
}
