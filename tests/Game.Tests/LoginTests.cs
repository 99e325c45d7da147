/*
 * Drives the game with scripted Run steps (clicks, waits, Facebook and Google sign-ins, received
 * socket messages), then checks the loaded scene, the API requests and their form fields, popups,
 * saved prefs and emitted socket events. Each server reply is set before the action with Answer
 * for one API path, so a test first states what account the server returns. The constructor signs
 * out of Facebook, which several tests rely on to show that a Facebook button pressed while signed
 * out sends nothing. Tests that need a session start from ToLogin or ToLobby and reuse the guest
 * session those set up.
 */
using System.Linq;
using Facebook.Unity;
using SocketIO;
using UnityEngine;
using Xunit;

// The first screen and the Login scene: saved session, first install, guest, Facebook and Google
// login, its smaller actions and the socket session.
public class LoginTests : GameTest
{
	/// <summary>
	/// A JSON fragment, not an object: it is spliced between other fields of the login replies
	/// below, so it must start with a field name and carry no outer braces.
	/// </summary>
	const string Account = "\"titleData\":[],\"playerCoin\":[{\"currencyId\":1,\"chip\":50000}],\"userLinkData\":[{\"memberId\":2002,\"memberEmail\":\"\",\"memberMobile\":\"\",\"facebookId\":\"fb-2002\",\"googleId\":\"\"}]";

	public LoginTests()
	{
		// Facebook sign-in would otherwise carry over from an earlier test, and the first press of
		// a Facebook button in these tests is expected to send no request.
		FB.LogOut();
	}

	[Fact]
	public void TheFirstScreenOffersFacebookAndGuestAndLogsInWithTheSignedInFacebookAccount()
	{
		// isNewPlayer 0 is what sends this player on to the Lobby; the Login-scene Facebook test
		// answers 1 and lands in Create Character instead.
		Answer("telvifenLoginFacebook.php", "{\"status\":1,\"sessionId\":\"fb-s\",\"playerId\":2002,\"playerName\":\"Budi\",\"playerAvatar\":\"\"," + Account + ",\"isNewPlayer\":0}");
		Run("click LandingPageSystem.TapToStartButton");
		LandingPageSystem landing = Find<LandingPageSystem>();
		// With no saved session, tap to start swaps its own button for the Facebook and guest
		// choices.
		Assert.True(landing.facebookButton.activeSelf && landing.guestButton.activeSelf);
		Assert.False(landing.tapToStartButton.activeSelf);

		// Not signed in to Facebook yet, so the press must send nothing; the wait gives any
		// request time to show up.
		Run("click LandingPageSystem.FacebookButton", "wait 5");
		Assert.Empty(Requests);

		// The sign-in gives an id, a two-word name and an email; the landing page's login sends
		// these with the age as "0".
		Run("signin facebook fb-2002 Budi Santoso budi@mail.test", "click LandingPageSystem.FacebookButton", "wait 40");
		var login = Requests.Single(r => r.Path.EndsWith("telvifenLoginFacebook.php")).Form;
		Assert.Equal(new[] { "fb-2002", "Budi Santoso", "budi@mail.test", "0" },
			new[] { login["facebookId"], login["userName"], login["userEmail"], login["userAge"] });
		Assert.Equal("Lobby", Application.loadedLevelName);
		// The session from the reply is kept under the "sessionID" pref for later launches.
		Assert.Equal("fb-s", PlayerPrefs.GetString("sessionID"));
	}

	[Fact]
	public void TapToStartWithASavedSessionGoesStraightToLoading()
	{
		// Both calls run before the tap, so a saved session is in place when the landing page
		// looks for one.
		DataUtility.SaveSessionID("s-saved");
		DataUtility.LoadSessionID();
		Run("click LandingPageSystem.TapToStartButton", "wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
		// No login API is called: the first request is the initial call, carrying the saved
		// session.
		Assert.Equal("telvifenInitial.php", Apis()[0]);
		Assert.Equal("s-saved", Requests[0].Form["sessionId"]);
	}

	[Fact]
	public void TheFirstScreensGuestConfirmCanSwitchToFacebook()
	{
		// Signing in to Facebook while the guest confirm is open and answering yes turns it into a
		// Facebook login.
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2",
			"signin facebook fb-2002 Budi Santoso budi@mail.test", "click PokerGlobalConfirm.BtnYes", "wait 5");
		// Only the Facebook login is sent; the guest login never goes out.
		Assert.Equal(new[] { "telvifenLoginFacebook.php" }, Apis());
	}

