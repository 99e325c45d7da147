/*
 * Scripted routes from the lobby into a table: quick play after a Facebook player declines the
 * tutorial, the game type scene, and a table invitation on the lobby socket. Game and channel list
 * replies are set before entry. Each test checks the loaded scene, the socket URL held by the
 * socket manager, and the StaticData table fields.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// Playing from the lobby: quick play, choosing the game type, switching game, accepting a table invitation.
public class LobbyPlayTests : GameTest
{
	/// <summary>
	/// The first channel's socket address, which quick play is expected to hand to the socket
	/// manager unchanged.
	/// </summary>
	const string ChannelUrl = "ws://127.0.0.1:9103/socket.io/?EIO=4&transport=websocket";

	PokerGlobalConfirm Confirm { get { return GlobalSystem.instance.popupConfirm; } }

	// A player with a Facebook account, through the entry popups up to the tutorial offer, which they decline.
	void FacebookPlayerDeclinesTheTutorial()
	{
		FacebookToLobby("fb555", 2002, "Rina", 80000, 900, 12);
		// Closes the entry popups in order, ending by declining the tutorial, and the long wait
		// lets quick play run.
		Run("click LobbySystem.ClosePopupEvent", "wait 5", "click LobbySystem.CloseBanner", "click LobbySystem.CloseGuide",
			"click PokerGlobalConfirm.BtnNo", "wait 60");
	}

	[Fact]
	public void QuickPlaySeatsAPlayerAtTheFirstChannelOfTheFirstRegularTable()
	{
		// The first zone, SitNGo, has no tables, so quick play takes the first table of the
		// Regular zone: zone 11 with big blind 100.
		Answer("telvifenOpenGame.php", "{\"status\":1,\"message\":\"\",\"totalSilver\":12,\"totalGold\":3,\"totalDiamond\":1,\"arrData\":[" +
			"{\"zoneName\":\"SitNGo\",\"zoneDetail\":[]}," +
			"{\"zoneName\":\"Regular\",\"zoneDetail\":[{\"zoneDetail\":[" +
			"{\"zoneId\":11,\"zoneName\":\"Rookie\",\"currencyTypeId\":1,\"smallBlind\":50,\"bigBlind\":100,\"buyin\":2000,\"tipValue\":10,\"socket_url\":\"\",\"activePlayers\":4}," +
			"{\"zoneId\":12,\"zoneName\":\"Pro\",\"currencyTypeId\":2,\"smallBlind\":5,\"bigBlind\":10,\"buyin\":200,\"tipValue\":1,\"socket_url\":\"\",\"activePlayers\":2}]}]}]}");
		// Two channels for zone 11; channel 3 is chosen as the first listed, even though channel 4
		// has fewer players.
		Answer("telvifenOpenChannel.php", "{\"status\":1,\"message\":\"\",\"channel_data\":[" +
			"{\"zoneId\":11,\"channel\":3,\"channel_status\":1,\"current_number\":4,\"threshold_number\":9,\"socket_url\":\"" + ChannelUrl + "\"}," +
			"{\"zoneId\":11,\"channel\":4,\"channel_status\":1,\"current_number\":1,\"threshold_number\":9,\"socket_url\":\"ws://127.0.0.1:9104/\"}]}");
		FacebookPlayerDeclinesTheTutorial();

		Assert.Equal("11", Requests.Last(r => r.Path.EndsWith("/telvifenOpenChannel.php")).Form["zoneId"]);
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal(ChannelUrl, GlobalSystem.instance.socketManager.SocketUrl);
		Assert.Equal(11, StaticData.selectedTableData.zoneID);
		Assert.Equal(3, StaticData.selectedTableData.channelID);
		Assert.Equal(100, StaticData.selectedTableData.blind_Big);
		Assert.Equal(EnumData.PokerType.regular, StaticData.gameType);
		Assert.False(Confirm.gameObject.activeSelf);
	}

	[Fact]
	public void QuickPlayStaysInTheLobbyWhenTheTablesCannotBeHad()
	{
		// With no game list reply set here, the game list is asked for but no channel is
		// requested. The player stays in the lobby with the spinner hidden.
		FacebookPlayerDeclinesTheTutorial();
		Assert.True(Asked("telvifenOpenGame.php"));
		Assert.False(Asked("telvifenOpenChannel.php"));
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void PlayOpensTheGameTypesAndChoosingOneOpensItsTables()
	{
		ToLobby();
		Run("click LobbySystem.OpenPlay", "wait 3");
		Assert.Equal("Game Type", Application.loadedLevelName);
		LobbyGameTypeSelection types = Find<LobbyGameTypeSelection>();
		Assert.True(types.RegularBtn.activeSelf && types.SitnGoBtn.activeSelf && types.TournamentBtn.activeSelf);

		Run("click LobbyGameTypeSelection.SetGameType 2");
		Assert.Equal(EnumData.PokerType.sit_n_go, StaticData.gameType);
		Assert.True(types.selectTablePanel.activeSelf);
	}

	/// <summary>
	/// A scripted incoming invitation naming the inviter, room 77, a room socket address, zone 11,
	/// currency 2 and a buy-in of 2000.
	/// </summary>
	const string Invitation = "recv receive invitation success {\"playerName\":\"Budi\",\"roomId\":77,\"socketUrl\":\"ws://127.0.0.1:9201/socket.io/?EIO=4&transport=websocket\"," +
		"\"zoneId\":11,\"currencyId\":2,\"tipValue\":10,\"buyIn\":2000}";

	[Fact]
	public void AcceptingATableInvitationJoinsTheInvitersRoom()
	{
		ToLobby();
		Run("wait 30", Invitation, "wait 2");
		Assert.Equal(string.Format(LanguageManager.instance.SafeGetTranslationString("lobby_got_invited"), "Budi"), Confirm.txtConfirm.text);

		// Accepting switches the socket to the invitation's address and marks private room 77.
		// Currency 2 maps to gold, and buyIn 2000 becomes the table buy-in.
		Run("click PokerGlobalConfirm.BtnYes", "wait 45");
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal("ws://127.0.0.1:9201/socket.io/?EIO=4&transport=websocket", GlobalSystem.instance.socketManager.SocketUrl);
		Assert.True(StaticData.isPrivateRoom);
		Assert.Equal(77, StaticData.privateRoomID);
		Assert.Equal(11, StaticData.selectedTableData.zoneID);
		Assert.Equal(EnumData.CurrencyType.gold, StaticData.selectedTableData.blindCurrencyId);
		Assert.Equal(2000, StaticData.selectedTableData.buy_In);
	}

	[Fact]
	public void DecliningAnInvitationStaysInTheLobbyOnItsSocket()
	{
		ToLobby();
		// Declining keeps the Lobby scene, and the socket manager stays on the lobby socket
		// address.
		Run("wait 30", Invitation, "wait 2", "click PokerGlobalConfirm.BtnNo", "wait 10");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(StaticData.socketLobby, GlobalSystem.instance.socketManager.SocketUrl);
	}
}
