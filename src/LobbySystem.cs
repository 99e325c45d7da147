/*
 * Runs the lobby screen. Start reads shared StaticData, shows badges and flags, and fires server
 * requests for the daily login reward, the chip bag status and an optional reconnect. Every server
 * call follows one pattern: build an APIRequest with form fields (encrypted with an IV when
 * NetworkConfig.IsUsingEncryption is set), attach a parser that turns JSON into a typed
 * APIResponse and a callback that casts and applies it, then run CoreAPI.SendRequestToServer as a
 * coroutine. Show and Open methods first hide every popup of their layer, so one first-layer and
 * one second-layer popup are visible at a time. Callbacks chain daily login, daily spin, teaser or
 * banner, guide, tutorial, guest warning and table lookup. Entering a game waits, polling once a
 * second, until the socket reports connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CasinoMiniJSON;
using SA.Common.Pattern;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using DG.Tweening;

using Facebook.Unity;

using SocketIO;

public class LobbySystem : MonoBehaviour {

	#region Variables
	/// <summary>
	/// Static handle to the lobby, set in Start; CheckDailySpinnerCallback reaches the teaser
	/// through it.
	/// </summary>
	public static LobbySystem instance;

	/// <summary>
	/// Assigned from GlobalSystem.instance in Start; chipBagSound plays its sounds through it.
	/// </summary>
	public GlobalSystem GS; // Old dependency, use GlobalSystem.instance instead
	public ListPositionCtrl listPositionCtrl;

	public LobbyChat chat;
	public LobbyEvent lobbyEvent;

	public PokerProfileData data;

	public Text tournamentTimer;
	public Image photoProfile;
	public Image badgeImage;

	// Chipbag
	public GameObject chipBagGameobj;
	public Text timerChipBag;
	public GameObject chipBagGlow;
	public Image imageChipbag;
	public Image imageCoinType;
	public GameObject chipBagAlpha;
	public Animator animatorChipBag;

	// Chat
	public Transform parentChatGlobal;
	public Transform parentChatSystem;
	public GameObject prefabChat;
	/// <summary>
	/// Global chat cells, oldest at index 0 because SetChat appends; ManageChatCapacity trims it to
	/// 50.
	/// </summary>
	public List<GameObject> listChat = new List<GameObject>();
	/// <summary>
	/// System chat cells, kept to 50 by ManageChatSystemCapacity in the same oldest-first order.
	/// </summary>
	public List<GameObject> listChatSystem =  new List<GameObject>();

	// SFX
	public AudioClip chipSound;

	// Panel
	public MediaPlayerCtrl scrMedia;
	public Button btnSkip;
	public GameObject panelTeaser;
	public GameObject panelBanner;
	public Image imageBanner;
	public Text textBanner;
	public GameObject loadingBanner;
	public GameObject loadingTeaser;
	public GameObject comingSoonTeaser;
	public GameObject panelGuide;
	public Image achievementBtnNotification;
	public Animator achievementBtnNotificationAnimator;
	public Image inboxNotification;
	public Animator inboxNotificationAnimator;

	// Mascot
	[Header("Animation")]
	public GameObject mascotGameObject;
	private SingleSpritesheetAnimation msAnimMascot;

	// Spesific MS Anim
	public SingleSpritesheetAnimation animExchangeRewards;
	public MultipleSpritesheetAnimation animMenuEvent;
	public MultipleSpritesheetAnimation animMenuPlay;
	public MultipleSpritesheetAnimation animMenuShop;

	// POP UP
	[Header("Pop up")]
	public GameObject overlay;
	public GameObject popupJackpot;
	public GameObject popupSelectGameType;
	public GameObject popupSwitchGame;
	public GameObject popupProfile;
	public GameObject popupInvite;
	public GameObject popupAchievement;
	public GameObject popupInbox;
	public GameObject popupLeaderboard;
	public GameObject popupShop;
	public GameObject popupSetting;
	public GameObject popupEvent;
	public GameObject popupFriendList;
	public GameObject popupDailySpin;

	// POP UP OLD State
	[Header("Pop up Old")]
	public GameObject popupReward;
	public GameObject popupPromo;
	public GameObject popupReview;
	// Original scene panel popup
	public GameObject panelDailyLogin;
	public GameObject panelTournament;
	public GameObject panelAchievement;
	public GameObject panelEvent;

	// POP UP ON Second Level (on of popupevent)
	[Header("Second Layer Pop up")]
	public GameObject secondOverlay;
	public GameObject popupConfirmNotEnoughChips;
	public GameObject popupEditProfile;
	public GameObject popupSelectProfilePic;
	public GameObject popupSelectBadge;
	public GameObject popupAchievementDetail;
	public GameObject popupReadMail;
	public GameObject popupInfo;
	public GameObject popupFriendInfo;
	public GameObject popupLanguage;
	public GameObject popupRedeemCodes;
	public GameObject popupFaq;
	public GameObject popupContactUs;
	public GameObject popupPromoQR;
	public GameObject popupEventContent;
	public GameObject popupRules;
	public GameObject popupLoginMG;
	public GameObject popupCreateRoom;
	public GameObject popupValidatePassword;
	public GameObject popupGuideDetails;

	// Spritesheet ChipBag
	public Sprite[] spritesChipBags = new Sprite[4];

	/// <summary>
	/// Seconds left on the chip bag countdown; TimerDown lowers it by one per tick, and
	/// CheckBanCallBack loads it from the server.
	/// </summary>
	[HideInInspector]
	public int remaining;
	/// <summary>
	/// Starting value of the countdown, copied from remaining; ChipBagSpriteChanger measures
	/// elapsed time against it.
	/// </summary>
	int maxRemaining;
	/// <summary>
	/// Scratch values InitTime fills when it turns remaining into mm:ss.
	/// </summary>
	int minutes;
	int seconds;

	/// <summary>
	/// True while a chip bag countdown is expected to run; CheckBanCallBack starts TimerDown only
	/// when it is set, and TimerDown clears it at zero.
	/// </summary>
	[HideInInspector]
	public bool chipTimerIsActive;

	/// <summary>
	/// Set when the teaser video ends or is skipped and cleared when ShowPanelTeaser opens it.
	/// </summary>
	bool m_bFinish;
	Image imageTemp;

	// List Daily Login Event
	List<GameObject> listCreatedDailyLogin = new List<GameObject>();
	List<GameObject> listCreatedGameObj = new List<GameObject>();
	bool hasEventListener;
	[Header("Misc")]
	public GameObject btnDailySpin;
	public GameObject btnMGM;
	public GameObject btnExchangeRewards; //Can be changed to list if have more than one special btn

	// Guest Warning
	bool hasShownGuestWarning;

	// Socket url when got invited in lobby
	string socketUrlToGame;

	// Chip Bag
	int isOkToClaimChipBag;

	// Redemption flags
	bool isRedem = true;

	/// <summary>
	/// Chip bag value panel, looked up once by object name in Start;
	/// GetChipBagTimeRemainingCallback shows or hides it.
	/// </summary>
	GameObject PanelChipBagValue;

	#endregion

	/// <summary>
	/// Entry point of the lobby; the instance and GS must be set first because later steps and
	/// callbacks reach the lobby through them.
	/// </summary>
	void Start () {

		// Setup Globals
		GS = GlobalSystem.instance;
		instance = this;
		GlobalSystem.instance.StartAnnounce();
		// Found by name here because the chip bag callback toggles it later; if no object has that
		// name, Find returns null.
		PanelChipBagValue = GameObject.Find ("Img Timer ChipBag");

		// Failsafe way to setup iap
		FailSafeSetupIAP();
		
		// Login params for MG
		
		string playerID = StaticData.playerId.ToString();
		MGManager MgManager = MGManager.Instance();
		MgManager.SetPlayerData(StaticData.userName, "1", playerID, "1", "YOUR_MG_KEY");
		
		// May start the daily login claim, or go straight to the daily spin check, which leads on
		// to the teaser and tutorial chain.
		CheckDailyReward ();
		LoadPhotoProfile ();

		// The bag stays hidden until GetChipBagTimeRemainingCallback gets a valid reply; on a
		// request error it stays hidden.
		chipBagGameobj.SetActive (false);
		// This call also sets chipTimerIsActive to true as soon as the request is sent.
		GetChipBagTimeRemaining ();
		if (chipBagGameobj.activeSelf && !chipTimerIsActive) {
			chipTimerIsActive = true;
		}

		// Badges start from the cached StaticData flags; CheckNotification and CheckBanCallBack
		// can change them later.
		if (StaticData.statusMail) {
			inboxNotification.enabled = true;
		} else if(!StaticData.statusMail) {
			inboxNotification.enabled = false;
		}

		if (StaticData.statusAchievement) {
			achievementBtnNotification.enabled = true;
		} else if(!StaticData.statusAchievement){
			achievementBtnNotification.enabled = false;
		}

		AnimateSpritesheet ();
		// Runs during Start, before the reconnect check and the delayed socket setup below.
		SceneUtility.ClearAllScene ();

		// Reconnect box opens
		if(GlobalSystem.instance.isReconnect) {
			checkReconnect();
		}

		// One-shot flag: it is cleared before the game type popup opens, so a later visit to the
		// lobby does not reopen it.
		if (StaticData.changeTable) {
			StaticData.changeTable = false; //sets change table boolean to false
			ShowPopupSelectGameType();
		}

		// Started by name; the coroutine waits one second before it registers the socket handlers.
		StartCoroutine ("DelayCallSocketLobby");

		//Change port to Lobby Socket//
		GlobalSystem.instance.ChangePort(StaticData.socketLobby);
		//Change port to Lobby Socket//

		// Show Error Checker in Lobby
		GlobalSystem.instance.textReconnect.gameObject.SetActive(false);

		// AppsFlyer Reporting
		if (Application.isMobilePlatform) {
			// AppsFlyer events are only sent on mobile builds, each with a single af_success value
			// of 1.
			Dictionary<string, string> iEvent = new Dictionary<string, string>();
			iEvent.Add("af_success", "1");
			AppsFlyer.trackRichEvent("af_DAU", iEvent);
		}

		// MGM
		if (btnMGM != null) {

			// Both special buttons are optional in the scene; a null reference skips them,
			// otherwise visibility follows the StaticData flag.
			if (StaticData.isShowMGM) {
				btnMGM.SetActive (true);
			} else {
				btnMGM.SetActive (false);
			}
		}

		// Exchange Rewards
		if (btnExchangeRewards != null) {

			if (StaticData.isShowExchangeRewards) {
				btnExchangeRewards.SetActive (true);
			} else {
				btnExchangeRewards.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Handles the Escape or Back key unless a global load is running. Priority runs in this order:
	/// banner, guide details, guide, then the general case. When the daily spin popup is active,
	/// Escape does nothing at all.
	/// </summary>
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape) && GlobalSystem.instance.isLoading == false) {
			if(panelBanner.activeInHierarchy == true) {
				CloseBanner();
			} else if(popupGuideDetails.activeInHierarchy == true) {
				CloseAllSecondLayerPopupCondition();
			} else if(panelGuide.activeInHierarchy == true) {
				CloseGuide();
			} else if(popupDailySpin.active == false) {	// Special Case to disable normal dismiss popup functionality
				// popupState toggles: with a popup open, Escape closes every popup, panel and chat
				// and sets the state to off; with none open, it sets the state to on and asks to
				// exit the game, so a second press closes that prompt.
				if (StaticData.popupState == EnumData.PopupState.on) {
					StaticData.popupState = EnumData.PopupState.off;
					CloseAllPopupCondition ();
					CloseAllPanelCondition ();
					chat.PanelChatClose();
					GlobalSystem.instance.CloseAllPopup();
				} else {
					StaticData.popupState = EnumData.PopupState.on;
					GlobalSystem.instance.SetPopupConfirmExitGame();
				}	
			}
		}
	}

	#region Setup IAP

	/// <summary>
	/// Logs both shop flags and connects the in-app purchase client only when it is not already
	/// connected, so repeated calls do not reconnect.
	/// </summary>
	void FailSafeSetupIAP() {

		GlobalUtility.DebugLog("Lobby Shop Enable Initial: " + StaticData.initialData.isShopEnable);
		GlobalUtility.DebugLog("Lobby Shop Enable : " + StaticData.isShopEnable);
		
		if (!UM_InAppPurchaseManager.Client.IsConnected) {
			UM_InAppPurchaseManager.Client.Connect ();
		}
	}

	#endregion


	#region OnlineCheck
	/// <summary>
	/// Waits one second, then registers the lobby socket handlers.
	/// </summary>
	IEnumerator DelayCallSocketLobby() {
		yield return new WaitForSeconds (1f);
		EmitEventSocket();
	}

	/// <summary>
	/// Registers the handlers for the online-player and invitation events; it does nothing if
	/// GlobalSystem has no socket manager yet.
	/// </summary>
	public void EmitEventSocket() {
		if (GlobalSystem.instance.socketManager != null) {
			GlobalSystem.instance.socketManager.RegisterEvent("check online players success", CheckOnlinePlayers);
			GlobalSystem.instance.socketManager.RegisterEvent("receive invitation success", CheckInvitationPlayers);
		}
	}

	/// <summary>
	/// Only logs the payload; no state changes.
	/// </summary>
	void CheckOnlinePlayers(SocketIOEvent e) {
		GlobalUtility.DebugLog ("Online Players: " + e.data.ToString ());
	}

	/// <summary>
	/// Turns an invitation event into shared state before asking the player: the room id, socket
	/// URL, zone, currency, tip and buy-in are stored, isPrivateRoom is set, and BtnYesInvite runs
	/// only on acceptance. Declining leaves these values in StaticData.
	/// </summary>
	void CheckInvitationPlayers(SocketIOEvent e) {
		GlobalUtility.DebugLog ("Got Invitation : " + e.data.ToString ());

		Dictionary<string, object> jsonDict = Json.Deserialize (e.data.ToString ()) as Dictionary<string, object>;
		string playerName = APIUtility.GetString (jsonDict, "playerName");
		StaticData.privateRoomID = APIUtility.GetInt (jsonDict, "roomId");
		socketUrlToGame = APIUtility.GetString (jsonDict, "socketUrl");

		// Creates the table record when none exists so the fields below can be filled.
		if (StaticData.selectedTableData == null) {
			StaticData.selectedTableData = new GameTableData();
		}

		StaticData.selectedTableData.zoneID = APIUtility.GetInt(jsonDict, "zoneId");
		// The integer currencyId is cast straight to the enum; an unknown number still casts, just
		// to a value without a name.
		StaticData.selectedTableData.blindCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt(jsonDict, "currencyId");
		StaticData.selectedTableData.tip_Value = APIUtility.GetLong(jsonDict, "tipValue");
		StaticData.selectedTableData.buy_In= APIUtility.GetLong(jsonDict, "buyIn");
		StaticData.isPrivateRoom = true;

		// The inviter's name is passed as the last argument to the localized lobby_got_invited
		// text.
		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "lobby_got_invited", BtnYesInvite, null, string.Empty, string.Empty, playerName);
	}

	/// <summary>
	/// Outside the staging environment it switches the socket to the URL from the invitation; in
	/// staging the current connection is kept. Either way it then polls for the connection.
	/// </summary>
	void BtnYesInvite() {
		if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging) {
			GlobalUtility.DebugLog("Going to Change Port to " + socketUrlToGame);
			GlobalSystem.instance.ChangePort (socketUrlToGame);
		}

		StartCoroutine (ExecuteTableDelay());
	}

	/// <summary>
	/// Shows the spinner, waits one second, and loads the Poker scene once the socket is connected;
	/// otherwise it starts a new copy of itself, so it checks once per second with no limit.
	/// </summary>
	IEnumerator ExecuteTableDelay() {
		GlobalSystem.instance.ShowLoadingRotation (true);
		yield return new WaitForSeconds (1.0f);

		if (GlobalSystem.instance.socketManager.IsConnected) {
			GlobalSystem.instance.ShowLoadingRotation (false);
			SceneUtility.ChangeScene ("Poker");
		} else {
			StartCoroutine (ExecuteTableDelay ());
		}
	}

	#endregion

	#region Local Functions
	/// <summary>
	/// Starts only the exchange rewards animation, with a null argument.
	/// </summary>
	void AnimateSpritesheet()
	{
		animExchangeRewards.Init (null);
	}

	/// <summary>
	/// Loads the avatar asynchronously into photoProfile. An achievementId of 0 hides the badge;
	/// otherwise badgeList is searched for the first matching id. A keyword of "0" keeps the
	/// current sprite while still enabling the badge. Example: id 5 with keyword "0" shows the
	/// badge with whatever sprite it had.
	/// </summary>
	public void LoadPhotoProfile()
	{
		StartCoroutine (CoreAPI.instance.LoadImage (StaticData.playerAvatar, null, photoProfile));

		if (StaticData.achievementId == 0) {
			badgeImage.enabled = false;
		} else {
			badgeImage.enabled = true;

			List<BadgeAchievementData> lBadge = StaticData.badgeList;
			for (int i = 0, count = lBadge.Count; i < count; i++) {

				if (lBadge [i].id == StaticData.achievementId) {

					if (lBadge [i].keyword != "0") {
						badgeImage.sprite = BadgeManager.instance.LoadSprite (lBadge [i].keyword);
					}

					break;
				}
			}
		}
	}

	#endregion

	#region Reconnect
	/// <summary>
	/// Asks the server for an unfinished game of this player. The spinner stays on until
	/// checkReconnectCallback hides it or the socket connects.
	/// </summary>
	public void checkReconnect(){
		GlobalSystem.instance.ShowLoadingRotation(true);
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenGetPlayerGameDetail.php";
		request.formData.AddField ("playerId", StaticData.playerId);
		GlobalUtility.DebugLog ("playerID: " + StaticData.playerId);
		request.callback = checkReconnectCallback;
		request.parser = checkReconnectResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Reads status, message and isExist, then each item of the data array. Type 1 takes game_id
	/// and sets a regular game; any other type takes sng_id and sets sit-n-go. Each item overwrites
	/// the same response fields, so with several entries the last one remains. The parser also
	/// writes StaticData.gameType and the table currency directly.
	/// </summary>
	public APIResponse checkReconnectResponseParser(string jsonText){
		GlobalUtility.DebugLog("CHECK RECONNECT: " + jsonText);
		CheckReconnectAPIResponse response = new CheckReconnectAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;

		response.status = APIUtility.GetInt(jsonDict, "status");
		response.message = APIUtility.GetString (jsonDict, "message");
		response.isExist = APIUtility.GetInt (jsonDict, "isExist");
		// Reads the data key through the dictionary indexer, so the reply must contain it.
		List<object> data = jsonDict ["data"] as List<object>;

		for(int i = 0; i < data.Count; i++){
			Dictionary<string, object> item = data[i] as Dictionary<string, object>;
			response.type = APIUtility.GetInt(item, "type");
			if(response.type == 1){
				response.gameId = APIUtility.GetInt(item, "game_id");
				StaticData.gameType = EnumData.PokerType.regular;
			}
			else {
				response.gameId = APIUtility.GetInt(item, "sng_id");
				StaticData.gameType = EnumData.PokerType.sit_n_go;
			}
			response.gameUrl = APIUtility.GetString(item, "game_url");
			response.gamePort = APIUtility.GetInt (item, "game_port");
			response.buyIn =  APIUtility.GetLong (item, "buyIn");
			// Created here so the callback can later set buy_In on it.
			if (StaticData.selectedTableData == null) {
				StaticData.selectedTableData = new GameTableData();
			}
			StaticData.selectedTableData.blindCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt (item, "currencyId");
		}

		return response;
	}

	/// <summary>
	/// On error or isExist 0 it only hides the spinner. Otherwise it copies the game details into
	/// the StaticData reconnect fields, stores the port as socketTarget, switches the socket to the
	/// game URL, and waits for the connection before loading Poker.
	/// </summary>
	public void checkReconnectCallback(APIResponse response){
		GlobalUtility.DebugLog ("ADDRESS: " + NetworkConfig.backendIPAddress);
		if (response.isError) {
			GlobalUtility.DebugLog("ERROR: " + response.errorMessage);
			GlobalSystem.instance.ShowLoadingRotation(false);
			return;
		}

		CheckReconnectAPIResponse checkReconnectResponse = (CheckReconnectAPIResponse) response;

		if(checkReconnectResponse.isExist == 0){
			GlobalUtility.DebugLog ("game not exist");
			GlobalSystem.instance.ShowLoadingRotation(false);
		}
		else{
			GlobalSystem.instance.textReconnect.gameObject.SetActive(true);
			GlobalUtility.DebugLog ("game exist");

			StaticData.reconnectStatus = checkReconnectResponse.status;
			StaticData.reconnectMessage = checkReconnectResponse.message;
			StaticData.reconnectGameId = checkReconnectResponse.gameId;
			StaticData.reconnectIsExist = checkReconnectResponse.isExist;
			StaticData.reconnectGameUrl = checkReconnectResponse.gameUrl;
			GlobalUtility.DebugLog("GAME URL : " + checkReconnectResponse.gameUrl);
			StaticData.reconnectGamePort = checkReconnectResponse.gamePort;

			// selectedTableData was created or reused by the parser when the data array held an
			// entry.
			StaticData.selectedTableData.buy_In = checkReconnectResponse.buyIn;
			StaticData.socketTarget = checkReconnectResponse.gamePort.ToString();
			GlobalSystem.instance.ChangePort(StaticData.reconnectGameUrl);

			StartCoroutine(reconnectDelay());
		}
	}

	/// <summary>
	/// Checks once a second with no limit. On connection StopAllCoroutines ends every coroutine of
	/// this lobby, including this loop and the chat poll, before the Poker scene loads.
	/// </summary>
	IEnumerator reconnectDelay(){
		while(true){
			yield return new WaitForSeconds (1f);
			if (SocketManager.instance.IsConnected) {
				StopAllCoroutines ();
				SceneUtility.ChangeScene("Poker");
			}
		}
	}
	#endregion

	#region Chatbox
	/// <summary>
	/// Chat-banned players, as flagged by CheckBanCallBack status 3, get a notice instead, and
	/// their typed text stays in place.
	/// </summary>
	public void SendChatToServer(string chatMessage)
	{
		if (StaticData.isBannedChat == false) {
			GlobalSystem.instance.SendChatToServer(chatMessage);
			LobbyChat.instance.ClearChatMessage();
		} else if (StaticData.isBannedChat == true) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("","lobby_ban_chat","btn_ok");
		}
	}

	/// <summary>
	/// Sends StaticData.chatCount as the counter, encrypted with its IV when encryption is on. The
	/// callback stores the counter from the reply back there, so each poll carries the value from
	/// the previous reply.
	/// </summary>
	public void DisplayChat()
	{
		APIRequest request = new APIRequest();
		request.apiName = "telvifenGetChatMessage.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(StaticData.chatCount.ToString()));

			request.formData.AddField("counter", encryption[0].encrypted);
			request.formData.AddField("ivCounter", encryption[0].iv);
		}
		else
		{
			request.formData.AddField ("counter", StaticData.chatCount.ToString ());
		}

		request.callback = DisplayChatCallback;
		request.parser = DisplayChatResponseParser;

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Adds one cell per message in reply order, stores the new counter, then restarts the poll.
	/// Stopping ChatCheck by name before starting it keeps a single pending wait. On an error the
	/// method returns early, and the loop that ChatCheck already restarted keeps polling.
	/// </summary>
	public void DisplayChatCallback(APIResponse response)
	{
		if (response.isError) {
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}
		DisplayChatAPIResponse responseData = (DisplayChatAPIResponse) response;
		
		for (int i = 0, count = responseData.listChat.Count; i < count; i++) 
		{
			SetChat(responseData.listChat [i].userName, responseData.listChat [i].chatMessage);
		}
		StaticData.chatCount = responseData.chatCounter;

		StopCoroutine ("ChatCheck");
		StartCoroutine ("ChatCheck");
	}

	/// <summary>
	/// Expects a chat array whose items carry memberName and chatMessage, plus a top-level counter.
	/// </summary>
	public APIResponse DisplayChatResponseParser(string jsonText) 
	{
		GlobalUtility.DebugLog("Get Chat: " + jsonText);
		DisplayChatAPIResponse response = new DisplayChatAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;

		List<object> playerChat = jsonDict ["chat"] as List<object>;

		for (int i = 0, count = playerChat.Count; i < count; i++) {
			Dictionary<string, object> chat = playerChat[i] as Dictionary<string, object>;
			ChatData data = new ChatData ();
			data.userName = APIUtility.GetString (chat, "memberName");
			data.chatMessage = APIUtility.GetString (chat, "chatMessage");
			response.listChat.Add (data);
		}
		response.chatCounter = APIUtility.GetInt (jsonDict, "counter");
		return response;
	}
	
	/// <summary>
	/// Polls chat every 10 seconds: it waits, sends a request, and schedules itself again without
	/// waiting for the reply.
	/// </summary>
	IEnumerator ChatCheck()
	{
		yield return new WaitForSeconds (10.0f);
		DisplayChat ();
		StartCoroutine ("ChatCheck");
	} 

	/// <summary>
	/// Creates a cell under the global chat parent and resets its local transform so the layout can
	/// place it. SetAsFirstSibling puts the newest message at the top, while listChat keeps the
	/// newest at the end for trimming.
	/// </summary>
	public void SetChat(string user, string newChatMessage)
	{
		EnumData.ChatType type = EnumData.ChatType.player;

		GameObject ChatCell = Instantiate(prefabChat);
		ChatCell.gameObject.transform.SetParent(parentChatGlobal.transform);
		ChatCell.gameObject.transform.localPosition = Vector3.zero;
		ChatCell.gameObject.transform.localEulerAngles = Vector3.zero;
		ChatCell.gameObject.transform.localScale = Vector3.one;
		ChatCell.gameObject.transform.SetAsFirstSibling();

		ChatCell.GetComponent<ListChat>().Init(user, newChatMessage, type);
		listChat.Add (ChatCell);
		ManageChatCapacity ();

		if (type == EnumData.ChatType.system) {
			SetChatSystem(user , newChatMessage);
		}
	}

	/// <summary>
	/// Same steps as SetChat, but under the system parent with a fixed system type, tracked in
	/// listChatSystem.
	/// </summary>
	public void SetChatSystem(string user, string newChatMessage)
	{
		GameObject ChatCell = Instantiate(prefabChat);
		ChatCell.gameObject.transform.SetParent(parentChatSystem.transform);
		ChatCell.gameObject.transform.localPosition = Vector3.zero;
		ChatCell.gameObject.transform.localEulerAngles = Vector3.zero;
		ChatCell.gameObject.transform.localScale = Vector3.one;
		ChatCell.gameObject.transform.SetAsFirstSibling();

		ChatCell.GetComponent<ListChat>().Init(user, newChatMessage, EnumData.ChatType.system);
		listChatSystem.Add (ChatCell);
		ManageChatSystemCapacity ();
	}

	/// <summary>
	/// Runs after each add, so the list never exceeds 50. Example: the 51st add gives a count of
	/// 51, the oldest cell at index 0 is destroyed, and 50 remain.
	/// </summary>
	void ManageChatCapacity()
	{
		int chatCount = listChat.Count;
		if (chatCount > 50) {
			Destroy(listChat[0]);
			listChat.RemoveAt(0);
		}
	}

	/// <summary>
	/// Same 50-cell cap and oldest-first removal as ManageChatCapacity, applied to the system list.
	/// </summary>
	void ManageChatSystemCapacity()
	{
		int chatCount = listChatSystem.Count;
		if (chatCount > 50) {
			Destroy(listChatSystem[0]);
			listChatSystem.RemoveAt(0);
		}
	}
	#endregion


	#region Chipbag


	void SetTournamentTimer(){
	}

	void ChipBagGlowReset()
	{
		chipBagGlow.SetActive (false);
	}

	/// <summary>
	/// Puts the bag back in its empty look: first sprite on both images, the coin icon hidden,
	/// loading text, and the glow off.
	/// </summary>
	void ChipBagSpriteReset()
	{
		imageChipbag.sprite = spritesChipBags [0];
		chipBagAlpha.GetComponent<Image> ().sprite = spritesChipBags [0];
		imageCoinType.gameObject.SetActive (false);
		timerChipBag.text = "Loading...";
		ChipBagGlowReset ();
	}

	/// <summary>
	/// Picks the bag's stage from the elapsed share of maxRemaining, using integer halves. With
	/// maxRemaining 600, half is 300: elapsed 1 to 299 shows sprite 0 with overlay 1, 300 to 599
	/// shows sprite 1 with overlay 2, and 600 shows sprite 2 with overlay 3. With an odd total such
	/// as 601, the last stage starts at elapsed 600, while remaining is still 1. Elapsed 0 changes
	/// nothing.
	/// </summary>
	public void ChipBagSpriteChanger()
	{
		int halfSeconds = maxRemaining / 2;
		int elapsedSeconds = maxRemaining - remaining;

		if (elapsedSeconds >= (halfSeconds * 2)) 
		{
			// Only on the exact boundary second the glow switches on and the overlay is hidden;
			// the next lines show the overlay again with the new sprite.
			if (elapsedSeconds == (halfSeconds * 2)) {
				chipBagAlpha.SetActive (false);
				chipBagGlow.SetActive (true);
			}

			imageChipbag.sprite = spritesChipBags [2];
			chipBagAlpha.SetActive (true);
			chipBagAlpha.GetComponent<Image> ().sprite = spritesChipBags [3];

		} else if (elapsedSeconds >= halfSeconds) 
		{
			if (elapsedSeconds == halfSeconds) {
				chipBagAlpha.SetActive (false);
				chipBagGlow.SetActive (true);
			}

			imageChipbag.sprite = spritesChipBags [1];
			chipBagAlpha.SetActive (true);
			chipBagAlpha.GetComponent<Image> ().sprite = spritesChipBags [2];

		} else if (elapsedSeconds > 0) 
		{
			// The first stage's boundary is elapsed 1, the first tick after the countdown starts.
			if (elapsedSeconds > 0 && elapsedSeconds <= 1) {
				chipBagAlpha.SetActive (false);
				chipBagGlow.SetActive (true);
			}

			imageChipbag.sprite = spritesChipBags [0];
			chipBagAlpha.SetActive (true);
			chipBagAlpha.GetComponent<Image> ().sprite = spritesChipBags [1];
		}


	}

	/// <summary>
	/// Formats remaining as zero-padded minutes and seconds: 125 gives 02:05. Minutes have no upper
	/// bound, so 6000 gives 100:00.
	/// </summary>
	void InitTime() {
		seconds = remaining;
		minutes = seconds / 60;
		seconds = seconds % 60;
		string sTimer = minutes.ToString ().PadLeft (2, '0') + ":" + seconds.ToString ().PadLeft (2, '0');

		imageCoinType.gameObject.SetActive (false);
		timerChipBag.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, sTimer);
		// At zero or below, the timer text is replaced by the bag's value in green, and the coin
		// icon is shown.
		if (remaining == 0 || remaining <= 0) {
			string directValue = GlobalUtility.CurrencyFormater (StaticData.chipBagValue);

			// Gold passes 2 to SpriteChipFormatter, diamond passes 3, and any other currency
			// passes 1.
			switch (StaticData.chipBagType) {
			case EnumData.CurrencyType.gold:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 2);
				break;
			case EnumData.CurrencyType.diamond:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 3);
				break;
			default:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 1);
				break;
			};

			imageCoinType.gameObject.SetActive (true);
			sTimer = directValue;
			timerChipBag.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.green, sTimer);
		} 
	}

	/// <summary>
	/// Called once a second through InvokeRepeating. While time is left it counts down and updates
	/// the sprites. At zero it sets the redeem flag, cancels the repeat and clears
	/// chipTimerIsActive. InitTime runs on every tick, so the last tick shows the bag value.
	/// </summary>
	void TimerDown() {
		if (remaining > 0) {
			remaining -= 1;
			ChipBagSpriteChanger ();
		} else {
			isRedem = true;
			CancelInvoke ("TimerDown");
			chipTimerIsActive = false;
		}

		InitTime ();
	}

	/// <summary>
	/// Asks the server whether the bag can be claimed now; the memberId is encrypted with an IV
	/// when encryption is on. chipTimerIsActive is set once the request is sent, without waiting
	/// for the reply.
	/// </summary>
	public void GetChipBagTimeRemaining()
	{
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenGetChipBag.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

			request.formData.AddField("memberId", encryption[0].encrypted);
			request.formData.AddField("ivMemberId", encryption[0].iv);
		}
		else
		{
			request.formData.AddField ("memberId", StaticData.playerId);
		}

		// The encryption list is only needed while the form is built.
		encryption.Clear ();

		request.callback = GetChipBagTimeRemainingCallback;
		request.parser = GetChipBagTimeRemainingResponseParser;

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));

		chipTimerIsActive = true;
	}

	/// <summary>
	/// The claim sends no form fields; the spinner stays until ClaimChipBagToServerCallback.
	/// </summary>
	public void ClaimChipBagToServer()
	{
		APIRequest request = new APIRequest ();

		GlobalSystem.instance.ShowLoadingRotation(true);
		request.apiName = "telvifenClaimChipBag.php";

		request.callback = ClaimChipBagToServerCallback;
		request.parser = ClaimChipBagToServerResponseParser;

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}
	#endregion

	#region POP UP

	/// <summary>
	/// Hides only panelDailyLogin; the tournament, achievement and event panels are left as they
	/// are.
	/// </summary>
	public void CloseAllPanelCondition()
	{
		panelDailyLogin.SetActive (false);

	}

	/// <summary>
	/// The panel buttons mark a popup as open so Escape closes it, then switch panels.
	/// </summary>
	public void BtnPanelDailyLogin()
	{
		CloseAllPanelCondition ();
		StaticData.popupState = EnumData.PopupState.on;
		panelDailyLogin.SetActive (true);
	}

	public void BtnPanelTournament()
	{
		CloseAllPanelCondition ();
		StaticData.popupState = EnumData.PopupState.on;
		panelTournament.SetActive (true);
		SetTournamentTimer ();
	}

	public void BtnPanelAchievement()
	{
		CloseAllPanelCondition ();
		StaticData.popupState = EnumData.PopupState.on;
		panelAchievement.SetActive (true);
	}

	public void BtnPanelEvent()
	{
		CloseAllPanelCondition ();
		StaticData.popupState = EnumData.PopupState.on;
		panelEvent.SetActive (true);
	}

	public void ClosePopJackpot()
	{
		CloseAllPopupCondition ();
	}

	/// <summary>
	/// Closing achievements refreshes both notification badges from the server.
	/// </summary>
	public void ClosePopupAchievement()
	{
		CloseAllPopupCondition ();
		CheckNotification ();
	}

	/// <summary>
	/// Leaves the lobby for the Connect scene.
	/// </summary>
	public void BtnPopGuestLogin()
	{
		CloseAllPopupCondition();
		SceneUtility.ChangeScene ("Connect");
	}

	public void BtnPopGuestCancel()
	{
		CloseAllPopupCondition ();
	}

	public void ClosePopPromo()
	{
		CloseAllPopupCondition ();
	}

	/// <summary>
	/// Opens the promo web login in the external browser. The current Unix time in seconds, as an
	/// int, is sent together with the session and an MD5 sign. The sign is computed over the
	/// session, that same time and a key held in StaticData, so all three must match what is sent.
	/// </summary>
	public void BtnPopPromoWeb()
	{
		CloseAllPopupCondition ();
		int currenttime = (int)System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds;
		string md5val = StaticData.apiSession + currenttime.ToString() + StaticData.MD5KeySecret;
		Application.OpenURL ("https://api.promo-portal.example/html/weblogin.php?" +
		"&sessUser=" + StaticData.apiSession + "&time=" + currenttime.ToString() + "&sign=" + NetworkUtility.Md5Sum (md5val));
		if (Application.isMobilePlatform) 
		{
			Dictionary<string, string> iEvent = new Dictionary<string, string>();
			iEvent.Add("af_success", "1");
			AppsFlyer.trackRichEvent("af_promo_web", iEvent);
		}
	}

	/// <summary>
	/// Serializes the fixed fields and the player id to JSON, encodes it as Base64, and posts it as
	/// one data field. The request uses fixUrl instead of apiName, so it goes to its own endpoint.
	/// </summary>
	public void BtnPromoSendCode()
	{
		Dictionary<string, object> jsonPromo = new Dictionary<string, object>();
		jsonPromo.Add("username", "Insert from input");
		jsonPromo.Add("code", "GHDFG0");
		jsonPromo.Add("characterId", "2");
		jsonPromo.Add("accountId", StaticData.playerId);
		jsonPromo.Add("serverId", "1");
		jsonPromo.Add("key", "YOUR_MG_KEY");

		string jsonPromoText = Json.Serialize(jsonPromo);
		string base64Encoded = SecurityEncryptionUtility.Base64Encode(jsonPromoText);

		GlobalUtility.DebugLog("Data: " + jsonPromoText);
		GlobalUtility.DebugLog("Data Encoded: " + base64Encoded);

		APIRequest request = new APIRequest();

		request.fixUrl = "http://api.partner-games.example/api/game/verifyCode";
		request.formData.AddField ("data", base64Encoded);
		request.callback = WebPromoSendCallback;
		request.parser = WebPromoSendResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Hides the overlay, every first-layer popup and the guide panel, then every second-layer
	/// popup. It does not change popupState; callers set it themselves.
	/// </summary>
	public void CloseAllPopupCondition()
	{
		overlay.SetActive (false);
		popupJackpot.SetActive (false);
		popupInvite.SetActive(false);
		popupSelectGameType.SetActive (false);
		popupSwitchGame.SetActive(false);
		popupProfile.SetActive (false);
		popupAchievement.SetActive (false);
		popupInbox.SetActive (false);
		popupLeaderboard.SetActive (false);
		popupShop.SetActive (false);
		popupSetting.SetActive (false);
		popupEvent.SetActive(false);
		popupFriendList.SetActive(false);
		popupReward.SetActive (false);
		popupPromo.SetActive (false);
		popupDailySpin.SetActive(false);
		panelGuide.SetActive (false);
		CloseAllSecondLayerPopupCondition ();
	}

	/// <summary>
	/// Show methods share this order: mark a popup as open, hide everything, then show the overlay
	/// and the one popup.
	/// </summary>
	public void ShowPopupEvent()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();

		overlay.SetActive (true);
		popupEvent.SetActive (true);
	}

	public void ShowPopupSetting()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupSetting.SetActive (true);
	}

	/// <summary>
	/// Friends need a Facebook login. Other players are asked to link Facebook instead, with
	/// BindToFB run on yes, and the popup does not open.
	/// </summary>
	public void ShowPopupFriendList()
	{
		if (StaticData.loginType != EnumData.LoginType.facebook) {
			GlobalSystem.instance.SetPopupConfirmMultiLanguage("global_title_notice","lobby_friend_warning",BindToFB, null, "poker_btn_yes", "poker_confirm_btn_no");
		} else {
			StaticData.popupState = EnumData.PopupState.on;
			CloseAllPopupCondition ();
			overlay.SetActive (true);
			popupFriendList.SetActive (true);
		}
	}

	public void ShowPopupLeaderboard()
	{
			StaticData.popupState = EnumData.PopupState.on;
			CloseAllPopupCondition ();
			overlay.SetActive (true);
			popupLeaderboard.SetActive (true);
	}

	public void ShowPopupSwitchGame()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive(true);
		popupSwitchGame.SetActive(true);
	}

	/// <summary>
	/// Opens the Facebook app request dialog, filtered to friends not yet using the app, with at
	/// most 100 recipients. InviteCallBack handles the result. Lobby popups are closed right after
	/// the dialog is requested.
	/// </summary>
	public void ShopPopupInvite()
	{
		StaticData.popupState = EnumData.PopupState.on;
		List<object> filters = new List<object>{"app_non_users"};
		FB.AppRequest (
			"TestResquest",
			null,
			filters,
			null,
			100,
			"data",
			"Invite Friend",
			InviteCallBack
		);
		GlobalUtility.DebugLog ("APP REQUEST");

		CloseAllPopupCondition ();
	}

	/// <summary>
	/// Cancel and error each show their own notice. On success the to field of the raw result is
	/// forwarded to the server as the friends value.
	/// </summary>
	public void InviteCallBack(IAppRequestResult result){
		if (result.Cancelled) {
			GlobalUtility.DebugLog ("Invite Cancelled");
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("","lobby_invite_cancel","btn_ok");
		} else if (!string.IsNullOrEmpty (result.Error)) {
			GlobalUtility.DebugLog ("Error in invite: " + result.Error);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","lobby_invite_fail","btn_ok");
		} else {
			GlobalUtility.DebugLog ("Invitation sent");

			InviteDataAPIResponse response = new InviteDataAPIResponse ();
			Dictionary<string, object> json = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
			string to = APIUtility.GetString (json, "to");
			sendInviteDataToServer(to);
		}
	}

	/// <summary>
	/// Posts the invited friends, encrypted with an IV when encryption is on.
	/// </summary>
	public void sendInviteDataToServer(string friends){
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenInviteFbFriends.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(friends));

			request.formData.AddField("friends", encryption[0].encrypted);
			request.formData.AddField("ivFriends", encryption[0].iv);
		}
		else
		{
			request.formData.AddField ("friends", friends);
		}

		encryption.Clear ();
		request.callback = SendInviteDataCallback;
		request.parser = SendInviteDataParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Shows the raw error text on failure, or the localized success notice.
	/// </summary>
	public void SendInviteDataCallback(APIResponse response)
	{
		if (response.isError) {
			GlobalUtility.DebugLog("" + response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtn("ERROR", "" + response.errorMessage);
			return;
		}
		InviteDataAPIResponse responseData = (InviteDataAPIResponse) response;
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ","lobby_invite_succ","btn_ok");
	}

	/// <summary>
	/// Reads no fields from the reply, so the callback only tells errors from success.
	/// </summary>
	public APIResponse SendInviteDataParser(string jsonText)
	{
		InviteDataAPIResponse response = new InviteDataAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;

		return response;
	}
	
	public void ShowPopupSelectGameType()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();

		overlay.SetActive (true);
		popupSelectGameType.SetActive (true);
	}

	public void ShowJackpotPop()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupJackpot.SetActive (true);
	}

	public void ShowProfilePopUp()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupProfile.SetActive (true);
	}

	public void ShowPopupInbox()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupInbox.SetActive (true);
	}

	public void ShowPopupShop()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupShop.SetActive (true);
	}
	

	/// <summary>
	/// Opens the event popup with the daily login panel as its content.
	/// </summary>
	void ShowPopUpEvent()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupEvent.SetActive (true);

		CloseAllPanelCondition ();
		panelDailyLogin.SetActive (true);
	}

	void ShowPopUpPromo()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupPromo.SetActive (true);
	}

	public void ShowPopUpAchievement()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupAchievement.SetActive (true);
	}
	#endregion

	#region Review Pop Up
	/// <summary>
	/// The review buttons send 1 for rate now, 0 for later and 2 for no thanks through
	/// UpdateReview.
	/// </summary>
	public void BtnRateNow () {
		UpdateReview (1);
	}

	public void BtnRateLater () {
		UpdateReview (0);
	}

	public void BtnNoThanks () {
		UpdateReview (2);
	}
	#endregion

	#region Second Layer Pop Ups
	/// <summary>
	/// Hides the second overlay and every second-layer popup. First-layer popups and popupState are
	/// left alone, so a detail popup can close back to its parent.
	/// </summary>
	public void CloseAllSecondLayerPopupCondition()
	{
		secondOverlay.SetActive (false);
		popupConfirmNotEnoughChips.SetActive (false);
		popupEditProfile.SetActive (false);
		popupSelectProfilePic.SetActive (false);
		popupSelectBadge.SetActive (false);
		popupAchievementDetail.SetActive (false);
		popupReadMail.SetActive (false);
		popupInfo.SetActive (false);
		popupFriendInfo.SetActive (false);
		popupLanguage.SetActive (false);
		popupRedeemCodes.SetActive (false);
		popupFaq.SetActive(false);
		popupContactUs.SetActive(false);
		popupEventContent.SetActive(false);
		popupRules.SetActive(false);
		popupLoginMG.SetActive(false);
		popupCreateRoom.SetActive(false);
		popupValidatePassword.SetActive(false);
		popupGuideDetails.SetActive(false);
		popupPromoQR.SetActive(false);
	}

	/// <summary>
	/// The Open methods follow one order: clear the second layer, show the second overlay, then
	/// show one popup on top of the first layer.
	/// </summary>
	public void OpenConfirmNotEnoughChips()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupConfirmNotEnoughChips.SetActive (true);
	}

	public void openEventContent () {
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupEventContent.SetActive (true);
	}
	public void OpenEditProfile()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupEditProfile.SetActive (true);
	}

	public void OpenSelectProfilePic()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupSelectProfilePic.SetActive (true);
	}

	public void OpenSelectBadge()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupSelectBadge.SetActive (true);
	}

	public void OpenReadMail()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupReadMail.SetActive (true);
	}

	public void OpenInfo()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupInfo.SetActive (true);
	}

	public void OpenFriendInfo()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupFriendInfo.SetActive (true);
	}

	public void OpenLanguageSelection()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupLanguage.SetActive (true);
	}

	public void OpenRedeemCodes()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupRedeemCodes.SetActive (true);
	}

	public void OpenFaq()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupFaq.SetActive (true);
	}

	public void OpenContactUs()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupContactUs.SetActive (true);
	}

	public void OpenPromoQR()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupPromoQR.SetActive (true);
	}

	public void OpenRules()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupRules.SetActive (true);
	}

	public void OpenLoginMG()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupLoginMG.SetActive (true);
	}

	public void OpenCreateRoom()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupCreateRoom.SetActive (true);
	}

	public void OpenValidatePassword()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupValidatePassword.SetActive (true);
	}
	#endregion

	// Open Chat
	public void InitToggleChat()
	{
		// Hands the toggle setup to the chat component.
		chat.InitToggle ();
	}

	public void OpenPlay()
	{
		SceneUtility.ChangeScene ("Game Type");
	}

	/// <summary>
	/// Opening chat fetches messages at once; the reply's callback then starts the 10-second poll.
	/// </summary>
	public void OpenChat()
	{
		CloseAllPopupCondition ();
		StaticData.popupState = EnumData.PopupState.on;
		chat.PanelChatOpen ();
		DisplayChat();
	}

	public void OpenPromo()
	{
		ShowPopUpPromo();
	}

    public void ChipBag()
    {
       // Claims only when the last status reply set isOk to 1; any other value makes the tap do
       // nothing.
       if (isOkToClaimChipBag == 1)
		{
			// Claim the chipbag
			ClaimChipBagToServer ();
		}
    }

	public void BindToFB ()
	{
		// Starts the Facebook link flow of the account manager.
		AccountManager.Instance.FacebookBind ();
	}

	IEnumerator chipBagSound()
	{
		// Plays the tap sound, then the chip sound 0.8 seconds later.
		GS.playSoundTap();
		yield return new WaitForSeconds(0.8f);
		GS.playSoundSpesific(chipSound);
	}
	#region API Chipbag

	/// <summary>
	/// On error the bag stays hidden, as Start left it. Otherwise the bag is shown and isOk is
	/// stored for the ChipBag button. A value of 1 shows the ready look: glow, value panel, final
	/// overlay sprite, Idle animation, coin icon and the value in green. Any other value hides
	/// those parts and shows empty white text.
	/// </summary>
	public void GetChipBagTimeRemainingCallback(APIResponse response)
	{
		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}
		
		ChipBagTimeRemainingAPIResponse responseData = (ChipBagTimeRemainingAPIResponse) response;
		chipBagGameobj.SetActive(true);

		isOkToClaimChipBag = responseData.isOk;

		if (responseData.isOk == 1) {
			string directValue = "" + GlobalUtility.CurrencyFormater (StaticData.chipBagValue);

			chipBagGlow.SetActive(true);
			// PanelChipBagValue comes from the name lookup in Start.
			PanelChipBagValue.SetActive (true);
			chipBagAlpha.SetActive(true);
			animatorChipBag.SetTrigger("Idle");
			chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[3];
			switch (StaticData.chipBagType) {
			case EnumData.CurrencyType.gold:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 2);
				break;
			case EnumData.CurrencyType.diamond:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 3);
				break;
			default:
				GlobalSystem.instance.SpriteChipFormatter (imageCoinType, 1);
				break;
			};

			// Chip Bag Changes 
			imageCoinType.gameObject.SetActive(true);
			timerChipBag.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.green, directValue);
		} else {
			string sTimer = string.Empty;
			chipBagGlow.SetActive(false);
			PanelChipBagValue.SetActive (false);
			chipBagAlpha.SetActive(false);
			chipBagAlpha.GetComponent<Image>().sprite = spritesChipBags[0];
			timerChipBag.text = GlobalUtility.ColorTextConverter (EnumData.ColorTextType.white, sTimer);
		}
    }
	
	/// <summary>
	/// Reads status, message and isOk from the reply.
	/// </summary>
	public APIResponse GetChipBagTimeRemainingResponseParser(string jsonText)
	{
		GlobalUtility.DebugLog("CHIP BAG: " + jsonText);
		ChipBagTimeRemainingAPIResponse response = new ChipBagTimeRemainingAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		
		response.status = APIUtility.GetInt(jsonDict, "status");
		response.message = APIUtility.GetString(jsonDict, "message");
		response.isOk = APIUtility.GetInt(jsonDict, "isOk");
		return response;
	}

	/// <summary>
	/// Hides the spinner in every case. A failed request shows the failure notice and nothing more.
	/// A reply with status 1 replaces the currency list and animates the HUD when one exists. Any
	/// other status shows the failure notice. Both reply cases then request the bag status again.
	/// </summary>
	public void ClaimChipBagToServerCallback(APIResponse response) {
		GlobalSystem.instance.ShowLoadingRotation(false);
		isRedem = true;

		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","lobby_claim_pouch_fail","btn_ok");
		}
		else {
			ClaimChipBagAPIResponse responseData = (ClaimChipBagAPIResponse) response;
			if (responseData.status == 1) {
				StaticData.listStaticCurrency = responseData.listChip;
				if (HUDSystem.instance != null) {
					HUDSystem.instance.SetGlobalChipAnimation();
				}
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ","lobby_claim_pouch","btn_ok");
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","lobby_claim_pouch_fail","btn_ok");
			}

			GetChipBagTimeRemaining();
		}

	}
	
	/// <summary>
	/// Expects a chip array whose items hold currencyID and a chip amount, read as long, plus a
	/// status.
	/// </summary>
	public APIResponse ClaimChipBagToServerResponseParser(string jsonText) {
		GlobalUtility.DebugLog("Claim Chip Bag Json: " + jsonText);
		ClaimChipBagAPIResponse response = new ClaimChipBagAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;

		// Chip Service
		List<object> playerCurrency = jsonDict ["chip"] as List<object>;
		for (int i = 0, count = playerCurrency.Count; i < count; i++) {
			Dictionary<string, object> data = playerCurrency [i] as Dictionary<string, object>;
			CurrencyData currency = new CurrencyData ();
			currency.id = APIUtility.GetInt (data, "currencyID");
			currency.value = APIUtility.GetLong (data, "chip");
			response.listChip.Add (currency);
		}

		response.status = APIUtility.GetInt(jsonDict, "status");
		return response;
	}

	/// <summary>
	/// On error the server message is passed as the text key of the localized popup. A success only
	/// hides the spinner.
	/// </summary>
	public void WebPromoSendCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError)
		{
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops",response.errorMessage,"btn_ok");
			return;
		}

		PromoCodeAPIResponse responseData = (PromoCodeAPIResponse) response;
	}

	/// <summary>
	/// Reads status and message only.
	/// </summary>
	public APIResponse WebPromoSendResponseParser(string jsonText)
	{
		GlobalUtility.DebugLog("Promo Code Sent: " + jsonText);
		PromoCodeAPIResponse response = new PromoCodeAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		
		response.status = APIUtility.GetInt (jsonDict, "status");
		response.message = APIUtility.GetString (jsonDict, "message");

		return response;
	}
	#endregion

	#region Banned Player

	/// <summary>
	/// Checks the account's ban state; the memberId is encrypted with an IV when encryption is on.
	/// The spinner stays on until CheckBanCallBack.
	/// </summary>
	public void CheckBan()
	{
		GlobalSystem.instance.ShowLoadingRotation (true);

		APIRequest request = new APIRequest ();
		request.apiName = "telvifenCheckBanNew.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

			request.formData.AddField("memberId", encryption[0].encrypted);
			request.formData.AddField("ivMemberId", encryption[0].iv);
		}
		else
		{
			request.formData.AddField("memberId", StaticData.playerId);
		}
		request.callback = CheckBanCallBack;
		request.parser = CheckBanResponseParser;

		encryption.Clear ();
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Turns a duration in seconds into text in the largest whole unit. With 1,000,000 there is 1
	/// week and 11 days, 11 mod 7 is 4, so the text is "1 week(s) and 4 day(s)". 90,000 gives "1
	/// day(s)", 3,700 gives "1 hour(s)", and 45 gives "45 second(s)". Each unit is a separate
	/// integer division of the full duration, and only the seconds branch uses the remainder.
	/// </summary>
	public string CalculateBanTime(long duration) {
		string DurationString = string.Empty;
		long durationToTime = duration;
		
		long weekBanTime = durationToTime / 604800;
		long dayBanTime = durationToTime / 86400;
		long hourBanTime = durationToTime / 3600;
		long minuteBanTime = durationToTime / 60;

		// Update for currrent duration
		durationToTime = durationToTime % 60;
		if (weekBanTime > 0 && dayBanTime > 0) {
			DurationString = weekBanTime.ToString () + " week(s) and " + (dayBanTime % 7).ToString () + " day(s)";
		} else if (dayBanTime > 0) {
			DurationString = dayBanTime.ToString () + " day(s)";
		} else if (hourBanTime > 0) {
			DurationString = hourBanTime.ToString () + " hour(s)";
		} else if (minuteBanTime > 0) {
			DurationString = minuteBanTime.ToString () + " minute(s)";
		} else {
			DurationString = durationToTime.ToString () + " second(s)";
		}

		return DurationString;
	}

	/// <summary>
	/// A request error shows the message with CheckBan as the button action, so OK retries. Status
	/// 2 logs the account out and sends the player to Login. Status 3 flags a chat ban and carries
	/// on. Every status except 2 then sets up the lobby: teaser or daily reward, profile, chip bag
	/// timer and badges.
	/// </summary>
	public void CheckBanCallBack(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);

		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok", CheckBan);
			return;
		}
		
		CheckBanAPIResponse responseData = (CheckBanAPIResponse) response;
		if (responseData.status == 2) 
		{
			if (Application.isMobilePlatform) 
			{
				Dictionary<string, string> iEvent = new Dictionary<string, string>();
				iEvent.Add("af_success", "1");
				AppsFlyer.trackRichEvent("af_log_out", iEvent);
			}
			
			// Only one provider is logged out: Facebook when a Facebook id exists, otherwise
			// Google when a Google id exists.
			if (!string.IsNullOrEmpty (StaticData.facebookId)) {
				if (FB.IsLoggedIn) {
					FB.LogOut ();
				}
			} else {
				if (!string.IsNullOrEmpty (StaticData.googleId)) {
					if (UM_GameServiceManager.Instance.IsConnected) {
						UM_GameServiceManager.Instance.Disconnect ();
					}
				}
			}

			// The session and user data are removed and saved before the scene change, so the
			// login screen starts without them.
			DataUtility.RemoveSessionID ();
			DataUtility.RemoveStaticUserData ();
			GlobalUtility.SaveData ();
			SceneUtility.ChangeScene ("Login");

			// An empty time means a permanent ban; otherwise the time text is passed as the
			// argument of the timed ban message.
			if (string.IsNullOrEmpty (responseData.time)) {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("global_title_whoops", "global_ban_account_permanent", "btn_ok");
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("global_title_whoops", "global_ban_account", "", null, responseData.time);
			}
			
			return;
		} else if (responseData.status == 3) 
		{
			StaticData.isBannedChat = true;
		}

		// If the tutorial popup has not been seen, background music stops and the teaser chain
		// starts directly; otherwise the daily reward flow runs first.
		if(DataUtility.LoadTutorialPopup() == false)
		{
			// Turn off BGM if play Teaser/Banner
			GlobalSystem.instance.soundUtilityScript.turnBGM(false);
			ShowVideoTeaser();
		} 
		else 
		{
			CheckDailyReward ();
		}

		LoadPhotoProfile ();
		chipBagGameobj.SetActive(false);

		// The chip bag is shown only for linked accounts, those with a Facebook id, Google id,
		// mobile number or email. Guest accounts keep it hidden.
		if (!string.IsNullOrEmpty (StaticData.facebookId) || !string.IsNullOrEmpty (StaticData.googleId) || 
			!string.IsNullOrEmpty (StaticData.playerMobile) ||!string.IsNullOrEmpty (StaticData.userMail)) {
			chipBagGameobj.SetActive (true);
			// This runs before remaining and maxRemaining are loaded from this reply below, so it
			// uses the values they held before.
			ChipBagSpriteChanger ();
			if (chipBagGameobj.activeSelf && !chipTimerIsActive) {
				chipTimerIsActive = true;
			}
		} 

		// Both values start equal, so elapsed time starts at 0, and ChipBagSpriteChanger measures
		// from this reply.
		remaining = responseData.chipBagTimeRemaining;
		maxRemaining = remaining;
		// Show The Chip Bag
		if (chipTimerIsActive) {
			// TimerDown first runs after one second and then every second, until it cancels itself
			// at zero.
			InvokeRepeating ("TimerDown", 1f, 1f);
		}

		// Only 0 and 1 change a badge; any other value leaves it as it was.
		if (responseData.statusMail == 1) {
			inboxNotification.enabled = true;
		} else if(responseData.statusMail == 0) {
			inboxNotification.enabled = false;
		}

		if (responseData.statusAchievement == 1) {
			achievementBtnNotification.enabled = true;
		} else if (responseData.statusAchievement == 0) {
			achievementBtnNotification.enabled = false;
		}

		SceneUtility.ClearAllScene ();
	}
	
	IEnumerator RegisterChatDelay()
	{
		yield return new WaitForSeconds (1.0f);
	} 

	/// <summary>
	/// Reads statusInbox into statusMail, is_tutorial into statusTutorial, and chipBagTime in
	/// seconds into chipBagTimeRemaining.
	/// </summary>
	public APIResponse CheckBanResponseParser(string jsonText)
	{
		GlobalUtility.DebugLog("Check Ban " + jsonText);
		CheckBanAPIResponse response = new CheckBanAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		
		response.status = APIUtility.GetInt (jsonDict, "status");
		response.message = APIUtility.GetString (jsonDict, "message");
		response.time = APIUtility.GetString (jsonDict, "time");
		response.duration = APIUtility.GetLong (jsonDict, "duration");
		response.statusMail = APIUtility.GetInt (jsonDict, "statusInbox");
		response.statusAchievement = APIUtility.GetInt (jsonDict, "statusAchievement");
		response.statusTutorial = APIUtility.GetInt (jsonDict, "is_tutorial");
		response.chipBagTimeRemaining = APIUtility.GetInt(jsonDict, "chipBagTime");
		return response;
	}
	#endregion

	#region Check Notification
	/// <summary>
	/// Both badges go dark at once and are lit again only by a successful reply, so after an error
	/// they stay off.
	/// </summary>
	public void CheckNotification()
	{
		inboxNotification.enabled = false;
		achievementBtnNotification.enabled = false;

		APIRequest request = new APIRequest ();
		request.apiName = "telvifenStatusNotification.php";
		request.callback = CheckNotificationCallback;
		request.parser = CheckNotificationResponseParser;
		
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// As in CheckBanCallBack, only the values 0 and 1 change a badge.
	/// </summary>
	public void CheckNotificationCallback(APIResponse response)
	{
		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}
		
		CheckNotificationAPIResponse responseData = (CheckNotificationAPIResponse) response;
		
		if (responseData.statusMail == 1) {
			inboxNotification.enabled = true;
		} else if(responseData.statusMail == 0) {
			inboxNotification.enabled = false;
		}
		
		if (responseData.statusAchievement == 1) {
			achievementBtnNotification.enabled = true;
		} else if(responseData.statusAchievement == 0){
			achievementBtnNotification.enabled = false;
		}
	}
	
	/// <summary>
	/// Reads the inbox and achievement flags and the isTutorial key.
	/// </summary>
	public APIResponse CheckNotificationResponseParser(string jsonText)
	{
		CheckNotificationAPIResponse response = new CheckNotificationAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		
		response.statusMail = APIUtility.GetInt (jsonDict, "statusInbox");
		response.statusAchievement = APIUtility.GetInt (jsonDict, "statusAchievement");
		response.statusTutorial = APIUtility.GetInt (jsonDict, "isTutorial");
		return response;
	}
	#endregion

	#region Daily Login

	/// <summary>
	/// When the daily login reward is not flagged, it moves straight on to the daily spin check.
	/// Otherwise it claims the reward from the server with the spinner shown.
	/// </summary>
	public void CheckDailyReward()
	{
		GlobalUtility.DebugLog ("Validate Daily Login");

		// Show Daily Login feedback
		if (StaticData.isShowDailyLogin == false) {
			ValidateDailySpin ();
		} else {
			GlobalSystem.instance.ShowLoadingRotation(true);
			APIRequest request = new APIRequest ();
			request.apiName = "telvifenClaimDailyLogin.php";

			request.callback = LobbyRewardCallback;
			request.parser = LobbyRewardResponseParser;
		
			StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
		}

	}

	/// <summary>
	/// On error the chain moves on to the daily spin, and the flag is cleared so the claim is not
	/// tried again. On success the reward popup opens, the currencies are replaced, the
	/// don't-show-banner flag is reset, and the tutorial popup is marked unseen unless the tutorial
	/// prize was taken. The daily spin then waits until the event popup is closed.
	/// </summary>
	void LobbyRewardCallback(APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation(false);
		if (response.isError) {
			GlobalUtility.DebugLog(response.errorMessage);
			ValidateDailySpin ();

			StaticData.isShowDailyLogin = false;
			return;
		}

		LobbyRewardAPIResponse responseData = (LobbyRewardAPIResponse) response;
	
		ShowPopUpDailyLogin ();
		StartCoroutine (SetDailyReward(responseData.rewardDailyLoginData));

		// Sets chips after daily reward has been claimed
		StaticData.listStaticCurrency = responseData.listChip;

		// AppsFlyer Daily Login Claimed
		if (StaticData.isCreateCharacterSuccess) {
			if (Application.isMobilePlatform) 
			{
				Dictionary<string, string> iEvent = new Dictionary<string, string>();
				iEvent.Add("af_success", "1");
				AppsFlyer.trackRichEvent("af_daily_login_claim", iEvent);
			}
		}

		// Flag when not to show banner/video teaser if claimed.
		DataUtility.SaveDontShowBannerFlag (false);

		if (DataUtility.LoadTutorialPrize () == false) {
			DataUtility.SaveTutorialPopup (false);
		}

		StaticData.isShowDailyLogin = false;
	}

	/// <summary>
	/// The reward amount is stored already formatted as text. The coin type is cast to the currency
	/// enum, and the stack size is always 1. A playerCoin array is expected for the new balances,
	/// and isRating is also read.
	/// </summary>
	private APIResponse LobbyRewardResponseParser(string jsonText)
	{
		GlobalUtility.DebugLog ("Daily Login: " + jsonText);
		LobbyRewardAPIResponse response = new LobbyRewardAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;

		RewardDailyLoginData item = new RewardDailyLoginData ();
		item.rewardStringValue = GlobalUtility.CurrencyFormater (APIUtility.GetLong (jsonDict, "reward"));
		item.currType = (EnumData.CurrencyType) APIUtility.GetInt (jsonDict, "coin_type_id");
		item.stackSize = 1;
		response.rewardDailyLoginData = item;

		// Chip Service
		List<object> playerCurrency = jsonDict ["playerCoin"] as List<object>;
		for (int i = 0, count = playerCurrency.Count; i < count; i++) {
			Dictionary<string, object> data = playerCurrency [i] as Dictionary<string, object>;
			CurrencyData currency = new CurrencyData ();
			currency.id = APIUtility.GetInt (data, "currencyID");
			currency.value = APIUtility.GetLong (data, "chip");
			response.listChip.Add (currency);
		}

		response.isRating = APIUtility.GetInt (jsonDict, "isRating");

		return response;
	}

	/// <summary>
	/// Runs 0.2 seconds after ShowPopUpDailyLogin has activated popupEvent, then passes the reward
	/// to that popup's LobbyEvent component.
	/// </summary>
	IEnumerator SetDailyReward(RewardDailyLoginData data) {
		yield return new WaitForSeconds(0.2f);
		popupEvent.GetComponent<LobbyEvent>().ShowReward(data);
	}

	/// <summary>
	/// Order matters: ShowPopupEvent hides all popups and shows the event popup, and only then is
	/// the daily login panel switched on inside it.
	/// </summary>
	void ShowPopUpDailyLogin()
	{
		CloseAllPanelCondition ();
		ShowPopupEvent ();
		panelDailyLogin.SetActive (true);
	}

	/// <summary>
	/// Reached when the event popup closes. It clears the login flag and, if a daily spin is still
	/// pending, starts the spin check.
	/// </summary>
	void MarkDailyLoginAlreadyClaimed()
	{
		if (StaticData.isShowDailyLogin == true) {
			StaticData.isShowDailyLogin = false;
		}

		if (StaticData.isShowDailySpin == true) {
			ValidateDailySpin ();
		}
		
	}
	#endregion

	#region Daily Spin
	// Daily Spin Popup

	void ValidateDailySpin() {
		// The callers in this class enter the daily spin check only through here.
		GlobalUtility.DebugLog ("ValidateDailySpin");
		// Show Daily Spin Feature
		CheckDailySpinner ();
	}

	/// <summary>
	/// While this popup is active, Update ignores Escape, so it has to be closed by its own
	/// controls.
	/// </summary>
	public void ShowDailySpin()
	{
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		popupDailySpin.SetActive (true);

		StaticData.isShowDailySpin = false;
	}
	
	/// <summary>
	/// Logs only whether a session exists, never the session value; the spinner stays on until the
	/// callback.
	/// </summary>
	public void CheckDailySpinner(){
		GlobalUtility.DebugLog("session ID present : " + !string.IsNullOrEmpty(StaticData.apiSession));
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest ();
		request.apiName = "telvifenCheckDailySpinner.php";

		request.callback = CheckDailySpinnerCallback;
		request.parser = CheckDailySpinnerParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// A request error skips the spin and goes straight to the teaser. Status 1 shows the spin
	/// button and the teaser. Any other status only records that no spin is available, and the
	/// teaser is not started from here.
	/// </summary>
	public void CheckDailySpinnerCallback(APIResponse response){
		GlobalSystem.instance.ShowLoadingRotation(false);
		if (response.isError) {
			GlobalUtility.DebugLog(response.errorMessage);
			instance.ShowVideoTeaser();
			return;
		}
		
		CheckDailySpinnerAPIResponse responseData = (CheckDailySpinnerAPIResponse) response;
		GlobalSystem.instance.ShowLoadingRotation(false);

		if (responseData.status == 1) {
			StaticData.isSpinAvailable = true;
			btnDailySpin.SetActive(true);
			ShowVideoTeaser();

		} else {
			StaticData.isSpinAvailable = false;
		}

		StaticData.isShowDailySpin = false;
	}

	/// <summary>
	/// Reads status and message only.
	/// </summary>
	public APIResponse CheckDailySpinnerParser(string jsonText){
		GlobalUtility.DebugLog ("CHECK DAILY SPINNER: " + jsonText);
		CheckDailySpinnerAPIResponse response = new CheckDailySpinnerAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		response.status = APIUtility.GetInt (jsonDict, "status");
		response.message = APIUtility.GetString (jsonDict, "message");
		return response;
	}	
	#endregion

	#region DailyLogin
	// Daily Login Popup
	public void ClosePopupEvent()
	{
		// Closing the event popup counts as seeing the daily login, which may start the daily spin
		// check.
		CloseAllPopupCondition ();
		MarkDailyLoginAlreadyClaimed ();
	}
	#endregion

	#region Teaser

	/// <summary>
	/// Opens the video panel and marks the video as not finished.
	/// </summary>
	public void ShowPanelTeaser()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		m_bFinish = false;
		overlay.SetActive (true);
		panelTeaser.SetActive (true);
	}

	/// <summary>
	/// With the don't-show flag set, it closes popups and goes on to the tutorial check. Otherwise
	/// it hooks the player's end and ready events, loads the teaser URL and opens the video or
	/// image view. Each call adds the handlers again. A content type other than 0 or 1 opens
	/// neither view.
	/// </summary>
	public void ShowVideoTeaser()
	{
		if (StaticData.isDontShowBannerOrVideo) {
			CloseAllPopupCondition ();
			ValidateTutorial();
		} else {
			GlobalUtility.DebugLog ("ShowVideoTeaser");
			scrMedia.OnEnd += OnEnd;
			scrMedia.OnReady += OnReady;
			string urlTeaser = StaticData.initialData.urlTeaser;
			scrMedia.Load (urlTeaser);
			
			// 0 -> Video Content, 1 -> Image Content
			if (StaticData.initialData.teaserContentType == 0) {
				VideoContent ();
			} else if (StaticData.initialData.teaserContentType == 1) {
				ImageContent ();
			}
		}
	}

	/// <summary>
	/// Saves the opposite of the current StaticData flag to storage; StaticData itself is not
	/// changed here.
	/// </summary>
	public void SaveDontShowPanelTeaserFlag()
	{
		if (StaticData.isDontShowBannerOrVideo == false) {
			DataUtility.SaveDontShowBannerFlag (true);
		} else {
			DataUtility.SaveDontShowBannerFlag (false);
		}
	}

	/// <summary>
	/// Shows the banner with its loading indicator while the image downloads.
	/// </summary>
	void ImageContent()
	{
		loadingBanner.SetActive(true);
		overlay.SetActive(true);
		panelBanner.SetActive(true);
		StartCoroutine(LoadImageContent());
	}

	/// <summary>
	/// Waits for the banner download, then builds a sprite from the whole texture with a centered
	/// pivot and hides the loading indicator.
	/// </summary>
	IEnumerator LoadImageContent()
	{
		WWW www = new WWW(StaticData.initialData.urlBanner);

		// Wait for download to complete
		yield return www;

		Sprite sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));

		imageBanner.sprite = sp;
		
		loadingBanner.SetActive(false);
	}

	/// <summary>
	/// The banner hands over to the guide; closing the guide then leads to the tutorial check.
	/// </summary>
	public void CloseBanner()
	{
		panelBanner.SetActive (false);
		overlay.SetActive (false);
		OpenGuide();
	}

	void VideoContent()
	{
		loadingTeaser.SetActive(true);
		overlay.SetActive(true);
		panelTeaser.SetActive(true);
	}

	/// <summary>
	/// Hides the overlay only when popupState is off, so an open popup keeps its backdrop; then
	/// moves on to the tutorial check.
	/// </summary>
	private void OnEnd()
	{
		m_bFinish = true;
		panelTeaser.SetActive (false);
		if (StaticData.popupState == EnumData.PopupState.off) {
			overlay.SetActive (false);
		}

		ValidateTutorial ();
	}

	private void OnReady()
	{
		// Fires when the video is ready to play; the loading indicator goes away.
		loadingTeaser.SetActive(false);
	}

	/// <summary>
	/// Stops playback and continues exactly as when the video ends, except that the overlay is
	/// always hidden.
	/// </summary>
	public void skipVideo()
	{
		scrMedia.Stop ();
		m_bFinish = true;
		panelTeaser.SetActive (false);
		overlay.SetActive (false);
		ValidateTutorial ();
	}
	#endregion

	#region Guide
	public void OpenGuide()
	{
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		panelGuide.SetActive (true);
	}

	/// <summary>
	/// Closing the guide continues the chain at the tutorial check.
	/// </summary>
	public void CloseGuide()
	{
		panelGuide.SetActive (false);
		overlay.SetActive (false);
		ValidateTutorial ();
	}
	public void OpenGuideDetails()
	{
		CloseAllSecondLayerPopupCondition ();
		secondOverlay.SetActive (true);
		popupGuideDetails.SetActive (true);
	}

	/// <summary>
	/// Acts only once: the first-time flag is cleared after the first pass, so later calls from the
	/// teaser, banner or guide do nothing. A player who has not seen the tutorial popup is offered
	/// the tutorial; others go to the guest check.
	/// </summary>
	void ValidateTutorial()
	{
		if (StaticData.isBannerOrVideoFirstTime) {
			// Check if tutorial has been done before if not show popup
			GlobalUtility.DebugLog("Take Tutorial : " + !DataUtility.LoadTutorialPopup());
			if (DataUtility.LoadTutorialPopup() == false) {
				GlobalUtility.DebugLog("Show pop up tutorial");
				ShowPopUpTutorialShow ();
			} else {
				ValidateGuestWarning();

			}

			StaticData.isBannerOrVideoFirstTime = false;
		}
	}

	/// <summary>
	/// The popup is marked as seen as soon as it is shown, so it is not offered again whichever
	/// answer the player gives.
	/// </summary>
	public void ShowPopUpTutorialShow()
	{
		StaticData.popupState = EnumData.PopupState.on;
		CloseAllPopupCondition ();
		overlay.SetActive (true);
		GlobalSystem.instance.SetPopupConfirmMultiLanguage (string.Empty, "lobby_popup_view_tuto", ConfirmTutorialYes, ConfirmTutorialNo, "poker_btn_yes", "poker_confirm_btn_no");
		// Set tutorial to true
		DataUtility.SaveTutorialPopup (true);
	}

	/// <summary>
	/// Yes loads the tutorial scene directly.
	/// </summary>
	void ConfirmTutorialYes()
	{
		CloseAllPopupCondition ();
		// Set tutorial to true
		DataUtility.SaveTutorialPopup (true);
		// Start tutorial
		SceneUtility.ChangeScene("Poker Tutorial");
	}

	/// <summary>
	/// No continues to the guest warning or the table lookup.
	/// </summary>
	void ConfirmTutorialNo()
	{
		CloseAllPopupCondition ();
		// Set tutorial to true
		DataUtility.SaveTutorialPopup (true);

		// Check Guest
		ValidateGuestWarning();
	}

	/// <summary>
	/// A guest has no Facebook id, Google id, mobile number or email. A guest sees the warning once
	/// per lobby instance; everyone else, and a guest after the warning, goes on to automatic table
	/// selection.
	/// </summary>
	void ValidateGuestWarning()
	{
		// Check whether showing guest or nah
		if (string.IsNullOrEmpty (StaticData.facebookId) && string.IsNullOrEmpty (StaticData.googleId) &&
			string.IsNullOrEmpty (StaticData.playerMobile) && string.IsNullOrEmpty (StaticData.userMail) &&
			hasShownGuestWarning == false) {

			ShowPopUpGuestWarning ();
		} else {
			GetRegularTableData();
		}
	}

	/// <summary>
	/// Repeats the guest check, so a direct call for a linked account or a second call does
	/// nothing. Yes on the warning starts the Facebook link.
	/// </summary>
	public void ShowPopUpGuestWarning()
	{
		// Show Popup when user is in Guest account

		if (string.IsNullOrEmpty (StaticData.facebookId) && string.IsNullOrEmpty (StaticData.googleId) && string.IsNullOrEmpty (StaticData.playerMobile) && string.IsNullOrEmpty (StaticData.userMail) && hasShownGuestWarning == false) {
			GlobalSystem.instance.SetPopupConfirmMultiLanguage ("global_title_notice", "popup_guest_warning_content", BindToFB, null, "poker_btn_yes", "poker_confirm_btn_no");
			hasShownGuestWarning = true;
		}
		
	}
	
	#endregion

	#region Play Button
	/// <summary>
	/// Starts the automatic table pick: first table, then its first channel, then the game.
	/// </summary>
	public void GetRegularTableData() {
		ListGameAPI.Instance.SendRequest (ListTableCallback);
	}
	
	/// <summary>
	/// A null reply only logs. Otherwise the first table in the list is used to fetch its channels.
	/// </summary>
	public void ListTableCallback(RegularTableSelectionAPIResponse listData) {
		if (listData == null) {
			Debug.Log("Error getting data");
			return;
		}

		List<GameTableData> tempList = new List<GameTableData>();
		tempList = listData.listTable;
		GameTableData temp = tempList[0];

		GetChannelList(temp);
	}

	public void GetChannelList(GameTableData data) {
		ListChannelAPI.Instance.SendRequest(data, ListChannelCallback);
	}
	
	/// <summary>
	/// A null reply only logs, and an empty list leaves the player in the lobby; otherwise the
	/// first channel is joined.
	/// </summary>
	public void ListChannelCallback(List<GameChannelData> channelListData) {
		if (channelListData == null) {
			Debug.Log ("Error getting Channel data");
			return;
		}
		
		List<GameChannelData> tempChannel = new List<GameChannelData>();
		tempChannel = channelListData;

		#region Start the game
		// List Content
		if (tempChannel.Count > 0) {
			ExecuteChannel (tempChannel [0]);
		}
		#endregion
	}

	/// <summary>
	/// Copies the channel's table into StaticData with its channel id, clears the private room id,
	/// and sets a regular game. Outside staging the socket target and connection switch to the
	/// channel's URL. It then polls for the connection.
	/// </summary>
	public void ExecuteChannel(GameChannelData data) {
		StaticData.selectedTableData = data.gameTableData;
		StaticData.selectedTableData.channelID = data.channelID;
		StaticData.privateRoomID = 0;
		StaticData.gameType = EnumData.PokerType.regular;
		StaticData.reconnectGameUrl = data.socketUrl;
		if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging) {
			Debug.Log("Going to Change Port to " + data.socketUrl);
			StaticData.socketTarget = data.socketUrl;
			GlobalSystem.instance.ChangePort (data.socketUrl);
		}
		StartCoroutine (ExecuteChannelDelay());
	}

	/// <summary>
	/// Checks once a second with no limit and loads the Poker scene once the socket is connected.
	/// </summary>
	IEnumerator ExecuteChannelDelay() {
		GlobalSystem.instance.ShowLoadingRotation (true);
		yield return new WaitForSeconds (1.0f);

		if (SocketManager.instance.IsConnected) {
			SceneUtility.ChangeScene ("Poker");
		} else {
			StartCoroutine (ExecuteChannelDelay());
		}
	}
	#endregion

	#region Check Review
	/// <summary>
	/// Asks whether the rating popup should be shown; the memberId is encrypted with an IV when
	/// encryption is on.
	/// </summary>
	public void CheckReview(){
		APIRequest request = new APIRequest();
		request.apiName = "telvifenCheckRating.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));

			request.formData.AddField("memberId", encryption[0].encrypted);
			request.formData.AddField("ivMemberId", encryption[0].iv);
		}
		else
		{
			request.formData.AddField("memberId", StaticData.playerId);
		}
		request.callback = CheckReviewCallBack;
		request.parser = CheckReviewParser;

		encryption.Clear ();
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// An isRating of 0 hides the review popup; any other value shows it over the overlay.
	/// </summary>
	public void CheckReviewCallBack(APIResponse response){
		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}

		CheckReviewAPIResponse responseData = (CheckReviewAPIResponse) response;
		if (responseData.isRating == 0) {
			popupReview.SetActive(false);
		} else {
			overlay.SetActive (true);
			popupReview.SetActive(true);
		}
	}

	public APIResponse CheckReviewParser(string jsonText){
		CheckReviewAPIResponse response = new CheckReviewAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		response.isRating = APIUtility.GetInt (jsonDict, "isRating");
		return response;
	}

	/// <summary>
	/// Sends the player's choice: 1 rate now, 0 later, 2 no thanks. With encryption each value gets
	/// its own IV, and entry 0 of the list pairs with the member id while entry 1 pairs with the
	/// rating. The callback closes the popup and opens the store rating page when the reply's
	/// isRating is 1.
	/// </summary>
	public void UpdateReview(int updateValue){
		APIRequest request = new APIRequest();
		request.apiName = "telvifenUpdateRating.php";

		// Encryption
		List<SecurityEncryptionData> encryption = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption)
		{
			encryption.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryption.Add(SecurityEncryptionUtility.Encrypt(updateValue.ToString()));

			request.formData.AddField("memberId", encryption[0].encrypted);
			request.formData.AddField("updateRating", encryption[1].encrypted);
			request.formData.AddField("ivMemberId", encryption[0].iv);
			request.formData.AddField("ivUpdateRating", encryption[1].iv);
		}
		else
		{
			request.formData.AddField("memberId", StaticData.playerId);
			request.formData.AddField("updateRating", updateValue);
		}

		request.callback = UpdateReviewCallBack;
		request.parser = UpdateReviewParser;

		encryption.Clear ();
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	public void UpdateReviewCallBack(APIResponse response){
		if(response.isError)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}
		
		UpdateReviewAPIResponse responseData = (UpdateReviewAPIResponse) response;
		overlay.SetActive (false);
		popupReview.SetActive(false);

		if (responseData.isRating == 1) {
			Application.OpenURL (StaticData.initialData.urlRating);
		}
	}

	/// <summary>
	/// Reads message and isRating; only isRating is used by the callback.
	/// </summary>
	public APIResponse UpdateReviewParser(string jsonText){
		UpdateReviewAPIResponse response = new UpdateReviewAPIResponse ();
		Dictionary<string, object> jsonDict = Json.Deserialize (jsonText) as Dictionary<string, object>;
		response.message = APIUtility.GetString (jsonDict, "message");
		response.isRating = APIUtility.GetInt (jsonDict, "isRating");
		return response;
	}
	#endregion
}
