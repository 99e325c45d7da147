/*
 * Serializable lists of history and collectible entries, each starting empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ProfileData
{
	public List<HistoryData> listHistory = new List<HistoryData>();
	public List<CollectibleData> listCollectible = new List<CollectibleData>();
}
