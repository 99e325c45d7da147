/*
 * Builds an achievement tile. Init stores the achievement and a detail callback, then SetBadge
 * picks the badge sprite and SetProgress sets the button label and sprite from the achievement
 * state. InitPopUp later passes the stored achievement to that callback. In the scene named "Lobby
 * AG", both helpers hide their image and return early.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ListAchievementTitle : MonoBehaviour {

	public Image mainImage;

	public Button buttonClaim;

	public Image buttonImage;

	public Image buttonImageClaim;

	public Sprite progressButtonSprite;

	public Sprite claimableButtonSprite;

	public Sprite claimedButtonSprite;

	public Text buttonText;

	public Text buttonClaimText;

	private AchievementData data;

	private Action<AchievementData> ShowDetail;

	public void Init(AchievementData dataAchievement, Action<AchievementData> callback){
		data = dataAchievement;
		ShowDetail = callback;

		SetBadge (data.achievementID);

		SetProgress(data.achievementStatusState, data.currentProgress, data.maxProgress, data.isTimed);

	}

	/// <summary>
	/// Sets the badge from local resource.
	/// </summary>
	/// <param name="ID">Badge ID</param>
	private void SetBadge(int ID){
		// In this scene the badge image is hidden and no badge lookup is done.
		if(Application.loadedLevelName == "Lobby AG"){
			mainImage.gameObject.SetActive(false);
			return;
		}

		// Searches the static badge list in order and stops at the first entry with a matching id.
		// If no entry matches, the sprite stays as it was.
		for(int i = 0, j = StaticData.badgeList.Count; i < j; i++){
			if(StaticData.badgeList[i].id == ID){
				// A keyword of "0" keeps the current sprite instead of loading a new one.
				if(StaticData.badgeList[i].keyword != "0"){
					mainImage.sprite = BadgeManager.instance.LoadSprite(StaticData.badgeList[i].keyword);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Sets the progress for an achievement on Button text.
	/// </summary>
	/// <param name="status">Status.</param>
	/// <param name="progress">Progress.</param>
	/// <param name="goal">Goal.</param>
	private void SetProgress(EnumData.AchievementStatusState status, int progress, int goal, bool isTimed){
		if(Application.loadedLevelName == "Lobby AG"){
			buttonImage.gameObject.SetActive(false);
			return;
		}

		switch (status) {
		case EnumData.AchievementStatusState.cleared:
			LanguageManager.instance.SafeTranslateText(buttonText, "btn_achievement_claim");
			buttonImage.sprite = claimableButtonSprite;
			break;
		case EnumData.AchievementStatusState.unclear:
			// Both numbers go through the currency formatter. Timed achievements append "secs" to
			// each formatted value; otherwise the two values are joined as "progress / goal".
			string currentProgress = GlobalUtility.CurrencyFormater(progress);
			string maxProgress = GlobalUtility.CurrencyFormater(goal);
			if (isTimed) {
				buttonText.text = string.Format("{0} secs / {1} secs", currentProgress.ToString(), maxProgress.ToString());
			} else {
				buttonText.text = string.Format("{0} / {1}", currentProgress, maxProgress);
			}
			buttonImage.sprite = progressButtonSprite;
			break;
		case EnumData.AchievementStatusState.clearedandclaimed:
			LanguageManager.instance.SafeTranslateText(buttonText, "btn_achievement_claimed");
			buttonImage.sprite = claimedButtonSprite;
			break;
		// Any other state leaves the button label and sprite untouched.
		default:
			break;
		}
	}

	/// <summary>
	/// Ons button click to display achievement detail
	/// </summary>
	public void InitPopUp(){
		ShowDetail(data);
	}
}
