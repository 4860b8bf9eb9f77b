/*
 * A serializable container for a level's array of Challenge records.
 */
using System;

[Serializable]
public class LevelData
{
	public Challenge[] challenges;
}
