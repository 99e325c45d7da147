/*
 * Lobby panel for one achievement. Init stores the achievement and the claim callback, fills the
 * title, description, progress and reward texts, and sets the chip sprite and the badge. It
 * enables the claim button only when the status is cleared. BtnClaim passes the stored achievement
 * to the callback, so Init must run before BtnClaim.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LobbyAchievementDetail : MonoBehaviour
{
	public Image badgeImage;
	public Text txtTitle;
	public Text txtDescription;
	public Text txtProgress;
	public Image chipImage;
	public Text txtReward;
	public Button buttonClaim;

	private AchievementData data;
	private Action<AchievementData> claim;

	public void Init(AchievementData dataAchievement, Action<AchievementData> claimAction)
	{
		data = dataAchievement;
		claim = claimAction;

		txtTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, data.achievementTitle);
		txtDescription.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.achievementDescription);
		txtProgress.text = GlobalUtility.CurrencyFormater(data.currentProgress) + " / " + GlobalUtility.CurrencyFormater(data.maxProgress);
		txtReward.text = GlobalUtility.CurrencyFormater(data.chipReward);
		GlobalSystem.instance.SpriteChipFormatter(chipImage, (int)data.chipType);

		BadgeAchievementData badge = StaticData.badgeList.Find(x => x.id == data.achievementID);
		// A missing badge, or one whose keyword is "0", loads no sprite, so badgeImage keeps
		// whatever sprite it already had.
		if (badge != null && badge.keyword != "0")
		{
			badgeImage.sprite = BadgeManager.instance.LoadSprite(badge.keyword);
		}

		buttonClaim.interactable = data.achievementStatusState == EnumData.AchievementStatusState.cleared;
	}

	public void BtnClaim()
	{
		GlobalSystem.instance.playSoundTap();
		claim(data);
	}
}
