/*
 * Brings a guest to a poker table, feeds it scripted socket events and checks what the table sends
 * and shows. PokerTableTest holds the shared route and the JSON builders. PrepareTable adds
 * translated lines and sets the table list and channel answers, and ToTable goes from the lobby to
 * the Poker scene. Join, Sit and Deal run in that order to reach a seated guest whose turn it is,
 * as ToMyTurn chains them. Player, Others, Choices and Action build the server payloads with fixed
 * seats, stats and balances, from which the tests' numbers are traced.
 */
using System.Collections.Generic;
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The poker table as a guest (player 1001) reaches it: lobby -> Play -> Regular -> the silver table -> its channel ->
// the Poker scene, then the server's socket events in the shapes PokerGameplaySocketManager reads. Two others sit
// at the table: Rina (2002, seat 2) and Budi (3003, seat 4); the guest takes seat 1.
public abstract class PokerTableTest : GameTest
{
	/// <summary>
	/// Seats come from Player's callers: the guest takes seat 1, Rina seat 2 and Budi seat 4; in
	/// Sit &amp; Go they take 3, 1 and 2.
	/// </summary>
	protected const int Me = 1001, Rina = 2002, Budi = 3003;

	/// <summary>
	/// Builds the table list with one Regular zone, 11, with blinds 50/100 and tipValue 20; buyIn
	/// fills buyin so a test can set what sitting costs.
	/// </summary>
	protected static string Tables(long buyIn)
	{
		return "{\"status\":1,\"totalSilver\":2,\"totalGold\":0,\"totalDiamond\":0,\"arrData\":[{\"zoneName\":\"Regular\",\"zoneDetail\":[{\"zoneDetail\":["
			+ "{\"zoneId\":11,\"zoneName\":\"Beginner\",\"currencyTypeId\":1,\"smallBlind\":50,\"bigBlind\":100,\"buyin\":" + buyIn
			+ ",\"tipValue\":20,\"activePlayers\":2,\"socket_url\":\"ws://127.0.0.1:9011/\"}]}]}]}";
	}

	// The history and banner lines that the table formats, as the translation pack gives them.
	static readonly string[] Texts = { "poker_history_won_card", "{0} won with {1}", "poker_history_won_card_3kicker", "{0} won with {1}, kickers {2} {3} {4}",
		"poker_history_player_wins", "{0} wins!", "poker_history_call", "{0} called", "poker_game_begun", "Game #{0} has begun" };

	// From the first screen to the table, watching (after the lobby commands given).
	protected void ToTable(long buyIn = 2000, params string[] inLobby)
	{
		// PrepareTable comes first, so its answers are in place when the lobby and the table ask.
		PrepareTable(buyIn);
		ToLobby();
		// The caller's lobby commands run between reaching the lobby and entering the table.
		Run(inLobby);
		EnterFromLobby();
	}

	// The table list, its channel and the translated lines for this test's backend.
	protected void PrepareTable(long buyIn = 2000)
	{
		string file = System.IO.Path.Combine(answers, "telvifenMultiLanguage.php.json");
		System.Text.Json.Nodes.JsonNode pack = System.Text.Json.Nodes.JsonNode.Parse(System.IO.File.ReadAllText(file));
		// Keywords and translations alternate in Texts, so the loop steps by two and reads i + 1.
		// Each pair becomes one language entry with a fixed font, size and colour.
		for (int i = 0; i < Texts.Length; i += 2)
			pack["language"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse("{\"keyword\":\"" + Texts[i] + "\",\"detail\":[{\"id\":1,\"translation\":\""
				+ Texts[i + 1] + "\",\"font\":\"Roboto-Medium\",\"size\":40,\"color\":\"#FFFFFF\"}]}"));
		System.IO.File.WriteAllText(file, pack.ToJsonString());
		// The join emit's zoneId 11 and channel 3 come from these two answers.
		Answer("telvifenOpenGame.php", Tables(buyIn));
		Answer("telvifenOpenChannel.php", "{\"status\":1,\"channel_data\":[{\"channel\":3,\"channel_status\":1,\"current_number\":2,\"threshold_number\":7,\"socket_url\":\"ws://127.0.0.1:9101/\"}]}");
	}

	protected void EnterFromLobby()
	{
		OpenTab("togSilver");
		// wait 90 covers the scene load before the scene name is checked.
		Run("click ListRegular.btnSelf", "wait 90");
		Assert.Equal("Poker", Application.loadedLevelName);
	}

