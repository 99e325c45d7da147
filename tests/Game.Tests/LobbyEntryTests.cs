/*
 * Each test sets replies for the lobby's entry APIs, enters the lobby, then drives it with
 * scripted clicks, waits and pointer moves. It checks popups, HUD texts, StaticData balances and
 * flags, and the forms of the requests sent. Shared helpers find the latest request to an API,
 * reach the global single and confirm popups, and fill empty string fields in the initial-data
 * reply. Status 0 replies check that the loading spinner hides and an error popup shows.
 */
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the lobby does by itself on entry (LobbySystem.Start and the popups it chains): daily login,
// daily spin, chip bag, ban and notification check, teaser -> guide -> tutorial -> guest warning, rating.
public class LobbyEntryTests : GameTest
{
	/// <summary>
	/// Returns the latest request whose path ends in a slash plus the API name. LINQ Last throws if
	/// no such request was sent.
	/// </summary>
	ReceivedRequest Last(string api)
	{
		return Requests.Last(r => r.Path.EndsWith("/" + api));
	}

	/// <summary>
	/// Shortcuts to the global single-button and confirm popups, read from GlobalSystem.instance on
	/// each access.
	/// </summary>
	PokerGlobalSingleButton Single { get { return GlobalSystem.instance.popupSingle; } }
	PokerGlobalConfirm Confirm { get { return GlobalSystem.instance.popupConfirm; } }

	/// <summary>
	/// Replaces every field written as an empty string in the initial reply file with the given
	/// value. A field that already holds a value is left untouched.
	/// </summary>
	void InitialWith(string field, string value)
	{
		string path = Path.Combine(answers, "telvifenInitial.php.json");
		File.WriteAllText(path, File.ReadAllText(path).Replace("\"" + field + "\": \"\"", "\"" + field + "\": \"" + value + "\""));
	}

	[Fact]
	public void TheDailyLoginRewardShowsInTheEventPopupAndSetsTheBalances()
	{
		// The reward 2500 with coin type 2 is expected as 2.5K with the first gold stack sprite.
		// The balance list sets the second currency entry to 5900.
		Answer("telvifenClaimDailyLogin.php", "{\"status\":1,\"message\":\"\",\"reward\":2500,\"coin_type_id\":2,\"playerCoin\":[" +
			"{\"currencyID\":1,\"chip\":125000},{\"currencyID\":2,\"chip\":5900},{\"currencyID\":3,\"chip\":56}],\"isRating\":0}");
		ToLobby();

		LobbySystem lobby = LobbySystem.instance;
		Assert.True(lobby.popupEvent.activeSelf);
		Assert.True(lobby.panelDailyLogin.activeSelf);
		LoginBonus reward = lobby.popupEvent.GetComponent<LobbyEvent>().rewardTile;
		Assert.Equal("2.5K", reward.rewardValue.text);
		Assert.Equal("goldStackSprite[0]", reward.rewardImage.sprite.name);
		Assert.Equal("Day 1", reward.dailyTxt.text);
		Assert.False(reward.clearImage.gameObject.activeSelf);
		Assert.Equal(5900, StaticData.listStaticCurrency[1].value);
		Assert.False(StaticData.isShowDailyLogin);
		// While the daily login popup is shown, the spin check has not been requested yet.
		Assert.False(Asked("telvifenCheckDailySpinner.php"));
	}

	[Fact]
	public void AnAlreadyClaimedDailyLoginShowsNoPopupAndGoesOnToTheSpinCheck()
	{
		Answer("telvifenClaimDailyLogin.php", "{\"status\":0,\"message\":\"already claimed\"}");
		ToLobby();

		// Status 0 leaves the reward tile empty and moves straight on to the spin check. The
		// silver label is compared with its color tags stripped.
		Assert.True(string.IsNullOrEmpty(LobbySystem.instance.popupEvent.GetComponent<LobbyEvent>().rewardTile.rewardValue.text));
		Assert.True(Asked("telvifenCheckDailySpinner.php"));
		Assert.True(StaticData.isSpinAvailable);
		Assert.Equal("125K", Find<HUDSystem>().silver.text.Replace("<color=#FFFFFF>", "").Replace("</color>", ""));
	}

