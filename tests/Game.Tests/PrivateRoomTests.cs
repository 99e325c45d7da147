/*
 * Drives the lobby's diamond tab with scripted clicks, typing and waits, after setting canned
 * replies for the table list, the room list and the room APIs. It then checks the room rows, the
 * popups, the form fields each request carried and which scene is loaded. ToDiamondTab is the
 * shared setup for every test but one, and RoomNumbers reads the rows back. Ordering asserts treat
 * the order FindObjectsOfType returns as the order the rows are shown in.
 */
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The diamond tab's private rooms: the list with its sorting, search and refresh, creating a room, joining one.
public class PrivateRoomTests : GameTest
{
	// Rooms 1207 (open), 1033 (locked, buy-in 200 > the guest's 56 diamonds) and 2120 (locked).
	const string Rooms = "{\"status\":1,\"message\":\"\",\"data\":["
		+ Room + "1207,\"channel\":1,\"isPassword\":0,\"small_blind\":1,\"big_blind\":2,\"buyin\":40,\"total_player\":3,\"socket_url\":\"ws://127.0.0.1:9031/\"},"
		+ Room + "1033,\"channel\":2,\"isPassword\":1,\"small_blind\":5,\"big_blind\":10,\"buyin\":200,\"total_player\":5,\"socket_url\":\"ws://127.0.0.1:9032/\"},"
		+ Room + "2120,\"channel\":3,\"isPassword\":1,\"small_blind\":1,\"big_blind\":2,\"buyin\":40,\"total_player\":1,\"socket_url\":\"ws://127.0.0.1:9033/\"}]}";
	/// <summary>
	/// Shared prefix for each entry in Rooms, so every room has zone 31, coin type 3 and a
	/// seven-player table. A row's player text is therefore total_player over 7, as in 1033's
	/// "5/7".
	/// </summary>
	const string Room = "{\"zone_id\":31,\"coin_type_id\":3,\"max_player\":7,\"room_id\":";

	/// <summary>
	/// Both replies are set before ToLobby, so they are ready whenever the lobby or the tab asks
	/// for them.
	/// </summary>
	void ToDiamondTab()
	{
		// The buy-in options the tests check ("1 / 2" and "5 / 10") come from this table list, not
		// from the rooms. Replacing its diamond zones removes them, as the create-room test below
		// shows.
		Answer("telvifenOpenGame.php", TableSelectionTests.Tables);
		Answer("telvifenGetRoomList.php", Rooms);
		ToLobby();
		OpenTab("togDiamond");
	}

	/// <summary>
	/// Collects the room-number text of every ListDiamondRegular present, so rows hidden by a
	/// search drop out of the result.
	/// </summary>
	static string[] RoomNumbers()
	{
		return Object.FindObjectsOfType<ListDiamondRegular>().Select(r => r.noRoom.text).ToArray();
	}

	[Fact]
	public void TheDiamondTabListsTheRoomsWithBlindsBuyInPlayersAndLockAndTheBlindsToCreateOne()
	{
		ToDiamondTab();

		ListDiamondRegular[] rows = Object.FindObjectsOfType<ListDiamondRegular>();
		Assert.Equal(new[] { "1207", "1033", "2120" }, RoomNumbers());
		// rows[1] is room 1033: blinds 5 and 10 are joined with spaced slashes, buy-in 200 is
		// shown bare, and 5 players of 7 become "5/7".
		Assert.Equal(new[] { "5 / 10", "200", "5/7" }, new[] { rows[1].Blind.text, rows[1].buyIn.text, rows[1].noOfPlayer.text });
		// The lock icon follows isPassword: 0 for 1207, then 1 for 1033 and 2120.
		Assert.Equal(new[] { false, true, true }, rows.Select(r => r.lockImage.activeSelf));
		Assert.Equal(new[] { "1 / 2", "5 / 10" }, Object.FindObjectsOfType<ListBuyinOptions>().Select(o => o.blindsText.text));
		// With no blinds chosen yet, the selector shows the first option.
		Assert.Equal("1 / 2", LobbyTableSelection.instance.blindsText.text);
	}

	[Fact]
	public void ATableListAnsweringAfterTheRoomListKeepsTheRooms()
	{
		ToDiamondTab();

		// A second table-list reply arriving after the rooms have loaded must neither clear the
		// rooms nor add a second set of blinds options.
		Run("click LobbyTableSelection.GetGameTableList", "wait 2");
		Assert.Equal(new[] { "1207", "1033", "2120" }, RoomNumbers());
		Assert.Equal(new[] { "1 / 2", "5 / 10" }, Object.FindObjectsOfType<ListBuyinOptions>().Select(o => o.blindsText.text));
	}

