/*
 * Serializable record of one invite goal, its reward text, its reward currency and whether it is
 * cleared.
 */
using UnityEngine;

[System.Serializable]
public class InviteData
{
	public string inviteRequirement;
	public string inviteReward;
	public EnumData.CurrencyType rewardCurrencyId;
	public bool isCleared;
}
