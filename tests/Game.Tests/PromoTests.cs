using System.Text.RegularExpressions;
using Xunit;

// Promotions and partners: the signed promo portal, binding the partner account and the QR panel.
// The prize shop, the promo code and a bind with both fields filled call partners' fixed URLs, which a
// test can't point at this machine, so they are run as a user runs them (with a hosts setting), not here.
public class PromoTests : GameTest
{
	[Fact]
	public void ThePromoPortalOpensWithTheSessionAndItsSignature()
	{
		ToLobby();
		Run("click LobbySystem.OpenPromo", "click LobbySystem.BtnPopPromoWeb");
		// Opening the portal closes the promo popup.
		Assert.False(Find<LobbySystem>().popupPromo.activeSelf);
		// The signature is the lowercase MD5 hex of session + time + secret, joined in that order.
		// "?&" is matched literally because the client builds it that way.
		Match url = Regex.Match(Output, @"open url https://api\.promo-portal\.example/html/weblogin\.php\?&sessUser=(.*)&time=(\d+)&sign=([0-9a-f]{32})");
		Assert.True(url.Success);
		Assert.Equal(StaticData.apiSession, url.Groups[1].Value);
		Assert.Equal(NetworkUtility.Md5Sum(StaticData.apiSession + url.Groups[2].Value + StaticData.MD5KeySecret), url.Groups[3].Value);
	}

	[Fact]
	public void BindingThePartnerAccountNeedsBothFields()
	{
		ToLobby();
		// Only the user field is filled, so the bind is refused before any request.
		Run("click LobbySystem.OpenLoginMG", "type LobbyLoginMG.userMG rina88", "click LobbyLoginMG.BtnLoginMG", "wait 2");
		Assert.True(Find<LobbySystem>().popupLoginMG.activeSelf);
		Assert.Equal("connect_fill_all_fields", GlobalSystem.instance.popupSingle.txtConfirm.text);
		// The user field is cleared after the refusal.
		Assert.Equal(string.Empty, Find<LobbyLoginMG>().userMG.text);
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("bindGame"));
	}

	[Fact]
	public void TheQrPanelShowsItsTranslatedLabels()
	{
		ToLobby();
		Run("click LobbySystem.OpenPromoQR");
		Assert.True(Find<LobbySystem>().popupPromoQR.activeSelf);
		QRMultiLanguage qr = Find<QRMultiLanguage>();
		Assert.Equal("qrscene_instruct", qr.qrsceneInstruct.text);
		Assert.Equal("headerSprite[0]", qr.header.sprite.name);
	}
}
