/*
 * Wraps a SocketIOComponent in a plain singleton. Init must run first: it stores the component,
 * sets instance and binds handlers for connection and server events. On "open" the session is
 * registered by emitting the player and session ids; isRegistered tracks this and is cleared
 * whenever the socket closes. Other handlers answer pings, apply account and chat bans, and relay
 * announcements. On "game reconnect success", a poker table snapshot is rebuilt in StaticData
 * before the Poker scene loads. EmitEvent drops messages while the socket is disconnected.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SocketIO;
using CasinoMiniJSON;

/// <summary>
/// Not a MonoBehaviour. The static instance is set inside Init, so it stays null until Init has
/// been called, and the latest Init call replaces it.
/// </summary>
public class SocketManager  {
	public static SocketManager instance;
	private SocketIOComponent socket;
	/// <summary>
	/// Set to true by RegisterSession before the server confirms. It is cleared by Close, by the
	/// close event and by force close, so the next open registers again.
	/// </summary>
	private bool isRegistered;

    /// <summary>
    /// These properties read through socket, so they need Init to have run first.
    /// </summary>
    public bool IsConnected
    {
        get { return socket.IsConnected; }
    }

    public bool IsRegister
    {
        get { return isRegistered; }
    }

    public string SocketUrl
    {
        get { return socket.GetSocketUrl(); }
    }

    public void Connect()
    {
        socket.Connect();
    }

    public void Close()
    {
        isRegistered = false;
        socket.Close();
    }

	public void Init(SocketIOComponent socket){
		instance = this;
		this.socket = socket;
		RegisterEvent("open",OnSocketConnected);
		RegisterEvent("error",OnSocketError);
		RegisterEvent("close",OnSocketClosed);
		RegisterEvent("force close", OnSocketForceClose);
		RegisterEvent("ping",ReceivePing);
		RegisterEvent("register success",SessionRegisterSuccess);
        RegisterEvent("announcement success", AnnouncementSuccess);
        RegisterEvent("banned", BanSuccess);
        RegisterEvent("chat banned", BanChatSuccess);
        RegisterEvent("chat unbanned", UnBanChatSuccess);
        RegisterEvent("game reconnect success", ReconnectSuccess);
  	}

  	/// <summary>
  	/// Fires on every open, including reconnects. It registers again because the close that came
  	/// before reset isRegistered.
  	/// </summary>
  	private void OnSocketConnected(SocketIOEvent e){
  		RegisterSession();
  		Debug.Log("Socket connected : ");
  	}

    private void OnSocketError(SocketIOEvent e)
    {
        
    }

    private void OnSocketClosed(SocketIOEvent e)
    {
        isRegistered = false;
    }

    /// <summary>
    /// Server-requested close. The local socket is closed as well, and registration is cleared so a
    /// later open registers again.
    /// </summary>
    private void OnSocketForceClose(SocketIOEvent e)
    {
        isRegistered = false;
        socket.Close();
        Debug.Log("Force Closed");
    }

    /// <summary>
    /// Answers each ping with a "pong" carrying the same socketId. It also notifies the poker
    /// gameplay manager, if one exists and is active, so that manager can track the ping.
    /// </summary>
    public void ReceivePing(SocketIOEvent e)
    {
        Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string socketId = APIUtility.GetString(data, "socketId");
        Dictionary<string, string> returnData = new Dictionary<string, string>();
        returnData["socketId"] = socketId;
        EmitEvent("pong", new JSONObject(returnData));

        if (PokerGameplaySocketManager.instance != null && PokerGameplaySocketManager.instance.isActiveAndEnabled)
        {
            PokerGameplaySocketManager.instance.SetPingSession();
        }
    }

  	/// <summary>
  	/// Pass-through so other classes can bind socket events without holding the component.
  	/// </summary>
  	public void RegisterEvent(string eventName,Action<SocketIOEvent> eventCallback){
  		socket.On(eventName,eventCallback);
  	}

  	public void UnregisterEvent(string eventName,Action<SocketIOEvent> eventCallback){
  		socket.Off(eventName,eventCallback);
  	}

  	/// <summary>
  	/// Messages are emitted only while connected; otherwise they are dropped with no queue and no
  	/// error.
  	/// </summary>
  	public void EmitEvent(string eventName,JSONObject data){
  		if(socket.IsConnected){
  			socket.Emit(eventName,data);

  		}
  	}

    void AnnouncementSuccess(SocketIOEvent e)
    {
        GlobalSystem.instance.Announcement_Success(e.data.ToString());

    }

    /// <summary>
    /// Account ban. On mobile it records a log-out analytics event, and it logs out of Facebook
    /// when a Facebook id is stored and the SDK reports a login. It then wipes the session and user
    /// data, saves, loads the Login scene, shows the server's reason in a popup and stops
    /// announcements.
    /// </summary>
    public void BanSuccess(SocketIOEvent e)
    {
        Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string reason = APIUtility.GetString(data, "reason");

        if (Application.isMobilePlatform)
        {
            Dictionary<string, string> eventValues = new Dictionary<string, string>();
            eventValues.Add("af_success", "1");
            AppsFlyer.trackRichEvent("af_log_out", eventValues);
        }

        if (!string.IsNullOrEmpty(StaticData.facebookId))
        {
            if (Facebook.Unity.FB.IsLoggedIn)
            {
                Facebook.Unity.FB.LogOut();
            }
        }
        else if (!string.IsNullOrEmpty(StaticData.googleId))
        {
        }

        DataUtility.RemoveSessionID();
        DataUtility.RemoveStaticUserData();
        GlobalUtility.SaveData();

        SceneUtility.ChangeScene("Login");
        GlobalSystem.instance.SetPopupSingleBtn("Whoops!", reason, null);
        GlobalSystem.instance.StopAnnounce();
    }

    void BanChatSuccess(SocketIOEvent e)
    {
        StaticData.isBannedChat = true;
    }

    void UnBanChatSuccess(SocketIOEvent e)
    {
        StaticData.isBannedChat = false;
    }

	/// <summary>
	/// The flag is set before the emit, so repeated opens do not send "register" twice. If the emit
	/// is dropped while disconnected, the flag stays true until a close resets it.
	/// </summary>
	public void RegisterSession(){

        if (!isRegistered)
        {
            isRegistered = true;
            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas["sessionId"] = StaticData.apiSession;
            datas["playerId"] = StaticData.playerId.ToString();

            EmitEvent("register", new JSONObject(datas));
        }
  	}

  	private void SessionRegisterSuccess(SocketIOEvent e){
  		isRegistered = true;
  	}

    /// <summary>
    /// Skipped while StaticData.isReconnecting is true. Otherwise it points the connection at the
    /// selected table's socket URL, then asks the server for the current game state.
    /// </summary>
    public void Reconnect()
    {
        if (!StaticData.isReconnecting)
        {
            GlobalSystem.instance.ChangePort(StaticData.selectedTableData.tableSocketUrl);
            Dictionary<string, string> datas = new Dictionary<string, string>();
            datas["playerId"] = StaticData.playerId.ToString();
            datas["sessionId"] = StaticData.apiSession;
            EmitEvent("game reconnect", new JSONObject(datas));
        }
    }

    /// <summary>
    /// Resets all reconnect state first, so a status 0 reply, or a reply with no players, leaves
    /// nothing from an earlier reconnect behind.
    /// </summary>
    private void ReconnectSuccess(SocketIOEvent e)
    {
        StaticData.isReconnecting = false;
        StaticData.currentPlayer = 0;
        StaticData.dealerId = 0;
        StaticData.reconnectGameId = 0;
        StaticData.reconnectPlayerList.Clear();
        StaticData.reconnectCommCards.Clear();
        StaticData.reconnectJackpotValue = 0;
        StaticData.reconnectPotValue = 0;

        Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        int status = APIUtility.GetInt(data,"status");
        if (status == 0)
        {
            StaticData.isReconnecting = false;
            return;
        }

        // The result holds the acting players, community cards, pot, zone (blinds), jackpot and
        // waiting players, read in that order below.
        Dictionary<string, object> result = data["result"] as Dictionary<string, object>;
        StaticData.reconnectGameId = APIUtility.GetInt(result, "game_id");

        List<object> listPlayerAction = result["action"] as List<object>;
        int count = listPlayerAction.Count;
        List<ReconnectPlayerActionData> listReconnectData = new List<ReconnectPlayerActionData>();

        for (int i = 0; i < count; i++ )
        {
            Dictionary<string, object> playerData = listPlayerAction[i] as Dictionary<string, object>;

            ReconnectPlayerActionData reconnectPlayer = new ReconnectPlayerActionData();
            reconnectPlayer.playerName = APIUtility.GetString(playerData, "member_name");
            reconnectPlayer.playerId = APIUtility.GetInt(playerData, "member_id");
            reconnectPlayer.playerChips = APIUtility.GetLong(playerData, "game_coin");
            reconnectPlayer.playerAvatarUrl = APIUtility.GetString(playerData, "avatar_picture");
            reconnectPlayer.currentAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt(playerData, "game_action");
            reconnectPlayer.originalAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt(playerData, "original_action");
            reconnectPlayer.currentBet = APIUtility.GetLong(playerData, "game_raise");
            reconnectPlayer.seatPosition = APIUtility.GetInt(playerData, "seat_position");
            reconnectPlayer.actionNumber = APIUtility.GetInt(playerData, "action_number");
            reconnectPlayer.playerStatus = EnumData.PokerPlayerStatusType.active;

            // Hole cards are kept as the strings the server sent.
            List<object> cardsList = playerData["hand_cards"] as List<object>;
            for (int k = 0; k < cardsList.Count; k++)
            {
                reconnectPlayer.holeCards.Add(cardsList[k].ToString());
            }

            listReconnectData.Add(reconnectPlayer);
        }

        List<object> communityCards = result["com_card"] as List<object>;
        int communityCardCount = communityCards.Count;
        List<string> comCards = new List<string>();
        for (int i = 0; i < communityCardCount; i++)
        {
            comCards.Add(communityCards[i].ToString());
        }
        StaticData.reconnectCommCards = comCards;

        List<object> potObjects = result["pot"] as List<object>;
        // Only the first pot entry is read, and only its total.
        Dictionary<string,object> potData = potObjects[0] as Dictionary<string, object>;
        StaticData.reconnectPotValue = APIUtility.GetLong(potData, "total_game_pot");

        List<object> zoneObjects = result["zone"] as List<object>;
        Dictionary<string, object> zoneData = zoneObjects[0] as Dictionary<string, object>;
        // Replaces the selected table with a new object holding only the currency, blinds and tip;
        // every other field keeps its default.
        StaticData.selectedTableData = new GameTableData
        {
            blindCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(zoneData, "coin_type_id"),
            blind_Small = APIUtility.GetInt(zoneData, "small_blind"),
            blind_Big = APIUtility.GetInt(zoneData, "big_blind"),
            tip_Value = APIUtility.GetLong(zoneData, "tip_value")
        };
        
        

        StaticData.reconnectJackpotValue = APIUtility.GetLong(result, "jackpot_pot");

        // Waiting players are added after the acting players, with an empty action and waiting
        // status. Their chip key is "gameCoin", while acting players use "game_coin".
        List<object> waitingPlayersObject = result["waiting_player"] as List<object>;
        int waitingPlayerCount = waitingPlayersObject.Count;

        for (int i = 0; i < waitingPlayerCount; i++)
        {
            Dictionary<string, object> playerData = waitingPlayersObject[i] as Dictionary<string, object>;

            ReconnectPlayerActionData reconnectPlayer = new ReconnectPlayerActionData();
            reconnectPlayer.playerId = APIUtility.GetInt(playerData, "member_id");
            reconnectPlayer.playerChips = APIUtility.GetLong(playerData, "gameCoin");
            reconnectPlayer.playerName = APIUtility.GetString(playerData, "member_name");
            reconnectPlayer.playerAvatarUrl = APIUtility.GetString(playerData, "avatar_picture");
            reconnectPlayer.seatPosition = APIUtility.GetInt(playerData, "seat_position");
            reconnectPlayer.currentAction = EnumData.PokerPlayerActionType.empty;
            reconnectPlayer.playerStatus = EnumData.PokerPlayerStatusType.waiting;

            listReconnectData.Add(reconnectPlayer);
        }

        // With no players, the method returns with isReconnecting still false and no scene change.
        if (listReconnectData.Count == 0)
        {
            return;
        }

        StaticData.reconnectPlayerList = listReconnectData;

        StaticData.currentPlayer = APIUtility.GetInt(result, "current_player");
        StaticData.dealerId = APIUtility.GetInt(result, "dealer_id");
        // The token is read from the top-level message, not from result.
        StaticData.reconnectGameToken = APIUtility.GetString(data, "token");
        // isReconnecting is set only here, right before the Poker scene loads; while it is true,
        // Reconnect sends nothing.
        StaticData.isReconnecting = true;

        SceneUtility.ChangeScene("Poker");

    }

}
