/*
 * Serializable title entry: id, name, image URL, achievement id and in-use flag.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileCustomizeTitleData
{
	public int titleID;
	public string titleName;
	public string titleImageUrl;
	public int achievementId;
	public bool inUsing;
}