	[Fact]
	public void TheDailySpinListsThePrizesAndASpinClaimsTheReward()
	{
		Answer("telvifenDailySpinner.php", "{\"status\":1,\"message\":\"\",\"dailySpinner\":[{\"coin_type_id\":1,\"value\":1000,\"stack_id\":1}," +
			"{\"coin_type_id\":2,\"value\":50,\"stack_id\":2},{\"coin_type_id\":3,\"value\":5,\"stack_id\":1}]}");
		Answer("telvifenClaimDailySpinner.php", "{\"status\":1,\"message\":\"\",\"stackId\":3,\"reward\":{\"id\":2,\"value\":5000,\"coin_type_id\":1}}");
		ToLobby();
		// The spin only becomes available after the event popup is closed.
		Assert.False(StaticData.isSpinAvailable);
		Run("click LobbySystem.ClosePopupEvent", "wait 5");
		Assert.True(StaticData.isSpinAvailable);

		Run("click LobbySystem.ShowDailySpin", "click DailySpinSystem2.OpenPopUpDailySpin", "wait 5");
		Assert.True(LobbySystem.instance.popupDailySpin.activeSelf);
		// Prize values 1000, 50 and 5 show as 1K, 50 and 5 in the TextCoin labels. The second
		// prize's coin type 2 picks the coin sprite at index 1.
		Assert.Equal(new[] { "1K", "50", "5" }, new[] { 1, 2, 3 }.Select(i => GameObject.Find("TextCoin" + i).GetComponent<Text>().text));
		Assert.Equal("GoldCoinSprite[1]", GameObject.Find("ImageCoin2").GetComponent<Image>().sprite.name);

		// A swipe down on the handle spins the wheel and claims the prize once.
		Answer("telvifenCheckSession.php", "{\"status\":1,\"playerId\":1001,\"chips\":[{\"currencyId\":1,\"chip\":130000},{\"currencyId\":2,\"chip\":3400},{\"currencyId\":3,\"chip\":56}]}");
		// Press at y 600, grab the handle, move down to y 550 and release; this downward drag is
		// what starts the spin.
		Run("mouse 540 600", "press", "click DailySpinSystem2.DragHandle", "mouse 540 550", "wait 5", "release", "wait 5");
		Assert.Single(Requests, r => r.Path.EndsWith("/telvifenClaimDailySpinner.php"));
		DailySpinSystem2 wheel = Find<DailySpinSystem2>();
		// stackId 3 with value 5000 shows as 5K with the third silver reward sprite, and the close
		// button is hidden while the wheel turns.
		Assert.Equal("5K", wheel.TextRewardChip.text);
		Assert.Equal("SilverRewardSprite[2]", wheel.ChipSprite.sprite.name);
		Assert.False(wheel.ButtonClose.activeSelf);

		// The wheel slows and stops on the server's prize; the reward shows with the balances the server has now.
		for (int i = 0; i < 60 && !wheel.PopUpRewardDailySpin.activeSelf; i++)
			Run("wait 30");
		Assert.True(wheel.PopUpRewardDailySpin.activeSelf);
		// Prize index 2 matches reward id 2 from the claim reply, and a speed of 0 shows the wheel
		// has stopped.
		Assert.Equal(2, wheel.GetIndexPrize());
		Assert.Equal(0, wheel.speed);
		Assert.Contains("130K", Find<HUDSystem>().silver.text);

		// A tap closes it, and the lobby offers no second spin today.
		Run("wait 30", "press", "wait 30", "release");
		Assert.False(LobbySystem.instance.popupDailySpin.activeSelf);
		Assert.False(LobbySystem.instance.btnDailySpin.activeSelf);
	}

	[Fact]
	public void ARefusedSpinClaimShowsANoticeThatClosesTheWheel()
	{
		// Status 2 is a refusal: a notice popup appears, and dismissing it closes the wheel and
		// hides the spin button.
		Answer("telvifenClaimDailySpinner.php", "{\"status\":2,\"message\":\"\",\"stackId\":0,\"reward\":{}}");
		ToLobby();
		Run("click LobbySystem.ShowDailySpin", "click DailySpinSystem2.OpenPopUpDailySpin", "wait 5", "click DailySpinSystem2.ButtonSpin", "wait 5");
		Assert.True(Single.gameObject.activeSelf);
		Assert.Equal(Says("global_title_notice"), Single.txtNotice.text);
		Run("click PokerGlobalSingleButton.BtnSingle");
		Assert.False(LobbySystem.instance.btnDailySpin.activeSelf);
		Assert.False(LobbySystem.instance.popupDailySpin.activeSelf);
	}

