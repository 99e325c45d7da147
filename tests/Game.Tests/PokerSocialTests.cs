/*
 * Drives the poker table's social features end to end through scripted commands. A guest is
 * brought to a seat and taps a button, and each test checks the socket event sent. After a fed
 * server answer, it checks the balances and texts the table shows. GiftsAndRatios rewrites the
 * initial answer file so the table has one gift, one emoticon and currency ratios to work with.
 * Seated chains it with ToTable, Join and Sit, then clears the emit log. The invite tests go
 * through the Facebook lobby and a private-room invitation instead.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook.Unity;
using SocketIO;
using UnityEngine;
using Xunit;

// Tipping the dealer; emoticons, gifts and a player's profile; the table's shop; inviting friends.
public class PokerSocialTests : PokerTableTest
{
	// A gift (a rose for 300 gold), an emoticon for 10 gold and the conversion ratios both ways.
	void GiftsAndRatios()
	{
		// The answer file is edited in place; both callers run this before ToTable, ahead of the
		// lobby and table that show these lists.
		string file = Path.Combine(answers, "telvifenInitial.php.json");
		JsonNode initial = JsonNode.Parse(File.ReadAllText(file));
		initial["emotList"] = JsonNode.Parse("{\"emotTop\":[],\"emotAll\":[{\"id\":1,\"keywordSprite\":\"emot_smile\",\"keywordPrefab\":\"emot_smile_anim\",\"price\":10,\"currencyId\":2}]}");
		// The rose, id 7, sits in both the top list and the full list; its price of 300 is what
		// the profile's single listEmot entry later shows.
		initial["giftList"] = JsonNode.Parse("{\"giftTop\":[{\"id\":7,\"keywordSprite\":\"gift_rose\",\"keywordPrefab\":\"gift_rose_anim\",\"price\":300,\"currencyId\":2}],\"giftAll\":[{\"id\":7,\"keywordSprite\":\"gift_rose\",\"keywordPrefab\":\"gift_rose_anim\",\"price\":300,\"currencyId\":2}]}");
		// Each ratio converts originCurId to resultCurId. 1 to 2 at 0.01 turns 1000 silver into 10
		// gold, and 1 to 3 at 0.001 turns it into 1 diamond: the left and right values the shop
		// test reads.
		initial["currencyRatio"] = JsonNode.Parse("[{\"originCurId\":1,\"resultCurId\":2,\"ratio\":0.01},{\"originCurId\":1,\"resultCurId\":3,\"ratio\":0.001},"
			+ "{\"originCurId\":2,\"resultCurId\":1,\"ratio\":100},{\"originCurId\":2,\"resultCurId\":3,\"ratio\":0.1},{\"originCurId\":3,\"resultCurId\":1,\"ratio\":1000},{\"originCurId\":3,\"resultCurId\":2,\"ratio\":10}]");
		File.WriteAllText(file, initial.ToJsonString());
	}

	void Seated(params string[] inLobby)
	{
		GiftsAndRatios();
		ToTable(2000, inLobby);
		Join();
		Sit();
		// Clearing here leaves only what the test itself causes in the emit log, so Single() can
		// demand exactly one emit.
		SocketIOComponent.Emitted.Clear();
	}

	[Fact]
	public void TippingTheDealerSendsTheTipAndTheOwnTipTakesItsValueFromTheBalance()
	{
		Seated();
		// Two taps give one tip emit, as Single() below demands.
		Run("click PokerSystem.BtnTip", "click PokerSystem.BtnTip");
		Assert.Equal("{\"zoneId\":\"11\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("poker tip").Single());

		// Only the guest's own tip lowers the balance, by the zone's tipValue of 20 from Tables,
		// to 124980. Rina's tip still gets a hover line of its own.
		Run("recv poker tip success {\"playerId\":" + Rina + ",\"gameId\":5001}", "recv poker tip success {\"playerId\":" + Me + ",\"gameId\":5001}", "wait 5");
		Assert.Equal(new[] { "-20 Rina", "-20 Guest" }, Enumerable.Range(0, Table.parentTipHover.childCount).Select(i => Table.parentTipHover.GetChild(i).GetComponent<UnityEngine.UI.Text>().text));
		Assert.Equal(124980, StaticData.listStaticCurrency[0].value);
		// 124980 is shown as 124.98K inside the white colour tag.
		Assert.Equal("<color=#FFFFFF>124.98K</color>", Table.txtChipSilver.text);

		// Another game's tip is not this table's.
		Run("recv poker tip success {\"playerId\":" + Me + ",\"gameId\":4999}", "wait 2");
		Assert.Equal(124980, StaticData.listStaticCurrency[0].value);
	}

	[Fact]
	public void APlayersProfileShowsTheStatsAndAGiftIsSentAndPaidInGold()
	{
		Seated();
		// Once seated, the guest's frame is no longer among listPlayer. The first PokerPlayer
		// shortcut is therefore Rina's, with the fixed 9000 and Flush stats that Player writes.
		Run("click PokerPlayer.BtnShowShortcut");
		Assert.True(Table.profile.gameObject.activeSelf);
		Assert.Equal("<color=#FFFFFF>Rina</color>", Table.profile.txtName.text);
		Assert.Equal("<color=#FFFFFF>9000</color>", Table.profile.txtHighestWinValue.text);
		Assert.Equal("<color=#FFFFFF>Flush</color>", Table.profile.txtBestCardValue.text);
		// The profile's only listEmot entry is the rose from the gift list.
		Assert.Equal("<color=#FFFFFF>300</color>", Table.profile.listEmot.Single().txtEmotPrice.text);

		Run("click ListEmot.BtnEmot");
		// The gift goes out as emoticonType 2 with the rose's id 7, from 1001 to Rina's 2002.
		Assert.Equal("{\"fromPlayerId\":\"1001\",\"toPlayerId\":\"2002\",\"emoticonId\":\"7\",\"emoticonType\":\"2\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}",
			Emits("poker send emoticon").Single());
		Run("recv poker send emoticon success {\"fromPlayerId\":" + Me + ",\"toPlayerId\":" + Rina + ",\"emoticonId\":7,\"emoticonType\":2}", "wait 2");
		// Gold drops by the rose's 300, from 3400 to 3100, once the success answer has arrived.
		Assert.Equal(3100, StaticData.listStaticCurrency[1].value);
		Assert.Equal("<color=#FFFFFF>3.1K</color>", Table.txtChipGold.text);

		// An emoticon for oneself, after the 2 s pause between two.
		Run("wait 60", "click PokerSystem.BtnEmo", "click ListEmot.BtnEmot");
		// A plain emoticon goes out as type 1 with id 1, and toPlayerId is the guest's own id.
		Assert.Contains("\"toPlayerId\":\"1001\",\"emoticonId\":\"1\",\"emoticonType\":\"1\"", Emits("poker send emoticon").Last());
		Run("recv poker send emoticon success {\"fromPlayerId\":" + Me + ",\"toPlayerId\":" + Me + ",\"emoticonId\":1,\"emoticonType\":1}", "wait 2");
		// 3100 less the emoticon's price of 10.
		Assert.Equal(3090, StaticData.listStaticCurrency[1].value);
	}

	[Fact]
	public void AWatcherCanNotOpenAProfileOrSendAnEmoticon()
	{
		GiftsAndRatios();
		ToTable();
		Join();
		Run("click PokerPlayer.BtnShowShortcut", "click PokerSystem.BtnEmo", "click ListEmot.BtnEmot");
		// A player who only watches gets no profile; txtName may still be null, hence the fallback
		// to an empty string.
		Assert.Equal("", Table.profile.txtName.text ?? "");
		Assert.Empty(Emits("poker send emoticon"));
	}

	[Fact]
	public void TheTablesShopConvertsChipsThroughTheBackend()
	{
		Seated();
		// The answer carries the balances after the convert: 3410 gold is 3400 plus the 10
		// converted, later shown as 3.41K.
		Answer("telvifenConvertChips.php", "{\"status\":1,\"message\":\"ok\",\"chip\":[{\"currencyId\":1,\"chip\":124000},{\"currencyId\":2,\"chip\":3410},{\"currencyId\":3,\"chip\":56}]}");
		Run("click PokerSystem.BtnShop");
		Assert.True(Table.popUpShop.activeSelf);
		Assert.True(Table.shop.togConvert.isOn);

		// Typing 1000 silver and leaving the field fills both previews from the ratios: 1000 ×
		// 0.01 = 10 gold and 1000 × 0.001 = 1 diamond.
		Run("type PokerShopConvert.txtChipOrigin 1000", "click PokerShopConvert.inputChipOrigin");
		Assert.Equal(new[] { "10", "1" }, new[] { Table.shop.convert.txtChipValueLeft.text, Table.shop.convert.txtChipValueRight.text });
		Run("click PokerShopConvert.converLeft", "click PokerShopConvertConfirm.BtnYes", "wait 5");
		var form = Requests.Last(r => r.Path.EndsWith("telvifenConvertChips.php")).Form;
		// converLeft picks the gold side, so the form carries origin 1, result 2 and the typed
		// 1000 as value.
		Assert.Equal(new[] { "1001", "1", "2", "1000" }, new[] { form["playerId"], form["originCurId"], form["resultCurId"], form["value"] });
		Assert.True(Table.shop.convert.convertConfirm.popSuccess.gameObject.activeSelf);
		Assert.Equal("10", Table.shop.convert.convertConfirm.popSuccess.chipValue.text);

		// wait 30 gives the refreshed balance time to reach the gold label.
		Run("click PokerShopSuccess.btnOK", "wait 30");
		Assert.Equal("3.41K", Table.txtChipGold.text);
	}

	[Fact]
	public void AFailedConvertShowsTheFailPopupAndABuyAnswersUnpaid()
	{
		// The table's shop lists the store's packs though the lobby's shop was never opened.
		ShopTests.AnswerInitial(answers);
		Seated();
		// No convert answer is given in this test, and the same steps that succeed in the test
		// above end on popFail.
		Run("click PokerSystem.BtnShop", "type PokerShopConvert.txtChipOrigin 1000", "click PokerShopConvert.inputChipOrigin",
			"click PokerShopConvert.converLeft", "click PokerShopConvertConfirm.BtnYes", "wait 5");
		Assert.True(Table.shop.convert.convertConfirm.popFail.activeInHierarchy);

		// The buy path opens the shop again, switches to togBuy and taps a chip pack; its outcome
		// is the shop_purchase_fail popup key.
		Run("click PokerSystem.BtnShop", "toggle PokerIngameShop.togBuy on", "click PokerIngameShop.toggleBuyChip", "click ButtonBuyChip.btn_PressShopScene", "wait 5");
		Assert.Equal("shop_purchase_fail", Popup());
	}

	[Fact]
	public void AFacebookPlayerInAPrivateRoomSeesTheOnlineFriendsToInvite()
	{
		Answer("telvifenGetInviteListData.php", "{\"status\":1,\"data\":[{\"playerId\":3003,\"playerName\":\"Budi\",\"playerAvatar\":\"\",\"isOnline\":1},"
			+ "{\"playerId\":3004,\"playerName\":\"Sari\",\"playerAvatar\":\"\",\"isOnline\":0}]}");
		// The invite list answer is set before the lobby; Budi has isOnline 1 and Sari 0.
		FacebookToLobby("5550001", 1001, "Guest", 125000, 3400, 56);
		// The friend list tells the game who the player's friends are.
		Answer("telvifenGetFbFriendsData.php", "{\"status\":1,\"data\":[{\"playerId\":3003,\"playerName\":\"Budi\",\"playerAvatar\":\"\",\"okSend\":1,"
			+ "\"profileStatus\":0,\"playerCoin\":[]},{\"playerId\":3004,\"playerName\":\"Sari\",\"playerAvatar\":\"\",\"okSend\":1,\"profileStatus\":0,\"playerCoin\":[]}]}");
		// The friend ids 3003 and 3004 from this answer are the ones the online check sends later.
		Run("click LobbySystem.ShowPopupFriendList", "click LobbyFriendList.CallFriendList", "wait 5");

		// Accepting a friend's invitation enters the private room.
		Run("recv receive invitation success {\"playerName\":\"Rina\",\"roomId\":77,\"socketUrl\":\"ws://127.0.0.1:9201/\",\"zoneId\":31,\"currencyId\":3,\"tipValue\":1,\"buyIn\":40}",
			"wait 2", "click PokerGlobalConfirm.BtnYes", "wait 60");
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Contains("\"roomId\":\"77\"", Emits("join poker game").Last());
		// The invite button shows at this table, which the Facebook player joined as room 77.
		Assert.True(Table.objBtnInvite.activeSelf);

		SocketIOComponent.Emitted.Clear();
		Run("click PokerSystem.BtnInvite", "wait 70");
		Assert.True(Table.popupInvite.activeSelf);
		// After the popup opens, the friend ids go out as one comma-joined string.
		Assert.Equal("{\"playerId\":\"3003,3004\"}", Emits("check online players").Single());
		Run("recv check online players success {\"data\":[3003,3004]}", "wait 5");
		// The server's online answer is passed on as the invite list request's data field. Sari
		// comes back with isOnline 0, so Budi is the only friend listed.
		Assert.Equal("{\"data\":[3003,3004]}", Requests.Last(r => r.Path.EndsWith("telvifenGetInviteListData.php")).Form["data"]);
		Assert.Equal(new[] { "Budi" }, Object.FindObjectsOfType<ListFriend>().Select(f => f.nicknameText.text));
	}

	[Fact]
	public void AGuestIsToldToLogInWithFacebookToInvite()
	{
		ToTable();
		Run("click PokerSystem.BtnInvite");
		// A guest gets the warning key instead of the invite popup.
		Assert.Equal("poker_friend_warning", Popup());
		Run("wait 70");
		// This is the same wait 70 after which the Facebook test saw its check, so the empty
		// result counts.
		Assert.Empty(Emits("check online players"));
	}
}
