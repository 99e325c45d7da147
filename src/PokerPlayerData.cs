/*
 * Serializable state of one seated player: identity, seat, chips and bets, profile stats, action
 * status, fold flag, two cards kept as strings, side-pot amounts and three sit-and-go winner
 * fields.
 */
using UnityEngine;

[System.Serializable]
public class PokerPlayerData
{
	public int playerID;
	public string playerName;
	public int seatPosition;
	public long playerChips;
	public long playerBet;
	public long currentBet;
	public string playerURLProfilePicture;
	public string playerURLIconBadge;
	public string titleName;
	public int achievementId;
	public bool isHideStatus;
	public long profileHighestWin;
	public int profileTotalGames;
	public float profileWinRatio;
	public string profileBestCard;
	public EnumData.PokerPlayerActionType status;
	public int isFold;
	public string card1;
	public string card2;
	public long sidePotBet;
	public long sidePotTotal;
	public int sngFirstWinner;
	public int sngSecondWinner;
	public int sngThirdWinner;
}
