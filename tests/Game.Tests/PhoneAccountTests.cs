/*
 * Checks the Login scene's phone account flows by typing into fields, clicking, and reading each
 * popup with TakePopup against a localised text from Says. Each flow first feeds invalid input and
 * asserts that no request went out, then valid input and the exact form fields sent. Replies are
 * set with Answer before the click they answer, and a reply may be replaced mid-test to show a
 * failure and then a success. The last test builds the email popups on new GameObjects and calls
 * their Init and button methods directly, checking the callback passed to Init and the values left
 * on LoginSystem.instance.
 */
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The Login scene's phone account: SMS sign-up, phone + password login, forgot and change password, and the email
// popups' checks.
public class PhoneAccountTests : GameTest
{
	/// <summary>
	/// A JSON fragment spliced after status and message in the replies below, so it carries no
	/// outer braces.
	/// </summary>
	const string Player = "\"sessionId\":\"ph-s\",\"playerId\":4004,\"playerName\":\"Andi\",\"playerAvatar\":\"\",\"titleData\":[]," +
		"\"playerCoin\":[{\"currencyId\":1,\"chip\":9000}],\"userLinkData\":[{\"memberId\":4004,\"memberEmail\":\"\",\"memberMobile\":\"081234567890\",\"facebookId\":\"\",\"googleId\":\"\"}]";

	public PhoneAccountTests()
	{
		// Each test starts on the Login scene.
		ToLogin();
	}

	/// <summary>
	/// Single fails the test if the API was called more than once or not at all; where a call is
	/// repeated, Requests.Last is read instead.
	/// </summary>
	ReceivedRequest Sent(string api)
	{
		return Requests.Single(r => r.Path.EndsWith(api));
	}

	[Fact]
	public void SignUpWithAPhoneNumberAndTheSmsCodeLeadsToCreateCharacter()
	{
		Answer("telvifenRegisterSMS.php", "{\"status\":1,\"message\":\"\",\"sessionId\":\"sms-s\"}");
		Answer("telvifenCodeVerify.php", "{\"status\":1,\"message\":\"\"," + Player + "}");
		Run("click LoginSystem.Btn_OKPhone");
		// An empty number is refused before any request.
		Assert.Equal(Says("login_fill_phone_number"), TakePopup());
		Run("type LoginSystem.phoneNumber 08123", "click LoginSystem.Btn_OKPhone");
		// A five-digit number is refused too.
		Assert.Equal(Says("login_fail_phone"), TakePopup());
		Assert.Empty(Requests);

		// A twelve-digit number is sent, and the reply's sessionId is kept for the code check.
		Run("type LoginSystem.phoneNumber 081234567890", "click LoginSystem.Btn_OKPhone", "wait 2");
		Assert.Equal("081234567890", Sent("telvifenRegisterSMS.php").Form["mobileNo"]);
		Assert.Equal(Says("login_regis_phone"), TakePopup());
		// Success shows the registration popup and opens the verification popup.
		Assert.True(Find<LoginSystem>().popupVerification.activeSelf);

		Run("type LoginSystem.verificationCode 123", "click LoginSystem.PopVerifBtnOK");
		// A three-digit code is refused; four digits go through.
		Assert.Equal(Says("login_verif_btn_ok"), TakePopup());
		Run("type LoginSystem.verificationCode 4321", "click LoginSystem.PopVerifBtnOK", "wait 3");
		var verify = Sent("telvifenCodeVerify.php").Form;
		// The code check sends the session from the SMS reply, not the one it gets back; that
		// later one is what gets saved.
		Assert.Equal(new[] { "4321", "081234567890", "sms-s" }, new[] { verify["codeVerify"], verify["mobileNo"], verify["sessionId"] });
		Assert.Equal("Create Character", Application.loadedLevelName);
		Assert.Equal("ph-s", PlayerPrefs.GetString("sessionID"));
		Assert.Equal(EnumData.LoginType.phone, StaticData.loginType);
	}

	[Fact]
	public void TheCodeIsResentOnlyAfterTheCooldown()
	{
		Answer("telvifenRegisterSMS.php", "{\"status\":1,\"message\":\"\",\"sessionId\":\"sms-s\"}");
		// The first send, then its popup is dismissed so the resend button can be clicked.
		Run("type LoginSystem.phoneNumber 081234567890", "click LoginSystem.Btn_OKPhone", "wait 2", "click PokerGlobalSingleButton.BtnSingle");
		// The first resend still goes out and starts the cooldown.
		Run("click LoginSystem.PopVerifBtnResend", "wait 16", "click PokerGlobalSingleButton.BtnSingle");
		LoginSystem login = Find<LoginSystem>();
		Assert.True(login.verifResendCover.activeSelf);
		// The cooldown counts down from 20.
		Assert.Equal("20", login.verifResendText.text);

		Run("click LoginSystem.PopVerifBtnResend", "wait 480");
		// A click during the cooldown sends nothing: only the first send and the first resend are
		// counted.
		Assert.Equal(2, Requests.Count);
		Assert.Equal("4", login.verifResendText.text);
		Run("wait 150");
		Assert.False(login.verifResendCover.activeSelf);
		Run("click LoginSystem.PopVerifBtnResend", "wait 2");
		// Once the cover is gone the resend works again, making three SMS requests.
		Assert.Equal(3, Requests.Count(r => r.Path.EndsWith("telvifenRegisterSMS.php")));
	}

