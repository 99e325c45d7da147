/*
 * Runs the first screen's account flows against the game server: checking a saved session, guest
 * login, Facebook login, and binding the current account to Facebook or Google. Instance is
 * created lazily on a new object kept across scene loads. Awake builds the hidden LoginSystem
 * whose parser methods decode every answer. Each flow shows the loading rotation and sends an
 * APIRequest through CoreAPI's coroutine. Its callback writes the player into StaticData, saves
 * the session id and announces it on the socket. FinishLogin then either moves on to the Loading
 * scene or, when binding, stays put; Facebook first waits for two graph answers counted in
 * dataFBCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CasinoMiniJSON;
using Facebook.Unity;

/// <summary>
/// The account flow of the first screen (session check, guest and Facebook login) and of binding
/// a guest account to Facebook or Google. It calls the same APIs as LoginSystem and reads their
/// answers with LoginSystem's own response parsers.
/// </summary>
public class AccountManager : MonoBehaviour
{
	#region Private Variables

	/// <summary>
	/// Set by Awake, so whichever AccountManager woke last is the one Instance returns.
	/// </summary>
	private static AccountManager instance;

	// Host of LoginSystem's response parsers: a LoginSystem on an inactive object, so it never starts
	private LoginSystem loginParser;

	/// <summary>
	/// Held only between ValidateSession and its answer.
	/// </summary>
	private Action sessionCallback;
	/// <summary>
	/// Each public entry sets this flag: GuestLogin and FacebookLogin clear it, FacebookBind and
	/// GoogleBind set it. LoginFacebookCallback and FinishLogin read it, and FinishLogin clears it
	/// again after a successful bind.
	/// </summary>
	private bool isBinding;
	/// <summary>
	/// Stored by FacebookBind and called only when binding and the server's Facebook login
	/// succeeds.
	/// </summary>
	private Action<LinkFacebookAPIResponse> facebookBindCallback;

	/// <summary>
	/// Counts the graph answers (profile info, picture) that have arrived; FacebookDataCheck
	/// proceeds at 2. It is reset when auth succeeds, when a graph call fails and after the login
	/// request is sent.
	/// </summary>
	private int dataFBCount;
	/// <summary>
	/// Filled piecewise by the two graph callbacks and reused, not recreated, on every Facebook
	/// attempt.
	/// </summary>
	private UserSocialProfileData userSocialData = new UserSocialProfileData();

	private const string nextScene = "Loading";

	#endregion

	#region Singleton

	public static AccountManager Instance
	{
		get
		{
			if (instance == null)
			{
				// AddComponent below runs Awake, which assigns instance too; the assignment here
				// returns the same component.
				GameObject accountObject = new GameObject("AccountManager");
				DontDestroyOnLoad(accountObject);
				instance = accountObject.AddComponent<AccountManager>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;

		GameObject parserObject = new GameObject("LoginParser");
		// The object is deactivated before AddComponent, so the LoginSystem's Unity callbacks do
		// not run when it is added.
		parserObject.SetActive(false);
		// As a child of this object it shares its lifetime across scene loads.
		parserObject.transform.SetParent(transform);
		loginParser = parserObject.AddComponent<LoginSystem>();
	}

	#endregion

	#region Session

	/// <summary>
	/// Checks the saved session with the server (clearing it when the server refuses it), then calls back.
	/// </summary>
	public void ValidateSession(Action callback)
	{
		// With no saved session there is nothing to check, so the callback runs at once and no
		// request is sent.
		if (string.IsNullOrEmpty(StaticData.apiSession))
		{
			callback();
			return;
		}

		sessionCallback = callback;
		SendCheckSession(ValidateSessionCallback);
	}

	/// <summary>
	/// Refreshes the player's data from the session; a refused session logs out.
	/// </summary>
	public void CheckSession()
	{
		SendCheckSession(CheckSessionCallback);
	}

	/// <summary>
	/// Shared by ValidateSession and CheckSession: the rotation shown here is hidden by whichever
	/// callback receives the answer.
	/// </summary>
	void SendCheckSession(CoreAPI.APICallback callback)
	{
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "telvifenCheckSession.php";
		request.callback = callback;
		// The parser turns the raw answer into the CheckSessionAPIResponse that ApplySession casts
		// to.
		request.parser = loginParser.CheckSessionResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void ValidateSessionCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		// A refused session is wiped both in memory and in saved data; the caller's callback runs
		// either way.
		if (!ApplySession(response))
		{
			StaticData.apiSession = string.Empty;
			DataUtility.RemoveSessionID();
		}

		// The field is cleared before the call, so a callback that starts a new validation keeps
		// its own callback.
		Action callback = sessionCallback;
		sessionCallback = null;
		callback();
	}

	void CheckSessionCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		// A transport or server error shows the server's message. A reply without a player shows
		// fail_login. Both log the player out.
		if (response.isError)
		{
			GlobalSystem.instance.Logout();
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
		}
		else if (!ApplySession(response))
		{
			GlobalSystem.instance.Logout();
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");
		}
	}

	bool ApplySession(APIResponse response)
	{
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			return false;
		}

		CheckSessionAPIResponse checkData = (CheckSessionAPIResponse)response;

		// A zero playerId means the server found no player for the session, which counts as a
		// refusal.
		if (checkData.playerId == 0)
		{
			return false;
		}

		SetPlayerData(checkData.playerId, checkData.nickName, checkData.listCurrency, checkData.avatarUrl, checkData.badgeUrl, checkData.titleName,
			checkData.titleId, checkData.achievementId, checkData.memberEmail, checkData.memberMobile, checkData.facebookId, checkData.googleId);

		RegisterSession();

		// The login type follows from the stored ids in order: facebook, then google, then mail,
		// then mobile, otherwise guest. For example, an account with both a facebookId and an
		// email counts as facebook.
		StaticData.loginType = EnumData.LoginType.guest;

		if (!string.IsNullOrEmpty(StaticData.facebookId))
		{
			StaticData.loginType = EnumData.LoginType.facebook;
		}
		else if (!string.IsNullOrEmpty(StaticData.googleId))
		{
			StaticData.loginType = EnumData.LoginType.google_plus;
		}
		else if (!string.IsNullOrEmpty(StaticData.userMail))
		{
			StaticData.loginType = EnumData.LoginType.ixmezo;
		}
		else if (!string.IsNullOrEmpty(StaticData.playerMobile))
		{
			StaticData.loginType = EnumData.LoginType.phone;
		}

		// Session checks save here because they never reach FinishLogin, which is where the login
		// flows save.
		GlobalUtility.SaveData();

		return true;
	}

	#endregion

	#region Guest

	public void GuestLogin()
	{
		isBinding = false;
		StaticData.loginType = EnumData.LoginType.guest;

		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = StaticData.apiLoginGuest;

		// The enum is sent by name, here "guest".
		AddField(request, "login_type", StaticData.loginType.ToString());
		AddField(request, "platform_id", "2");
		AddField(request, "sosmed_id", string.Empty);
		AddField(request, "sosmed_name", string.Empty);
		AddField(request, "url_avatar", string.Empty);
		AddField(request, "email", string.Empty);

		request.callback = GuestLoginCallback;
		request.parser = loginParser.LoginResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void GuestLoginCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok");
			return;
		}

		GuestLoginAPIResponse guestRes = (GuestLoginAPIResponse)response;

		if (guestRes.userId == 0)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");
			return;
		}

		StaticData.apiSession = guestRes.sessionId;
		DataUtility.SaveSessionID(guestRes.sessionId);

		StaticData.playerId = guestRes.userId;
		StaticData.userName = guestRes.inGameName;
		StaticData.listStaticCurrency = guestRes.listCurrency;
		StaticData.playerAvatar = guestRes.avatarUrl;
		StaticData.playerBadge = guestRes.badgeUrl;
		StaticData.titleName = guestRes.titleName;
		StaticData.titleId = guestRes.titleId;
		StaticData.achievementId = guestRes.achievementId;
		// Clearing the social ids keeps those of an account that was signed in before from
		// carrying over to the guest.
		StaticData.facebookId = string.Empty;
		StaticData.googleId = string.Empty;

		// RegisterSession reads StaticData.apiSession and playerId, so it must come after both are
		// set.
		RegisterSession();

		if (Application.isMobilePlatform)
		{
			Dictionary<string, string> afGuestReg = new Dictionary<string, string>();
			afGuestReg.Add("af_success", "1");
			AppsFlyer.trackRichEvent("af_register_guest", afGuestReg);
		}

		FinishLogin();
	}

	#endregion

	#region Facebook

	public void FacebookLogin()
	{
		isBinding = false;
		FacebookSignIn();
	}

	// The callback (LobbyProfile's) gets the linked account's name and picture
	public void FacebookBind(Action<LinkFacebookAPIResponse> callback = null)
	{
		isBinding = true;
		facebookBindCallback = callback;
		FacebookSignIn();
	}

	void FacebookSignIn()
	{
		List<string> perms = new List<string>() { "public_profile", "email", "user_friends" };

		GlobalSystem.instance.ShowLoadingRotation(true);

		FB.LogInWithReadPermissions(perms, FacebookAuthCallback);
	}

	void FacebookAuthCallback(IResult result)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		// On error a popup shows; if the user is logged in, the graph calls go out. If neither
		// holds, as with a cancelled dialog, the flow simply ends with the rotation hidden.
		if (result.Error != null)
		{
			Debug.Log(result.Error);

			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fb_login_failed", "btn_ok");
		}
		else if (FB.IsLoggedIn)
		{
			// The counter is reset before both calls, since their answers may arrive in either
			// order.
			dataFBCount = 0;

			FB.API("/me?fields=name,email,gender,age_range", HttpMethod.GET, FacebookInfoCallback);
			FB.API("/me/picture?redirect=0", HttpMethod.GET, FacebookPictureCallback);

			// The rotation is shown again until LoginFacebookCallback or FacebookGraphFailed hides
			// it.
			GlobalSystem.instance.ShowLoadingRotation(true);
		}
	}

	void FacebookInfoCallback(IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			FacebookGraphFailed(result.Error);
			return;
		}

		IDictionary<string, object> dict = result.ResultDictionary;

		// Keys that are missing from the answer become empty strings.
		userSocialData.userName = dict.ContainsKey("name") ? dict["name"].ToString() : string.Empty;
		userSocialData.email = dict.ContainsKey("email") ? dict["email"].ToString() : string.Empty;
		userSocialData.gender = dict.ContainsKey("gender") ? dict["gender"].ToString() : string.Empty;

		userSocialData.ageRangeMin = 0;
		userSocialData.ageRangeMax = 0;

		if (dict.ContainsKey("age_range"))
		{
			// The raw JSON is parsed again with MiniJSON to reach the nested age_range object and
			// its min and max.
			Dictionary<string, object> deserialized = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			Dictionary<string, object> ageRange = deserialized["age_range"] as Dictionary<string, object>;

			userSocialData.ageRangeMin = APIUtility.GetInt(ageRange, "min");
			userSocialData.ageRangeMax = APIUtility.GetInt(ageRange, "max");
		}

		FacebookDataCheck();
	}

	void FacebookPictureCallback(IResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
		{
			FacebookGraphFailed(result.Error);
			return;
		}

		// With redirect=0 the picture endpoint answers JSON whose data.url holds the picture's
		// address.
		Dictionary<string, object> deserialized = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
		Dictionary<string, object> data = deserialized["data"] as Dictionary<string, object>;

		userSocialData.profileUrl = APIUtility.GetString(data, "url");

		FacebookDataCheck();
	}

	void FacebookGraphFailed(string error)
	{
		// If the other graph call succeeds later, the count only reaches 1, so this attempt never
		// sends the server login.
		dataFBCount = 0;

		GlobalSystem.instance.ShowLoadingRotation(false);
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, error, "btn_ok");
	}

	// Both graph answers are in: log in (or bind the session's account) on the server
	void FacebookDataCheck()
	{
		dataFBCount++;
		if (dataFBCount < 2)
		{
			return;
		}
		dataFBCount = 0;

		// The age sent is the larger of the two bounds: {min 21} gives 21, {min 18, max 20} gives
		// 20, and no age_range gives 0.
		int userAge = userSocialData.ageRangeMax > userSocialData.ageRangeMin ? userSocialData.ageRangeMax : userSocialData.ageRangeMin;

		APIRequest request = new APIRequest();
		request.apiName = "telvifenLoginFacebook.php";

		// The Facebook id comes from the SDK's access token, not from the graph answer.
		AddField(request, "facebookId", AccessToken.CurrentAccessToken.UserId);
		AddField(request, "userName", userSocialData.userName);
		AddField(request, "userProfile", userSocialData.profileUrl);
		AddField(request, "userEmail", userSocialData.email);
		AddField(request, "userGender", userSocialData.gender);
		AddField(request, "userAge", userAge.ToString());

		request.callback = LoginFacebookCallback;
		request.parser = loginParser.LoginFacebookResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void LoginFacebookCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError)
		{
			Debug.Log(response.errorMessage);

			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fb_login_failed_server", "btn_ok");
			// A server refusal also signs out of the Facebook SDK, so the next attempt starts a
			// fresh authorization.
			FB.LogOut();
			return;
		}

		LoginFacebookAPIResponse faceData = (LoginFacebookAPIResponse)response;

		if (faceData.playerId == 0)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");
			return;
		}

		StaticData.loginType = EnumData.LoginType.facebook;

		StaticData.apiSession = faceData.sessionId;
		DataUtility.SaveSessionID(faceData.sessionId);

		SetPlayerData(faceData.playerId, faceData.playerName, faceData.listCurrency, faceData.playerAvatar, faceData.playerBadge, faceData.titleName,
			faceData.titleId, faceData.achievementId, faceData.memberEmail, faceData.memberMobile, faceData.facebookId, faceData.googleId);

		RegisterSession();

		// A new player is tracked as a registration. Otherwise, on mobile only,
		// RegisterDeviceToGCM is called.
		if (faceData.isNewPlayer == 1)
		{
			GlobalSystem.instance.TrackAPI("User Register", "Success Register", "Facebook Register", -1);

			Dictionary<string, object> fbFirstGame = new Dictionary<string, object>();
			fbFirstGame["fb_content_id"] = "register_facebook";
			fbFirstGame["fb_description"] = "Registered with Facebook";
			fbFirstGame["fb_success"] = "1";

			GlobalSystem.instance.TrackEventsViaFacebook("User Register(s)", null, fbFirstGame);

			if (Application.isMobilePlatform)
			{
				Dictionary<string, string> afFacebookReg = new Dictionary<string, string>();
				afFacebookReg.Add("af_success", "1");
				AppsFlyer.trackRichEvent("af_register_facebook", afFacebookReg);
			}
		}
		else if (Application.isMobilePlatform)
		{
			GlobalSystem.instance.RegisterDeviceToGCM();
		}

		if (isBinding && facebookBindCallback != null)
		{
			// The bind callback receives only a name and avatar, copied from the login answer into
			// a locally built LinkFacebookAPIResponse.
			LinkFacebookAPIResponse linkData = new LinkFacebookAPIResponse();
			linkData.playerName = faceData.playerName;
			linkData.playerAvatar = faceData.playerAvatar;
			facebookBindCallback(linkData);
		}

		FinishLogin();
	}

	#endregion

	#region Google

	public void GoogleBind()
	{
		isBinding = true;
		// GoogleBindAuth receives whether the Google sign-in succeeded.
		LoginSystem.GoogleSignIn(GoogleBindAuth);
	}

	void GoogleBindAuth(bool success)
	{
		// The rotation is hidden on entry, whatever the outcome.
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (!success)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_process_failed", "btn_ok");
			return;
		}

		GooglePlayerTemplate googlePlayer = GooglePlayManager.Instance.player;

		// A sign-in without a player or a player id stops here with a popup, before any request is
		// sent.
		if (googlePlayer == null || string.IsNullOrEmpty(googlePlayer.playerId))
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_login_failed", "btn_ok");
			return;
		}

		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "telvifenLoginGoogle.php";

		AddField(request, "googleId", googlePlayer.playerId);
		AddField(request, "userName", googlePlayer.name);
		// The email sent is the Google account currently signed in.
		AddField(request, "userEmail", GooglePlayManager.Instance.currentAccount);
		AddField(request, "userProfile", googlePlayer.iconImageUrl);

		request.callback = LoginGoogleCallback;
		request.parser = loginParser.LoginGoogleResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void LoginGoogleCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (response.isError)
		{
			Debug.Log(response.errorMessage);

			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_google_server_failed", "btn_ok");
			return;
		}

		LoginGoogleAPIResponse googleData = (LoginGoogleAPIResponse)response;

		if (googleData.playerId == 0)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "fail_login", "btn_ok");
			return;
		}

		// A successful Google bind replaces the stored session and login type with those of the
		// answer.
		StaticData.loginType = EnumData.LoginType.google_plus;

		StaticData.apiSession = googleData.sessionId;
		DataUtility.SaveSessionID(googleData.sessionId);

		SetPlayerData(googleData.playerId, googleData.playerName, googleData.listCurrency, googleData.playerAvatar, googleData.playerBadge, googleData.titleName,
			googleData.titleId, googleData.achievementId, googleData.memberEmail, googleData.memberMobile, googleData.facebookId, googleData.googleId);

		RegisterSession();

		FinishLogin();
	}

	#endregion

	#region Local Utility

	// A form field as LoginSystem sends it: encrypted with its iv field (e.g. userName, ivUserName) when the environment encrypts
	void AddField(APIRequest request, string fieldName, string value)
	{
		// Null becomes an empty string, so encryption and the form always get a string.
		if (value == null)
		{
			value = string.Empty;
		}

		if (NetworkConfig.IsUsingEncryption)
		{
			SecurityEncryptionData encrypted = SecurityEncryptionUtility.Encrypt(value);

			request.formData.AddField(fieldName, encrypted.encrypted);
			// The iv field name capitalises the first letter: "userAge" becomes "ivUserAge". This
			// reads fieldName[0], so fieldName must not be empty.
			request.formData.AddField("iv" + char.ToUpper(fieldName[0]) + fieldName.Substring(1), encrypted.iv);
		}
		else
		{
			request.formData.AddField(fieldName, value);
		}
	}

	// The player's data of a login or session answer.
	void SetPlayerData(int playerId, string playerName, List<CurrencyData> listCurrency, string avatar, string badge, string titleName,
		int titleId, int achievementId, string email, string mobile, string facebookId, string googleId)
	{
		StaticData.playerId = playerId;
		StaticData.userName = playerName;
		StaticData.listStaticCurrency = listCurrency;
		StaticData.playerAvatar = avatar;
		StaticData.playerBadge = badge;
		StaticData.titleName = titleName;
		StaticData.titleId = titleId;
		StaticData.achievementId = achievementId;
		StaticData.userMail = email;
		StaticData.playerMobile = mobile;
		StaticData.facebookId = facebookId;
		StaticData.googleId = googleId;
	}

	/// <summary>
	/// Tells the socket server which session and player this client is, using the ids already
	/// stored in StaticData.
	/// </summary>
	void RegisterSession()
	{
		Dictionary<string, string> args = new Dictionary<string, string>();

		args["sessionId"] = StaticData.apiSession;
		args["playerId"] = StaticData.playerId.ToString();

		SocketManager.instance.EmitEvent("register", new JSONObject(args));
	}

	// A login goes on to the loading of the game; a binding stays where it is, with the account now linked
	void FinishLogin()
	{
		// Every login and bind ends here, so player data is saved before the scene changes or the
		// notice shows.
		GlobalUtility.SaveData();

		if (isBinding)
		{
			isBinding = false;

			// A bind keeps the current scene, so the coin display is refreshed to show the linked
			// account's currency.
			GlobalSystem.instance.refreshPlayerCoin();
			GlobalSystem.instance.SetPopupSingleBtn("Notice", "Your account is now linked.", null);
		}
		else
		{
			SceneUtility.ChangeScene(nextScene);
		}
	}

	#endregion
}
