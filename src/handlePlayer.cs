using UnityEngine;

/// <summary>
/// Holds the player robot's object; PlayerBase hands itself in on Awake.
/// </summary>
public class handlePlayer
{
    public static handlePlayer instance = new handlePlayer();

    public GameObject player;

    public void assignPlayerInfo(GameObject _player)
    {
        player = _player;
    }
}
