/*
 * Shows an achievement description, styled by claim state, and hands the achievement back to a
 * caller-supplied callback when clicked. A cleared achievement gets a green description and a
 * claimed one shows the box overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ListAchievementCoins : MonoBehaviour {

	public Text achievementDescription;

	public Image achievementBoxOverlay;

	private AchievementData data;

	private Action<AchievementData> setPanel;

	public void Init(AchievementData dataAchievement, Action<AchievementData> claimAction){
		this.data = dataAchievement;
		this.setPanel = claimAction;

		achievementDescription.text = dataAchievement.achievementDescription;


		switch (data.achievementStatusState) {
		case EnumData.AchievementStatusState.unclear:

			break;
		case EnumData.AchievementStatusState.cleared:
			achievementDescription.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.green, achievementDescription.text);
			break;
		case EnumData.AchievementStatusState.clearedandclaimed:
			achievementBoxOverlay.gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Init must run first, since it stores both the callback and the data this passes to it.
	/// </summary>
	public void ClickButton(){
		setPanel(data);
	}
}
