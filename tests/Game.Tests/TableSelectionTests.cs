/*
 * Covers the lobby's table selection panel. The regular tables are answered once and filtered by
 * currency tab. A picked table asks for its zone's channels and joins the first channel's socket.
 * The tests also cover a socket that never connects, an empty channel list, a buy-in above the
 * balance that leads to the shop, the diamond quick play, and the tournament tab, which makes no
 * request.
 */
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The lobby's table selection panel (LobbyTableSelection): the regular tables by currency tab, entering one through
// its first channel, the prompt to buy chips, the diamond quick play and the tournament tab.
public class TableSelectionTests : GameTest
{
	// Regular zones: three silver, two gold (the first costs 4K; the guest has 3.4K gold), two diamond.
	internal const string Tables = "{\"status\":1,\"message\":\"\",\"totalSilver\":21,\"totalGold\":8,\"totalDiamond\":3,\"arrData\":["
		+ "{\"zoneName\":\"Sit N Go\",\"zoneDetail\":[]},{\"zoneName\":\"Regular\",\"zoneDetail\":["
		+ "{\"zoneDetail\":[" + Zone + "11,\"zoneName\":\"Beginner\",\"currencyTypeId\":1,\"smallBlind\":50,\"bigBlind\":100,\"buyin\":2000,\"socket_url\":\"ws://127.0.0.1:9011/\"},"
		+ Zone + "12,\"zoneName\":\"Rookie\",\"currencyTypeId\":1,\"smallBlind\":500,\"bigBlind\":1000,\"buyin\":20000,\"socket_url\":\"ws://127.0.0.1:9012/\"},"
		+ Zone + "13,\"zoneName\":\"High Roller\",\"currencyTypeId\":1,\"smallBlind\":10000,\"bigBlind\":20000,\"buyin\":400000,\"socket_url\":\"ws://127.0.0.1:9013/\"}]},"
		+ "{\"zoneDetail\":[" + Zone + "22,\"zoneName\":\"Gold Master\",\"currencyTypeId\":2,\"smallBlind\":100,\"bigBlind\":200,\"buyin\":4000,\"socket_url\":\"ws://127.0.0.1:9022/\"},"
		+ Zone + "21,\"zoneName\":\"Gold Table\",\"currencyTypeId\":2,\"smallBlind\":10,\"bigBlind\":20,\"buyin\":400,\"socket_url\":\"ws://127.0.0.1:9021/\"}]},"
		+ "{\"zoneDetail\":[" + Zone + "31,\"zoneName\":\"Diamond Low\",\"currencyTypeId\":3,\"smallBlind\":1,\"bigBlind\":2,\"buyin\":40,\"socket_url\":\"ws://127.0.0.1:9031/\"},"
		+ Zone + "32,\"zoneName\":\"Diamond High\",\"currencyTypeId\":3,\"smallBlind\":5,\"bigBlind\":10,\"buyin\":200,\"socket_url\":\"ws://127.0.0.1:9032/\"}]}]}]}";
	/// <summary>
	/// Opens every zone object with the same tip and player count and ends with the zoneId key, so
	/// each use supplies only the id and the remaining fields.
	/// </summary>
	const string Zone = "{\"tipValue\":1,\"activePlayers\":2,\"zoneId\":";
	/// <summary>
	/// Two open channels. The first, channel 3 on port 9101, is the one a picked table joins.
	/// </summary>
	const string Channels = "{\"status\":1,\"message\":\"\",\"channel_data\":["
		+ "{\"channel\":3,\"channel_status\":1,\"current_number\":4,\"threshold_number\":9,\"socket_url\":\"ws://127.0.0.1:9101/socket.io/\"},"
		+ "{\"channel\":4,\"channel_status\":1,\"current_number\":8,\"threshold_number\":9,\"socket_url\":\"ws://127.0.0.1:9102/socket.io/\"}]}";

	static string[] Rows()
	{
		// One string per visible row: the name, the blinds and the buy-in, in list order.
		return Object.FindObjectsOfType<ListRegular>().Select(r => r.tableName.text + " " + r.blindTable.text + " " + r.buyIn.text).ToArray();
	}

	[Fact]
	public void EachCurrencyTabListsItsTablesWithBlindsBuyInAndTwiceThePlayerCount()
	{
		Answer("telvifenOpenGame.php", Tables);
		ToLobby();
		OpenTab("togSilver");

		// Only one open-game request is sent by the time the silver tab shows.
		Assert.Single(Requests, r => r.Path.EndsWith("telvifenOpenGame.php"));
		// Values of 1000 and up are abbreviated (1000 to 1K, 400000 to 400K), and smaller ones
		// stay whole.
		Assert.Equal(new[] { "Beginner 50 / 100 2K", "Rookie 500 / 1K 20K", "High Roller 10K / 20K 400K" }, Rows());
		// The count is twice the tab's total: totalSilver 21 x 2 = 42.
		Assert.Equal("42", LobbyTableSelection.instance.countPlayer.text);

		Run("toggle LobbyTableSelection.togSilver off", "toggle LobbyTableSelection.togGold on", "click LobbyTableSelection.InitToogleTableRegular");
		Assert.Equal(new[] { "Gold Master 100 / 200 4K", "Gold Table 10 / 20 400" }, Rows());
		// After the switch, totalGold 8 x 2 = 16.
		Assert.Equal("16", LobbyTableSelection.instance.countPlayer.text);
		Assert.Equal(EnumData.CurrencyType.gold, StaticData.clickedCurrency);
		// The gold tab shows the second banner.
		Assert.Equal("listBanner[1]", LobbyTableSelection.instance.banner.sprite.name);
	}

