/*
 * Serializable regular-game profile with identity, title, badge and play stats; profileWinRatio is
 * an int here, unlike the float in PokerPlayerData.
 */
using UnityEngine;

[System.Serializable]
public class RegularData
{
	public int profileID;
	public string profileName;
	public string profileURLPhoto;
	public string titleName;
	public string badgeUrl;
	public int achievementId;
	public long profileHighestWin;
	public int profileTotalGames;
	public int profileWinRatio;
	public string profileBestCard;
	public bool profileStatus;
}
