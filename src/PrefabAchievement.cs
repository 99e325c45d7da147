/*
 * Fills one achievement entry from an AchievementData: Init shows either the title layout or the
 * coin layout, writes white progress text as current/max, and toggles the notification and cleared
 * markers by status. Init stores the data and callback that BtnAchievement later uses, so Init
 * must run first. Pressing the entry passes the data back to the callback, marks the entry
 * selected and records it in StaticData.overlaySelected.
 */
using System;
using EnumData;
using UnityEngine;
using UnityEngine.UI;


public class PrefabAchievement : MonoBehaviour
	{
	public GameObject title;
	public GameObject coin;
	public GameObject notification;
	public GameObject clearedAchievement;
	public GameObject selectedAchievement;

	public Text txtTitle;
	public Text txtTitleDescription;
	public Text txtCoinDescription;
	public Text txtProgress;

	AchievementData data;
	Action<AchievementData> callback;

	public void Init(AchievementData aData, Action<AchievementData> cback)
		{
		data = aData;
		callback = cback;

		if(data.hasTitle) {
			title.SetActive(true);
			coin.SetActive(false);
			txtTitle.text = GlobalUtility.ColorTextConverter(ColorTextType.gold, data.achievementTitle);
			txtTitleDescription.text = GlobalUtility.ColorTextConverter(ColorTextType.white, data.achievementDescription);
			} else {
			title.SetActive(false);
			coin.SetActive(true);
			txtCoinDescription.text = GlobalUtility.ColorTextConverter(ColorTextType.white, data.achievementDescription);
			}

		var currentProgress = GlobalUtility.CurrencyFormater(data.currentProgress);
		var maxProgress = GlobalUtility.CurrencyFormater(data.maxProgress);

		txtProgress.text = GlobalUtility.ColorTextConverter(ColorTextType.white, currentProgress + "/" + maxProgress);

		// The cleared case leaves the cleared marker as it was. Any other status leaves both
		// markers in whatever state the prefab already had.
		switch(data.achievementStatusState) {
			case AchievementStatusState.cleared:
				notification.SetActive(true);
				break;
			case AchievementStatusState.clearedandclaimed:
				notification.SetActive(false);
				clearedAchievement.SetActive(true);
				break;
			case AchievementStatusState.unclear:
				notification.SetActive(false);
				clearedAchievement.SetActive(false);
				break;
			default:
				break;
			}
		}

	public void BtnAchievement()
		{
		if(callback != null) {
			callback(data);
			SetSelected(true);
			}
		else
			Debug.LogWarning("Please enter the callback function");
		}

	/// <summary>
	/// Passing false only hides the marker; overlaySelected still points at this object.
	/// </summary>
	public void SetSelected(bool isSelected = false)
		{
		selectedAchievement.SetActive(isSelected);
		if(isSelected)
			StaticData.overlaySelected = this.gameObject;
		}
	}
