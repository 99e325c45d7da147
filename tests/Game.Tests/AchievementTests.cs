/*
 * Drives the lobby's achievement popup against canned backend answers for the list and claim
 * endpoints and checks what the screens show. OpenTitles installs a list answer, enters the lobby,
 * opens the popup on the title tab and waits for the list to load; Rows then picks out the row
 * objects the lists instantiated. The tests go on to the chips tab, the detail popup and the
 * claim, checking the claim request's form, the reward popup, the HUD balance and the lobby's
 * notification dot, and that a failed request leaves the loading spinner hidden.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Achievements: the title and chips tabs read from the backend, and claiming a cleared one.
public class AchievementTests : GameTest
{
	// Two title achievements (the first cleared) and three chip ones (in progress by time, cleared, claimed).
	const string List = "{\"status\":1,\"list\":[" +
		"{\"titleId\":3,\"achievementId\":1,\"achievementName\":\"Win 10 hands\",\"achievementReward\":5000,\"coinTypeId\":1,\"achievementStatus\":1,\"memberAchievementCount\":10,\"achievementValue\":10,\"titleString\":\"Rookie\",\"isTimed\":0}," +
		"{\"titleId\":4,\"achievementId\":2,\"achievementName\":\"Play 100 games\",\"achievementReward\":200,\"coinTypeId\":2,\"achievementStatus\":0,\"memberAchievementCount\":37,\"achievementValue\":100,\"titleString\":\"Regular\",\"isTimed\":0}," +
		"{\"titleId\":0,\"achievementId\":7,\"achievementName\":\"Play for one hour\",\"achievementReward\":1500,\"coinTypeId\":1,\"achievementStatus\":0,\"memberAchievementCount\":1200,\"achievementValue\":3600,\"isTimed\":1}," +
		"{\"titleId\":0,\"achievementId\":8,\"achievementName\":\"Win a pot of 50K\",\"achievementReward\":20,\"coinTypeId\":3,\"achievementStatus\":1,\"memberAchievementCount\":1,\"achievementValue\":1,\"isTimed\":0}," +
		"{\"titleId\":0,\"achievementId\":9,\"achievementName\":\"First game\",\"achievementReward\":500,\"coinTypeId\":1,\"achievementStatus\":2,\"memberAchievementCount\":1,\"achievementValue\":1,\"isTimed\":0}]}";

	/// <summary>
	/// The claim answer: the reward and title for achievement 1, plus a chip list of three currency
	/// balances, of which currency 1 at 130000 is what the HUD's silver field must show as 130K.
	/// </summary>
	const string Claimed = "{\"status\":1,\"message\":\"\",\"data\":{\"rewards\":5000,\"title\":\"Rookie\",\"coin_type\":1,\"achievement_id\":1}," +
		"\"chip\":[{\"currencyId\":1,\"chip\":130000},{\"currencyId\":2,\"chip\":3400},{\"currencyId\":3,\"chip\":56}]}";

	void OpenTitles(string list)
	{
		Answer("telvifenGameAchievementList.php", list);
		ToLobby();
		Run("click LobbySystem.ShowPopUpAchievement", "toggle LobbyAchievement.isTitle on", "click LobbyAchievement.GetAllAchievement", "wait 3");
	}

	static T[] Rows<T>() where T : Component
	{
		// Only objects whose names end in (Clone), as Unity names what Instantiate makes, so a
		// template row placed in the scene is not counted.
		return Object.FindObjectsOfType<T>().Where(row => row.name.EndsWith("(Clone)")).ToArray();
	}

	[Fact]
	public void TheTabsListTheAchievementsAndAClearedTitleIsClaimedForItsReward()
	{
		Answer("telvifenClaimAchievement.php", Claimed);
		OpenTitles(List);
		ListAchievementTitle[] titles = Rows<ListAchievementTitle>();
		Assert.Equal(2, titles.Length);
		// The second title is not cleared (status 0, 37 of 100), and its button shows the progress
		// as count / target.
		Assert.Equal("37 / 100", titles[1].buttonText.text);
		// The first title has status 1, cleared but not yet claimed, which lights the lobby's
		// notification dot.
		Assert.True(Find<LobbySystem>().achievementBtnNotification.enabled);

		Run("toggle LobbyAchievement.isTitle off", "toggle LobbyAchievement.isChips on", "click LobbyAchievement.ChangeContent");
		// Chip rows keep the list's order; only the cleared one (status 1) is wrapped in a colour
		// tag, while the in-progress and claimed ones stay plain.
		Assert.Equal(new[] { "Play for one hour", "<color=#00FF43>Win a pot of 50K</color>", "First game" },
			Rows<ListAchievementCoins>().Select(row => row.achievementDescription.text));

		Run("click ListAchievementTitle.InitPopUp");
		LobbyAchievementDetail detail = Find<LobbyAchievementDetail>();
		Assert.Contains("Rookie", detail.txtTitle.text);
		// The 5000 reward is shortened to 5K.
		Assert.Equal("5K", detail.txtReward.text);
		Run("click LobbyAchievementDetail.BtnClaim", "wait 3");
		// Exactly one claim request was sent, carrying achievement id 1 (the Rookie title) and the
		// logged-in member's id.
		var claim = Requests.Single(r => r.Path.EndsWith("telvifenClaimAchievement.php"));
		Assert.Equal("1", claim.Form["achievementId"]);
		Assert.Equal("1001", claim.Form["memberId"]);
		// Success shows the reward popup's text key and updates the HUD from the answer's chip
		// list.
		Assert.Contains("api_claim_reward_success", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Assert.Contains("130K", Find<HUDSystem>().silver.text);

		// The popup's button reloads the list; with nothing cleared any more the lobby's dot goes.
		Answer("telvifenGameAchievementList.php", List.Replace("\"achievementStatus\":1", "\"achievementStatus\":2"));
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 3");
		// Two list requests: the one made on opening and the reload from the popup's button.
		Assert.Equal(2, Requests.Count(r => r.Path.EndsWith("telvifenGameAchievementList.php")));
		Assert.False(Find<LobbySystem>().achievementBtnNotification.enabled);
	}

	[Fact]
	public void AFailedListOrClaimHidesTheLoading()
	{
		// A status 0 list answer must still end with the loading spinner hidden.
		OpenTitles("{\"status\":0,\"message\":\"Server busy\"}");
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);

		Answer("telvifenGameAchievementList.php", List);
		Answer("telvifenClaimAchievement.php", "{\"status\":0,\"message\":\"Server busy\"}");
		// A good list is loaded again and the claim meets a failing answer; the claim is checked
		// as sent, so the spinner assertion cannot pass merely because nothing was asked.
		Run("click LobbyAchievement.GetAllAchievement", "wait 3", "click ListAchievementTitle.InitPopUp", "click LobbyAchievementDetail.BtnClaim", "wait 3");
		Assert.True(Asked("telvifenClaimAchievement.php"));
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void AnAchievementNotYetClearedShowsItsProgressAndIsNotClaimed()
	{
		OpenTitles(List);
		Run("toggle LobbyAchievement.isTitle off", "toggle LobbyAchievement.isChips on", "click LobbyAchievement.ChangeContent",
			"click ListAchievementCoins.ClickButton");
		LobbyAchievement achievements = Find<LobbyAchievement>();
		// Timed achievement 7 counts seconds: 1200 of 3600 is shortened to 1.2K secs / 3.6K secs.
		Assert.Equal("1.2K secs / 3.6K secs", achievements.buttonText.text);
		// Not cleared, so the claim button is off and clicking the reward panel must send no
		// claim.
		Assert.False(achievements.buttonClaim.interactable);
		Run("click LobbyAchievement.PanelRewardClaim", "wait 3");
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenClaimAchievement.php"));
	}
}
