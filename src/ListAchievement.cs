/*
 * Renders one achievement row with a gold title, a white description and a white "current/max"
 * progress line, so 3 of 10 reads "3/10". The claim state decides whether the cleared overlay is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListAchievement : MonoBehaviour {

	public Text achievementTitle;

	public Text achievementDescription;

	public Text progress;

	public Text txtTitleBadge;

	public Image badgeIcon;

	public GameObject overlayClear;

	private AchievementData data;

	public void Init(AchievementData dataAchievement) {
		this.data = dataAchievement;

		achievementTitle.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, data.achievementTitle);
		achievementDescription.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.achievementDescription);
		progress.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.currentProgress.ToString() + "/" + data.maxProgress.ToString());

		// Only the claimed state changes the row, by turning the overlay on. No case turns it off,
		// so unclear and cleared rows keep whatever overlay state the object already has.
		switch (data.achievementStatusState) {
		case EnumData.AchievementStatusState.unclear:

			break;
		case EnumData.AchievementStatusState.cleared:

			break;
		case EnumData.AchievementStatusState.clearedandclaimed:
			overlayClear.SetActive(true);
			break;
		default:
			break;
		}
			
	}
}
