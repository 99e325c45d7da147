/*
 * Serializable wrapper for a list of profile title entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PokerProfileCustomizeAllListData
{
	public List<PokerProfileCustomizeTitleData> TitleList;
}
