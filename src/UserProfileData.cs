/*
 * Serializable profile stats: id, name and code strings, best card, highest win as a float, games
 * played, win ratio and rank.
 */
using UnityEngine;

[System.Serializable]
public class UserProfileData 
{
	public string user_Id;
	public string user_Name;
	public string user_Code;
	public string bestCard;
	public float highestWin;
	public int totalGamePlayed;
	public int winRatio;
	public int user_Rank;
}
