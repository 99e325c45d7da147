/*
 * Fills a player info popup from a leaderboard entry: profile picture, nickname, id, achievement
 * badge and game statistics, then translates the headers. When the player hides their status, the
 * statistics are replaced by a notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyInfo : MonoBehaviour 
{
	public Text nickname;
	public Text playerID;
	public Image badge;
	public Image profilePictures;

	public GameObject statistics;
	public Text highestWin;
	public Text totalGames;
	public Text winRatio;
	public Text bestCard;

	private LeaderboardData data;

	[Header ("Multi Langugage")]
	public Text titleHeader;
	public Text highestWinHeader;
	public Text totalGamesHeader;
	public Text bestCardHeader;
	public Text winRatioheader;
	public Text hiddenNotification;

	#region common
	[Header ("Header")]
	public Image header;
	public Sprite[] headerSprite;
	#endregion

	public void Init (LeaderboardData data)
	{
		// The picture download starts only for a non-empty URL; otherwise the image keeps its
		// current sprite.
		if (!string.IsNullOrEmpty(data.dataPokerPlayer.playerURLProfilePicture))
		{
			StartCoroutine (CoreAPI.instance.LoadImage (data.dataPokerPlayer.playerURLProfilePicture, null, profilePictures));
		}
		SetBadge (data.dataPokerPlayer.achievementId);
		SetStatistics (data.dataPokerPlayer);
		nickname.text = data.dataPokerPlayer.playerName;
		playerID.text = data.dataPokerPlayer.playerID.ToString ();
		TranslateText ();
	}

	private void SetBadge (int achievementId)
	{
		Debug.Log ("data.achievement id : " + achievementId);
		// An id of zero or below hides the badge. A positive id is looked up in
		// StaticData.badgeList, and the first match sets the sprite unless its keyword is "0". If
		// nothing matches, the badge stays enabled with its previous sprite.
		if (achievementId > 0) {
						if (!badge.isActiveAndEnabled) {
								badge.enabled = true;
						}
						System.Collections.Generic.List<BadgeAchievementData> listAchievementData = StaticData.badgeList;
						for (int count = listAchievementData.Count, j = 0; count > j; j++) {
								if (listAchievementData [j].id == achievementId) {
										Debug.Log ("Found achievement data");
										if (listAchievementData [j].keyword != "0") {
												Debug.Log ("get badge keyword");
												badge.sprite = BadgeManager.instance.LoadSprite (listAchievementData [j].keyword);
										}
										break;
								}
						}
		} else {
						badge.enabled = false;
		}
	}

	private void SetStatistics (PokerPlayerData data)
	{
		if (!data.isHideStatus)
		{
			if (!statistics.activeInHierarchy)
			{
				statistics.SetActive (true);
			}

			highestWin.text = data.profileHighestWin.ToString ();
			totalGames.text = data.profileTotalGames.ToString ();
			// The ratio is printed with its own ToString and a percent sign appended, so 75 shows
			// as "75%".
			winRatio.text = string.Format ("{0}%", data.profileWinRatio.ToString ());
			bestCard.text = data.profileBestCard;

			if(hiddenNotification.gameObject.activeInHierarchy)
			{
				hiddenNotification.gameObject.SetActive(false);
			}
		}
		else
		{
			if(statistics.activeInHierarchy)
			{
				statistics.SetActive(false);
			}

			// The notice is translated only when it turns active, so an already visible notice
			// keeps its text.
			if(!hiddenNotification.gameObject.activeInHierarchy)
			{
				hiddenNotification.gameObject.SetActive(true);
				LanguageManager.instance.SafeTranslateText(hiddenNotification, "popup_hide_player_detail");
			}
		}
	}

	private void TranslateText()
	{
		LanguageManager.instance.AssetMultilanguageChanger (header, headerSprite, false);
		LanguageManager.instance.SafeTranslateText (highestWinHeader, "highest_win");
		LanguageManager.instance.SafeTranslateText (totalGamesHeader, "total_games");
		LanguageManager.instance.SafeTranslateText (winRatioheader, "win_ratio");
		LanguageManager.instance.SafeTranslateText (bestCardHeader, "best_card");
	}
}
