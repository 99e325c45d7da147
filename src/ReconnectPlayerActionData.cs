/*
 * Serializable snapshot of one poker seat for reconnecting, holding game, seat and player
 * identity, status, hole cards as strings, chips and bet as longs, and current and original action
 * enums.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ReconnectPlayerActionData
{
	public int gameId;
	public int seatPosition;
	public int actionNumber;
	public bool isPlaying;
	public int playerId;
	public EnumData.PokerPlayerStatusType playerStatus;
	public string playerName;
	public string playerAvatarUrl;
	public List<string> holeCards = new List<string>();
	public long playerChips;
	public long currentBet;
	public EnumData.PokerPlayerActionType currentAction;
	public EnumData.PokerPlayerActionType originalAction;

}
