/*
 * Holds one achievement: its text, progress out of maxProgress, its chip reward and currency, its
 * claim status and badge flags.
 */
using UnityEngine;

[System.Serializable]
public class AchievementData
{
	public int achievementID;
	public string achievementTitle;
	public string achievementDescription;
	public EnumData.AchievementStatusState achievementStatusState;
	public int currentProgress;
	public int maxProgress;
	public int chipReward;
	public EnumData.CurrencyType chipType;
	public bool hasTitle;
	public string badgeKeyword;
	public bool isTimed;
}
