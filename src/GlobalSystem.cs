/*
 * Keeps one object alive across scene loads that owns the game's shared services: the lobby and
 * main sockets, the single-button and confirm popups, the loading spinner and sound. It also holds
 * the announcement queue, the chip, rank and card sprite lookups, and the balance refresh and
 * logout flows. Awake allows a single instance and sets everything up in order: saved data and
 * settings, then CoreAPI, the sockets, the asset and badge managers, and the shop. Popup actions
 * live in private fields and are cleared before they run, so each fires at most once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;
using Facebook.Unity;
using SocketIO;

/// <summary>
/// The hub of the game, living across scenes: network (CoreAPI and the sockets), popups,
/// loading rotation, sounds, announcements, sprite formatters and tracking.
/// </summary>
public class GlobalSystem : MonoBehaviour
{
	#region Public Variables

	/// <summary>
	/// Set by the first Awake; any later copy destroys itself.
	/// </summary>
	public static GlobalSystem instance;

	[Header("Popup")]
	public PokerGlobalSingleButton popupSingle;
	public PokerGlobalConfirm popupConfirm;
	public GameObject loadingRotation;
	public Text textReconnect;

	[Header("Announcement")]
	public Transform parentAnnouncement;
	public ListAnnouncementInfo prefabAnnouncement;

	[Header("Sprite")]
	// Chip icon of each currency, index = currency id - 1 (silver, gold, diamond)
	public Sprite[] chipSprite = new Sprite[3];
	// Chip stack of each currency, index = stack id - 1
	public Sprite[] silverStackSprite = new Sprite[8];
	public Sprite[] goldStackSprite = new Sprite[8];
	public Sprite[] diamondStackSprite = new Sprite[8];
	// Badge of the top three, index = rank - 1
	public Sprite[] rankSprite = new Sprite[3];
	// Models shown at random on the popups
	public Sprite[] modelPopSprite = new Sprite[3];

	[Header("Sound")]
	public SoundUtility soundUtilityScript;

	/// <summary>
	/// socketManager drives the main socket and socketManagerLobby the lobby one; ChangePort and
	/// ChangePortLobby reconnect each one on its own.
	/// </summary>
	[HideInInspector] public SocketManager socketManager;
	[HideInInspector] public SocketManager socketManagerLobby;

	[HideInInspector] public long versionId;
	/// <summary>
	/// isLoading mirrors whether the spinner is shown; SetFlagDisconnect raises isReconnect and
	/// isShowDisconnect.
	/// </summary>
	[HideInInspector] public bool isLoading;
	[HideInInspector] public bool isReconnect;
	[HideInInspector] public bool isShowDisconnect;

	#endregion

	#region Private Variables

	private SocketIOComponent socketComponent;
	private SocketIOComponent socketComponentLobby;

	/// <summary>
	/// The actions of the open popups, each cleared when its button runs or when CloseAllPopup is
	/// called.
	/// </summary>
	private Action popupSingleCallback;
	private Action popupConfirmYes;
	private Action popupConfirmNo;

	/// <summary>
	/// isAnnounce gates the queue; currentAnnouncement is the running text, and null when none is
	/// on screen.
	/// </summary>
	private bool isAnnounce;
	private ListAnnouncementInfo currentAnnouncement;

	/// <summary>
	/// Maps each card id to its sprite name; this map and the card sheet are both loaded on the
	/// first GetCardSprite call.
	/// </summary>
	private Dictionary<string, string> cardIdImageMap;
	private UnityEngine.Object[] cardSpriteSheet;

	#endregion

	#region Unity Scripts

	void Awake()
	{
		// A second GlobalSystem, as when its scene loads again, removes its own object so the
		// first one's state and sockets remain.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}

		instance = this;
		DontDestroyOnLoad(gameObject);

		// Every popup starts hidden, and the announcement prefab stays inactive so it serves only
		// as a template for Instantiate.
		popupSingle.gameObject.SetActive(false);
		popupConfirm.gameObject.SetActive(false);
		loadingRotation.SetActive(false);
		textReconnect.gameObject.SetActive(false);
		prefabAnnouncement.gameObject.SetActive(false);

		// Saved session
		GlobalUtility.LoadData();
		DataUtility.LoadSessionID();

		// Applies the saved music and sound switches at once, so soundUtilityScript must already
		// be assigned.
		LoadLocalSettingData();

		// The cache of loaded images (CoreAPI.LoadImage saves each one there)
		ImageUtility.CreateLocalImageDirectory();

		// Network
		new CoreAPI();
		CoreAPI.instance.SetPingAddress();

		// Both sockets start on the same address built from NetworkConfig; ChangePort and
		// ChangePortLobby later point each one elsewhere.
		string socketUrl = "ws://" + NetworkConfig.socketIPAddress + ":" + NetworkConfig.socketPort + "/socket.io/?EIO=4&transport=websocket";

		socketComponentLobby = CreateSocket("SocketIO Lobby", socketUrl);
		socketManagerLobby = new SocketManager();
		socketManagerLobby.Init(socketComponentLobby);

		// Initialised last, so that SocketManager.instance is the main socket
		socketComponent = CreateSocket("SocketIO", socketUrl);
		socketManager = new SocketManager();
		socketManager.Init(socketComponent);

		// Assets
		new AssetManager().Init();
		new BadgeManager().Init();

		// Shop (the store's purchases reach it in every scene)
		gameObject.AddComponent<ShopManager>();
	}

	#endregion

	#region Socket

	/// <summary>
	/// Each socket sits on a child of this object, so it survives scene loads with it.
	/// </summary>
	SocketIOComponent CreateSocket(string objectName, string url)
	{
		GameObject socketObject = new GameObject(objectName);
		socketObject.transform.SetParent(transform);

		SocketIOComponent socket = socketObject.AddComponent<SocketIOComponent>();
		socket.url = url;

		return socket;
	}

	/// <summary>
	/// Closes a live connection first and sets the url before Connect, so the new address is the
	/// one used.
	/// </summary>
	void ConnectSocket(SocketManager manager, SocketIOComponent socket, string url)
	{
		if (manager.IsConnected)
		{
			manager.Close();
		}

		socket.url = url;
		manager.Connect();
	}

	public void ChangePort(string url)
	{
		GlobalUtility.DebugLog("Change port to " + url);
		ConnectSocket(socketManager, socketComponent, url);
	}

	public void ChangePortLobby(string url)
	{
		GlobalUtility.DebugLog("Change lobby port to " + url);
		ConnectSocket(socketManagerLobby, socketComponentLobby, url);
	}

	/// <summary>
	/// Sent on the main socket, not the lobby one, with the session, id and name from StaticData.
	/// </summary>
	public void SendChatToServer(string message)
	{
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["sessionId"] = StaticData.apiSession;
		data["playerId"] = StaticData.playerId.ToString();
		data["memberName"] = StaticData.userName;
		data["chatMessage"] = message;

		socketManager.EmitEvent("send chat", new JSONObject(data));
	}

	/// <summary>
	/// Shows the weak-connection popup once, and while isShowDisconnect is true further calls
	/// return at once. Its OK button loads the Lobby scene.
	/// </summary>
	public void SetFlagDisconnect()
	{
		if (isShowDisconnect)
		{
			return;
		}

		isShowDisconnect = true;
		isReconnect = true;

		textReconnect.gameObject.SetActive(true);
		SetPopupSingleBtnMultiLanguage("global_title_whoops", "global_weak_connect", "btn_ok", backToLobby);
	}

	#endregion

	#region Popup

	public void SetPopupSingleBtn(string title, string message, Action callback = null)
	{
		popupSingleCallback = callback;
		// The button runs PopupSingleButton, which reads the stored field, so the callback set
		// here is the one that fires.
		popupSingle.Init(title, message, PopupSingleButton, null);
	}

	public void SetPopupSingleBtnMultiLanguage(string titleKey, string messageKey, string buttonKey, Action callback = null, params string[] args)
	{
		popupSingleCallback = callback;
		popupSingle.InitMultiLanguage(titleKey, messageKey, buttonKey, PopupSingleButton, args);
	}

	public void SetPopupConfirm(string title, string message, Action yes)
	{
		popupConfirmYes = yes;
		// Clears any no action left from an earlier confirm, so dismissing this one runs nothing.
		popupConfirmNo = null;
		popupConfirm.Init(title, message, PopupConfirmYesButton, PopupConfirmNoButton);
	}

	public void SetPopupConfirmMultiLanguage(string titleKey, string messageKey, Action yes, Action no, string yesKey, string noKey, params string[] args)
	{
		popupConfirmYes = yes;
		popupConfirmNo = no;
		popupConfirm.InitMultiLanguage(titleKey, messageKey, yesKey, noKey, PopupConfirmYesButton, PopupConfirmNoButton, args);
	}

	/// <summary>
	/// Same as SetPopupConfirm but with both actions and custom button sprites.
	/// </summary>
	public void SetPopupConfirmOptions(string title, string message, Action yes, Action no, Sprite spriteYes, Sprite spriteNo)
	{
		popupConfirmYes = yes;
		popupConfirmNo = no;
		popupConfirm.InitChange(title, message, PopupConfirmYesButton, PopupConfirmNoButton, spriteYes, spriteNo);
	}

	/// <summary>
	/// Yes quits the application; no only resets the popup state.
	/// </summary>
	public void SetPopupConfirmExitGame()
	{
		popupConfirmYes = ExitGame;
		popupConfirmNo = CloseExitGame;
		popupConfirm.Init("Notice", "Are you sure you want to exit the game?", PopupConfirmYesButton, PopupConfirmNoButton);
	}

	/// <summary>
	/// Drops every pending action without running it, hides both popups and sets the popup state
	/// off.
	/// </summary>
	public void CloseAllPopup()
	{
		popupSingleCallback = null;
		popupConfirmYes = null;
		popupConfirmNo = null;

		popupSingle.gameObject.SetActive(false);
		popupConfirm.gameObject.SetActive(false);

		StaticData.popupState = EnumData.PopupState.off;
	}

	// The popups have closed themselves; the callback may open the next popup
	void PopupSingleButton()
	{
		// The callback is copied and the field cleared before the call, so a callback that opens a
		// new popup keeps the action it stores there.
		Action callback = popupSingleCallback;
		popupSingleCallback = null;

		if (callback != null)
		{
			callback();
		}
	}

	void PopupConfirmYesButton()
	{
		Action callback = popupConfirmYes;
		popupConfirmYes = null;
		// Both actions are cleared, so a later tap cannot run either one again.
		popupConfirmNo = null;

		if (callback != null)
		{
			callback();
		}
	}

	void PopupConfirmNoButton()
	{
		Action callback = popupConfirmNo;
		popupConfirmYes = null;
		popupConfirmNo = null;

		if (callback != null)
		{
			callback();
		}
	}

	void ExitGame()
	{
		StaticData.popupState = EnumData.PopupState.off;
		Application.Quit();
	}

	void CloseExitGame()
	{
		StaticData.popupState = EnumData.PopupState.off;
	}

	public void ShowLoadingRotation(bool isShow = true)
	{
		// Keeps isLoading in step with the spinner.
		isLoading = isShow;
		loadingRotation.SetActive(isShow);
	}

	#endregion

	#region Sound

	/// <summary>
	/// Builds a settings snapshot from the saved BGM, SFX, vibration, effect and notification
	/// switches plus StaticData's language and login type. It stores the snapshot in
	/// StaticData.localSettingData, which playVibration reads, so this must run first.
	/// </summary>
	public void LoadLocalSettingData()
	{
		SettingData settingData = new SettingData();
		settingData.isMusicON = GlobalUtility.LoadSettingBGM();
		settingData.isSoundON = GlobalUtility.LoadSettingSFX();
		settingData.isVibrationON = GlobalUtility.LoadSettingVibration();
		settingData.isEffectON = GlobalUtility.LoadSettingEffect();
		settingData.isPushNotifON = GlobalUtility.LoadSettingNotification();
		settingData.languageType = StaticData.language;
		settingData.loginType = StaticData.loginType;

		StaticData.localSettingData = settingData;

		soundUtilityScript.turnBGM(settingData.isMusicON);
		soundUtilityScript.turnSFX(settingData.isSoundON);
	}

	public void PlayBGM(AudioClip clip)
	{
		soundUtilityScript.PlayBGM(clip);
	}

	public void playSoundTap()
	{
		soundUtilityScript.PlaySingle(soundUtilityScript.tapSound);
	}

	public void playSoundEndTap()
	{
		soundUtilityScript.PlaySingle(soundUtilityScript.endTapSound);
	}

	public void playSoundSpesific(AudioClip clip)
	{
		soundUtilityScript.PlaySingle(clip);
	}

	public void playSoundClipType(EnumData.SfxType type)
	{
		soundUtilityScript.PlaySingleType(type);
	}

	public void PlayRandomizeEnumSFX(params EnumData.SfxType[] types)
	{
		// Random.Range with ints excludes its top value, so each listed type is equally likely; at
		// least one type must be passed.
		playSoundClipType(types[UnityEngine.Random.Range(0, types.Length)]);
	}

	public void StopSFX()
	{
		soundUtilityScript.StopSFX();
	}

	public void playVibration()
	{
		// Vibrates only when the saved setting allows it.
		if (StaticData.localSettingData.isVibrationON)
		{
			Handheld.Vibrate();
		}
	}

	#endregion

	#region Announcement

	/// <summary>
	/// Turns the queue on and shows its head if nothing is running.
	/// </summary>
	public void StartAnnounce()
	{
		isAnnounce = true;
		ShowNextAnnouncement();
	}

	/// <summary>
	/// Destroys the running text but keeps the queue, so that text's entry, still at the head,
	/// shows again after StartAnnounce.
	/// </summary>
	public void StopAnnounce()
	{
		isAnnounce = false;

		if (currentAnnouncement != null)
		{
			Destroy(currentAnnouncement.gameObject);
		}
		currentAnnouncement = null;
	}

	/// <summary>
	/// Parses one announcement from JSON, appends it to the queue and shows it if nothing else is
	/// running.
	/// </summary>
	public void Announcement_Success(string json)
	{
		Dictionary<string, object> data = Json.Deserialize(json) as Dictionary<string, object>;

		AnnouncementData announcement = new AnnouncementData();
		announcement.announcementText = APIUtility.GetString(data, "announcementText");
		announcement.announcementUrl = APIUtility.GetString(data, "announcementUrl");
		announcement.typeAnnouncement = APIUtility.GetInt(data, "typeAnnouncement");

		StaticData.listGlobalAnnouncement.Add(announcement);
		ShowNextAnnouncement();
	}

	// Called by the running text when it has finished
	public void RemoveFinishListAnnouncement()
	{
		currentAnnouncement = null;

		// The head of the queue is the text that has just finished.
		if (StaticData.listGlobalAnnouncement.Count > 0)
		{
			StaticData.listGlobalAnnouncement.RemoveAt(0);
		}

		ShowNextAnnouncement();
	}

	void ShowNextAnnouncement()
	{
		// Nothing is shown while announcements are off, one is running, or the queue is empty, so
		// at most one text runs at a time.
		if (!isAnnounce || currentAnnouncement != null || StaticData.listGlobalAnnouncement.Count == 0)
		{
			return;
		}

		// A fresh copy of the inactive template, activated under parentAnnouncement and given the
		// queue's head.
		currentAnnouncement = Instantiate(prefabAnnouncement);
		currentAnnouncement.transform.SetParent(parentAnnouncement);
		currentAnnouncement.gameObject.SetActive(true);
		currentAnnouncement.Init(StaticData.listGlobalAnnouncement[0]);
	}

	#endregion

	#region Sprite Formatter

	public void SpriteChipFormatter(Image image, int currencyId)
	{
		// A table whose currency is not told yet (a Sit & Go before it is joined) keeps its sprite
		if (currencyId > 0)
		{
			// Currency ids 1 to 3 map to entries 0 to 2, so gold (2) gives chipSprite[1].
			image.sprite = chipSprite[currencyId - 1];
		}
	}

	public void SpriteStackChipFormatter(Image image, int stackId, EnumData.CurrencyType currency)
	{
		// Silver is used for any currency other than gold and diamond.
		Sprite[] stackSprite = silverStackSprite;

		if (currency == EnumData.CurrencyType.gold)
		{
			stackSprite = goldStackSprite;
		}
		else if (currency == EnumData.CurrencyType.diamond)
		{
			stackSprite = diamondStackSprite;
		}

		// A bigger stack than the art has shows the biggest one
		image.sprite = stackSprite[Mathf.Clamp(stackId, 1, stackSprite.Length) - 1];
	}

	public void SpriteRankFormatter(Image image, int rank)
	{
		// Expects rank 1 to 3, which map to entries 0 to 2.
		image.sprite = rankSprite[rank - 1];
	}

	public void ModelPopRandomChanger(Image model)
	{
		model.sprite = modelPopSprite[UnityEngine.Random.Range(0, modelPopSprite.Length)];
	}

	public Sprite GetCardSprite(string cardId)
	{
		// The first call builds the id-to-name map from the pokercard JSON in Resources and loads
		// the card sheet; later calls reuse both.
		if (cardIdImageMap == null)
		{
			cardIdImageMap = new Dictionary<string, string>();

			TextAsset cardData = Resources.Load<TextAsset>("Data/pokercard");
			List<object> listCard = Json.Deserialize(cardData.text) as List<object>;
			for (int i = 0; i < listCard.Count; i++)
			{
				Dictionary<string, object> card = listCard[i] as Dictionary<string, object>;
				// Each id must be unique, since Dictionary.Add throws on a repeated key.
				cardIdImageMap.Add(APIUtility.GetString(card, "id"), APIUtility.GetString(card, "image_name"));
			}

			cardSpriteSheet = GlobalUtility.LoadTexturePack("Spritesheet_New_Card");
		}

		// An id missing from the map throws KeyNotFoundException.
		return GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardIdImageMap[cardId]);
	}

	#endregion

	#region Player

	// The balances as the server has them now (asked as PokerGamePlaySystem.UpdateCurrentChip asks), then the HUD
	public void refreshPlayerCoin()
	{
		APIRequest request = new APIRequest();
		request.apiName = "telvifenCheckSession.php";
		request.callback = RefreshPlayerCoinCallback;
		request.parser = RefreshPlayerCoinParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// On error the stored balances stay as they were; the HUD is refreshed either way when one
	/// exists.
	/// </summary>
	void RefreshPlayerCoinCallback(APIResponse response)
	{
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
		}
		else
		{
			StaticData.listStaticCurrency = ((CheckSessionAPIResponse)response).listCurrency;
		}

		if (HUDSystem.instance != null)
		{
			HUDSystem.instance.SetChips();
		}
	}

	APIResponse RefreshPlayerCoinParser(string jsonText)
	{
		CheckSessionAPIResponse response = new CheckSessionAPIResponse();
		Dictionary<string, object> jsonDic = Json.Deserialize(jsonText) as Dictionary<string, object>;
		// The balances are read from the answer's chips list.
		response.listCurrency = GlobalUtility.ParseCurrencyData(jsonDic["chips"] as List<object>);
		return response;
	}

	/// <summary>
	/// Also the OK action of the disconnect popup.
	/// </summary>
	public void backToLobby()
	{
		SceneUtility.ChangeScene("Lobby");
	}

	public void Logout()
	{
		// The logout event is tracked only on mobile platforms.
		if (Application.isMobilePlatform)
		{
			Dictionary<string, string> eventValues = new Dictionary<string, string>();
			eventValues.Add("af_success", "1");
			AppsFlyer.trackRichEvent("af_log_out", eventValues);
		}

		// Only one provider is signed out: Facebook when a Facebook id is set, otherwise the game
		// service connection when a Google id is set.
		if (!string.IsNullOrEmpty(StaticData.facebookId))
		{
			if (FB.IsLoggedIn)
			{
				FB.LogOut();
			}
		}
		else if (!string.IsNullOrEmpty(StaticData.googleId))
		{
			if (UM_GameServiceManager.Instance.IsConnected)
			{
				UM_GameServiceManager.Instance.Disconnect();
			}
		}

		// The saved session and user data are removed and the state saved before the Login scene
		// loads.
		DataUtility.RemoveSessionID();
		DataUtility.RemoveStaticUserData();
		GlobalUtility.SaveData();

		// Announcements stop here, but the queue itself is kept.
		StopAnnounce();
		SceneUtility.ChangeScene("Login");
	}

	#endregion

	#region Tracking

	/// <summary>
	/// Sends one tracking event under the category, with action, label and value as text; value
	/// defaults to 0.
	/// </summary>
	public void TrackAPI(string category, string action, string label, int value = 0)
	{
		Dictionary<string, string> eventValues = new Dictionary<string, string>();
		eventValues.Add("af_action", action);
		eventValues.Add("af_label", label);
		eventValues.Add("af_value", value.ToString());
		AppsFlyer.trackRichEvent(category, eventValues);
	}

	public void TrackEventsViaFacebook(string eventName, float? valueToSum, Dictionary<string, object> parameters)
	{
		FB.LogAppEvent(eventName, valueToSum, parameters);
	}

	/// <summary>
	/// Only loads the stored notification id and logs it.
	/// </summary>
	public void RegisterDeviceToGCM()
	{
		DataUtility.LoadNotificationID();
		Debug.Log("Register device to GCM " + StaticData.notificationId);
	}

	#endregion
}