	[Fact]
	public void PickingATableTakesItsFirstChannelAndEntersThePokerSceneOnThatSocket()
	{
		Answer("telvifenOpenGame.php", Tables);
		Answer("telvifenOpenChannel.php", Channels);
		ToLobby();
		OpenTab("togSilver");

		// The first silver row is Beginner, zone 11.
		Run("click ListRegular.btnSelf", "wait 60");

		Assert.Equal("11", Requests.Single(r => r.Path.EndsWith("telvifenOpenChannel.php")).Form["zoneId"]);
		// The socket comes from the first channel's url, not from the zone's own socket_url.
		Assert.Equal("ws://127.0.0.1:9101/socket.io/", SocketIOComponent.Emitted.Last(e => e.Event == "register").Url);
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal("Beginner", StaticData.selectedTableData.zoneName);
		Assert.Equal(3, StaticData.selectedTableData.channelID);
		Assert.False(StaticData.isPrivateRoom);
	}

	[Fact]
	public void ATableWhoseSocketNeverConnectsTellsOfAWeakConnectionAndTheSpinnerStops()
	{
		Answer("telvifenOpenGame.php", Tables);
		Answer("telvifenOpenChannel.php", Channels);
		ToLobby();
		OpenTab("togSilver");

		Run("click ListRegular.btnSelf", "wait 2");
		// Closing the socket right after the click keeps the join from ever completing.
		SocketManager.instance.Close();
		Run("wait 150");
		// No popup yet and the spinner still runs, so the weak-connection message is not shown at
		// once.
		Assert.Null(Popup());
		Assert.True(GlobalSystem.instance.isLoading);

		Run("wait 300");
		Assert.False(GlobalSystem.instance.isLoading);
		// By the later wait the spinner has stopped and the weak-connection popup is showing.
		Assert.Equal(Says("global_weak_connect"), TakePopup());
		Run("wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.False(GlobalSystem.instance.isLoading);
	}

	[Fact]
	public void ATableWithNoFreeChannelSaysTheTablesAreFull()
	{
		Answer("telvifenOpenGame.php", Tables);
		// An empty channel_data list counts as every table being full.
		Answer("telvifenOpenChannel.php", "{\"status\":1,\"message\":\"\",\"channel_data\":[]}");
		ToLobby();
		OpenTab("togSilver");

		Run("click ListRegular.btnSelf", "wait 5");

		Assert.Contains("currently full", Find<PokerGlobalSingleButton>().txtConfirm.text);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void TooFewChipsForTheBuyInAsksToBuyAndYesOpensTheShop()
	{
		Answer("telvifenOpenGame.php", Tables);
		ToLobby();
		// The first gold row is Gold Master, whose 4K buy-in is more than the guest's 3.4K gold.
		OpenTab("togGold");

		Run("click ListRegular.btnSelf");

		PokerIngameConfirm confirm = LobbyTableSelection.instance.confirm;
		Assert.True(confirm.gameObject.activeInHierarchy);
		Assert.Contains("poker_ask_buy_chip", confirm.txtConfirm.text);
		// The balance check runs before any channel request.
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenOpenChannel.php"));

		Run("click PokerIngameConfirm.BtnYes");
		Assert.True(LobbySystem.instance.popupShop.activeSelf);
	}

	[Fact]
	public void QuickPlayListsThePublicDiamondTablesAndEntersOne()
	{
		Answer("telvifenOpenGame.php", Tables);
		Answer("telvifenOpenChannel.php", Channels);
		ToLobby();
		OpenTab("togDiamond");

		Run("click LobbyTableSelection.QuickPlay");
		Assert.Equal(new[] { "Diamond Low 1 / 2 40", "Diamond High 5 / 10 200" }, Rows());
		// Quick play fills the same row list with the diamond zones and hides the diamond table
		// list.
		Assert.False(LobbyTableSelection.instance.listDiamondTable.activeSelf);

		Run("click ListRegular.btnSelf", "wait 60");
		// The first diamond row is Diamond Low, zone 31.
		Assert.Equal("31", Requests.Single(r => r.Path.EndsWith("telvifenOpenChannel.php")).Form["zoneId"]);
		Assert.Equal("Poker", Application.loadedLevelName);
	}

	[Fact]
	public void TheTournamentTabShowsComingSoonAndAsksTheServerNothing()
	{
		ToLobby();
		// Game type 3 opens the tournament content.
		Run("click LobbySystem.ShowPopupSelectGameType", "click LobbyGameTypeSelection.SetGameType 3", "click LobbyTableSelection.TranslateText", "wait 5");

		LobbyTableSelection panel = LobbyTableSelection.instance;
		Assert.True(panel.contentTableTournament.activeSelf);
		Assert.False(panel.contentTableRegular.activeSelf);
		Assert.False(panel.contentTableSitNGo.activeSelf);
		Assert.Equal("comingSoonSprite[0]", panel.comingSoon.sprite.name);
		Assert.Equal("tournamentSprite[0]", panel.header.sprite.name);
		Assert.Empty(Object.FindObjectsOfType<TableTournament>());
		// No open-game request of any kind is made, neither the regular one nor the Sit & Go one.
		Assert.DoesNotContain(Requests, r => r.Path.Contains("OpenGame"));
	}
}
