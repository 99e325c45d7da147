using UnityEngine;
using UnityEngine.UI;
using System;

public class ListLeaderboard : MonoBehaviour {

	/// <summary>
	/// Nickname Player
	/// </summary>
	public Text nicknameText;
	
	public Text valueText;
	
	public Text rankText;
	
	public Image badges;
	
	public Image profilePicture;

	/// <summary>
	/// Leaderboard data
	/// </summary>
	LeaderboardData data;
	
	/// <summary>
	/// Leaderboard action functions
	/// </summary>
	Action<LeaderboardData> infoFunction;
	Action<string> mailFunction;

	[Header("Multi Langugage")]
	public Text btnInfoText;
	public Text btnMailText;

	/// <summary>
	/// Initialize leaderboard values
	/// </summary>
	/// <param name="source">Source.</param>
	/// <param name="info">Info Function</param>
	/// <param name="mail">Mail Function</param>
	public void Init(LeaderboardData source, Action<LeaderboardData> info, Action<string> mail)
	{
		data = source;
		infoFunction = info;
		mailFunction = mail;
		
		RankFormatter(source.ranking);

		if (!string.IsNullOrEmpty (data.dataPokerPlayer.playerURLProfilePicture)) {
			StartCoroutine (CoreAPI.instance.LoadImage (data.dataPokerPlayer.playerURLProfilePicture, null, profilePicture));
		}
		nicknameText.text = data.dataPokerPlayer.playerName.Length > 20 ? string.Format("{0}...", data.dataPokerPlayer.playerName.Substring(0,20)) : data.dataPokerPlayer.playerName;
		
		switch (source.rankingType) {
		case EnumData.LeaderboardType.richest:
			valueText.text = GlobalUtility.CurrencyFormater (source.richestChip);
			break;
		case EnumData.LeaderboardType.playTime:
			valueText.text = source.playTime;
			break;
		case EnumData.LeaderboardType.biggestWin:
			valueText.text = GlobalUtility.CurrencyFormater (source.dataPokerPlayer.profileHighestWin);
			break;
		case EnumData.LeaderboardType.totalWin:
			valueText.text = string.Format("{0}%", source.dataPokerPlayer.profileWinRatio.ToString());
			break;
		}
		
		LanguageManager.instance.SafeTranslateText(btnInfoText, "btn_info_leaderboard");
		LanguageManager.instance.SafeTranslateText(btnMailText, "btn_mail_leaderboard");
	}

	/// <summary>
	/// Rank is 3 then will have badges, else it will have ranking number
	/// </summary>
	/// <param name="rank"></param>
	void RankFormatter(int rank)
	{
		if(rank <= 3 && rank > 0)
		{
			if(rankText.enabled == true) rankText.enabled = false;
			badges.enabled = true;
			GlobalSystem.instance.SpriteRankFormatter(badges, rank);
		}
		else
		{
			if(badges.enabled = true) badges.enabled = false;
			rankText.enabled = true;
			rankText.text = rank.ToString();
		}
	}

	/// <summary>
	/// To trigger OnClick Info Function
	/// </summary>
	public void BtnInfo()
	{
		infoFunction(data);
	}

	/// <summary>
	/// To trigger OnClick Mail Function
	/// </summary>
	public void BtnMail()
	{
		mailFunction(data.dataPokerPlayer.playerName);
	}
}
