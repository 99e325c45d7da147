/*
 * Plays a hand at the table by feeding server socket messages through Run and reading the table's
 * UI through Table and the client's emits through Emits. The tests show which emitted actionType
 * goes with each button: check 1, call 2, raise 3, fold 4, all-in 5. Action builds a server action
 * for a player with the amount, chips and pot that follow, the next player and that player's
 * choices, and is how each test moves the turn along. The showdown tests set a five-card board
 * first, then send a winner message built by Winner, and read the hand name the game writes into
 * the history.
 */
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// A hand's buttons, the auto-action toggles, the streets and the next hand, the showdown.
public class PokerHandPlayTests : PokerTableTest
{
	/// <summary>
	/// The tail of every emitted poker action: game id, session and the closing brace, so
	/// assertions can match the whole JSON.
	/// </summary>
	const string Basic = ",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\"}";

	[Fact]
	public void OnTheTurnTheButtonsShowAndCallSendsTheCallThenItsSuccessUpdatesChipsPotAndLabels()
	{
		ToMyTurn();
		Assert.True(Table.playerMenuManual.activeSelf);
		Assert.True(Table.menuManualCall.gameObject.activeSelf);
		Assert.True(Table.menuManualRaise.gameObject.activeSelf);
		// Check is hidden because there is a bet to call; the call shows that amount, wrapped in a
		// colour tag.
		Assert.False(Table.menuManualCheck.gameObject.activeSelf);
		Assert.Equal("<color=#FFFFFF>100</color>", Table.txtMenuManualCallChip.text);
		Assert.Equal("poker_your_action", Table.txtTableAnnouncement.text);

		// Clicking twice still emits a single call, and the auto-action menu takes the place of
		// the buttons.
		Run("click PokerSystem.BtnManualCall", "click PokerSystem.BtnManualCall");
		Assert.Equal("{\"playerId\":\"1001\",\"actionType\":\"2\",\"raise\":\"100\"" + Basic, Emits("poker action").Single());
		Assert.True(Table.playerMenuAuto.activeSelf);

		// The server's confirmation of the call sets the chips to 1900 (shown as 1.9K) and the pot
		// to 250; the glow is on listPlayer[0], the seat of the next player.
		Run(Action(Me, 2, 100, 1900, 250, Rina, number: 2), "wait 30");
		Assert.Equal("1.9K", Table.txtPlayerChip.text);
		Assert.Equal("250", Table.txtPot.text);
		Assert.EndsWith("Guest called", History());
		Assert.True(Table.listPlayer[0].profileGlow.enabled);
	}

	[Fact]
	public void TheRaiseSliderGoesFromTheMinimumToAllInAndConfirmSendsItsValue()
	{
		ToMyTurn();
		Run("click PokerSystem.BtnManualRaise");
		Assert.True(Table.popUpRaise.activeSelf);
		// The popup opens at the minimum raise, 200.
		Assert.Equal("200", Table.txtRaiseChip.text);

		// Minimum + maximum x share, rounded to the minimum, at most the maximum; all the way is ALL IN.
		Run("click PokerSystem.SetRaiseHandlerTo 0.5", "click PokerSystem.SetRaiseScroll");
		// 200 plus half the maximum gives 1200, so the maximum here is 2000.
		Assert.Equal("1200", Table.txtRaiseChip.text);
		Run("click PokerSystem.SetRaiseHandlerTo 1", "click PokerSystem.SetRaiseScroll");
		Assert.Equal("ALL IN", Table.txtRaiseChip.text);

		Run("click PokerSystem.SetRaiseHandlerTo 0.5", "click PokerSystem.SetRaiseScroll", "click PokerSystem.BtnRaiseConfirm");
		// Confirming sends a raise with the slider's value and closes the popup.
		Assert.Equal("{\"playerId\":\"1001\",\"actionType\":\"3\",\"raise\":\"1200\"" + Basic, Emits("poker action").Single());
		Assert.False(Table.popUpRaise.activeSelf);
	}

	[Fact]
	public void ATurnLeftToRunOutStopsItsTimer()
	{
		ToMyTurn();
		Assert.True(Table.playerFrame.timeBackground.activeSelf);
		// The 15 s run down, the timer stops and hides.
		Run("wait 480");
		Assert.False(Table.playerFrame.timeBackground.activeSelf);
	}

