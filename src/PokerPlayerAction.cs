/*
 * Serializable record of one table action: the player ids involved, three action types, chip
 * amounts, pot total and long fields named after each betting choice. Because the class is marked
 * System.Serializable, Unity serializes its public fields.
 */
using UnityEngine;

[System.Serializable]
public class PokerPlayerAction
{
	public int playerId;
	public int playerDoingActionId;
	public int nextPlayerId;
	public int actionNumber;
	public EnumData.PokerPlayerActionType actionType;
	public EnumData.PokerPlayerActionType currentAction;
	public EnumData.PokerPlayerActionType originalAction;
	public long value;
	public long additionValue;
	public long secondValue;
	public long raiseValue;
	public long playerChip;
	public long playerTotalBet;
	public int isSmallBigBlind;
	public long totalPot;
	public long check;
	public long call;
	public long raiseMin;
	public long raiseMax;
	public long fold;
	public long all_in;
}
