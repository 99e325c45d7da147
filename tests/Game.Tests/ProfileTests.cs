/*
 * Opens the player's own profile from the lobby with a canned profile reply and checks how its
 * stats, balances and titles are formatted. It then drives editing and uploading, hiding the
 * stats, binding a Facebook or Google account and linking a mobile number. Each step asserts on
 * the form fields the API request carried and on the popup text. OpenProfile is the shared entry
 * point, and Sent returns the latest request to an API, so a test that calls the same API twice
 * checks the second call. FacebookAnswer builds a login reply whose avatar points at a one-byte
 * file written into the answers folder.
 */
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The own profile: stats and titles, editing, hiding the stats, binding Facebook or Google, linking a mobile.
public class ProfileTests : GameTest
{
	/// <summary>
	/// coin_type_id 1, 2 and 3 feed the silver, gold and diamond balances. Rookie is the title in
	/// use (is_used 1), and First Winner carries titleId 5, the value an upload must send.
	/// </summary>
	const string Profile = "{\"status\":1,\"statistic\":{\"playerInfo\":{\"playerid\":1001,\"avatar\":\"\",\"title\":\"Rookie\",\"achivement_id\":1," +
		"\"playerName\":\"GuestPlayer\",\"highestWin\":250000,\"totalGame\":142,\"winRatio\":37.5,\"bestCard\":\"Full House\",\"profileStatus\":0," +
		"\"titleList\":[{\"achievement_id\":2,\"titleId\":5,\"achievementTitle\":\"First Winner\",\"is_used\":0},{\"achievement_id\":1,\"titleId\":3,\"achievementTitle\":\"Rookie\",\"is_used\":1}]}," +
		"\"sitngo\":{\"totalPlay\":12,\"winRatio\":25,\"firstWinner\":3,\"secondWinner\":2,\"thirdWinner\":1}}," +
		"\"coin\":[{\"coin_type_id\":1,\"coin_total\":125000},{\"coin_type_id\":2,\"coin_total\":3400},{\"coin_type_id\":3,\"coin_total\":56}]," +
		"\"history\":{\"gameHistory\":[],\"emoticonHistory\":[]},\"custom\":{}}";

	/// <summary>
	/// Reply to a successful avatar update that switches to titleId 5 under the new nickname. Tests
	/// reuse it with another name through Replace.
	/// </summary>
	const string Updated = "{\"status\":1,\"nickName\":\"AceHigh\",\"avatar\":\"\",\"titleName\":\"First Winner\",\"titleId\":5,\"achivement_id\":2}";

	LobbyProfile OpenProfile()
	{
		Answer("telvifenProfile.php", Profile);
		ToLobby();
		// Turning isRecord on before ChangeContent selects the stats tab, and "wait 3" lets the
		// profile reply arrive.
		Run("click LobbySystem.ShowProfilePopUp", "toggle LobbyProfile.isRecord on", "click LobbyProfile.ChangeContent", "wait 3");
		return Find<LobbyProfile>();
	}

	ReceivedRequest Sent(string api)
	{
		// Enumerable.Last throws when no request matches, so a call that was never sent fails the
		// test here.
		return Requests.Last(r => r.Path.EndsWith(api));
	}

	[Fact]
	public void TheProfileShowsTheStatsBalancesAndTitles()
	{
		LobbyProfile profile = OpenProfile();
		Assert.Equal("GuestPlayer", profile.playerName.text);
		Assert.Equal("ID : 1001", profile.playerID.text);
		// Balances are shown with thousands separators: 125000 becomes "125,000".
		Assert.Equal(new[] { "125,000", "3,400", "56" }, new[] { profile.silverChips.text, profile.goldChips.text, profile.diamondChips.text });
		// highestWin 250000 is shortened to "250K", and a winRatio of 37.5 is shown as "37%".
		Assert.Equal(new[] { "250K", "142", "37%", "Full House" }, new[] { profile.highestWin.text, profile.totalGame.text, profile.winRatio.text, profile.bestCard.text });
		// The sit-and-go first, second and third winner counts fill the gold, silver and bronze
		// fields.
		Assert.Equal(new[] { "3", "2", "1", "12", "25%" }, new[] { profile.goldWin.text, profile.silverWin.text, profile.bronzeWin.text, profile.entriesSitngo.text, profile.winRatioSitnGo.text });
		Assert.Equal("Rookie", profile.editTitle.text);
		// Only clones are kept, which leaves out the row template. The rows follow titleList
		// order, and each toggle mirrors is_used.
		var titles = Object.FindObjectsOfType<ProfileCustomizeTitleList>().Where(t => t.name.EndsWith("(Clone)")).ToArray();
		Assert.Equal(new[] { "First Winner", "Rookie" }, titles.Select(t => t.titleText.text));
		Assert.Equal(new[] { false, true }, titles.Select(t => t.toggleThis.isOn));
	}