	[Fact]
	public void EachSortKeyOrdersTheRoomsAndASecondTapReversesThem()
	{
		ToDiamondTab();

		// The list starts as sorted by room number ascending, so that key's first tap turns it.
		Run("click LobbyTableSelection.SortPrivateRoomList 0");
		Assert.Equal(new[] { "2120", "1207", "1033" }, RoomNumbers());
		Run("click LobbyTableSelection.SortPrivateRoomList 0");
		Assert.Equal(new[] { "1033", "1207", "2120" }, RoomNumbers());
		// Key 0 left the list at 1033, 1207, 2120. Keys 1 and 2 both put 1033 last on their first
		// tap, since 1033 has the largest blinds (5/10) and the largest buy-in (200). So these
		// asserts don't tell which of those fields each key sorts by.
		Run("click LobbyTableSelection.SortPrivateRoomList 1");
		Assert.Equal("1033", RoomNumbers()[2]);
		Run("click LobbyTableSelection.SortPrivateRoomList 1");
		Assert.Equal("1033", RoomNumbers()[0]);
		Run("click LobbyTableSelection.SortPrivateRoomList 2");
		Assert.Equal("1033", RoomNumbers()[2]);
		// Key 3's first tap orders by player count ascending: 2120 has 1, 1207 has 3 and 1033 has
		// 5. The second tap reverses that.
		Run("click LobbyTableSelection.SortPrivateRoomList 3");
		Assert.Equal(new[] { "2120", "1207", "1033" }, RoomNumbers());
		Run("click LobbyTableSelection.SortPrivateRoomList 3");
		Assert.Equal(new[] { "1033", "1207", "2120" }, RoomNumbers());
	}

	[Fact]
	public void SearchHidesTheRoomsWhoseNumberLacksTheKeywordAndRefreshAsksAgain()
	{
		ToDiamondTab();

		// "12" occurs inside "1207" and inside "2120" but not in "1033", so only those two rows
		// stay.
		Run("type LobbyTableSelection.searchRoomIdInputField 12", "click LobbyTableSelection.SearchPrivateRoom");
		Assert.Equal(new[] { "1207", "2120" }, RoomNumbers());
		Run("type LobbyTableSelection.searchRoomIdInputField 9", "click LobbyTableSelection.SearchPrivateRoom");
		Assert.Empty(RoomNumbers());
		// An empty keyword brings all three rooms back.
		Run("type LobbyTableSelection.searchRoomIdInputField ", "click LobbyTableSelection.SearchPrivateRoom");
		Assert.Equal(3, RoomNumbers().Length);

		Run("click LobbyTableSelection.ValidateTelvifenGetRoomList", "wait 5");
		// The first room-list request was made while opening the tab, so refreshing makes the
		// count 2.
		Assert.Equal(2, Requests.Count(r => r.Path.EndsWith("telvifenGetRoomList.php")));
		Assert.Equal(3, RoomNumbers().Length);
	}

	[Fact]
	public void CreatingARoomSendsTheChosenBlindsNameAndPasswordThenEntersIt()
	{
		ToDiamondTab();
		// The created room is 1300, and its socketUrl is where the register event must go.
		Answer("telvifenCreateRoom.php", "{\"status\":1,\"message\":\"\",\"gameId\":510,\"zoneId\":31,\"roomId\":1300,\"channel\":5,\"coinTypeId\":3,"
			+ "\"smallBlind\":1,\"bigBlind\":2,\"buyIn\":40,\"socketUrl\":\"ws://127.0.0.1:9031/socket.io/\",\"gameStatus\":1}");

		// The room is created with a picked blinds option and a password, and "wait 60" leaves
		// time for the poker scene to load.
		Run("click LobbySystem.OpenCreateRoom", "click LobbyTableSelection.ToggleBlindsOption", "click ListBuyinOptions.SelfButton",
			"type LobbyTableSelection.passwordInput secret", "click LobbyTableSelection.CreateRoom", "wait 60");

		var form = Requests.Single(r => r.Path.EndsWith("telvifenCreateRoom.php")).Form;
		// The room name is the user name followed by a backslash-escaped "'s Room", and the zone
		// 31 comes from the chosen diamond blinds.
		Assert.Equal(new[] { "31", StaticData.userName + "\\'s Room", "secret" }, new[] { form["zoneId"], form["roomName"], form["roomPassword"] });
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.True(StaticData.isPrivateRoom);
		Assert.Equal(1300, StaticData.privateRoomID);
		Assert.Equal("ws://127.0.0.1:9031/socket.io/", SocketIOComponent.Emitted.Last(e => e.Event == "register").Url);
	}