	/// <summary>
	/// Builds one gameDetail player. cards is space-separated and each card becomes a quoted
	/// string: "12 25" gives ["12","25"] and "" gives []. highest_win 9000 and best_card Flush are
	/// fixed, which are the values the profile test reads. bet fills gameRaiseTemp.
	/// </summary>
	protected static string Player(int id, string name, int seat, long coin, string cards = "", int playing = 1, int fold = 0, long bet = 0)
	{
		return "{\"seatPosition\":" + seat + ",\"playerId\":" + id + ",\"playerName\":\"" + name + "\",\"gameCoin\":" + coin
			+ ",\"avatar\":\"\",\"highest_win\":9000,\"total_play\":40,\"win_ratio\":0.4,\"best_card\":\"Flush\",\"gameRaiseTemp\":" + bet
			+ ",\"isPlaying\":" + playing + ",\"titlePath\":\"\",\"isFold\":" + fold + ",\"profile_status\":0,\"title_name\":\"\",\"achievement_id\":0"
			+ ",\"card\":[" + string.Join(",", cards.Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(c => "\"" + c + "\"")) + "]"
			+ ",\"sidePot\":{\"bets\":0,\"total\":0}}";
	}

	protected static string Others(int playing = 0)
	{
		// These balances are what the blinds are taken from: 4900 less 50 gives Rina's 4850 and
		// 7950 less 100 gives Budi's 7850 in Deal.
		return Player(Rina, "Rina", 2, 4900, playing: playing) + "," + Player(Budi, "Budi", 4, 7950, playing: playing);
	}

	protected static string Choices(long check = -1, long call = -1, long min = -1, long max = -1, long allIn = -1)
	{
		// Each choice not given is sent as -1; raise is the [min, max] pair and fold is always 0.
		return "{\"check\":" + check + ",\"call\":" + call + ",\"raise\":[" + min + "," + max + "],\"fold\":0,\"all_in\":" + allIn + "}";
	}

	// "poker action success": who acted (type and value), the chips and pot after it, and who is next with what.
	protected static string Action(int id, int type, long value, long coin, long pot, int next, string choices = null, int number = 5, int game = 5001)
	{
		// One value fills additionValue, value, raise and gameRaiseTemp, and type fills action,
		// originalAction and actionType. gameDetail always has the guest in seat 1 with 2000 and
		// both others playing, whatever the action.
		return "recv poker action success {\"playerId\":" + id + ",\"action\":" + type + ",\"originalAction\":" + type + ",\"additionValue\":" + value
			+ ",\"value\":" + value + ",\"nextPlayer\":" + next + ",\"actionNumber\":" + number + ",\"actionType\":" + type + ",\"raise\":" + value
			+ ",\"gameCoin\":" + coin + ",\"gameRaiseTemp\":" + value + ",\"isSmallBigBlind\":0,\"totalPot\":" + pot + ",\"gameId\":" + game
			+ ",\"nextPlayerChoices\":" + (choices ?? Choices()) + ",\"gameDetail\":[" + Player(Me, "Guest", 1, 2000) + "," + Others(1) + "]}";
	}

	// Game 5001, no hand running, Rina and Budi seated.
	protected void Join()
	{
		// All five comCard slots are -1 and pot is 0; the others are seated but not playing.
		Run("recv join poker game success {\"playerId\":" + Me + ",\"currentPlayer\":0,\"gameStatus\":1,\"roomId\":0,\"currencyId\":1,\"gameId\":5001,"
			+ "\"token\":\"tok1\",\"comCard\":[\"-1\",\"-1\",\"-1\",\"-1\",\"-1\"],\"pot\":0,\"gameDetail\":[" + Others() + "]}", "wait 30");
	}

	// The guest taps the first seat and the server seats it with the 2K buy-in.
	protected void Sit()
	{
		// The seat answer lists the guest as not playing, with the 2000 buy-in as its coin.
		Run("click PokerPlayer.BtnSelectSeat", "wait 2",
			"recv poker seat success {\"playerId\":" + Me + ",\"buyIn\":2000,\"coinTypeId\":1,\"gameStatus\":1,\"gameDetail\":["
			+ Player(Me, "Guest", 1, 2000, playing: 0) + "," + Others() + "]}", "wait 30");
	}

	// A hand dealt with the guest as dealer (K of diamonds, K of clubs); Rina and Budi post the blinds; the guest's turn:
	// 100 to call, raise 200 to 2000, all-in 2000.
	protected void Deal()
	{
		// isDealer names the guest. The two actions carry actionNumber 0 and 1 and take the pot
		// from 50 to 150, and Budi's names the guest as next player with its choices.
		Run("recv start poker game success {\"gameId\":5001,\"jackpotValue\":88000,\"isDealer\":" + Me + ",\"token\":\"tok2\",\"gameDetail\":["
			+ "{\"playerId\":" + Me + ",\"card\":[\"12\",\"25\"]},{\"playerId\":" + Rina + ",\"card\":[\"0\",\"17\"]},{\"playerId\":" + Budi + ",\"card\":[\"44\",\"50\"]}]}",
			"wait 10", Action(Rina, 3, 50, 4850, 50, Budi, number: 0), "wait 3",
			Action(Budi, 3, 100, 7850, 150, Me, Choices(call: 100, min: 200, max: 2000, allIn: 2000), 1), "wait 30");
	}