	[Fact]
	public void AllInCheckAndFoldEachSendTheirTypeAndTheServersValue()
	{
		ToMyTurn();
		Run("click PokerSystem.BtnManualAllin");
		// Only all-in is left to a player whose chips do not cover the call.
		Run(Action(Rina, 1, 0, 4850, 150, Me, Choices(allIn: 800), 2), "wait 2");
		Assert.True(Table.menuManualAllin.gameObject.activeSelf);
		Assert.False(Table.menuManualCall.gameObject.activeSelf);
		Run("click PokerSystem.BtnManualCheck");
		Run(Action(Budi, 1, 0, 7850, 150, Me, Choices(check: 0, min: 100, max: 1900), 3), "wait 2", "click PokerSystem.BtnManualFold");

		Assert.Equal(new[] { "\"actionType\":\"5\",\"raise\":\"2000\"", "\"actionType\":\"1\",\"raise\":\"0\"", "\"actionType\":\"4\",\"raise\":\"0\"" },
			Emits("poker action").Select(j => j.Substring(j.IndexOf("\"actionType"), j.IndexOf(",\"gameId") - j.IndexOf("\"actionType"))));

		// Once the server confirms the fold, both menus close and the seat shows the fold marker.
		Run(Action(Me, 4, 0, 1900, 150, Rina, number: 4), "wait 2");
		Assert.False(Table.playerMenuManual.activeSelf);
		Assert.False(Table.playerMenuAuto.activeSelf);
		Assert.True(Table.playerFrame.foldCondition.activeSelf);
	}

	[Fact]
	public void AnAutoActionChosenBeforeTheTurnActsOnIt()
	{
		ToTable();
		Join();
		Sit();
		Run("recv start poker game success {\"gameId\":5001,\"jackpotValue\":0,\"isDealer\":" + Me + ",\"token\":\"tok2\",\"gameDetail\":["
			+ "{\"playerId\":" + Me + ",\"card\":[\"12\",\"25\"]},{\"playerId\":" + Rina + ",\"card\":[\"0\",\"17\"]},{\"playerId\":" + Budi + ",\"card\":[\"44\",\"50\"]}]}",
			"wait 10", Action(Rina, 3, 50, 4850, 50, Budi, number: 0), "wait 3");
		// Cleared so only emits made by the auto actions are counted below.
		SocketIOComponent.Emitted.Clear();

		// Check/fold with a bet to call folds, 0.4 s after the turn comes.
		Run("click PokerSystem.BtnAutoCheckFold");
		Assert.Equal(EnumData.PokerAutoActionType.check_fold, Table.autoAction);
		Assert.Equal("spriteBtnAutoCheckFoldSelected", Table.menuAutoCheckFold.image.sprite.name);
		Run(Action(Budi, 3, 100, 7850, 150, Me, Choices(call: 100, min: 200, max: 2000, allIn: 2000), 1), "wait 5");
		Assert.Empty(Emits("poker action"));
		// While the fold waits, the other auto toggle cannot be chosen.
		Assert.False(Table.menuAutoCallAll.interactable);
		Run("wait 10");
		Assert.Contains("\"actionType\":\"4\",\"raise\":\"0\"", Emits("poker action").Single());

		// Call any calls; check only checks when checking is free, else the buttons are the player's again.
		Run("click PokerSystem.BtnAutoCallAll",
			Action(Rina, 2, 50, 4800, 200, Me, Choices(call: 100, min: 200, max: 2000, allIn: -1), 3), "wait 15");
		// Call any sends a call for the 100 owed.
		Assert.Contains("\"actionType\":\"2\",\"raise\":\"100\"", Emits("poker action").Last());
		Run("click PokerSystem.BtnAutoCheck",
			Action(Budi, 3, 200, 7650, 500, Me, Choices(call: 200, min: 400, max: 1900, allIn: 1900), 5), "wait 15");
		// Auto check with 200 to call sends nothing, clears itself and hands back the manual
		// buttons.
		Assert.Equal(2, Emits("poker action").Count);
		Assert.Equal(EnumData.PokerAutoActionType.empty, Table.autoAction);
		Assert.True(Table.playerMenuManual.activeSelf);
	}

