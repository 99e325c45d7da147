/*
 * Serializable sit-and-go stats: entries, win ratio and gold, silver and bronze win counts.
 */
using UnityEngine;

[System.Serializable]
public class SitnGoData
{
	public int entries;
	public int winRatio;
	public int goldWinCount;
	public int silverWinCount;
	public int bronzeWinCount;
}
