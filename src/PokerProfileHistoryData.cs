/*
 * Serializable history of game record strings and emoticon usage entries; both lists start empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PokerProfileHistoryData
{
	public List<string> GameRecords = new List<string>();
	public List<PokerProfileHistoryEmoticonData> EmoticonHistory = new List<PokerProfileHistoryEmoticonData>();
}
