/*
 * A serializable record of one challenge's counters and reward, stored in LevelData.
 */
using System;

[Serializable]
public class Challenge
{
	public int challenge;

	public int completion;

	public int requiredCompletion;

	public int reward;
}
