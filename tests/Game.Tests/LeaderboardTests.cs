/*
 * A fixed four-player richest list is set as the leaderboard reply, the popup is opened through
 * scripted clicks, and the tests read the row components built under the list parent. They check
 * row texts, the badge or rank number, the info popup for visible and hidden players, the mail
 * shortcut into the inbox's write tab, and that the list is requested once.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The leaderboard: the richest players, a player's info and a mail to a ranked player.
public class LeaderboardTests : GameTest
{
	/// <summary>
	/// Four rows cover both rank displays: the first three get a badge and the fourth a number. The
	/// second row has profileStatus 1, which the hidden-player test uses, and the first row's chip
	/// of 125000000 is expected to show as 125M.
	/// </summary>
	const string FourRichest = "{\"status\":1,\"richest\":[" +
		"{\"ranking\":1,\"playerid\":4001,\"avatar\":\"\",\"title\":\"\",\"playerName\":\"Agus Wijaya\",\"totalGame\":1520,\"winRatio\":61.4,\"bestCard\":\"Royal Flush\",\"profileStatus\":0,\"achievementId\":0,\"highestWin\":9800000,\"chip\":125000000}," +
		"{\"ranking\":2,\"playerid\":4002,\"avatar\":\"\",\"title\":\"\",\"playerName\":\"Maya Lestari\",\"totalGame\":870,\"winRatio\":55,\"bestCard\":\"Four of a Kind\",\"profileStatus\":1,\"achievementId\":0,\"highestWin\":4500000,\"chip\":87500000}," +
		"{\"ranking\":3,\"playerid\":4003,\"avatar\":\"\",\"title\":\"\",\"playerName\":\"Joko\",\"totalGame\":640,\"winRatio\":48,\"bestCard\":\"Full House\",\"profileStatus\":0,\"achievementId\":0,\"highestWin\":2100000,\"chip\":40250000}," +
		"{\"ranking\":4,\"playerid\":4004,\"avatar\":\"\",\"title\":\"\",\"playerName\":\"Dewi Anggraini\",\"totalGame\":300,\"winRatio\":40,\"bestCard\":\"Flush\",\"profileStatus\":0,\"achievementId\":0,\"highestWin\":800000,\"chip\":15000000}]}";

	/// <summary>
	/// Collects the ListLeaderboard from each child of the richest list parent in child order, so
	/// index 0 is the first row shown.
	/// </summary>
	ListLeaderboard[] Rows()
	{
		Transform parent = Find<LobbyLeaderboard>().richestListParent;
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<ListLeaderboard>()).ToArray();
	}

	/// <summary>
	/// Sets the leaderboard reply, enters the lobby, and opens the popup with the richest toggle
	/// on. It then asks for the list and waits for the rows to be built.
	/// </summary>
	void OpenLeaderboard()
	{
		Answer("telvifenLeaderBoard.php", FourRichest);
		ToLobby();
		Run("click LobbySystem.ShowPopupLeaderboard", "toggle LobbyLeaderboard.isRichest on", "click LobbyLeaderboard.CallLeaderboardList", "wait 5");
	}

	[Fact]
	public void TheRichestAreListedWithTheirInfoAndAMailToOneFillsTheWriteTab()
	{
		OpenLeaderboard();
		Assert.Equal(StaticData.playerId.ToString(), Requests.Last().Form["playerId"]);
		ListLeaderboard[] rows = Rows();
		Assert.Equal(new[] { "Agus Wijaya", "Maya Lestari", "Joko", "Dewi Anggraini" }, rows.Select(r => r.nicknameText.text));
		Assert.Equal("125M", rows[0].valueText.text);

		rows[0].BtnInfo();
		LobbyInfo info = Find<LobbyLeaderboard>().popupInfo.GetComponent<LobbyInfo>();
		// The win ratio 61.4 is shown as 61%, while highest win and total games stay as plain
		// unformatted numbers.
		Assert.Equal(new[] { "Agus Wijaya", "4001", "9800000", "1520", "61%", "Royal Flush" },
			new[] { info.nickname.text, info.playerID.text, info.highestWin.text, info.totalGames.text, info.winRatio.text, info.bestCard.text });

		rows[0].BtnMail();
		LobbyInbox inbox = Find<LobbyInbox>();
		Assert.Equal("Agus Wijaya", inbox.inputNickname.text);
		Assert.True(inbox.isWriteMail.isOn);
		Assert.Same(Find<LobbySystem>().popupInbox, inbox.gameObject);
	}

	[Fact]
	public void TheTopThreeGetTheirBadgeAndTheRestTheirNumber()
	{
		OpenLeaderboard();
		ListLeaderboard[] rows = Rows();
		Assert.Equal("rankSprite[2]", rows[2].badges.sprite.name);
		Assert.False(rows[2].rankText.enabled);
		Assert.False(rows[3].badges.enabled);
		Assert.True(rows[3].rankText.enabled);
		Assert.Equal("4", rows[3].rankText.text);
	}

	[Fact]
	public void AHiddenPlayersStatisticsAreNotShown()
	{
		OpenLeaderboard();
		Rows()[1].BtnInfo();
		LobbyInfo info = Find<LobbyLeaderboard>().popupInfo.GetComponent<LobbyInfo>();
		Assert.False(info.statistics.activeSelf);
		Assert.True(info.hiddenNotification.gameObject.activeSelf);
		Assert.Equal(Says("popup_hide_player_detail"), info.hiddenNotification.text);
	}

	[Fact]
	public void TheListIsFetchedOnce()
	{
		OpenLeaderboard();
		// A second list call after the first has loaded sends no new request and adds no rows, so
		// there is still exactly one request and four rows.
		Run("click LobbyLeaderboard.CallLeaderboardList", "wait 3");
		Assert.Single(Requests, r => r.Path.EndsWith("telvifenLeaderBoard.php"));
		Assert.Equal(4, Rows().Length);
	}
}
