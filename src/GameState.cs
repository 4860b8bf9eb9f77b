/// <summary>
/// Lists eight game states, such as Home, Battle, GameOver and Revive.
/// </summary>
public enum GameState
{
	Home,
	Pause,
	Setup,
	Battle,
	GameOver,
	Victory,
	Tutorial,
	Revive
}