	[Fact]
	public void AResumedSessionWithoutACharacterIsSentToCreateCharacterAndARefusedOneIsCleared()
	{
		// A session with avatarCreated 0 has no character yet; the mobile number in userLinkData
		// is what makes the login type phone.
		Answer("telvifenCheckSession.php", "{\"status\":1,\"playerId\":5,\"nickName\":\"\",\"avatar\":\"\",\"avatarCreated\":0,\"titleData\":[],\"chips\":[],\"userLinkData\":[{\"memberId\":5,\"memberEmail\":\"\",\"memberMobile\":\"0812345678\",\"facebookId\":\"\",\"googleId\":\"\"}]}");
		StaticData.apiSession = "s-5";
		// The Login scene is loaded directly with a session already set, so it checks that session
		// as it starts.
		EngineHost.LoadScene("Login");
		Run("wait 5");
		Assert.Equal(Says("login_create_warning"), Popup());
		Assert.Equal(EnumData.LoginType.phone, StaticData.loginType);
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 2");
		Assert.Equal("Create Character", Application.loadedLevelName);

		// The second half: a refused session shows the server's message as it is.
		Answer("telvifenCheckSession.php", "{\"status\":0,\"message\":\"Session expired\"}");
		DataUtility.SaveSessionID("s-6");
		StaticData.apiSession = "s-6";
		EngineHost.LoadScene("Login");
		Run("wait 5");
		Assert.Equal("Session expired", Popup());
		// Concatenating both values proves the in-memory session and the saved pref are both
		// cleared.
		Assert.Equal(string.Empty, StaticData.apiSession + PlayerPrefs.GetString("sessionID"));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstVisitToLoginSendsTheInstallOnceAndWelcomes()
	{
		Answer("telvifenFirstInstall.php", "{\"status\":1,\"message\":\"\"}");
		// The ban below returns to the Login scene, its first visit in this test, which is what
		// sends the install call.
		ToLobby();
		Run("recv banned {\"reason\":\"Signed in elsewhere\"}", "wait 5");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Equal("Test from Editor", Requests.Single(r => r.Path.EndsWith("telvifenFirstInstall.php")).Form["Imei"]);
		Assert.Equal(Says("login_welcome"), Popup());
		// Kept, so the next visit does not send it again.
		Assert.Equal("Test from Editor", PlayerPrefs.GetString("isFirstTimeInstall"));
	}

	[Fact]
	public void GuestLoginOnTheLoginSceneAsksThenRegistersOnTheSocketAndLeavesForCreateCharacter()
	{
		// No reply is set for the guest login here; the session and player id asserted below are
		// the ones the later socket tests also expect.
		ToLogin();
		Run("click LoginSystem.Btn_Guest");
		Assert.Contains("Login as guest?", Find<PokerGlobalConfirm>().txtConfirm.text);
		Run("click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("guest", Requests.Single(r => r.Path.EndsWith("telvifenLoginGuest.php")).Form["login_type"]);
		Assert.Equal("Create Character", Application.loadedLevelName);
		Assert.Equal("guest-session-1001", PlayerPrefs.GetString("sessionID"));
		// The socket registration carries the new session and the player id as a string.
		Assert.Equal("{\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}", SocketIOComponent.Emitted.Single(e => e.Event == "register").Json);
	}

	[Fact]
	public void AFailedGuestLoginShowsWhyAndStays()
	{
		ToLogin();
		// Status 1 alone is not success: an empty session and player 0 still count as a failed
		// login.
		Answer("telvifenLoginGuest.php", "{\"status\":1,\"sessionId\":\"\",\"playerId\":0,\"playerName\":\"\",\"titleData\":[],\"playerCoin\":[]}");
		Run("click LoginSystem.Btn_Guest", "click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal(Says("fail_login"), Popup());
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void FacebookLoginOnTheLoginSceneSendsTheAccountAndANewPlayerCreatesACharacter()
	{
		// isNewPlayer 1 sends this player to Create Character.
		Answer("telvifenLoginFacebook.php", "{\"status\":1,\"sessionId\":\"fb-s\",\"playerId\":2002,\"playerName\":\"Budi\",\"playerAvatar\":\"\"," + Account + ",\"isNewPlayer\":1}");
		ToLogin();
		Run("click LoginSystem.Btn_Facebook", "wait 5");
		Assert.Empty(Requests);

		Run("signin facebook fb-2002 Budi Santoso budi@mail.test", "click LoginSystem.Btn_Facebook", "wait 5");
		var login = Requests.Single(r => r.Path.EndsWith("telvifenLoginFacebook.php")).Form;
		// The Login scene sends six fields, adding the profile picture and an empty gender to what
		// the landing page sends.
		Assert.Equal(new[] { "fb-2002", "Budi Santoso", "http://127.0.0.1/picture/fb-2002.png", "budi@mail.test", "", "0" },
			new[] { "facebookId", "userName", "userProfile", "userEmail", "userGender", "userAge" }.Select(f => login[f]));
		Assert.Equal("Create Character", Application.loadedLevelName);
		Assert.Equal(EnumData.LoginType.facebook, StaticData.loginType);
		Run("wait 3");
		// After the wait, Create Character has the nickname prefilled from the reply's playerName.
		Assert.Equal("Budi", Find<CreateCharacterSystem>().fieldNickname.text);
	}

	[Fact]
	public void ARefusedFacebookLoginShowsTheServerFailureAndLogsOutOfFacebook()
	{
		Answer("telvifenLoginFacebook.php", "{\"status\":0,\"message\":\"Banned\"}");
		ToLogin();
		Run("signin facebook fb-2002 Budi Santoso budi@mail.test", "click LoginSystem.Btn_Facebook", "wait 5");
		// The fixed server-failure text is shown, not the reply's own message, and Facebook is
		// signed out again.
		Assert.Equal(Says("login_fb_login_failed_server"), Popup());
		Assert.False(FB.IsLoggedIn);
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void GoogleLoginSendsTheSignedInAccountAndGoesOn()
	{
		Answer("telvifenLoginGoogle.php", "{\"status\":1,\"sessionId\":\"gp-s\",\"playerId\":3003,\"playerName\":\"Sari\",\"playerAvatar\":\"\"," + Account + ",\"isNewPlayer\":0}");
		ToLogin();
		// Without a Google sign-in the button shows a failure popup and sends nothing.
		Run("click LoginSystem.Btn_Google_Plus", "wait 3");
		Assert.Equal(Says("login_google_process_failed"), Popup());
		Assert.Empty(Requests);

		// Dismissing that popup after signing in is enough to send the Google login.
		Run("signin google gp-3003 Sari Dewi sari@mail.test", "click PokerGlobalSingleButton.BtnSingle", "wait 3");
		var login = Requests.Single(r => r.Path.EndsWith("telvifenLoginGoogle.php")).Form;
		Assert.Equal(new[] { "gp-3003", "Sari Dewi", "sari@mail.test", "http://127.0.0.1/picture/gp-3003.png" },
			new[] { "googleId", "userName", "userEmail", "userProfile" }.Select(f => login[f]));
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal("gp-s", StaticData.apiSession);
	}

	[Fact]
	public void TheLoginScenesLabelsEulaAndBackKey()
	{
		ToLogin();
		Assert.Equal(Says("login_btn_phone_number"), Find<LoginMultilanguage>().loginBtnPhoneNumber.text);
		Run("click LoginSystem.Btn_EULA");
		// The EULA button opens the support page, seen in the captured output.
		Assert.Contains("open url http://www.studio.example/poker/support/", Output);

		Run("key Escape");
		Assert.Contains("exit the game?", Find<PokerGlobalConfirm>().txtConfirm.text);
		// No only closes the exit confirm; a second Escape asks again and yes requests the quit.
		Run("click PokerGlobalConfirm.BtnNo", "key Escape", "click PokerGlobalConfirm.BtnYes");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ABanFromTheSocketShowsItsReasonOnTheLoginSceneAndPingIsAnsweredOutsideThePokerScene()
	{
		// Marks the install as done, so the return to the Login scene skips the welcome popup the
		// first-install test sees there, leaving the ban popup to check.
		PlayerPrefs.SetString("isFirstTimeInstall", "Test from Editor");
		ToLobby();
		// The ping is answered in the Lobby with a pong echoing the same socketId.
		Run("recv ping {\"socketId\":\"p-1\"}", "wait 1");
		Assert.Contains(SocketIOComponent.Emitted, e => e.Event == "pong" && e.Json == "{\"socketId\":\"p-1\"}");

		Run("recv banned {\"reason\":\"Cheating\"}", "wait 3");
		Assert.Equal("Login", Application.loadedLevelName);
		Assert.Contains("Cheating", Popup());
		Assert.Contains("Whoops!", GlobalSystem.instance.popupSingle.txtNotice.text);
	}

	[Fact]
	public void WhenTheSocketClosesAndOpensAgainTheSessionIsRegisteredAgain()
	{
		ToLobby();
		// Cleared so the registration sent while reaching the Lobby cannot satisfy the check
		// below.
		SocketIOComponent.Emitted.Clear();
		Run("recv close {}", "recv open {}", "wait 2");
		Assert.Contains(SocketIOComponent.Emitted, e => e.Event == "register" && e.Json == "{\"sessionId\":\"guest-session-1001\",\"playerId\":\"1001\"}");
	}

	[Fact]
	public void TheServersGameReconnectAnswerTakesThePlayerBackToTheTable()
	{
		ToLobby();
		// A reconnect success that carries a game result takes the player into the Poker scene
		// with that game id, seated.
		Run("recv game reconnect success {\"status\":1,\"token\":\"tok9\",\"result\":{\"game_id\":5001,\"current_player\":0,\"dealer_id\":2002,\"jackpot_pot\":88000,"
			+ "\"action\":[{\"member_name\":\"Guest\",\"member_id\":1001,\"game_coin\":1900,\"avatar_picture\":\"\",\"game_action\":1,\"original_action\":1,\"game_raise\":100,"
			+ "\"seat_position\":1,\"action_number\":1,\"hand_cards\":[\"12\",\"25\"]}],\"com_card\":[\"38\",\"9\",\"22\"],\"pot\":[{\"total_game_pot\":300}],"
			+ "\"zone\":[{\"coin_type_id\":1,\"small_blind\":50,\"big_blind\":100,\"tip_value\":10}],\"waiting_player\":[]}}", "wait 30");
		Assert.Equal("Poker", Application.loadedLevelName);
		Assert.Equal("5001", PokerSystem.pokerInstance.txtGameID.text);
		Assert.True(PokerGamePlaySystem.instance.isSit);
	}
}