	[Fact]
	public void CreatingARoomAsksForTheBlindsFirstThenForEnoughDiamonds()
	{
		// The table list has Gold instead of Diamond zones and currency 2 instead of 3, so no
		// diamond blinds exist. Creating a room then stops at the prompt to choose a buy-in.
		Answer("telvifenOpenGame.php", TableSelectionTests.Tables.Replace("Diamond", "Gold").Replace("\"currencyTypeId\":3", "\"currencyTypeId\":2"));
		Answer("telvifenGetRoomList.php", Rooms);
		ToLobby();
		OpenTab("togDiamond");

		Run("click LobbySystem.OpenCreateRoom", "click LobbyTableSelection.CreateRoom");
		Assert.Contains("lobby_private_ask_buyin", Find<PokerGlobalSingleButton>().txtConfirm.text);

		// Diamond blinds whose buy-in (400) passes the guest's 56 diamonds.
		Answer("telvifenOpenGame.php", TableSelectionTests.Tables.Replace("\"buyin\":40,", "\"buyin\":400,"));
		// This dismisses the prompt, fetches the new list with a 400 buy-in and builds its
		// toggles. Creating then fails the diamond check before any create request is sent.
		Run("click PokerGlobalSingleButton.BtnSingle", "click LobbyTableSelection.GetGameTableList", "wait 2",
			"click LobbyTableSelection.InitToogleTableRegular", "wait 5", "click LobbyTableSelection.CreateRoom");
		Assert.Contains("poker_ask_buy_chip", LobbyTableSelection.instance.confirm.txtConfirm.text);
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenCreateRoom.php"));
	}

	[Fact]
	public void ARoomTheServerCannotCreateIsToldAndTheLobbyStays()
	{
		ToDiamondTab();
		// Status 0 means the server refused. The lobby shows its own localized failure text rather
		// than the server's message.
		Answer("telvifenCreateRoom.php", "{\"status\":0,\"message\":\"Room limit\"}");

		Run("click LobbyTableSelection.CreateRoom", "wait 5");

		Assert.Contains("lobby_fail_create_room", Find<PokerGlobalSingleButton>().txtConfirm.text);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void AnOpenRoomIsEnteredAtOnce()
	{
		ToDiamondTab();

		// The first row is 1207, which has no lock, so the room is entered with no password check.
		// Its channel 1 becomes the selected table's channel.
		Run("click ListDiamondRegular.btnSelf", "wait 60");

		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenVerifyRoomPassword.php"));
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal(1207, StaticData.privateRoomID);
		Assert.Equal(1, StaticData.selectedTableData.channelID);
	}

	[Fact]
	public void ALockedRoomAsksForThePasswordAndAWrongOneIsTold()
	{
		ToDiamondTab();
		Answer("telvifenVerifyRoomPassword.php", "{\"status\":0,\"message\":\"Wrong password\"}");

		// Tapping key 0 once puts 2120 first, so the row clicked is a locked one and the password
		// popup opens.
		Run("click LobbyTableSelection.SortPrivateRoomList 0", "click ListDiamondRegular.btnSelf");
		Assert.True(LobbySystem.instance.popupValidatePassword.activeSelf);

		Run("type LobbyTableSelection.validatepasswordInput guess", "click LobbyTableSelection.ValidatePassword", "wait 5");
		var form = Requests.Single(r => r.Path.EndsWith("telvifenVerifyRoomPassword.php")).Form;
		Assert.Equal(new[] { "2120", "guess" }, new[] { form["roomId"], form["password"] });
		Assert.Contains("lobby_private_wrong_pwd", Find<PokerGlobalSingleButton>().txtConfirm.text);
		Assert.Equal("Lobby", Application.loadedLevelName);

		Answer("telvifenVerifyRoomPassword.php", "{\"status\":1,\"message\":\"\"}");
		// After the wrong-password popup is dismissed, a password the server accepts enters room
		// 2120.
		Run("click PokerGlobalSingleButton.BtnSingle", "type LobbyTableSelection.validatepasswordInput letmein",
			"click LobbyTableSelection.ValidatePassword", "wait 60");
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal(2120, StaticData.privateRoomID);
	}
}
