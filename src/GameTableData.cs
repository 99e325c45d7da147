/*
 * Describes one table or zone a player can join: its socket address, seat counts, blinds, buy-in,
 * coin cap, tip and fees. It also holds registration and tournament times, reward labels, and the
 * currency ids of the blinds, the fees and the rewards.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameTableData
{
	public int zoneID;
	public string zoneName;
	public int channelID;
	public string tableSocketUrl;
	public int max_Player;
	public int active_Player;
	public long blind_Small;
	public long blind_Big;
	public long buy_In;
	public long max_Coin;
	public long tip_Value;
	public long fee_join;
	public long fee_service;
	public string timeRegistration;
	public string timeTournament;
	public List<string> listRewards = new List<string>();
	public EnumData.CurrencyType blindCurrencyId;
	public EnumData.CurrencyType feeCurrencyId;
	public EnumData.CurrencyType rewardCurrencyId;
}