	protected void ToMyTurn()
	{
		ToTable();
		Join();
		Sit();
		Deal();
		// Cleared so the caller's Emits see only its own actions.
		SocketIOComponent.Emitted.Clear();
	}

	protected static PokerSystem Table { get { return PokerSystem.pokerInstance; } }

	protected static List<string> Emits(string ev)
	{
		// Bodies come back in emit order, so Last() is the newest and Single() asserts exactly
		// one.
		return SocketIOComponent.Emitted.Where(e => e.Event == ev).Select(e => e.Json).ToList();
	}

	// The table's history lines, joined.
	protected static string History()
	{
		// Lines are joined with |, so EndsWith checks the newest line.
		return string.Join("|", Table.listHistory.Select(h => h.GetComponent<UnityEngine.UI.Text>().text));
	}
}

// Join or watch a table, sit, stand up / leave, reconnect, Sit & Go, the table's utilities, the socket events that
// every scene hears.
public class PokerTableTests : PokerTableTest
{
	[Fact]
	public void AWatcherSeesTheBoardTheSeatsThePotAndWhoseTurnItIs()
	{
		ToTable();
		// Before any game is known, roomId and gameId go out as 0, and every value is sent as a
		// string.
		Assert.Equal("{\"zoneId\":\"11\",\"channel\":\"3\",\"roomId\":\"0\",\"gameId\":\"0\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}",
			Emits("join poker game").Single());
		// Seven seat slots exist before any player is known.
		Assert.Equal(7, Table.listPlayer.Count);

		Run("recv join poker game success {\"playerId\":" + Me + ",\"currentPlayer\":" + Rina + ",\"gameStatus\":1,\"roomId\":0,\"currencyId\":1,\"gameId\":5001,"
			+ "\"token\":\"tok1\",\"comCard\":[\"38\",\"9\",\"22\",\"-1\",\"-1\"],\"pot\":300,\"gameDetail\":["
			+ Player(Rina, "Rina", 2, 4800, "0 17", bet: 100) + "," + Player(Budi, "Budi", 4, 7850, "44 50", bet: 100) + "]}", "wait 30");

		// The flop's three ids become sprites, and the -1 slots stay disabled.
		Assert.Equal(new[] { "card_heart_king", "card_diamond_10", "card_club_10" }, Table.listCardTable.Take(3).Select(c => c.enabled ? c.sprite.name : null));
		Assert.False(Table.listCardTable[3].enabled);
		Assert.Equal("300", Table.txtPot.text);
		Assert.Equal("5001", Table.txtGameID.text);
		// The blinds are zone 11's 50 and 100 from Tables.
		Assert.Equal("<color=#FFFFFF>50/100</color>", Table.txtTableBlindValue.text);
		// Seat i + 1 is listPlayer[i]: Rina in seat 2, Budi in seat 4, "Sit here" on the empty ones.
		PokerPlayer rina = Table.listPlayer[1];
		Assert.True(rina.player.activeSelf);
		Assert.Equal("<color=#FFFFFF>Rina</color>", rina.txtName.text);
		Assert.Equal("<color=#FFFFFF>4.8K</color>", rina.txtChip.text);
		Assert.True(Table.listPlayer[3].player.activeSelf);
		// Rina's seat 2 and Budi's seat 4 are indices 1 and 3, so only the other five show a
		// selector.
		Assert.Equal(new[] { 0, 2, 4, 5, 6 }, Enumerable.Range(0, 7).Where(i => Table.listPlayer[i].seatSelector.activeSelf));
		// Rina's turn: her glow and timer.
		Assert.True(rina.profileGlow.enabled);
		Assert.True(rina.timeBackground.activeSelf);
		Assert.False(Table.listPlayer[3].profileGlow.enabled);
	}

	[Fact]
	public void WithoutASessionTheTableLogsInAsAGuestAndThenJoins()
	{
		PrepareTable();
		ToLobby();
		// No session kept: the table logs in as a guest before it joins.
		StaticData.apiSession = string.Empty;
		EnterFromLobby();
		Assert.Equal("{\"zoneId\":\"11\",\"channel\":\"3\",\"roomId\":\"0\",\"gameId\":\"0\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}",
			Emits("join poker game").Single());
	}

