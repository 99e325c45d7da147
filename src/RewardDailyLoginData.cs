/*
 * Serializable daily login reward: value text, currency type, stack size and claim flag.
 */
using UnityEngine;

[System.Serializable]
public class RewardDailyLoginData
{
	public string rewardStringValue;
	public EnumData.CurrencyType currType;
	public int stackSize;
	public bool rewardClaimFlag;
}