	[Fact]
	public void TheSpinButtonSpinsTheWheelToThePrize()
	{
		// stackId 1 with reward id 5 stops the wheel on prize index 5, so the index follows the
		// reward id rather than the stack.
		Answer("telvifenClaimDailySpinner.php", "{\"status\":1,\"message\":\"\",\"stackId\":1,\"reward\":{\"id\":5,\"value\":1000,\"coin_type_id\":1}}");
		ToLobby();
		Run("click LobbySystem.ShowDailySpin", "click DailySpinSystem2.OpenPopUpDailySpin", "wait 5", "click DailySpinSystem2.ButtonSpin");
		DailySpinSystem2 wheel = Find<DailySpinSystem2>();
		for (int i = 0; i < 60 && !wheel.PopUpRewardDailySpin.activeSelf; i++)
			Run("wait 30");
		Assert.True(wheel.PopUpRewardDailySpin.activeSelf);
		Assert.Equal(5, wheel.GetIndexPrize());
	}

	[Fact]
	public void FailedSpinRequestsHideTheLoadingAndAFailedClaimClosesTheWheel()
	{
		Answer("telvifenDailySpinner.php", "{\"status\":0,\"message\":\"Server busy\"}");
		Answer("telvifenCheckDailySpinner.php", "{\"status\":0,\"message\":\"Server busy\"}");
		Answer("telvifenClaimDailySpinner.php", "{\"status\":0,\"message\":\"Server busy\"}");
		ToLobby();
		Run("click LobbySystem.ShowDailySpin", "click DailySpinSystem2.OpenPopUpDailySpin", "wait 5");
		// With status 0 from the prize list, the loading spinner is hidden again and the generic
		// error text is shown.
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
		Assert.Equal(Says("mail_something_wrong"), TakePopup());

		Run("click DailySpinSystem2.CheckDailySpinner", "wait 3");
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
		Assert.Equal(Says("mail_something_wrong"), TakePopup());

		// A failed claim shows the same error text and also closes the wheel.
		Run("click DailySpinSystem2.ButtonSpin", "wait 5");
		Assert.Equal(Says("mail_something_wrong"), TakePopup());
		Assert.False(LobbySystem.instance.popupDailySpin.activeSelf);
	}

	[Fact]
	public void ClaimingTheChipBagAddsTheChipsAndSaysSo()
	{
		Answer("telvifenClaimChipBag.php", "{\"status\":1,\"message\":\"\",\"chip\":[{\"currencyID\":1,\"chip\":130000},{\"currencyID\":2,\"chip\":3400},{\"currencyID\":3,\"chip\":56}]}");
		ToLobby();
		// The chip bag status is requested on entry, carrying member id 1001 in its form.
		Assert.Equal("1001", Last("telvifenGetChipBag.php").Form["memberId"]);

		Run("click LobbySystem.ChipBag", "wait 30");

		Assert.True(Asked("telvifenClaimChipBag.php"));
		Assert.Equal(Says("lobby_claim_pouch"), Single.txtConfirm.text);
		// The first currency entry takes the new silver total of 130000, shown on the HUD as 130K.
		Assert.Equal(130000, StaticData.listStaticCurrency[0].value);
		Assert.Equal("130K", Find<HUDSystem>().silver.text);
	}

	[Fact]
	public void TheChipBagIsOnlyClaimedWhenReadyAndARefusalSaysNotYet()
	{
		// isOk 0 means the bag is not ready: tapping it sends no claim and the glow stays off.
		Answer("telvifenGetChipBag.php", "{\"status\":1,\"message\":\"\",\"isOk\":0}");
		ToLobby();
		Run("click LobbySystem.ChipBag", "wait 5");
		Assert.False(Asked("telvifenClaimChipBag.php"));
		Assert.False(LobbySystem.instance.chipBagGlow.activeSelf);

		Answer("telvifenGetChipBag.php", "{\"status\":1,\"message\":\"\",\"isOk\":1}");
		Answer("telvifenClaimChipBag.php", "{\"status\":2,\"message\":\"\",\"chip\":[]}");
		// Refreshing the bag status with isOk 1 lets the tap send a claim. Claim status 2 then
		// gives the fail text and leaves silver at 125000.
		Run("click LobbySystem.GetChipBagTimeRemaining", "wait 3", "click LobbySystem.ChipBag", "wait 5");
		Assert.Equal(Says("lobby_claim_pouch_fail"), Single.txtConfirm.text);
		Assert.Equal(125000, StaticData.listStaticCurrency[0].value);
	}

