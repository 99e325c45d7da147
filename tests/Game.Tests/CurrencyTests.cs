/*
 * Opens the shop's Convert tab in a guest lobby whose balances come from the daily-login answer,
 * then drives the preview, the confirm popup and the convert call. The origin toggle picks the
 * currency being spent. ConvertChips true converts to the left result and false to the right,
 * which shows up as resultCurId. Checks made on the device stop a conversion before any request is
 * sent, and a refused request leaves every balance as it was.
 */
using System.Linq;
using Xunit;

// Converting between silver, gold and diamond in the shop's Convert tab: the ratios of the initial data, the
// preview, the balance check, the convert call and the new balances.
public class CurrencyTests : GameTest
{
	// In the lobby with 125K silver (or the given silver), 3.4K gold and 56 diamonds, on the Convert tab with the given origin chosen.
	LobbyShop OpenConvert(string origin, long silver = 125000)
	{
		ShopTests.AnswerInitial(answers);
		// The daily-login answer carries the balances the lobby starts with: the given silver,
		// 3400 gold and 56 diamonds.
		Answer("telvifenClaimDailyLogin.php", "{\"status\":1,\"reward\":1000,\"coin_type_id\":1,\"playerCoin\":[{\"currencyID\":1,\"chip\":" + silver + "},{\"currencyID\":2,\"chip\":3400},{\"currencyID\":3,\"chip\":56}],\"isRating\":0}");
		ToLobby();
		// isSilver is switched off first so that only the chosen origin is on when
		// SwitchConvertContent reads the toggles.
		Run("click LobbySystem.ShowPopupShop", "toggle LobbyShop.isConvert on", "wait 1",
			"toggle LobbyShop.isSilver off", "toggle LobbyShop." + origin + " on", "click LobbyShop.SwitchConvertContent");
		return Find<LobbyShop>();
	}

	[Fact]
	public void GoldConvertedToSilverIsSentAndTheNewBalancesShow()
	{
		Answer("telvifenConvertChips.php", "{\"status\":1,\"message\":\"Converted\",\"chip\":[{\"currencyId\":1,\"chip\":175000},{\"currencyId\":2,\"chip\":2900},{\"currencyId\":3,\"chip\":56}]}");
		Answer("telvifenCheckSession.php", "{\"status\":1,\"playerId\":1001,\"chips\":[{\"currencyId\":1,\"chip\":175000},{\"currencyId\":2,\"chip\":2900},{\"currencyId\":3,\"chip\":56}]}");
		LobbyShop shop = OpenConvert("isGold");
		Run("type LobbyShop.inputChips 500", "click LobbyShop.inputChipOrigin");
		// 500 gold previews as 50K silver (500 times 100) and 50 diamonds (500 divided by 10).
		Assert.Equal("50K", shop.leftResultText.text);
		Assert.Equal("50", shop.rightResultText.text);

		Run("click LobbyShop.ConvertChips true", "click PokerGlobalConfirm.BtnYes", "wait 3");
		var convert = Requests.Single(r => r.Path.EndsWith("telvifenConvertChips.php"));
		// With gold as origin, ConvertChips true sent resultCurId 1, silver, which is the left
		// result.
		Assert.Equal(new[] { "1001", "2", "1", "500" },
			new[] { convert.Form["playerId"], convert.Form["originCurId"], convert.Form["resultCurId"], convert.Form["value"] });
		Assert.Equal("shop_convert_succ", GlobalSystem.instance.popupSingle.txtConfirm.text);
		HUDSystem hud = Find<HUDSystem>();
		// The HUD takes the new balances from the answer: 125K plus 50K silver, and 3400 minus 500
		// gold.
		Assert.Contains("175K", hud.silver.text);
		Assert.Contains("2.9K", hud.gold.text);
		Assert.Equal(string.Empty, shop.inputChips.text);
	}

	[Fact]
	public void ALargeAmountIsSentAsTyped()
	{
		OpenConvert("isSilver", 20000000);
		// 16777217 is 2^24 + 1, which a single-precision float cannot hold exactly, so any float
		// on the path would change the sent value. The 20M silver balance keeps the amount inside
		// the balance check.
		Run("type LobbyShop.inputChips 16777217", "click LobbyShop.inputChipOrigin", "click LobbyShop.ConvertChips true", "click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("16777217", Requests.Single(r => r.Path.EndsWith("telvifenConvertChips.php")).Form["value"]);
	}

	[Fact]
	public void ThePreviewUsesTheRatiosOfTheChosenCurrencyRoundedDownAndNAUnderOne()
	{
		LobbyShop shop = OpenConvert("isSilver");
		Assert.Equal(new[] { "silver", "gold", "diamond" }, new[] { shop.inputImageChip, shop.leftImageChip, shop.rightImageChip }.Select(image => image.sprite.name));
		Run("type LobbyShop.inputChips 150", "click LobbyShop.inputChipOrigin");
		// 150 silver is 1.5 gold, rounded down to 1, and less than one diamond, which shows as
		// N/A.
		Assert.Equal(new[] { "1", "N/A" }, new[] { shop.leftResultText.text, shop.rightResultText.text });

		Run("toggle LobbyShop.isSilver off", "toggle LobbyShop.isDiamond on", "click LobbyShop.SwitchConvertContent");
		// Switching the origin clears the typed amount.
		Assert.Equal(string.Empty, shop.inputChips.text);
		Run("type LobbyShop.inputChips 3", "click LobbyShop.inputChipOrigin");
		// 3 diamonds preview as 3K silver and 30 gold.
		Assert.Equal(new[] { "3K", "30" }, new[] { shop.leftResultText.text, shop.rightResultText.text });
	}

	[Fact]
	public void MoreThanTheBalanceOrNothingIsNotConvertedAndAnAnsweredErrorKeepsTheBalances()
	{
		Answer("telvifenConvertChips.php", "{\"status\":0,\"message\":\"Conversion is closed\"}");
		LobbyShop shop = OpenConvert("isGold");
		// 3401 is one more than the 3400 gold held.
		Run("type LobbyShop.inputChips 3401", "click LobbyShop.inputChipOrigin", "click LobbyShop.ConvertChips false");
		Assert.Equal("shop_convert_not_enough", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Run("click PokerGlobalSingleButton.BtnSingle", "type LobbyShop.inputChips 0", "click LobbyShop.inputChipOrigin", "click LobbyShop.ConvertChips false");
		// An amount of 0 opens no confirm popup.
		Assert.False(GlobalSystem.instance.popupConfirm.gameObject.activeSelf);
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenConvertChips.php"));

		Run("type LobbyShop.inputChips 3400", "click LobbyShop.inputChipOrigin", "click LobbyShop.ConvertChips false",
			"click PokerGlobalConfirm.BtnYes", "wait 3");
		// 3400, the whole balance, passes the check, and ConvertChips false took the right result,
		// diamond, sent as resultCurId 3.
		Assert.Equal("3", Requests.Single(r => r.Path.EndsWith("telvifenConvertChips.php")).Form["resultCurId"]);
		Assert.Equal("shop_convert_fail", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Assert.Contains("3.4K", Find<HUDSystem>().gold.text);
		// Index 1 of the currency list holds gold, which is still 3400 after the refusal.
		Assert.Equal(3400, StaticData.listStaticCurrency[1].value);
	}
}