	[Fact]
	public void PhoneAndPasswordLoginChecksItsFieldsThenGoesToTheLobby()
	{
		Answer("telvifenLoginPhoneNumber.php", "{\"status\":1,\"message\":\"\"," + Player + ",\"isNewPlayer\":0}");
		Run("click LoginSystem.Btn_LoginPhoneNumber", "click IxmezoLoginPhone.Btn_Login");
		// Both fields empty are refused.
		Assert.Equal(Says("connect_fill_all_fields"), TakePopup());
		Run("type IxmezoLoginPhone.loginPhone 08123456", "type IxmezoLoginPhone.loginPassword secret", "click IxmezoLoginPhone.Btn_Login");
		// An eight-digit phone is refused.
		Assert.Equal(Says("connect_phone_pwd_fail"), TakePopup());
		Run("type IxmezoLoginPhone.loginPhone 081234567", "type IxmezoLoginPhone.loginPassword abc", "click IxmezoLoginPhone.Btn_Login");
		// A nine-digit phone passes, but a three-letter password is refused.
		Assert.Equal(Says("connect_phone_pwd_fail"), TakePopup());
		Assert.Empty(Requests);

		// Only the password is retyped; the nine-digit phone from the step above is kept.
		Run("type IxmezoLoginPhone.loginPassword secret", "click IxmezoLoginPhone.Btn_Login", "wait 5");
		var login = Sent("telvifenLoginPhoneNumber.php").Form;
		Assert.Equal(new[] { "081234567", "secret" }, new[] { login["mobileNo"], login["userPass"] });
		Assert.Equal("Lobby", Application.loadedLevelName);
		// The name comes from the reply's playerName.
		Assert.Equal("Andi", StaticData.userName);
	}

	[Fact]
	public void ARefusedPhoneLoginSaysSoAndANewPlayerCreatesACharacter()
	{
		Answer("telvifenLoginPhoneNumber.php", "{\"status\":2,\"message\":\"Wrong password\"," + Player + ",\"isNewPlayer\":0}");
		Run("click LoginSystem.Btn_LoginPhoneNumber", "type IxmezoLoginPhone.loginPhone 081234567890", "type IxmezoLoginPhone.loginPassword secret",
			"click IxmezoLoginPhone.Btn_Login", "wait 3");
		// Status 2 shows the fixed wrong-password text, not the server's message, and closes the
		// login popup.
		Assert.Equal(Says("login_phone_pwd_fail"), TakePopup());
		Assert.Null(Find<IxmezoLoginPhone>());

		Answer("telvifenLoginPhoneNumber.php", "{\"status\":1,\"message\":\"\"," + Player + ",\"isNewPlayer\":1}");
		Run("click LoginSystem.Btn_LoginPhoneNumber", "type IxmezoLoginPhone.loginPhone 081234567890", "type IxmezoLoginPhone.loginPassword secret",
			"click IxmezoLoginPhone.Btn_Login", "wait 3");
		// The same login with isNewPlayer 1 goes to Create Character.
		Assert.Equal("Create Character", Application.loadedLevelName);
	}

	[Fact]
	public void ForgotPasswordChecksThePhoneAndShowsTheServersAnswer()
	{
		Answer("telvifenForgotPassword.php", "{\"status\":1,\"message\":\"A new password was sent\"}");
		Run("click LoginSystem.Btn_LoginPhoneNumber", "click IxmezoLoginPhone.Btn_ForgotPass", "wait 1");
		// Forgot password closes the login popup and opens its own.
		Assert.Null(Find<IxmezoLoginPhone>());
		Run("click IxmezoPhoneForgot.Btn_ForgotPass");
		Assert.Equal(Says("login_fill_phone_number"), TakePopup());
		Run("type IxmezoPhoneForgot.inputPhoneNum 08123456", "click IxmezoPhoneForgot.Btn_ForgotPass");
		// The phone checks are the same as at sign-up: empty and eight digits are refused without
		// a request.
		Assert.Equal(Says("login_fail_phone"), TakePopup());
		Assert.Empty(Requests);

		Run("type IxmezoPhoneForgot.inputPhoneNum 081234567890", "click IxmezoPhoneForgot.Btn_ForgotPass", "wait 3");
		Assert.Equal("081234567890", Sent("telvifenForgotPassword.php").Form["mobileNo"]);
		// On success the server's message is shown as it is and the popup closes.
		Assert.Equal("A new password was sent", TakePopup());
		Assert.Null(Find<IxmezoPhoneForgot>());
	}

