/*
 * Serializable pairing of a numeric badge or achievement id with a keyword.
 */
using UnityEngine;

[System.Serializable]
public class BadgeAchievementData
{
	public int id;
	public string keyword;
}