	[Fact]
	public void TheChipBagFillsInStagesAsItsCountdownRuns()
	{
		// With chipBagTime 4, the bag sprite moves to index 1 after the first wait and to index 2
		// after the next.
		Answer("telvifenCheckBanNew.php", "{\"status\":1,\"message\":\"\",\"time\":\"\",\"statusInbox\":0,\"statusAchievement\":0,\"chipBagTime\":4}");
		ToLobby();
		Run("click LobbySystem.CheckBan", "wait 75");
		Assert.Equal("spritesChipBags[1]", LobbySystem.instance.imageChipbag.sprite.name);
		Run("wait 60");
		Assert.Equal("spritesChipBags[2]", LobbySystem.instance.imageChipbag.sprite.name);
	}

	[Fact]
	public void AFailedBanCheckWaitsForTheUserBeforeAskingAgain()
	{
		// A status 0 check sends only one request while its error popup is pending. After the
		// popup is taken, a second request follows within the next wait.
		Answer("telvifenCheckBanNew.php", "{\"status\":0,\"message\":\"Server busy\"}");
		ToLobby();
		Run("click LobbySystem.CheckBan", "wait 10");
		Assert.Single(Apis(), a => a == "telvifenCheckBanNew.php");
		Assert.Contains("Server busy", TakePopup());
		Run("wait 3");
		Assert.Equal(2, Apis().Count(a => a == "telvifenCheckBanNew.php"));
	}