	[Fact]
	public void AFailedJoinShowsItsPopupAndLeavesTheTable()
	{
		ToTable();
		// A join refused with status 3 shows the poker_join_fail popup key.
		Run("recv join poker game fail {\"status\":3,\"message\":\"table closed\",\"playerId\":" + Me + "}", "wait 2");
		Assert.Equal("poker_join_fail", Popup());

		Run("click PokerGlobalSingleButton.BtnSingle", "wait 2");
		// The popup's button sends one exit before the lobby loads.
		Assert.Single(Emits("poker exit table"));
		Run("wait 40");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void NoAnswerOrAnExpiredTableSessionShowsItsPopupAndLeaves()
	{
		// No answer within 6 s: a popup whose button leaves the table.
		ToTable();
		Run("wait 180");
		Assert.Equal("Whoops!", GlobalSystem.instance.popupSingle.txtNotice.text);
		Assert.NotNull(Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 40");
		Assert.Equal("Lobby", Application.loadedLevelName);

		EnterFromLobby();
		// gameStatus 0 with an empty gameDetail makes the join an expired table session.
		Run("recv join poker game success {\"playerId\":" + Me + ",\"gameStatus\":0,\"roomId\":0,\"currencyId\":1,\"gameId\":5001,\"gameDetail\":[]}", "wait 2");
		Assert.Equal("poker_table_session_expired", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 40");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void ABannedPlayersJoinLogsOut()
	{
		ToTable();
		// status 2 carries a reason, which is shown after the login scene loads.
		Run("recv join poker game fail {\"status\":2,\"reason\":\"cheating\",\"playerId\":" + Me + "}", "wait 5");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Contains("cheating", Popup());
	}

	[Fact]
	public void TappingASeatSendsItAndTheSeatAnswerSeatsThePlayerWithTheBuyIn()
	{
		ToTable();
		Join();
		Run("click PokerPlayer.BtnSelectSeat", "click PokerPlayer.BtnSelectSeat");
		// A second tap sends no second seat emit; position is the tapped seat 1, sent with Join's
		// game id.
		Assert.Equal("{\"position\":\"1\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("poker seat").Single());

		Run("recv poker seat success {\"playerId\":" + Me + ",\"buyIn\":2000,\"coinTypeId\":1,\"gameStatus\":1,\"gameDetail\":["
			+ Player(Me, "Guest", 1, 2000, playing: 0) + "," + Others() + "]}", "wait 30");
		Assert.True(PokerGamePlaySystem.instance.isSit);
		// Until a hand starts, the guest's frame shows the wait key, and the 2000 buy-in shows as
		// 2K.
		Assert.Equal("poker_wait", Table.playerFrame.txtName.text);
		Assert.Equal("2K", Table.txtPlayerChip.text);
		Assert.Equal("poker_history_join_game", History());
		// Seated, the guest's frame is at the bottom and the others turn round it: seat 2 first, seat 4 third.
		Assert.Equal(Rina, Table.listPlayer[0].playerData.playerID);
		Assert.True(Table.listPlayer[0].player.activeSelf);
		// While the guest holds seat 1, the index is the seat minus 2: seat 2 is index 0 and seat
		// 4 is index 2, and index 1 (seat 3) stays empty.
		Assert.Equal(Budi, Table.listPlayer[2].playerData.playerID);
		Assert.False(Table.listPlayer[1].player.activeSelf);
	}

	[Fact]
	public void ASeatWithoutEnoughChipsAsksToBuyAndSendsNothing()
	{
		ToTable();
		// The table plays for diamonds: the guest has 56, the buy-in is 2K.
		Run("recv join poker game success {\"playerId\":" + Me + ",\"currentPlayer\":0,\"gameStatus\":1,\"roomId\":0,\"currencyId\":3,\"gameId\":5001,"
			+ "\"token\":\"tok1\",\"comCard\":[\"-1\",\"-1\",\"-1\",\"-1\",\"-1\"],\"pot\":0,\"gameDetail\":[" + Others() + "]}", "wait 30",
			"click PokerPlayer.BtnSelectSeat");
		// currencyId 3 puts the table on diamonds, and the tap is stopped on the client, so no
		// seat emit goes out.
		Assert.Empty(Emits("poker seat"));
		Assert.True(Table.confirm.gameObject.activeSelf);
		Assert.Equal("poker_ask_buy_chip", Table.confirm.txtConfirm.text);

		Run("click PokerIngameConfirm.BtnYes");
		// Yes on the buy question opens the table's shop.
		Assert.True(Table.popUpShop.activeSelf);
	}

	[Fact]
	public void ARefusedSeatShowsWhy()
	{
		ToTable();
		Join();
		// status 2 shows the seat fail popup and clears isPressSitHere, so the seat can be tapped
		// again below.
		Run("click PokerPlayer.BtnSelectSeat", "recv poker seat fail {\"status\":2,\"playerId\":" + Me + "}", "wait 2");
		Assert.Equal("poker_seat_fail", Popup());
		Assert.False(Table.isPressSitHere);

		Run("click PokerGlobalSingleButton.BtnSingle", "click PokerPlayer.BtnSelectSeat", "recv poker seat fail {\"status\":3,\"playerId\":" + Me + "}", "wait 2");
		// status 3 asks through the in-game confirm to buy more chips, instead of showing a popup.
		Assert.Equal("poker_ask_buy_more_chip", Table.confirm.txtConfirm.text);

		// Any other refusal: the table is left and joined again.
		Run("click PokerIngameConfirm.BtnNo", "click PokerPlayer.BtnSelectSeat", "recv poker seat fail {\"status\":9,\"gameStatus\":1,\"playerId\":" + Me + "}", "wait 2");
		Assert.Equal("poker_seat_fail", Popup());
		SocketIOComponent.Emitted.Clear();
		// After an unlisted status, the button exits and joins again while staying in the Poker
		// scene; the clear before it lets Single() count only these emits.
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 60");
		Assert.Single(Emits("poker exit table"));
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Single(Emits("join poker game"));
	}

	[Fact]
	public void StandingUpFreesTheSeatAndGivesBackTheBalanceThenTheLobbyButtonLeavesTheTable()
	{
		ToTable();
		Join();
		Sit();
		// Once up, the balance is asked for again.
		Answer("telvifenCheckSession.php", "{\"status\":1,\"playerId\":1001,\"nickName\":\"Guest\",\"chips\":[{\"currencyId\":1,\"chip\":126500},"
			+ "{\"currencyId\":2,\"chip\":3400},{\"currencyId\":3,\"chip\":56}]}");
		// Standing up asks first, and only Yes sends the emit.
		Run("click PokerSystem.BtnSettingStandUp");
		Assert.Equal("poker_ask_stand_up", Table.confirm.txtConfirm.text);
		Run("click PokerIngameConfirm.BtnYes");
		// seatPosition is the guest's seat 1.
		Assert.Equal("{\"seatPosition\":\"1\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("poker standup").Single());

		// The coinTotal here and the session answer both give 126500 silver, the value checked
		// next.
		Run("recv poker standup success {\"playerId\":" + Me + ",\"flag\":[{\"playerId\":" + Me + ",\"flag\":0,\"coinTotal\":[126500,3400,56]}],"
			+ "\"playerLeft\":[" + Me + "],\"gameStatus\":1,\"gameDetail\":[" + Others() + "]}", "wait 2");
		Assert.False(PokerGamePlaySystem.instance.isSit);
		Assert.False(Table.playerMenu.activeSelf);
		Assert.Equal(126500, StaticData.listStaticCurrency[0].value);
		Assert.Equal("<color=#FFFFFF>126.5K</color>", Table.txtChipSilver.text);
		Assert.EndsWith("poker_history_left", History());
		// The freed seat's selector appears only after wait 40.
		Assert.False(Table.listPlayer[0].seatSelector.activeSelf);
		Run("wait 40");
		Assert.True(Table.listPlayer[0].seatSelector.activeSelf);
		// Standing undoes the rotation, so Rina is back at index 1, seat 2.
		Assert.Equal(Rina, Table.listPlayer[1].playerData.playerID);

		Run("click PokerSystem.BtnSettingLobby");
		Assert.Equal("poker_ask_back_to_lobby", Table.confirm.txtConfirm.text);
		Run("click PokerIngameConfirm.BtnYes");
		// The exit lists playerId first, ahead of gameId and sessionId.
		Assert.Equal("{\"playerId\":\"1001\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\"}", Emits("poker exit table").Single());
		Run("wait 40");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void ChangingTableLeavesForTheLobbysTableChoice()
	{
		ToTable();
		Join();
		Run("click PokerSystem.BtnSettingChangeTable");
		Assert.Equal("poker_ask_change_table", Table.confirm.txtConfirm.text);
		Run("click PokerIngameConfirm.BtnYes", "wait 40");
		Assert.Single(Emits("poker exit table"));
		Assert.Equal("Lobby", Application.loadedLevelName);
		// changeTable reads false once the lobby has the game type popup open.
		Assert.False(StaticData.changeTable);
		Assert.True(Object.FindObjectOfType<LobbySystem>().popupSelectGameType.activeSelf);
	}

	[Fact]
	public void ALostPingFlagsTheDisconnectAndTheLobbyReconnectsToTheRunningGame()
	{
		ToMyTurn();
		Run("recv ping {\"socketId\":\"s1\"}", "wait 2");
		// The pong echoes the ping's socketId.
		Assert.Equal("{\"socketId\":\"s1\"}", Emits("pong").Single());
		// With no further ping during this wait, the connection problem popup and the reconnect
		// text appear.
		Run("wait 130");
		Assert.StartsWith("There is a problem connecting", Popup());
		Assert.True(GlobalSystem.instance.textReconnect.gameObject.activeSelf);

		// Back in the lobby the game is still running: the lobby finds it and goes back to it.
		Answer("telvifenGetPlayerGameDetail.php", "{\"status\":1,\"message\":\"\",\"isExist\":1,\"data\":[{\"type\":1,\"game_id\":5001,"
			+ "\"game_url\":\"ws://127.0.0.1:9101/\",\"game_port\":9101,\"buyIn\":2000,\"currencyId\":1}]}");
		SocketIOComponent.Emitted.Clear();
		// With isExist 1, the lobby goes back to game 5001 with a reconnect emit of type 1 instead
		// of a fresh join.
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 90");
		Assert.Equal("1001", Requests.Last(r => r.Path.EndsWith("telvifenGetPlayerGameDetail.php")).Form["playerId"]);
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal("{\"type\":\"1\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("reconnect poker game").Single());

		// The answer names the guest as current player with its choices, so the manual call menu
		// shows.
		Run("recv reconnect poker game success {\"currentPlayer\":" + Me + ",\"coinTypeId\":1,\"jackpotValue\":88000,\"gameStatus\":1,\"gameId\":5001,"
			+ "\"token\":\"tok2\",\"playerChoices\":" + Choices(call: 100, min: 200, max: 1900, allIn: 1900) + ",\"comCard\":[\"38\",\"9\",\"22\",\"-1\",\"-1\"],"
			+ "\"pot\":300,\"gameDetail\":[" + Player(Me, "Guest", 1, 1900, "12 25") + "," + Player(Rina, "Rina", 2, 4800, "0 17") + "," + Player(Budi, "Budi", 4, 7850, "44 50") + "]}", "wait 30");
		Assert.True(PokerGamePlaySystem.instance.isSit);
		Assert.Equal("card_diamond_king", Table.iconFirstCard.sprite.name);
		Assert.Equal("card_club_10", Table.listCardTable[2].sprite.name);
		Assert.Equal("300", Table.txtPot.text);
		Assert.True(Table.menuManualCall.gameObject.activeSelf);
		// A successful reconnect hides the reconnect text.
		Assert.False(GlobalSystem.instance.textReconnect.gameObject.activeSelf);
	}

	[Fact]
	public void AfterALostPingWithoutARunningGameThePlayerStaysInTheLobbyOnItsSocket()
	{
		ToMyTurn();
		// No game detail answer is given here: the lobby asks anyway, stays in the lobby and keeps
		// its own socket URL.
		Run("recv ping {\"socketId\":\"s1\"}", "wait 132", "click PokerGlobalSingleButton.BtnSingle", "wait 90");
		Assert.True(Asked("telvifenGetPlayerGameDetail.php"));
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal(StaticData.socketLobby, GlobalSystem.instance.socketManager.SocketUrl);
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void AnExpiredGameAServerSendOffAKickOrSilenceSendsThePlayerToTheLobby()
	{
		ToTable();
		Join();
		// Each of the three events ends on its popup and then the lobby; the test enters and joins
		// again between them.
		Run("recv reconnect poker game expired {\"playerId\":" + Me + "}", "wait 2");
		Assert.Equal("poker_game_expired", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);

		EnterFromLobby();
		Join();
		Run("recv poker back to lobby {}", "wait 2");
		Assert.Equal("poker_game_disconnect", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);

		EnterFromLobby();
		Join();
		Run("recv kicked {}", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Contains("poker_kick_player", Popup());

		// A running game of two or more that goes 23 s without a word.
		Run("click PokerGlobalSingleButton.BtnSingle");
		EnterFromLobby();
		// Others(1) puts two players in a running hand; 660 waits are not yet enough for the
		// silence popup, and 30 more are.
		Run("recv join poker game success {\"playerId\":" + Me + ",\"currentPlayer\":" + Rina + ",\"gameStatus\":1,\"roomId\":0,\"currencyId\":1,\"gameId\":5001,"
			+ "\"token\":\"tok1\",\"comCard\":[\"-1\",\"-1\",\"-1\",\"-1\",\"-1\"],\"pot\":150,\"gameDetail\":[" + Others(1) + "]}", "wait 660");
		Assert.Null(Popup());
		Run("wait 30");
		Assert.Contains("You have been disconnected, back to lobby", Popup());
	}

	void ToSitAndGo()
	{
		Answer("telvifenOpenGameSitNGo.php", "{\"status\":1,\"arrData\":[{\"zone_id\":41,\"coin_type_id\":1,\"socket_url\":\"ws://127.0.0.1:9041/\","
			+ "\"zone_name\":\"Silver Sit & Go\",\"max_player\":3,\"small_blind\":50,\"big_blind\":100,\"fees\":10000,\"buyin\":10000}]}");
		ToLobby();
		// SetGameType 2 picks Sit & Go, whose only table is the zone answered above.
		Run("click LobbySystem.ShowPopupSelectGameType", "click LobbyGameTypeSelection.SetGameType 2", "click LobbyTableSelection.TranslateText", "wait 5",
			"click TableSitAndGo.BtnSelect", "click SitAndGoTableSelectionPopup.BtnTableConfirmEnter", "wait 60");
		Assert.Equal("Poker", Application.loadedLevelName);
		// The table starts before the Sit & Go tells its currency.
		Assert.DoesNotContain("IndexOutOfRangeException", Output);
	}

	static string SitAndGoPlayers(string cards = "")
	{
		// Each player holds the 10000 buy-in, and the guest sits in seat 3.
		return "[" + Player(Me, "Guest", 3, 10000, cards) + "," + Player(Rina, "Rina", 1, 10000) + "," + Player(Budi, "Budi", 2, 10000) + "]";
	}

	[Fact]
	public void ASitAndGoSeatsThePlayerPlaysItsRoundsAndEndsWithTheRank()
	{
		ToSitAndGo();
		// The first join sends sngId 0, as no Sit & Go id is known yet.
		Assert.Equal("{\"zoneId\":\"41\",\"sngId\":\"0\",\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("join poker game sng").Single());
		Run("recv join poker game sng success {\"status\":1,\"playerId\":" + Me + ",\"currencyId\":1,\"SNGId\":601,\"gameDetail\":" + SitAndGoPlayers() + "}", "wait 30");
		Assert.True(PokerGamePlaySystem.instance.isSit);
		Assert.Equal("Wait", Table.txtRound.text);

		// dealerId comes as a string; the round number replaces Wait.
		Run("recv start game sng success {\"round\":1,\"dealerId\":\"" + Rina + "\",\"gameDetail\":" + SitAndGoPlayers("12 25") + "}", "wait 10");
		Assert.Equal("Round", Table.txtRoundTitle.text);
		Assert.Equal("1", Table.txtRound.text);
		Assert.Equal("card_diamond_king", Table.iconFirstCard.sprite.name);

		Run("recv poker action sng success {\"playerId\":" + Budi + ",\"nextPlayer\":" + Me + ",\"actionType\":3,\"raise\":100,\"gameCoin\":9900,\"gameRaiseTemp\":100,"
			+ "\"totalPot\":150,\"SNGId\":601,\"round\":1,\"nextPlayerChoices\":" + Choices(call: 100, min: 200, max: 10000, allIn: 10000) + ",\"gameDetail\":" + SitAndGoPlayers() + "}",
			"wait 5", "click PokerSystem.BtnManualCall");
		// Tapping call sends actionType 2 with the 100 from nextPlayerChoices, and the id goes out
		// twice, as SNGId and sngId.
		Assert.Equal("{\"playerId\":\"1001\",\"actionType\":\"2\",\"raise\":\"100\",\"SNGId\":\"601\",\"round\":\"1\",\"sngId\":\"601\",\"sessionId\":\"guest-session-1001\"}",
			Emits("poker action sng").Single());

		// Leaving or standing up is refused while it runs.
		Run("click PokerSystem.BtnSettingLobby");
		Assert.Contains("You can not go to lobby during sit and go session", Popup());
		// Rank 1 for the guest gives the win text.
		Run("click PokerGlobalSingleButton.BtnSingle", "recv finish sng success {\"rankList\":[{\"playerId\":" + Me + ",\"rank\":1},{\"playerId\":" + Rina + ",\"rank\":2}]}", "wait 2");
		Assert.Contains("You win this game!", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void AnEliminatedSitAndGoPlayerIsToldThePlaceAndAFullGameIsRefused()
	{
		ToSitAndGo();
		Run("recv join poker game sng success {\"status\":1,\"playerId\":" + Me + ",\"currencyId\":1,\"SNGId\":601,\"gameDetail\":" + SitAndGoPlayers() + "}", "wait 30",
			"recv remove player sng {\"playerLeft\":[" + Me + "],\"rank\":[{\"playerId\":" + Me + ",\"rank\":3}],\"gameDetail\":[" + Player(Rina, "Rina", 1, 20000) + "," + Player(Budi, "Budi", 2, 10000) + "]}", "wait 2");
		Assert.Contains("You have been eliminated. Congratulations you got 3rd place", Popup());
		Assert.False(PokerGamePlaySystem.instance.isSit);
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);

		Run("click LobbySystem.ShowPopupSelectGameType", "click LobbyGameTypeSelection.SetGameType 2", "click LobbyTableSelection.TranslateText", "wait 5",
			"click TableSitAndGo.BtnSelect", "click SitAndGoTableSelectionPopup.BtnTableConfirmEnter", "wait 60",
			"recv join poker game sng success {\"status\":2,\"playerId\":" + Me + "}", "wait 2");
		Assert.Contains("Game has full, back to lobby", Popup());
	}

	[Fact]
	public void TheTablesHistoryHandsSoundAndPeekingAtTheHoleCards()
	{
		Answer("telvifenJackpot.php", "{\"status\":1,\"jackpot\":[{\"coin_type_id\":1,\"jackpot\":88000}],\"jackpotCard\":["
			+ "{\"jackpot_card_id\":1,\"jackpot_card\":\"Royal Flush\",\"win_type\":1,\"ratio\":1,\"card\":[{\"card_id\":0},{\"card_id\":12},{\"card_id\":11},{\"card_id\":10},{\"card_id\":9}]},"
			+ "{\"jackpot_card_id\":2,\"jackpot_card\":\"Four of a Kind\",\"win_type\":1,\"ratio\":0.1,\"card\":[{\"card_id\":0},{\"card_id\":13},{\"card_id\":26},{\"card_id\":39},{\"card_id\":1}]}]}");
		ToTable();
		Join();
		Sit();
		// Seated, the table asks for its zone's jackpot once.
		Assert.Equal("11", Requests.Single(r => r.Path.EndsWith("telvifenJackpot.php")).Form["zoneId"]);
		Assert.Equal("88K", Table.txtJackpotInfoChip.text);
		Deal();

		// The history keeps the last 30 lines.
		for (int i = 0; i < 15; i++)
			Run(Action(Rina, 1, 0, 4850, 150, Budi), Action(Budi, 1, 0, 7850, 150, Rina));
		// The 15 rounds add 30 action lines on top of the earlier join line, yet the list and its
		// parent hold 30, so older lines are dropped.
		Run("click PokerSystem.BtnHistory");
		Assert.True(Table.popUpHistory.activeSelf);
		Assert.Equal(30, Table.listHistory.Count);
		Assert.Equal(30, Table.parentHistory.childCount);

		Run("click PokerSystem.BtnSettingHands");
		Assert.True(Table.popUpHands.activeSelf);
		// The jackpot answer's ratios of 1 and 0.1 become 100% and 10%.
		Assert.Equal("WIN 100% JACKPOT", Table.hands.jackpotRoyal.text);
		Assert.Equal("WIN 10% JACKPOT", Table.hands.jackpotFourKind.text);

		bool sound = StaticData.localSettingData.isSoundON;
		Run("click PokerSystem.BtnSettingSound");
		// The toggle flips the stored setting, and the label shows the new state.
		Assert.Equal(!sound, StaticData.localSettingData.isSoundON);
		Assert.Equal(sound ? "Off" : "On", Table.txtSound.text);

		// The hole cards lie under a cover: a short drag puts it back, a long one takes it off.
		Assert.True(Table.hoverCard.activeSelf);
		// A drag to (10, 20) leaves the cover on, and one to (0, 90) lifts it.
		Run("mouse 0 0", "click PokerSystem.BeginDrag", "mouse 10 20", "click PokerSystem.OnDrag", "click PokerSystem.EndDrag");
		Assert.True(Table.hoverCard.activeSelf);
		Run("mouse 0 0", "click PokerSystem.BeginDrag", "mouse 0 90", "click PokerSystem.OnDrag", "click PokerSystem.EndDrag");
		Assert.False(Table.hoverCard.activeSelf);
	}

	[Fact]
	public void EveryScenesSocketRegistersAnswersPingsAndHearsAnnouncementsChatBansAndBans()
	{
		PrepareTable();
		ToLobby();
		// The lobby's socket registers with the guest session and id.
		Assert.Equal("{\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", Emits("register").Last());
		Run("recv ping {\"socketId\":\"abc\"}", "wait 2");
		Assert.Equal("{\"socketId\":\"abc\"}", Emits("pong").Last());
		Run("recv chat banned {}", "wait 2");
		Assert.True(StaticData.isBannedChat);
		Run("recv chat unbanned {}", "wait 2");
		Assert.False(StaticData.isBannedChat);
		Run("recv announcement success {\"announcementText\":\"Double chips tonight\",\"announcementUrl\":\"\",\"typeAnnouncement\":1}", "wait 2");
		Assert.Contains(StaticData.listGlobalAnnouncement, a => a.announcementText == "Double chips tonight");

		Run("recv force close {}", "wait 2");
		// Force close leaves the lobby's socket disconnected, and entering the table afterwards
		// still answers pings.
		Assert.False(SocketManager.instance.IsConnected);

		// The table's socket: the same, and a ban logs out to the login screen with its reason.
		EnterFromLobby();
		Run("recv ping {\"socketId\":\"def\"}", "wait 2");
		Assert.Equal("{\"socketId\":\"def\"}", Emits("pong").Last());
		Run("recv banned {\"reason\":\"Banned for abuse\"}", "wait 5");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Contains("Banned for abuse", Popup());
	}
}
