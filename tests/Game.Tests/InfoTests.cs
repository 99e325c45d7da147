/*
 * Opens the lobby's information panels and checks what they show from the backend's answers and
 * from socket announcements. The jackpot and event panels build one tile per entry. The guide
 * fills its buttons from a banner answer and sends each button either to a URL or to the details
 * popup. Announcements queue, show one at a time and leave once shown. The static panels share one
 * second layer, where opening one panel closes the one before.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The lobby's information: jackpot, guide banners, events, announcements and the static panels.
public class InfoTests : GameTest
{
	[Fact]
	public void TheJackpotShowsEachCurrencysAmountWithEachWinningHand()
	{
		// Two currencies and two winning hands give four tiles.
		Answer("telvifenJackpotDetail.php", "{\"status\":1,\"jackpot\":[{\"coin_type_id\":1,\"jackpot\":2500000},{\"coin_type_id\":2,\"jackpot\":48000}]," +
			"\"jackpotCard\":[{\"jackpot_card_id\":1,\"jackpot_card\":\"Royal Flush\",\"win_type\":2,\"ratio\":0.5,\"card\":[{\"card_id\":0},{\"card_id\":12},{\"card_id\":11},{\"card_id\":10},{\"card_id\":9}]}," +
			"{\"jackpot_card_id\":2,\"jackpot_card\":\"Four of a Kind\",\"win_type\":1,\"ratio\":20,\"card\":[{\"card_id\":0},{\"card_id\":13},{\"card_id\":26},{\"card_id\":39},{\"card_id\":1}]}]}");
		ToLobby();
		Run("click LobbySystem.ShowJackpotPop", "click LobbyJackpot.CheckJackpot", "wait 3");
		JackpotPrefab[] tiles = ShopTests.Rows<JackpotPrefab>();
		// Tiles come grouped by currency, with every hand repeated for each: 2500000 shows as 2.5M
		// and 48000 as 48K.
		Assert.Equal(new[] { "2.5M", "2.5M", "48K", "48K" }, tiles.Select(tile => tile.jackpotAmount.text));
		Assert.Equal(new[] { "Royal Flush", "Four of a Kind", "Royal Flush", "Four of a Kind" }, tiles.Select(tile => tile.jackpotName.text));
		// Only the first tile of each currency group is checked for its title.
		Assert.Equal(new[] { "jackpot_title_silver", "jackpot_title_gold" }, new[] { tiles[0].jackpotTitle.text, tiles[2].jackpotTitle.text });
		// win_type 2 shows the jackpot-win key and win_type 1 the blind-win key, each as the bare
		// key.
		Assert.Equal(new[] { "lobby_win_jackpot", "lobby_win_blind" }, new[] { tiles[0].jackpotRatio.text, tiles[1].jackpotRatio.text });
		// Gold tiles use the second coin sprite.
		Assert.Equal("coinSprite[1]", tiles[2].coin.sprite.name);
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void TheGuideLoadsItsBannersAndItsButtonsOpenTheirPages()
	{
		Answer("telvifenGetActiveBanner.php", "{\"status\":1,\"data\":[{\"master_image\":\"http://127.0.0.1/casino/images/guide_main.png\"," +
			"\"image_1\":\"http://127.0.0.1/casino/images/guide_1.png\",\"image_2\":\"http://127.0.0.1/casino/images/guide_2.png\",\"image_3\":\"\",\"image_4\":\"\"," +
			"\"image_1_url\":\"\",\"image_2_url\":\"http://127.0.0.1/casino/html/rules.html\",\"image_3_url\":\"\",\"image_4_url\":\"\"}]}");
		ToLobby();
		Run("click LobbySystem.OpenGuide", "click LobbyGuide.GetGuideImage", "wait 5");
		LobbyGuide guide = Find<LobbyGuide>();
		Assert.Equal("guide_main.png", guide.mainImage.sprite.name);
		// Button 1 takes image_2: the buttons are counted from 0 while the images are counted from
		// 1.
		Assert.Equal("guide_2.png", guide.guideDetailsButtonBG[1].image.sprite.name);
		// A button with a picture hides its overlay.
		Assert.False(guide.guideDetailsButtonBGOverlay[1].activeSelf);

		Run("click LobbyGuide.OpenGuide 1");
		// Button 1 has image_2_url, so it opens that page.
		Assert.Contains("open url http://127.0.0.1/casino/html/rules.html", Output);
		Run("click LobbyGuide.OpenGuide 0");
		// Button 0's URL is empty, so it opens the details popup instead.
		Assert.True(Find<LobbySystem>().popupGuideDetails.activeSelf);
		Assert.Equal("guide_topup", guide.guideDetailsContent.text);
	}

	[Fact]
	public void OpeningTheEventsPanelLoadsTheEventsAsTilesThatOpenTheirContent()
	{
		Answer("telvifenEvent.php", "{\"status\":1,\"data\":[{\"eventId\":7,\"urlEvent\":\"http://127.0.0.1/casino/html/event7.html\",\"urlImage\":\"event7.png\",\"urlThumbnail\":\"event7_thumb.png\"}," +
			"{\"eventId\":8,\"urlEvent\":\"http://127.0.0.1/casino/html/event8.html\",\"urlImage\":\"event8.png\",\"urlThumbnail\":\"event8_thumb.png\"}]}");
		ToLobby();
		Run("click LobbySystem.ShowPopupEvent", "click LobbySystem.BtnPanelEvent", "wait 3");
		// The event request names the platform as android.
		Assert.Equal("android", Requests.Single(r => r.Path.EndsWith("telvifenEvent.php")).Form["platformID"]);
		Assert.Equal(new[] { 7, 8 }, StaticData.listEventData.Select(e => e.eventID));
		// Each tile shows its thumbnail, and a tap opens that event's content.
		Assert.True(Asked("event7_thumb.png") && Asked("event8_thumb.png"));
		ButtonLobbyEvent[] tiles = ShopTests.Rows<ButtonLobbyEvent>();
		Assert.Equal(2, tiles.Length);
		Assert.True(tiles[1].thumbnail.gameObject.activeSelf);
		foreach (ButtonLobbyEvent tile in tiles)
			tile.ExecuteClick();
		Assert.True(Find<LobbySystem>().popupEventContent.activeSelf);
		// Each tile opens the URL of its own event.
		Assert.Contains("open url http://127.0.0.1/casino/html/event7.html", Output);
		Assert.Contains("open url http://127.0.0.1/casino/html/event8.html", Output);
	}

	[Fact]
	public void AnnouncementsScrollOneAtATimeAndGoAfterOnePass()
	{
		ToLobby();
		Run("recv announcement success {\"announcementText\":\"Weekend tournament\",\"announcementUrl\":\"http://127.0.0.1/casino/html/t.html\",\"typeAnnouncement\":1}",
			"recv announcement success {\"announcementText\":\"Double chips\",\"announcementUrl\":\"\",\"typeAnnouncement\":0}", "wait 20");
		// Only one of the two queued announcements is on screen at a time.
		ListAnnouncementInfo shown = Assert.Single(ShopTests.Rows<ListAnnouncementInfo>());
		// typeAnnouncement 1 is colored FFCA43 and typeAnnouncement 0 is white.
		Assert.Equal("<color=#FFCA43>Weekend tournament</color>", shown.AnnoucementTextPlace.text);
		// After 20 seconds the text has moved left past its start.
		Assert.True(shown.runningTextRect.anchoredPosition.x < 0);
		Run("click ListAnnouncementInfo.AnnouncementPress");
		Assert.Contains("open url http://127.0.0.1/casino/html/t.html", Output);

		// 250 seconds let the first announcement finish and the second take its place.
		Run("wait 250");
		Assert.Equal("<color=#FFFFFF>Double chips</color>", Assert.Single(ShopTests.Rows<ListAnnouncementInfo>()).AnnoucementTextPlace.text);
		Run("wait 250");
		Assert.Empty(ShopTests.Rows<ListAnnouncementInfo>());
		// After one pass each, both the rows and the global list are empty.
		Assert.Empty(StaticData.listGlobalAnnouncement);
	}

	[Fact]
	public void TheStaticPanelsOpenOneAtATime()
	{
		ToLobby();
		LobbySystem lobby = Find<LobbySystem>();
		Run("click LobbySystem.OpenFaq", "click LobbyFaq.TranslateText");
		// The FAQ opens on the second layer together with its overlay.
		Assert.True(lobby.popupFaq.activeSelf && lobby.secondOverlay.activeSelf);
		Assert.Equal("FAQ", Find<LobbyFaq>().faqText.text);
		Run("click LobbySystem.OpenRules");
		// Opening Rules closes the FAQ.
		Assert.False(lobby.popupFaq.activeSelf);
		Assert.True(lobby.popupRules.activeSelf);
		Run("click LobbySystem.OpenContactUs");
		Assert.True(lobby.popupContactUs.activeSelf && !lobby.popupRules.activeSelf);
		Run("click LobbySystem.CloseAllSecondLayerPopupCondition");
		// CloseAllSecondLayerPopupCondition closes the open panel and the overlay.
		Assert.False(lobby.popupContactUs.activeSelf || lobby.secondOverlay.activeSelf);
	}

	[Fact]
	public void TheComingSoonTeaserShowsItsPicture()
	{
		ToLobby();
		Run("open LobbySystem.comingSoonTeaser", "wait 2");
		// The teaser shows the first coming-soon sprite.
		Assert.Equal("comingSoonSprite[0]", Find<LobbyTeaser>().comingSoon.sprite.name);
	}
}
