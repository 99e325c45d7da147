/*
 * Serializable leaderboard row: rank, board type, the ranked player's data, the ranking currency,
 * richest chip amount and play time text.
 */
using UnityEngine;

[System.Serializable]
public class LeaderboardData
{
	public int ranking;
	public EnumData.LeaderboardType rankingType;
	public PokerPlayerData dataPokerPlayer = new PokerPlayerData();
	public EnumData.CurrencyType rankCurrencyId;
	public long richestChip;
	public string playTime;
}