	[Fact]
	public void AnEditedNamePhonePresetPictureAndTitleAreUploaded()
	{
		Answer("telvifenUpdateAvatar.php", Updated);
		LobbyProfile profile = OpenProfile();
		// Picks preset picture 2, a new name and phone, then turns on the first title row (First
		// Winner) and confirms it as the badge.
		Run("click LobbySystem.OpenEditProfile", "click LobbyProfile.EditProfile 2", "type LobbyProfile.editName AceHigh", "type LobbyProfile.editPhone 0812345678",
			"click LobbySystem.OpenSelectBadge", "toggle ProfileCustomizeTitleList.toggleThis on", "click ProfileCustomizeTitleList.ToggleSelected", "click LobbyProfile.SelectBadge");
		Assert.Equal("First Winner", profile.editTitle.text);
		Run("click LobbyProfile.UploadDataToServer", "wait 3");
		var sent = Sent("telvifenUpdateAvatar.php");
		// titleId carries the title's titleId (5), not its achievement_id (2).
		Assert.Equal(new[] { "AceHigh", "0812345678", "5" }, new[] { sent.Form["nickName"], sent.Form["userPhone"], sent.Form["titleId"] });
		Assert.True(sent.Form.ContainsKey("fileImage"));
		Assert.Equal("AceHigh", profile.playerName.text);
		// StaticData.titleId is taken from the reply's titleId.
		Assert.Equal(5, StaticData.titleId);
	}

	[Fact]
	public void APictureChoiceThatGivesNoImageKeepsThePicture()
	{
		LobbyProfile profile = OpenProfile();
		// The picture chooser returns no image, so the preset picture 2 chosen before stays and
		// the loading indicator is hidden again.
		Run("click LobbyProfile.EditProfile 2", "click LobbyProfile.BtnChangePopup", "wait 3");
		Assert.Equal("profileSprite[2]", profile.editImage.sprite.name);
		Assert.False(profile.loadingEdit.activeSelf);
	}

	[Fact]
	public void AFailedUploadShowsTheErrorOrTheServersMessage()
	{
		// Status 0 shows the localized upload error, while status 2 shows the server's own
		// message.
		Answer("telvifenUpdateAvatar.php", "{\"status\":0,\"message\":\"Server busy\"}");
		OpenProfile();
		Run("click LobbyProfile.EditProfile 1", "click LobbyProfile.UploadDataToServer", "wait 3");
		Assert.Contains("profile_error_upload", Popup());

		Answer("telvifenUpdateAvatar.php", "{\"status\":2,\"message\":\"Name already taken\"}");
		Run("click PokerGlobalSingleButton.BtnSingle", "click LobbyProfile.UploadDataToServer", "wait 3");
		Assert.Contains("Name already taken", Popup());
	}