	[Fact]
	public void ChangePasswordChecksItsFieldsSendsThemAndClosesOnSuccess()
	{
		Run("click LoginSystem.Btn_LoginPhoneNumber", "click IxmezoLoginPhone.Btn_ChangePass", "wait 1",
			"type IxmezoPhoneChange.inputPhoneNum 081234567890", "type IxmezoPhoneChange.passwordOld secret", "click IxmezoPhoneChange.Btn_ChangePass");
		// The new password fields are still empty, so all fields are asked for.
		Assert.Equal(Says("connect_fill_all_fields"), TakePopup());
		Run("type IxmezoPhoneChange.passwordNew new", "type IxmezoPhoneChange.passwordNewConfirm new", "click IxmezoPhoneChange.Btn_ChangePass");
		// A three-letter new password is refused.
		Assert.Equal(Says("connect_btn_chng_pwd"), TakePopup());
		Run("type IxmezoPhoneChange.passwordNew newpass", "type IxmezoPhoneChange.passwordNewConfirm newpasz", "click IxmezoPhoneChange.Btn_ChangePass");
		// A new password and a confirmation that differ by one letter are refused.
		Assert.Equal(Says("connect_new_pwd_fail"), TakePopup());
		Assert.Empty(Requests);

		Answer("telvifenChangePassword.php", "{\"status\":2,\"message\":\"Wrong old password\"}");
		Run("type IxmezoPhoneChange.passwordNewConfirm newpass", "click IxmezoPhoneChange.Btn_ChangePass", "wait 3");
		// A refusal shows the server's message and leaves the popup open for another try.
		Assert.Equal("Wrong old password", TakePopup());
		Answer("telvifenChangePassword.php", "{\"status\":1,\"message\":\"\"}");
		Run("click IxmezoPhoneChange.Btn_ChangePass", "wait 3");
		// Two change requests went out by now, so the last one is read.
		var change = Requests.Last().Form;
		Assert.Equal(new[] { "081234567890", "secret", "newpass" }, new[] { change["mobileNo"], change["userPass"], change["userNewPass"] });
		// Success shows a fixed text, not the server's empty message, and closes the popup.
		Assert.Equal(Says("createchar_validate_phone_pwd"), TakePopup());
		Assert.Null(Find<IxmezoPhoneChange>());
	}

	[Fact]
	public void TheEmailPopupsCheckTheirFieldsAndHandTheAccountToTheLoginScene()
	{
		bool handedOn = false;
		IxmezoRegister register = new GameObject("register").AddComponent<IxmezoRegister>();
		// The third argument to Init is the callback that runs when registration is handed on.
		register.Init(null, null, () => handedOn = true);
		register.registerEmail.text = "rina@mail";
		register.registerPassword.text = "secret";
		register.registerConfirmPassword.text = "secret";
		register.Btn_Register();
		// An email without a dot after the @ is refused.
		Assert.Equal(Says("login_btn_regis"), TakePopup());
		register.registerEmail.text = "rina@mail.com";
		register.registerConfirmPassword.text = "secreT";
		register.Btn_Register();
		// The comparison is case sensitive: a confirmation differing only in case is refused.
		Assert.Equal(Says("connect_pwd_confirm_not_match"), TakePopup());
		register.registerConfirmPassword.text = "secret";
		register.Btn_Register();
		Assert.True(handedOn);
		// The email and password are left in these two LoginSystem fields as they stand.
		Assert.Equal(new[] { "rina@mail.com", "secret" }, new[] { LoginSystem.instance.mobileNoLogin, LoginSystem.instance.verifCodeLogin });

		IxmezoLogin login = new GameObject("login").AddComponent<IxmezoLogin>();
		// This callback sets the flag back to false, so the false below proves it ran.
		login.Init(null, () => handedOn = false, null);
		login.Btn_Login();
		Assert.Equal(Says("connect_fill_all_fields"), TakePopup());
		login.loginEmail.text = "budi@mail.co.id";
		login.loginPassword.text = "pw";
		login.Btn_Login();
		Assert.False(handedOn);
		// An email login sets the login type to ixmezo.
		Assert.Equal(EnumData.LoginType.ixmezo, StaticData.loginType);
		Assert.Equal("budi@mail.co.id", LoginSystem.instance.mobileNoLogin);

		IxmezoEmailLink link = new GameObject("link").AddComponent<IxmezoEmailLink>();
		// The flag is false before this, so the true below proves the link callback ran.
		link.Init(null, () => handedOn = true);
		link.Btn_Link();
		Assert.Equal(Says("connect_fill_all_fields"), TakePopup());
		link.userEmail.text = "sari@mail.com";
		link.linkPassword.text = "abcd";
		link.linkConfirmPassword.text = "abcd";
		link.Btn_Link();
		Assert.True(handedOn);
		Assert.Equal("sari@mail.com", LoginSystem.instance.mobileNoLogin);
		// None of the three popups sends a request by itself.
		Assert.Empty(Requests);
	}
}
