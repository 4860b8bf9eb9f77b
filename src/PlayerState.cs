/// <summary>
/// Alive has value 0, so a robot starts alive.
/// </summary>
public enum PlayerState
{
	Alive,
	Dead
}