	[Fact]
	public void HidingThenUnhidingTheStatsIsConfirmedAndSent()
	{
		// The profile starts with profileStatus 0, so the first confirmed toggle sends 1 (hide)
		// and the second sends 0 (unhide).
		Answer("telvifenUpdateProfile.php", "{\"status\":1,\"message\":\"\"}");
		OpenProfile();
		Run("click LobbyProfile.ShowPopupHideStatus");
		Assert.Contains("lobby_ask_hide_status", GlobalSystem.instance.popupConfirm.txtConfirm.text);
		Run("click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("1", Sent("telvifenUpdateProfile.php").Form["profileStatus"]);
		Assert.Contains("lobby_hide_status", Popup());

		Run("click PokerGlobalSingleButton.BtnSingle", "click LobbyProfile.ShowPopupHideStatus", "click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("0", Sent("telvifenUpdateProfile.php").Form["profileStatus"]);
		Assert.Contains("lobby_unhide_status", Popup());
	}

	string FacebookAnswer(string name)
	{
		string picture = Path.Combine(answers, "fb.png");
		File.WriteAllBytes(picture, new byte[] { 1 });
		return "{\"status\":1,\"sessionId\":\"fb-1001\",\"playerId\":1001,\"playerName\":\"" + name + "\",\"playerAvatar\":\"file://" + picture + "\"," +
			"\"titleData\":[],\"playerCoin\":[],\"userLinkData\":[{\"memberId\":1001,\"facebookId\":\"778899\",\"googleId\":\"\"}],\"isNewPlayer\":0}";
	}

	[Fact]
	public void BindingFacebookOffersItsNameWhichIsThenUploaded()
	{
		Answer("telvifenLoginFacebook.php", FacebookAnswer("Dewi Lestari"));
		Answer("telvifenUpdateAvatar.php", Updated.Replace("AceHigh", "Dewi Lestari"));
		LobbyProfile profile = OpenProfile();
		// The guest's session is sent with the Facebook id, which binds the account to the guest
		// rather than logging in as a new player.
		Run("signin facebook 778899 Dewi Lestari dewi@mail.test", "click LobbyProfile.BindFacebookAccount", "wait 5");
		Assert.Equal("778899", Sent("telvifenLoginFacebook.php").Form["facebookId"]);
		Assert.Equal("guest-session-1001", Sent("telvifenLoginFacebook.php").Form["sessionId"]);
		Assert.Equal("778899", StaticData.facebookId);
		// The Facebook name is offered in the bind name field before anything is uploaded.
		Assert.Equal("Dewi Lestari", profile.inputNameBind.text);

		Run("click PokerGlobalSingleButton.BtnSingle", "click LobbyProfile.ConfirmFacebookBinding", "wait 3");
		Assert.Equal("Dewi Lestari", Sent("telvifenUpdateAvatar.php").Form["nickName"]);
		Assert.Equal("Dewi Lestari", profile.playerName.text);
	}

	[Fact]
	public void ABoundNameOutsideFourToTwelveCharactersIsRefused()
	{
		// This name is 18 characters, over the limit of 12. The 12-character name in the previous
		// test is accepted, so the check refuses it and no avatar update is sent.
		Answer("telvifenLoginFacebook.php", FacebookAnswer("Dewi Lestari Putri"));
		OpenProfile();
		Run("signin facebook 778899 Dewi Lestari Putri dewi@mail.test", "click LobbyProfile.BindFacebookAccount", "wait 5",
			"click PokerGlobalSingleButton.BtnSingle", "click LobbyProfile.ConfirmFacebookBinding", "wait 3");
		Assert.Contains("login_create_btn_ok", Popup());
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenUpdateAvatar.php"));
	}

	[Fact]
	public void BindingGoogleSendsTheGoogleAccount()
	{
		// The Facebook reply is reused with its link data switched to a Google id.
		Answer("telvifenLoginGoogle.php", FacebookAnswer("Budi Santoso").Replace("\"facebookId\":\"778899\",\"googleId\":\"\"", "\"facebookId\":\"\",\"googleId\":\"g-5566\""));
		OpenProfile();
		Run("signin google g-5566 Budi Santoso budi@mail.test", "click LobbyProfile.BindGoogleAccount", "wait 5");
		Assert.Equal("g-5566", Sent("telvifenLoginGoogle.php").Form["googleId"]);
		Assert.Equal("g-5566", StaticData.googleId);
		Assert.True(GlobalSystem.instance.popupSingle.gameObject.activeSelf);
	}

	[Fact]
	public void AMobileIsLinkedWithTheNumberThenTheCodePastedFromTheClipboard()
	{
		Answer("telvifenLinkMobile.php", "{\"status\":1,\"message\":\"Code sent\"}");
		Answer("telvifenLinkMobileVerify.php", "{\"status\":1,\"message\":\"\"}");
		ToLobby();
		// The number is submitted first, and the verification step later sends it again along with
		// the code.
		Run("click LobbySystem.OpenRedeemCodes", "type LobbyLinkMobile.mobileNumber 081234567890", "click LobbyLinkMobile.SubmitPhoneNumber", "wait 3");
		Assert.Equal("081234567890", Sent("telvifenLinkMobile.php").Form["mobileNo"]);

		// PasteCodeVerify fills the code field from the clipboard, so the code is set there rather
		// than typed.
		UniPasteBoard.SetClipBoardString("482913");
		Run("click LobbyLinkMobile.PasteCodeVerify", "click LobbyLinkMobile.SubmitCodeVerify", "wait 3");
		var verify = Sent("telvifenLinkMobileVerify.php");
		Assert.Equal(new[] { "081234567890", "482913" }, new[] { verify.Form["mobileNo"], verify.Form["codeVerify"] });
		Assert.Contains("Verify success", Popup());
	}

	[Fact]
	public void AnEmptyNumberOrCodeOrAWrongCodeShowsAPopup()
	{
		Answer("telvifenLinkMobileVerify.php", "{\"status\":0,\"message\":\"Wrong verification code\"}");
		ToLobby();
		// An empty number and then an empty code are each refused with a popup before any
		// LinkMobile request is made.
		Run("click LobbySystem.OpenRedeemCodes", "click LobbyLinkMobile.SubmitPhoneNumber");
		Assert.Equal(Says("login_fill_phone_number"), Popup());
		Run("click PokerGlobalSingleButton.BtnSingle", "click LobbyLinkMobile.SubmitCodeVerify");
		Assert.Equal(Says("connect_fill_all_fields"), Popup());
		Assert.DoesNotContain(Requests, r => r.Path.Contains("LinkMobile"));

		Run("click PokerGlobalSingleButton.BtnSingle", "type LobbyLinkMobile.mobileNumber 081234567890", "type LobbyLinkMobile.codeVerify 000000",
			"click LobbyLinkMobile.SubmitCodeVerify", "wait 3");
		// A code the server rejects shows the server's message.
		Assert.Contains("Wrong verification code", Popup());
	}
}