	[Fact]
	public void AStreetsEndAsksForTheNextCardsWhichFlipOnTheBoardAndARestartDealsTheNextHand()
	{
		ToMyTurn();
		// Three actions close the preflop; the last names no next player, which ends the street.
		Run("click PokerSystem.BtnManualCall", Action(Me, 2, 100, 1900, 250, Rina, number: 2), Action(Rina, 2, 50, 4800, 300, Budi, number: 3),
			Action(Budi, 1, 0, 7850, 300, 0, number: 4), "wait 90");
		// The client asks for the next community cards, adding the player id after the session.
		Assert.Equal("{\"comCard\":\"1\",\"token\":\"tok2\",\"gameState\":\"2\"" + Basic.Replace("}", ",\"playerId\":\"1001\"}"),
			Emits("start poker game").Single());

		Run("recv update community card {\"communityCard\":[\"38\",\"9\",\"22\"],\"gamePot\":300}", "wait 10");
		// Three cards flipped; the two slots still face down are disabled and read as null.
		Assert.Equal(new[] { "card_heart_king", "card_diamond_10", "card_club_10", null, null },
			Table.listCardTable.Select(c => c.enabled ? c.sprite.name : null));
		Run(Action(Rina, 1, 0, 4800, 300, Me, Choices(check: 0, min: 100, max: 1900), 5), "wait 2", "recv disable next player {}", "wait 2");
		// A disable-next-player message hides the buttons and the timer even on the player's own
		// turn.
		Assert.False(Table.playerMenuManual.activeSelf);
		Assert.False(Table.playerFrame.timeBackground.activeSelf);

		// The next hand: the table is cleared and the start is asked for game 5002, which deals again.
		SocketIOComponent.Emitted.Clear();
		Run("recv poker restart success {\"gameStatus\":1,\"gameId\":5002}", "wait 90");
		Assert.All(Table.listCardTable, c => Assert.False(c.enabled));
		Assert.False(Table.iconFirstCard.gameObject.activeSelf);
		Assert.Equal("0", Table.txtPot.text);
		// The start is asked for with gameState 1 for the new game.
		Assert.Contains("\"gameState\":\"1\",\"gameId\":\"5002\"", Emits("start poker game").Single());
		Run("recv start poker game success {\"gameId\":5002,\"jackpotValue\":0,\"isDealer\":" + Rina + ",\"token\":\"tok3\",\"gameDetail\":["
			+ "{\"playerId\":" + Me + ",\"card\":[\"1\",\"2\"]},{\"playerId\":" + Rina + ",\"card\":[\"3\",\"4\"]},{\"playerId\":" + Budi + ",\"card\":[\"5\",\"6\"]}]}", "wait 10");
		// The player's first hole card shows as the first-card icon; the dealer icon is on
		// listPlayer[0] for the other player, the dealer of this hand.
		Assert.Equal("card_diamond_2", Table.iconFirstCard.sprite.name);
		Assert.True(Table.listPlayer[0].dealerIcon.activeSelf);
		Assert.EndsWith("Game #5002 has begun", History());
	}

