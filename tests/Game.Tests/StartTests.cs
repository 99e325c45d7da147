/*
 * Drives a guest from the landing screen through loading into the lobby. It checks the order of
 * the first server requests, the stored name and the balances the HUD shows from the login reply.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The program from its first screen to the lobby (Landing -> Loading -> Lobby).
public class StartTests : GameTest
{
	[Fact]
	public void GuestGoesFromTheFirstScreenThroughLoadingToTheLobbyWithTheAnsweredBalances()
	{
		// The guest login reply sets the name and the three balances: 2500 silver, 300 gold and 4
		// diamond.
		Answer("telvifenLoginGuest.php", "{\"status\":1,\"message\":\"\",\"sessionId\":\"s-7\",\"playerName\":\"Rina\",\"playerId\":7,\"playerAvatar\":\"\",\"titleData\":[],\"playerCoin\":[{\"currencyId\":1,\"chip\":2500},{\"currencyId\":2,\"chip\":300},{\"currencyId\":3,\"chip\":4}]}");
		Answer("telvifenClaimDailyLogin.php", "{\"status\":1,\"message\":\"\",\"reward\":100,\"coin_type_id\":1,\"playerCoin\":[{\"currencyID\":1,\"chip\":2500},{\"currencyID\":2,\"chip\":300},{\"currencyID\":3,\"chip\":4}],\"isRating\":0}");
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2");
		Assert.Contains("playing as guest", Find<PokerGlobalConfirm>().txtConfirm.text);

		// No on the guest warning continues the login instead of cancelling it.
		Run("click PokerGlobalConfirm.BtnNo", "wait 30");

		Assert.Equal("Lobby", Application.loadedLevelName);
		// The file names are compared without their paths. Only the first three requests are
		// checked.
		Assert.Equal(new[] { "telvifenLoginGuest.php", "telvifenInitial.php", "telvifenMultiLanguage.php" },
			Requests.Select(r => r.Path.Substring(r.Path.LastIndexOf('/') + 1)).Take(3));
		Assert.Equal("Rina", StaticData.userName);
		HUDSystem hud = Find<HUDSystem>();
		// 2500 is shown as 2.5K, while 300 and 4 stay whole.
		Assert.Contains("2.5K", hud.silver.text);
		Assert.Contains(">300<", hud.gold.text);
		Assert.Contains(">4<", hud.diamond.text);
	}
}
