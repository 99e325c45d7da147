/*
 * Rewrites the initial-data answer file with two shop SKUs, two promo packs, every currency ratio
 * and the shop switch, then drives the shop from the lobby and the poker table. The tests check
 * the listed tiles and purchases the billing layer reports unpaid or paid. They also cover the
 * server's coin update over the socket, the purchase history and the HUD buttons. Every test that
 * uses AnswerInitial calls it before ToLobby. Rows reads back only cloned rows, leaving out the
 * templates.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The shop (buy chips, promo packs, history) and the HUD.
public class ShopTests : GameTest
{
	// Two shop SKUs and one promo pack of each kind; every ratio between the three currencies.
	public const string Skus = "[" +
		"{\"skuId\":\"bw.silver.100k\",\"skuNumber\":\"1\",\"chipName\":\"100K Silver\",\"currencyId\":1,\"chipValue\":\"100000\",\"chipStack\":1,\"price\":15000,\"isDiscount\":0}," +
		"{\"skuId\":\"bw.gold.5k\",\"skuNumber\":\"2\",\"chipName\":\"5K Gold\",\"currencyId\":2,\"chipValue\":\"5000\",\"chipStack\":4,\"price\":50000,\"isDiscount\":0}," +
		"{\"skuId\":\"bw.pack1\",\"skuNumber\":\"3\",\"chipName\":\"Starter Pack\",\"currencyId\":1,\"chipValue\":\"500000\",\"chipStack\":3,\"price\":10000,\"isDiscount\":1}," +
		"{\"skuId\":\"bw.pack2\",\"skuNumber\":\"4\",\"chipName\":\"Gold Rush Pack\",\"currencyId\":2,\"chipValue\":\"20000\",\"chipStack\":6,\"price\":30000,\"isDiscount\":2}]";
	/// <summary>
	/// Each direction is the reciprocal of the other: silver to gold is 0.01 and gold to silver is
	/// 100.
	/// </summary>
	public const string Ratios = "[" +
		"{\"originCurId\":1,\"resultCurId\":2,\"ratio\":0.01},{\"originCurId\":1,\"resultCurId\":3,\"ratio\":0.001}," +
		"{\"originCurId\":2,\"resultCurId\":1,\"ratio\":100},{\"originCurId\":2,\"resultCurId\":3,\"ratio\":0.1}," +
		"{\"originCurId\":3,\"resultCurId\":1,\"ratio\":1000},{\"originCurId\":3,\"resultCurId\":2,\"ratio\":10}]";

	// The plain initial data with these SKUs and ratios.
	public static void AnswerInitial(string answers, int isShopEnable = 1)
	{
		// The existing answer file is edited in place, so its other fields are kept and only sku,
		// currencyRatio and isShopEnable change.
		string file = Path.Combine(answers, "telvifenInitial.php.json");
		JsonNode initial = JsonNode.Parse(File.ReadAllText(file));
		initial["sku"] = JsonNode.Parse(Skus);
		initial["currencyRatio"] = JsonNode.Parse(Ratios);
		// 0 turns the shop off; the default 1 leaves it on.
		initial["isShopEnable"] = isShopEnable;
		File.WriteAllText(file, initial.ToJsonString());
	}

	public static T[] Rows<T>() where T : Component
	{
		// Instantiated rows are named with "(Clone)", which leaves out the templates they are
		// copied from.
		return Object.FindObjectsOfType<T>().Where(row => row.name.EndsWith("(Clone)")).ToArray();
	}

	void OpenShop()
	{
		AnswerInitial(answers);
		ToLobby();
		// Turning isShop on before ChangeContent selects the buy tab.
		Run("click HUDSystem.btn_Silver", "toggle LobbyShop.isShop on", "click LobbyShop.ChangeContent", "wait 1");
	}

	[Fact]
	public void TheShopListsTheInitialSkusAndAnUnpaidPurchaseShowsTheFailure()
	{
		OpenShop();
		Assert.True(Find<LobbySystem>().popupShop.activeSelf);
		ButtonBuyChip[] tiles = Rows<ButtonBuyChip>();
		// Only the two SKUs with isDiscount 0 are tiles; the packs with isDiscount 1 and 2 are not
		// listed.
		Assert.Equal(new[] { "100K Silver", "5K Gold" }, tiles.Select(tile => tile.txtChip.text));
		Assert.Equal(new[] { "15000", "50000" }, tiles.Select(tile => tile.txtValue.text));
		// 5K Gold has chipStack 4 and shows goldStackSprite[3], one below the stack count.
		Assert.Equal("goldStackSprite[3]", tiles[1].itemImage.sprite.name);

		// Buys the first tile (bw.silver.100k). With no paid answer set, billing reports it
		// unpaid, and "wait 40" covers the purchase flow.
		Run("click ButtonBuyChip.btn_PressShopScene", "wait 40");
		Assert.Contains("billing purchase bw.silver.100k unpaid", Output);
		Assert.Equal("shop_purchase_fail", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
		Assert.DoesNotContain(SocketIO.SocketIOComponent.Emitted, e => e.Event == "update coin purchase");
		// After a failed purchase, the loading spinner is hidden, no coin update is emitted and
		// the buy-in-progress flag is cleared.
		Assert.False(StaticData.isBuyProcess);
	}

	[Fact]
	public void AShopTheServerTurnedOffCannotBeChosen()
	{
		AnswerInitial(answers, 0);
		ToLobby();
		Run("click HUDSystem.btn_Silver", "wait 1");
		Assert.False(Find<LobbyShop>().isShop.interactable);
		Assert.Empty(Rows<ButtonBuyChip>());
	}

	[Fact]
	public void APaidPurchaseAsksTheServerAndShowsTheCreditedCoins()
	{
		OpenShop();
		// Billing now reports the purchase as paid, so the client emits the coin update with the
		// player id as a string.
		UM_InAppPurchaseManager.SetPaidAnswerForTest(true);
		Run("click ButtonBuyChip.btn_PressShopScene", "wait 40");
		Assert.Contains(SocketIO.SocketIOComponent.Emitted, e => e.Event == "update coin purchase" && e.Json.Contains("\"playerId\":\"1001\""));

		// The session check that follows the socket success returns the new silver total of
		// 225000, which the HUD shows as "225K".
		Answer("telvifenCheckSession.php", "{\"status\":1,\"playerId\":1001,\"chips\":[{\"currencyId\":1,\"chip\":225000},{\"currencyId\":2,\"chip\":3400},{\"currencyId\":3,\"chip\":56}]}");
		Run("recv update coin purchase success {\"purchasedCoin\":100000,\"currencyId\":1,\"coinTotal\":[225000,3400,56]}", "wait 3");
		Assert.Contains("225K", Find<HUDSystem>().silver.text);
		Assert.Equal("shop_succ_trans", GlobalSystem.instance.popupSingle.txtConfirm.text);
	}

	[Fact]
	public void APromoPackAtTheTableListsOnlyItsPackAndBuysThroughTheStore()
	{
		AnswerInitial(answers);
		// A single silver zone with one open channel, so the regular table button reaches the
		// poker scene.
		Answer("telvifenOpenGame.php", "{\"status\":1,\"arrData\":[{\"zoneName\":\"Regular\",\"zoneDetail\":[{\"zoneDetail\":[{\"zoneId\":11,\"zoneName\":\"Silver 100\",\"currencyTypeId\":1,\"smallBlind\":50,\"bigBlind\":100,\"buyin\":2000,\"tipValue\":10,\"socket_url\":\"ws://127.0.0.1:9021\",\"activePlayers\":3}]}]}]}");
		Answer("telvifenOpenChannel.php", "{\"status\":1,\"channel_data\":[{\"zoneId\":11,\"channel\":1,\"channel_status\":1,\"current_number\":3,\"threshold_number\":9,\"socket_url\":\"ws://127.0.0.1:9021\"}]}");
		ToLobby();
		Run("click LobbySystem.GetRegularTableData", "wait 60");
		Assert.Equal("Poker", Application.loadedLevelName);

		// Pack 2 is the SKU with isDiscount 2, so only Gold Rush Pack is listed.
		Run("click PokerSystem.ShowPopUpPromoPack2", "wait 1");
		Assert.Equal(new[] { "Gold Rush Pack" }, Rows<ButtonBuyChip>().Select(tile => tile.txtChip.text));
		Run("click ButtonBuyChip.btn_PressShopScene", "wait 40");
		Assert.Contains("billing purchase bw.pack2 unpaid", Output);
		Assert.Equal("shop_purchase_fail", GlobalSystem.instance.popupSingle.txtConfirm.text);
	}

	[Fact]
	public void TheHistoryTabListsPurchasesAndConversions()
	{
		Answer("telvifenBuyChipHistory.php", "{\"status\":1,\"detail\":[" +
			"{\"transactionType\":1,\"transactionDate\":\"2024-05-02 10:15:00\",\"buyAmount\":100000,\"convertFrom\":0,\"convertTo\":1,\"convertAmount\":0,\"convertResult\":0}," +
			"{\"transactionType\":2,\"transactionDate\":\"2024-05-03 18:40:05\",\"buyAmount\":0,\"convertFrom\":2,\"convertTo\":1,\"convertAmount\":500,\"convertResult\":50000}]}");
		ToLobby();
		Run("click LobbySystem.ShowPopupShop", "toggle LobbyShop.isHistory on", "click LobbyShop.ChangeContent", "wait 3");
		Assert.Equal("1001", Requests.Single(r => r.Path.EndsWith("telvifenBuyChipHistory.php")).Form["memberId"]);
		HistoryDataList[] rows = Rows<HistoryDataList>();
		Assert.Equal(new[] { "1", "2" }, rows.Select(row => row.textID.text));
		// The transaction date is parsed and shown with DateTime.ToString in the current culture.
		Assert.Equal(new System.DateTime(2024, 5, 3, 18, 40, 5).ToString(), rows[1].textDate.text);
		// Type 1 rows show the purchase text and type 2 rows show the conversion text.
		Assert.Equal(new[] { "shop_succ_trans", "lobby_history_shop_content" }, rows.Select(row => row.textMessage.text));
	}

	[Fact]
	public void AHistoryTheServerRefusesListsNothing()
	{
		Answer("telvifenBuyChipHistory.php", "{\"status\":0,\"message\":\"No history yet\"}");
		ToLobby();
		Run("click LobbySystem.ShowPopupShop", "toggle LobbyShop.isHistory on", "click LobbyShop.ChangeContent", "wait 3");
		// A refusal leaves the list empty, and its message only reaches the output.
		Assert.Empty(Rows<HistoryDataList>());
		Assert.Contains("No history yet", Output);
	}

	[Fact]
	public void TheHudButtonsOpenTheShopAndTheSettingsAndGoBack()
	{
		ToLobby();
		Run("click HUDSystem.btn_Diamond");
		Assert.True(Find<LobbySystem>().popupShop.activeSelf);
		// The diamond button opens the shop and records diamond as the clicked currency.
		Assert.Equal(EnumData.CurrencyType.diamond, StaticData.clickedCurrency);
		Run("click HUDSystem.btn_Setting", "wait 2");
		Assert.Equal("Setting", Application.loadedLevelName);
		Run("click HUDSystem.btn_Back", "wait 2");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
