/*
 * Serializable id and name pair for a rank icon.
 */
using UnityEngine;

[System.Serializable]
public class RankIconData
{
	public int id;
	public string name;
}