	// A failed check for an unfinished game leaves the lobby usable.
	[Fact]
	public void AFailedReconnectCheckHidesTheLoading()
	{
		Answer("telvifenGetPlayerGameDetail.php", "{\"status\":0,\"message\":\"Server busy\"}");
		ToLobby();
		Run("click LobbySystem.checkReconnect", "wait 3");
		Assert.True(Asked("telvifenGetPlayerGameDetail.php"));
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void ABannedPlayerIsLoggedOutToTheLoginSceneWithTheBanPopup()
	{
		// Status 2 with a time sends the player to the Login scene, clears the API session, and
		// shows the ban text built with that time.
		Answer("telvifenCheckBanNew.php", "{\"status\":2,\"message\":\"\",\"time\":\"2031-01-01 10:00\",\"duration\":86400,\"statusInbox\":0,\"statusAchievement\":0,\"chipBagTime\":0}");
		ToLobby();
		Run("click LobbySystem.CheckBan", "wait 5");

		Assert.Equal("1001", Last("telvifenCheckBanNew.php").Form["memberId"]);
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal(Says("global_ban_account", "2031-01-01 10:00"), Single.txtConfirm.text);
		Assert.Equal(string.Empty, StaticData.apiSession);
	}

	[Fact]
	public void BanStatusesAndNotificationsSetTheChatBanAndTheDots()
	{
		// Status 3 sets only the chat ban and keeps the player in the lobby. The inbox and
		// achievement dots follow the ban reply first, then the notification reply once the
		// achievement popup closes.
		Answer("telvifenCheckBanNew.php", "{\"status\":3,\"message\":\"\",\"time\":\"\",\"statusInbox\":1,\"statusAchievement\":0,\"chipBagTime\":0}");
		Answer("telvifenStatusNotification.php", "{\"status\":1,\"message\":\"\",\"statusInbox\":0,\"statusAchievement\":1}");
		ToLobby();
		Run("click LobbySystem.CheckBan", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.True(StaticData.isBannedChat);
		Assert.True(LobbySystem.instance.inboxNotification.enabled);
		Assert.False(LobbySystem.instance.achievementBtnNotification.enabled);

		Run("click LobbySystem.ClosePopupAchievement", "wait 5");
		Assert.False(LobbySystem.instance.inboxNotification.enabled);
		Assert.True(LobbySystem.instance.achievementBtnNotification.enabled);

		// Status 2 with an empty time gives the permanent ban text instead of the timed one.
		Answer("telvifenCheckBanNew.php", "{\"status\":2,\"message\":\"\",\"time\":\"\",\"statusInbox\":0,\"statusAchievement\":0,\"chipBagTime\":0}");
		Run("click LobbySystem.CheckBan", "wait 5");
		Assert.Equal(Says("global_ban_account_permanent"), Single.txtConfirm.text);
	}

	// After the daily login popup, the banner, then the guide, then the tutorial offer, then the guest warning.
	[Fact]
	public void TheEntryPopupsComeInTheirOrderUpToTheGuestWarning()
	{
		ToLobby();
		LobbySystem lobby = LobbySystem.instance;
		Assert.True(lobby.popupEvent.activeSelf);
		// The banner image is not loaded while the event popup is up; it appears only after that
		// popup closes.
		Assert.Null(lobby.imageBanner.sprite);

		Run("click LobbySystem.ClosePopupEvent", "wait 5");
		Assert.True(lobby.panelBanner.activeSelf);
		Assert.Equal("banner.png", lobby.imageBanner.sprite.name);
		Assert.False(lobby.loadingBanner.activeSelf);

		Run("click LobbySystem.CloseBanner");
		Assert.True(lobby.panelGuide.activeSelf);
		// The tutorial offer only appears after the guide closes.
		Assert.False(Confirm.gameObject.activeSelf);

		Run("click LobbySystem.CloseGuide");
		Assert.False(lobby.panelGuide.activeSelf);
		Assert.Equal(Says("lobby_popup_view_tuto"), Confirm.txtConfirm.text);

		Run("click PokerGlobalConfirm.BtnNo");
		Assert.Equal(Says("popup_guest_warning_content"), Confirm.txtConfirm.text);
		Run("click PokerGlobalConfirm.BtnNo", "wait 5");
		// For this player, declining the guest warning does not start quick play, so no game list
		// request is sent.
		Assert.False(Asked("telvifenOpenGame.php"));
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void AVideoTeaserCanBeSkippedAndTakingTheTutorialOffersTheTutorialScene()
	{
		string path = Path.Combine(answers, "telvifenInitial.php.json");
		// contentType 0 together with a video url opens the teaser panel after the event popup,
		// and the teaser loads that video.
		File.WriteAllText(path, File.ReadAllText(path).Replace("\"contentType\": 1", "\"contentType\": 0"));
		InitialWith("video_url", "http://127.0.0.1/casino/video/teaser.mp4");
		ToLobby();
		Run("click LobbySystem.ClosePopupEvent", "wait 5");
		Assert.True(LobbySystem.instance.panelTeaser.activeSelf);
		Assert.Contains("MediaPlayerCtrl load http://127.0.0.1/casino/video/teaser.mp4", Output);

		Run("click LobbySystem.skipVideo");
		Assert.False(LobbySystem.instance.panelTeaser.activeSelf);
		Assert.Equal(Says("lobby_popup_view_tuto"), Confirm.txtConfirm.text);
		Run("click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("Poker Tutorial", Application.loadedLevelName);
	}

	[Fact]
	public void RatingNowSendsTheRatingAndOpensTheStorePage()
	{
		InitialWith("urlRating", "http://127.0.0.1/store/poker");
		// isRating 1 from the check opens the review popup. Rating now sends updateRating 1 with
		// the member id and opens the urlRating address.
		Answer("telvifenCheckRating.php", "{\"status\":1,\"message\":\"\",\"isRating\":1}");
		Answer("telvifenUpdateRating.php", "{\"status\":1,\"message\":\"\",\"isRating\":1}");
		ToLobby();
		Run("click LobbySystem.CheckReview", "wait 3");
		Assert.True(LobbySystem.instance.popupReview.activeSelf);

		Run("click LobbySystem.BtnRateNow", "wait 3");
		Assert.Equal("1", Last("telvifenUpdateRating.php").Form["updateRating"]);
		Assert.Equal("1001", Last("telvifenUpdateRating.php").Form["memberId"]);
		Assert.False(LobbySystem.instance.popupReview.activeSelf);
		Assert.Contains("open url http://127.0.0.1/store/poker", Output);
	}

	[Fact]
	public void NoReviewAskedShowsNoPopupAndNoThanksOpensNothing()
	{
		InitialWith("urlRating", "http://127.0.0.1/store/poker");
		// isRating 0 keeps the popup closed. No thanks sends updateRating 2 and opens no url.
		Answer("telvifenCheckRating.php", "{\"status\":1,\"message\":\"\",\"isRating\":0}");
		Answer("telvifenUpdateRating.php", "{\"status\":1,\"message\":\"\",\"isRating\":0}");
		ToLobby();
		Run("click LobbySystem.CheckReview", "wait 3");
		Assert.False(LobbySystem.instance.popupReview.activeSelf);

		Run("click LobbySystem.BtnNoThanks", "wait 3");
		Assert.Equal("2", Last("telvifenUpdateRating.php").Form["updateRating"]);
		Assert.DoesNotContain("open url", Output);
	}
}
