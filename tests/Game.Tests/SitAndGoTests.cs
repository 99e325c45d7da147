/*
 * Checks the Sit & Go list: each table's fee, its service charge and the rank prizes, which the
 * server does not send and the client derives from the fee. Every test answers the table-list
 * request first, then opens the tab through the lobby's game-type popup. From there it follows one
 * path: the first row's confirm into the Poker scene, the derived values in the stored table data,
 * the balance check that sends the player to the shop, or a failed list that returns to the lobby.
 */
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The Sit & Go tab: the tables with the fee, service and prizes the client works out, the balance check, entering one.
public class SitAndGoTests : GameTest
{
	/// <summary>
	/// Builds the table-list reply with two zones, silver (coin type 1, zone 41) and gold (coin
	/// type 2, zone 42). Only the silver fee varies, so each test can set the value the derived
	/// service and prizes start from.
	/// </summary>
	static string Tables(long silverFee)
	{
		return "{\"status\":1,\"message\":\"\",\"arrData\":["
			+ "{\"zone_id\":41,\"coin_type_id\":1,\"socket_url\":\"ws://127.0.0.1:9041/socket.io/\",\"zone_name\":\"Silver Sit & Go\",\"max_player\":7,"
			+ "\"small_blind\":50,\"big_blind\":100,\"fees\":" + silverFee + ",\"buyin\":10000},"
			+ "{\"zone_id\":42,\"coin_type_id\":2,\"socket_url\":\"ws://127.0.0.1:9042/socket.io/\",\"zone_name\":\"Gold Sit & Go\",\"max_player\":7,"
			+ "\"small_blind\":10,\"big_blind\":20,\"fees\":5000,\"buyin\":5000}]}";
	}

	void OpenSitAndGo()
	{
		ToLobby();
		// Game type 2 selects the Sit & Go content. The list request is sent while the panel
		// opens, so the wait lets its answer arrive before the rows are read.
		Run("click LobbySystem.ShowPopupSelectGameType", "click LobbyGameTypeSelection.SetGameType 2", "click LobbyTableSelection.TranslateText", "wait 5");
	}

	[Fact]
	public void JoiningShowsFeeServiceAndPrizesAndTheConfirmEntersThePokerScene()
	{
		Answer("telvifenOpenGameSitNGo.php", Tables(10000));
		OpenSitAndGo();

		// The list request carries the logged-in player's id as memberId.
		Assert.Equal(StaticData.playerId.ToString(), Requests.Single(r => r.Path.EndsWith("telvifenOpenGameSitNGo.php")).Form["memberId"]);
		TableSitAndGo row = Object.FindObjectsOfType<TableSitAndGo>().First();
		// One row per zone in arrData.
		Assert.Equal(2, Object.FindObjectsOfType<TableSitAndGo>().Length);
		Assert.Contains("Silver Sit & Go", row.txtTableName.text);
		// A fee of 10000 is shown abbreviated as 10K.
		Assert.Contains(">10K<", row.txtRegistration.text);
		// The service is a tenth of the fee: 10000 / 10 = 1000, shown as 1K.
		Assert.Contains("Service 1K", row.txtService.text);
		// The prizes share seven fees, 7 x 10000 = 70000. The shares are 45% = 31500, 25% = 17500
		// and 15% = 10500.
		Assert.Contains(">Rank 1 31.5K<", row.listRankReward[0].text);
		Assert.Contains(">Rank 2 17.5K<", row.listRankReward[1].text);
		Assert.Contains(">Rank 3 10.5K<", row.listRankReward[2].text);

		// The first row is the silver table. The 10K fee plus 1K service fits the guest's silver,
		// so the confirm opens instead of the shop prompt.
		Run("click TableSitAndGo.BtnSelect");
		SitAndGoTableSelectionPopup popup = LobbyTableSelection.instance.popup;
		Assert.True(popup.confirm.activeSelf);
		Assert.Equal("Silver Sit & Go", popup.txtConfirmTitle.text);
		Assert.Contains(">10K<", popup.txtConfirmRegistrationFee.text);

		Run("click SitAndGoTableSelectionPopup.BtnTableConfirmEnter", "wait 60");
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal(EnumData.PokerType.sit_n_go, StaticData.gameType);
		Assert.Equal(41, StaticData.zoneIdSNG);
		// The register event goes to the chosen zone's socket_url.
		Assert.Equal("ws://127.0.0.1:9041/socket.io/", SocketIOComponent.Emitted.Last(e => e.Event == "register").Url);
	}

	[Fact]
	public void TheServiceIsATenthOfTheFeeAndThePrizesShareSevenFeesCutToWholeChips()
	{
		// A fee of 333 gives fractional results, which shows that the values are cut down to whole
		// chips.
		Answer("telvifenOpenGameSitNGo.php", Tables(333));
		OpenSitAndGo();

		GameTableData table = StaticData.listTableSitAndGo[0];
		Assert.Equal(333, table.fee_join);
		// 333 / 10 = 33.3, cut down to 33.
		Assert.Equal(33, table.fee_service);
		// 333 x 7 = 2331: 45% = 1048.95, 25% = 582.75, 15% = 349.65
		Assert.Equal(new[] { "1.05K", "582", "349" }, table.listRewards);
		// The fee currency comes from coin_type_id: 1 gives silver here and 2 gives gold for the
		// second zone.
		Assert.Equal(EnumData.CurrencyType.silver, table.feeCurrencyId);
		Assert.Equal(EnumData.CurrencyType.gold, StaticData.listTableSitAndGo[1].rewardCurrencyId);
	}

	[Fact]
	public void TooFewCoinsForTheFeeWithItsServiceAskToGoToTheShop()
	{
		// 120K fee + 12K service passes the guest's 125K silver, though the fee alone does not.
		Answer("telvifenOpenGameSitNGo.php", Tables(120000));
		OpenSitAndGo();

		Run("click TableSitAndGo.BtnSelect");
		Assert.Contains("Insufficient coins", Find<PokerGlobalConfirm>().txtConfirm.text);
		// The confirm popup title stays empty because the balance check stops before the confirm
		// is filled.
		Assert.True(string.IsNullOrEmpty(LobbyTableSelection.instance.popup.txtConfirmTitle.text));

		Run("click PokerGlobalConfirm.BtnYes");
		Assert.True(LobbySystem.instance.popupShop.activeSelf);
	}

	[Fact]
	public void AFailedTableListTellsOfAWeakConnectionAndGoesBackToTheLobby()
	{
		// A status of 0 counts as a failed list, whatever the message says.
		Answer("telvifenOpenGameSitNGo.php", "{\"status\":0,\"message\":\"Down\"}");
		OpenSitAndGo();

		Assert.Contains("problem connecting to the server", Find<PokerGlobalSingleButton>().txtConfirm.text);
		Assert.Empty(Object.FindObjectsOfType<TableSitAndGo>());
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 2");
		// The single button closes the panel, so its instance is gone once the lobby is back.
		Assert.Null(LobbyTableSelection.instance);
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
