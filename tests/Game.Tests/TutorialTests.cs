using System.Linq;
using UnityEngine;
using Xunit;

// The poker tutorial (PokerTutorialSystem): the lobby's offer, the intro, the scripted hand with its hints on a wrong
// button, and the reward (telvifenFinishTutorial.php) or the way back to the lobby.
public class TutorialTests : GameTest
{
	/// <summary>
	/// statusTutorial 0 means the prize is still unclaimed. The reward of 5000 shows as "5K", and
	/// chip 130000 becomes the balance of currency 1.
	/// </summary>
	const string Prize = "{\"status\":1,\"message\":\"\",\"statusTutorial\":0,\"reward\":5000,\"coin_type_id\":1,"
		+ "\"playerCoin\":[{\"currencyID\":1,\"chip\":130000},{\"currencyID\":2,\"chip\":3400},{\"currencyID\":3,\"chip\":56}]}";

	// Lobby (first visit): daily login closed, banner, guide, then the offer; Yes opens the tutorial.
	void ToTutorial()
	{
		ToLobby();
		// The banner shows only after the wait that follows closing the daily login.
		Run("click LobbySystem.ClosePopupEvent", "wait 5", "click LobbySystem.CloseBanner", "click LobbySystem.CloseGuide", "wait 2");
		Assert.Contains("tutorial", Find<PokerGlobalConfirm>().txtConfirm.text);
		Run("click PokerGlobalConfirm.BtnYes", "wait 30");
		Assert.Equal("Poker Tutorial", Application.loadedLevelName);
	}

	// The intro is read, the player sits at the table, the blinds are placed and the player peeks at the hole cards.
	void ToTutorialHand()
	{
		ToTutorial();
		for (int i = 0; i < 6; i++) Run("click PokerTutorialSystem.ButtonIntroOK");
		Run("click PokerTutorialSystem.PanelClickAnywhereClicked", "wait 30", "click PokerTutorialSystem.PlayerSeatHere", "wait 200",
			"click PokerTutorialSystem.closePopupPeeking", "click PokerTutorialSystem.disableHoverCard");
	}

	static PokerTutorialSystem Tutorial { get { return Find<PokerTutorialSystem>(); } }

	[Fact]
	public void FromTheLobbysOfferThroughTheScriptedHandToTheReward()
	{
		Answer("telvifenFinishTutorial.php", Prize);
		ToTutorialHand();
		Assert.Equal("75", Tutorial.txtTablePot.text);
		Assert.Equal("50", Tutorial.txtCall.text);

		// Call 50, check the flop, check the turn, call the 2000 raise, then raise all-in with the slider at 100%.
		Run("click PokerTutorialSystem.ButtonCheckCallClicked", "wait 200", "click PokerTutorialSystem.ButtonCheckCallClicked", "wait 200",
			"click PokerTutorialSystem.ButtonCheckCallClicked", "wait 200", "click PokerTutorialSystem.ButtonCheckCallClicked", "wait 200");
		Assert.Equal("10.25K", Tutorial.txtTablePot.text);
		Run("click PokerTutorialSystem.ButtonRaiseClicked", "click PokerTutorialSystem.SetRaiseHandlerTo 1",
			"click PokerTutorialSystem.ButtonRaiseBarClick", "wait 400");
		Assert.Equal("poker_history_win_fullhouse", Tutorial.announcementTxt.text);
		Assert.Equal("47.5K", Tutorial.txtPlayerChip.text);
		Assert.True(Tutorial.popupFinish.activeSelf);

		Run("click PokerTutorialSystem.CheckTutorialPrize", "wait 30");
		// Claiming the prize must send exactly one finish request.
		Assert.Single(Requests, r => r.Path.EndsWith("/telvifenFinishTutorial.php"));
		Assert.False(Tutorial.popupFinish.activeSelf);
		Assert.True(Tutorial.rewardPopUpScript.gameObject.activeSelf);
		Assert.Equal("5K", Tutorial.rewardPopUpScript.rewardValue.text);
		// True only after a granted prize; the already-taken case expects false.
		Assert.True(DataUtility.LoadTutorialPrize());
		Assert.Equal(130000, StaticData.listStaticCurrency.First(c => c.id == 1).value);
	}

	[Fact]
	public void AWrongButtonShowsItsHintAndTheHandWaitsForTheRightOne()
	{
		ToTutorialHand();
		Run("click PokerTutorialSystem.ButtonFoldClicked", "wait 2");
		Assert.Equal("pokertuto_fold_press", Tutorial.announcementTxt.text);
		// The hint expires and the turn announcement returns. The pot is still 75, so the fold bet
		// nothing.
		Run("wait 40");
		Assert.Equal("poker_history_player_turn", Tutorial.announcementTxt.text);
		Assert.Equal("75", Tutorial.txtTablePot.text);

		// While the others act, Check/Call is not the player's move: its hint shows and nothing is bet.
		Run("click PokerTutorialSystem.ButtonCheckCallClicked", "wait 2", "click PokerTutorialSystem.ButtonCheckCallClicked", "wait 2");
		Assert.Equal("pokertuto_check_press", Tutorial.announcementTxt.text);
		Run("wait 200");
		// The pot grows only through the others' actions, reaching 250.
		Assert.Equal("250", Tutorial.txtTablePot.text);
	}

	[Fact]
	public void ATableWhoseSocketNeverConnectsAfterTheTutorialTellsOfAWeakConnection()
	{
		Answer("telvifenOpenGame.php", TableSelectionTests.Tables);
		Answer("telvifenOpenChannel.php", "{\"status\":1,\"message\":\"\",\"channel_data\":[{\"channel\":3,\"channel_status\":1,"
			+ "\"current_number\":4,\"threshold_number\":9,\"socket_url\":\"ws://127.0.0.1:9101/socket.io/\"}]}");
		ToTutorial();

		Run("click PokerTutorialSystem.LoadLobby", "wait 2");
		// Closing the socket as soon as the lobby load starts means the channel never connects.
		// The 450 wait has to outlast the game's attempt to connect.
		SocketManager.instance.Close();
		Run("wait 450");
		Assert.False(GlobalSystem.instance.isLoading);
		Assert.Equal(Says("global_weak_connect"), TakePopup());
		Run("wait 2");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void APrizeAlreadyTakenGoesBackToTheLobby()
	{
		// With statusTutorial 1 the prize counts as already taken, so the game returns to the
		// lobby and saves no prize.
		Answer("telvifenFinishTutorial.php", Prize.Replace("\"statusTutorial\":0", "\"statusTutorial\":1"));
		ToTutorial();
		Run("click PokerTutorialSystem.CheckTutorialPrize", "wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.False(DataUtility.LoadTutorialPrize());
	}
}