	[Fact]
	public void AFailedStartOrAnInactiveRestartShowsItsPopupAndLeaves()
	{
		ToMyTurn();
		Run("recv poker restart success {\"gameStatus\":0,\"gameId\":5002}", "wait 2");
		// A restart with gameStatus 0 shows the rematch popup; confirming it sends a single exit
		// and leaves for the Lobby.
		Assert.Equal("Rematchmaking table. Please try again.", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 40");
		Assert.Single(Emits("poker exit table"));
		Assert.Equal("Lobby", Application.loadedLevelName);

		EnterFromLobby();
		Run("recv start poker game fail {\"message\":\"not enough players\"}", "wait 2");
		// A failed start shows the server's message after a fixed prefix.
		Assert.Equal("StartGameFail. error: not enough players", Popup());
	}

	// The river is K♥ 10♦ 10♣ 5♦ 5♥; the guest holds K♦ K♣, Rina A♦ 5♣.
	void ToShowdown()
	{
		ToMyTurn();
		Run("recv update community card {\"communityCard\":[\"38\",\"9\",\"22\",\"4\",\"30\"],\"gamePot\":4100}", "wait 10");
	}

	/// <summary>
	/// One winner with its new chips and game point, and the three players' hands; the hand field
	/// is not a name, as the shown names come from the checker.
	/// </summary>
	static string Winner(int id, long coin, float point)
	{
		return "recv show winner {\"winner_detail\":[{\"id\":" + id + ",\"gameCoin\":" + coin + ",\"pot\":4100,\"gamePoint\":" + point
			+ ",\"hand\":\"x\",\"winFlag\":1,\"isJackpotWinner\":0,\"jackpotTotal\":0}],\"gameDetail\":[" + Player(Me, "Guest", 1, 0, "12 25")
			+ "," + Player(Rina, "Rina", 2, 2900, "0 17") + "," + Player(Budi, "Budi", 4, 7850, "44 50", fold: 1) + "]}";
	}

	[Fact]
	public void AtTheShowdownTheWinnerGetsThePotTheBannerAndTheHandNameFromTheChecker()
	{
		ToShowdown();
		Run(Winner(Me, 4100, 6.13f), "wait 2");
		// The winner message is answered with a check-online emit saying the player is still
		// connected.
		Assert.Equal("{\"isDisconnect\":\"0\",\"playerId\":\"1001\",\"gameId\":\"5001\",\"sessionId\":\"guest-session-1001\"}", Emits("check online").Single());
		Run("wait 60");
		Assert.Equal("4.1K", Table.txtPlayerChip.text);
		Assert.Equal("Guest wins!", Table.txtWinnerAnnouncement.text);
		Assert.Contains("Guest won with Full House Kings over Tens", History());
		// Rina's cards are turned; of the board only the guest's five are lit.
		Assert.Equal("card_diamond_ace", Table.listPlayer[0].firstCard.GetComponent<UnityEngine.UI.Image>().sprite.name);
		// The best five are three kings and the two tens, so only the two fives on the board stay
		// covered.
		Assert.Equal(new[] { false, false, false, true, true }, Table.listCardTableCover.Select(c => c.enabled));
		// A full house (game point 6.x) offers to share it.
		Assert.True(GlobalSystem.instance.popupConfirm.gameObject.activeSelf);
		Assert.Contains("poker_share_facebook", GlobalSystem.instance.popupConfirm.txtConfirm.text);
		// The guest signs in to Facebook and posts it.
		Run("signin facebook 778 Guest guest@mail.test", "fbshare", "click PokerGlobalConfirm.BtnYes", "wait 5");
		// The share request carries the player id of the guest.
		Assert.Equal("1001", Requests.Single(r => r.Path.EndsWith("telvifenShareAchievement.php")).Form["playerId"]);
	}

	[Fact]
	public void TheWinnersHandIsNamedWithItsKickers()
	{
		ToMyTurn();
		Run("recv update community card {\"communityCard\":[\"38\",\"9\",\"22\",\"6\",\"33\"],\"gamePot\":4100}", "wait 10");
		Run(Winner(Rina, 7000, 1.1f), "wait 60");
		// The pair of tens comes from the board; the kickers are listed high to low.
		Assert.Contains("Rina won with Pair of Tens, kickers Ace King Eight", History());
		// A game point of 1.1 offers no share, unlike the 6.x full house.
		Assert.False(GlobalSystem.instance.popupConfirm.gameObject.activeSelf);
	}

	[Fact]
	public void AStraightIsNamedByItsHighestCard()
	{
		ToMyTurn();
		// Rina's A♦ 5♣ on 6♥ 7♠ 8♣ 9♦ K♥: five to nine.
		Run("recv update community card {\"communityCard\":[\"31\",\"45\",\"20\",\"8\",\"38\"],\"gamePot\":4100}", "wait 10");
		Run(Winner(Rina, 7000, 5.1f), "wait 60");
		Assert.Contains("Rina won with Straight Nine", History());
	}

	[Fact]
	public void AHandWonBeforeTheFlopIsNamedWithoutKickers()
	{
		ToMyTurn();
		// With no community cards dealt, the pair of kings is named without kickers.
		Run(Winner(Me, 4100, 2.1f), "wait 60");
		Assert.Equal("Guest wins!", Table.txtWinnerAnnouncement.text);
		Assert.Contains("Guest won with Pair of Kings", History());
	}
}
