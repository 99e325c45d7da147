/*
 * Runs the client side of a poker table over Socket.IO for regular tables, sit-and-go games and
 * tournaments. Start registers a handler for each server event name and then sends the join
 * request that fits StaticData.gameType. Each reply's JSON is parsed with MiniJSON into
 * dictionaries. GetPlayingPlayerData turns the reply into a seat-sorted PokerPlayerData list,
 * which is pushed into PokerGamePlaySystem (table logic) and PokerSystem (UI). Outgoing requests
 * go through SendDataViaSocket, which adds the game id, session and player id. Shared state
 * includes gameId, token, seatPosition, the bet limits cached from the last action event, and
 * counterTimeOut, which most handlers reset to zero and a once-a-second coroutine counts up to
 * detect a silent connection.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using SocketIO;
using CasinoMiniJSON;

/// <summary>
/// Start reads PokerSystem and PokerGamePlaySystem with GetComponent, so this component must sit on
/// the same GameObject as both of them.
/// </summary>
public class PokerGameplaySocketManager : MonoBehaviour
{
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so other scripts see null before Start has run and
	/// after the table object is destroyed.
	/// </summary>
	public static PokerGameplaySocketManager instance;
	/// <summary>
	/// UI side of the table (popups, menus, seat visuals, round and id texts), read from the same
	/// GameObject in Start.
	/// </summary>
	private PokerSystem pokerUI;
	/// <summary>
	/// Table logic that receives parsed player lists, cards, pots and actions; almost every handler
	/// calls into it.
	/// </summary>
	PokerGamePlaySystem pokerGameplay;
	/// <summary>
	/// Taken from SocketManager.instance in Start; if it is null there, Init neither registers
	/// handlers nor sends a join request.
	/// </summary>
	SocketManager socketManager;	

	/// <summary>
	/// Player list kept by SeatSuccess only; UpdateGameState counts its entries with non-zero chips
	/// to decide whether a hand may be started.
	/// </summary>
	private List<PokerPlayerData> dataPlayer = new List<PokerPlayerData>();
	/// <summary>
	/// Last full player list from seat, stand-up, exit and removal events; DelayShowBtnSitHere
	/// redraws the seats from it one second after the local player leaves a seat.
	/// </summary>
	private List<PokerPlayerData> playingPlayersGlobal = new List<PokerPlayerData>();
	/// <summary>
	/// Starts true and is set false once any join or reconnect succeeds; StandUpAndExit sets it
	/// true again, and StandUp, StandUpTimeOut, StandUpSuccess and StandUpFail read it to decide
	/// whether standing up should also leave the table.
	/// </summary>
	[HideInInspector]public bool isGoingToExit = true;
	/// <summary>
	/// Chooses where the ExitTable methods go after their one-second delay: LoadLobby when true,
	/// LoadTableSelection when false. ExitTableWhenFailSocket forces it to true.
	/// </summary>
	[HideInInspector]public bool isExitToLobby = true;
    /// <summary>
    /// While false, the action handlers return before they parse anything. The winner handlers
    /// clear it at showdown; StartGameSuccess and the sit-and-go and tournament restart handlers
    /// set it again.
    /// </summary>
    private bool isAcceptAction = true;
    private bool isConnectedToSocket = true;

	[HideInInspector]public EnumData.PokerType gameType;

	[HideInInspector]public long winCoins;
	[HideInInspector]public string combinationHandCard;

	/// <summary>
	/// Current game id as a string. SaveGameId replaces it only with a positive id, and the join
	/// methods set it directly when reconnecting. AddBasicData sends it as gameId or sngId
	/// depending on the mode.
	/// </summary>
	[HideInInspector]public string gameId = "0";
	/// <summary>
	/// Token from GetToken on a join or reconnect and from StartGameSuccess; RequestStartGame,
	/// ShowWinner and SendOtherPlayerAction send it back.
	/// </summary>
	[HideInInspector]public string token = string.Empty;
	/// <summary>
	/// Sent with each start request. RestartGame, RestartGameSuccess, ShowWinnerSuccess and the
	/// seat and reconnect handlers set it to 1; when it is 1, UpdateGameState also needs two
	/// players holding chips.
	/// </summary>
	int gameState;
	/// <summary>
	/// Local player's seat, taken from the player's own entry when first seated. It is passed to
	/// every FillPlayerSeat call and sent with the regular stand-up request.
	/// </summary>
	int seatPosition;
	/// <summary>
	/// Seat last asked for by RequestASeat. When isRestartAndSeat is set, JoinGameSuccess or
	/// ReconnectPokerGame asks for this seat again.
	/// </summary>
	int temporarySeatPosition;
	/// <summary>
	/// Random 0.5 to 2 seconds chosen once in Start and added to the one-second delay before
	/// RequestStartGame, so each client waits between 1.5 and 3 seconds.
	/// </summary>
	float randomExtraTime;
	/// <summary>
	/// Set while a join or guest login is in flight so JoinAGame and LoginToServer do not send a
	/// second request. It is cleared by JoinGameFail, JoinGameTimeOut and LoginCallback;
	/// CheckSocketConnection keeps polling while it is set.
	/// </summary>
	bool isLoggingIn;
	/// <summary>
	/// True after a join or reconnect success, false after JoinGameFail or a socket close;
	/// SocketConnected rejoins a regular table only while it is false.
	/// </summary>
	bool isGameJoined;
	/// <summary>
	/// When true, the next JoinGameSuccess or ReconnectPokerGame clears it and requests
	/// temporarySeatPosition again; UpdateGameState also rejoins while it is set.
	/// </summary>
	bool isRestartAndSeat;

	bool isReconnectedToSocket;
	/// <summary>
	/// Once set, the guarded popups that lead to leaving or reloading the table are not raised
	/// again. This class never resets it, so at most one of those guarded popups appears for the
	/// life of this component.
	/// </summary>
	bool isPopupRematchmakingIsOn;
	private Coroutine pingCoroutine;
    private EnumData.CurrencyType blindType;
	//-------------------------
	// TEMPORARY
	//-------------------------
	int gameIdTemp;
	/// <summary>
	/// Player id of the last reported action. SendAction writes it, but AddBasicData then
	/// overwrites the playerId key.
	/// </summary>
	int playerIdTemp;
	/// <summary>
	/// Action type of the last action event, or the value set through setActionType; SendAction
	/// sends it unchanged.
	/// </summary>
	int actionTypeTemp;
	/// <summary>
	/// Raise minimum from the last nextPlayerChoices. The community-card handlers hide the action
	/// menu when this and the other three limits are all -1.
	/// </summary>
	long raiseMinTemp;
	long raiseMaxTemp;
	/// <summary>
	/// Call amount from the last action or reconnect; SendAction sends this value for a call.
	/// </summary>
	long callValueTemp;
	/// <summary>
	/// All-in amount from the last action or reconnect; SendAction sends this value for an all-in.
	/// </summary>
	long allInValueTemp;
	//-------------------------
	//sit n go
	//-------------------------
	public bool isStartOfGame = false;
	/// <summary>
	/// Local player's status, written by GetPlayingPlayerData whenever the local player is in the
	/// list; the reconnect and winner handlers use it to pick the folded look and hover-card state.
	/// </summary>
	public EnumData.PokerPlayerActionType statusPlayer = EnumData.PokerPlayerActionType.empty;
    /// <summary>
    /// Id of the player whose turn it is, from the join and reconnect events; 0 means nobody, and
    /// the reconnect handlers then hide the action menu.
    /// </summary>
    public int currentPlayer;
	/// <summary>
	/// Set when a sit-and-go or tournament hand starts; the tournament start handler sets it as
	/// well.
	/// </summary>
	public bool isSitAndGoStart = false;
	/// <summary>
	/// Set when the tournament starts or a reconnect says it has started; the watchdog raises its
	/// tournament disconnect popup only while this is true and the tournament has not finished.
	/// </summary>
	public bool isTournamentStart = false;
	/// <summary>
	/// True when the latest join, reconnect or restart saw more than one player, and after a
	/// regular hand starts; the watchdog needs it for regular tables.
	/// </summary>
	public bool isRegularStart = false;
	//Timeout Case
	private int counterTimeOut;
	/// <summary>
	/// Set by FinishSNG so the watchdog stops raising its sit-and-go disconnect popup.
	/// </summary>
	private bool isFinishSNG;
	/// <summary>
	/// Set when a sit-and-go hand starts or any sit-and-go or tournament reconnect arrives; the
	/// sit-and-go watchdog branch needs it.
	/// </summary>
	private bool isSNGGameStarted;
	/// <summary>
	/// Number of players in the last parsed list; the regular-table watchdog raises its popup only
	/// when this is above one.
	/// </summary>
	private int counterPlayer;
	//-------------------------
	//tournament
	//-------------------------
    public bool isFinishTournament = false;
	private int counterGoToFinalRound;
	/// <summary>
	/// Loaded from DataUtility in Start and set after a successful first-play report; while true,
	/// CheckFirstTimePlay sends nothing.
	/// </summary>
	private bool cashTreeFlag;

	/// <summary>
	/// Round number from the server for sit-and-go and tournament games. It is sent with actions,
	/// tips and emoticons and shown through SetRoundText.
	/// </summary>
	public int roundSNG = 1;
    private int gameID;

	/// <summary>
	/// Read-only view of the local seat for other scripts; only the join, seat and reconnect
	/// handlers change it.
	/// </summary>
	public int SeatPosition {
		get {
			return seatPosition;
		}
	}

	/// <summary>
	/// Player ids recorded at hand start or regular join. The restart handlers walk it to hide
	/// every side-pot bet marker; RestartGameSuccess also counts it for isRegularStart and then
	/// clears it.
	/// </summary>
	private List<int> playersIdTempList = new List<int>();
	private List<long> playersCoinTempList = new List<long>();

	public void setIsStartOfGame(bool isStartOfGame)
	{
		this.isStartOfGame = isStartOfGame;
	}

	public bool getIsStartOfGame()
	{
		return isStartOfGame;
	}
	
	// - - - INITIALIZATION - - - //

	void Start ()
	{
		// Order matters here. The singleton is published and the sit-and-go counters are reset
		// before Init can send a join; socketManager must be read before Init uses it; the
		// watchdog starts before the join request goes out.
		instance = this;
		isFinishSNG = false;
		isSNGGameStarted = false;
		counterPlayer = 0;
		socketManager = SocketManager.instance;
		// Chosen once per table scene and reused by every UpdateGameState call.
		randomExtraTime = UnityEngine.Random.Range (0.5f, 2f);
		// Keeps Update and coroutines running while the app is in the background so socket replies
		// and timers keep flowing; OnDestroy turns it off again.
		Application.runInBackground = true;
		pokerUI = gameObject.GetComponent<PokerSystem>();
		pokerGameplay = gameObject.GetComponent<PokerGamePlaySystem>();
		
		// Starts the once-a-second silence watchdog; it runs until this object is destroyed.
		StartCoroutine(checkConnectSocketTimeOut());

		// Registers the socket handlers and sends the join request for the current mode.
		Init();
		// A true value from storage means the first-play report was already sent, so
		// CheckFirstTimePlay will return at once.
		cashTreeFlag = DataUtility.LoadIsNotFirstTimePlay();
	}

	public void Init()
	{
        // Without a SocketManager nothing is registered and no join is sent, so the table stays in
        // its initial state.
        if (socketManager != null)
        {
            // Each name is the event string the server emits and the method that handles it.
            // OnDestroy unregisters the same pairs; a name added here needs a matching
            // UnregisterEvent there.
            socketManager.RegisterEvent("join poker game success", JoinGameSuccess);
			socketManager.RegisterEvent("join poker game fail", JoinGameFail);
            socketManager.RegisterEvent("poker seat success", SeatSuccess);
            socketManager.RegisterEvent("poker seat fail", SeatFail);
            socketManager.RegisterEvent("start poker game success", StartGameSuccess);
            socketManager.RegisterEvent("start poker game fail", StartGameFail);
            socketManager.RegisterEvent("poker action success", ActionSuccess);
            socketManager.RegisterEvent("poker action fail", ActionFail);
            socketManager.RegisterEvent("poker standup success", StandUpSuccess);
            socketManager.RegisterEvent("poker standup fail", StandUpFail);
            socketManager.RegisterEvent("poker restart success", RestartGameSuccess);
            socketManager.RegisterEvent("poker restart fail", RestartGameFail);
            socketManager.RegisterEvent("poker send emoticon success", EmoticonSuccess);
            // "open" and "close" come from the socket itself: an open event rejoins a regular
            // table that is not yet joined, and a close event marks the game as not joined.
            socketManager.RegisterEvent("open", SocketConnected);
            socketManager.RegisterEvent("close", SocketDisconnected);
			// Tip and emoticon replies share one handler across the three modes; only the event
			// names differ.
			socketManager.RegisterEvent("poker tip success", TipSuccess);
			socketManager.RegisterEvent("poker tip fail", TipFail);
			socketManager.RegisterEvent("kicked",KickToLobby);
			socketManager.RegisterEvent("update community card", updateComCard);
			socketManager.RegisterEvent("show winner", showWinnerNew);
			socketManager.RegisterEvent("disable next player", disableNextPlayer);
			socketManager.RegisterEvent("reconnect poker game success",ReconnectPokerGame);
			socketManager.RegisterEvent("reconnect poker game expired",ReconnectExpired);
			socketManager.RegisterEvent("poker back to lobby",PokerBackToLobby);

			//Code SNG
			socketManager.RegisterEvent("join poker game sng success", JoinGameSitNGoSuccess);
			socketManager.RegisterEvent("exit table sng success", ExitTableSng);
			socketManager.RegisterEvent("start game sng success", StartGameSNGSuccess);
			socketManager.RegisterEvent("poker send emoticon sng success", EmoticonSuccess);
			socketManager.RegisterEvent("restart game sng success", RestartGameSNGSuccess);
			socketManager.RegisterEvent("poker action sng success", actionSNGSuccess);
			socketManager.RegisterEvent("update community card sng", updateComCardSNG);
			socketManager.RegisterEvent("poker tip sng success", TipSuccess);
			socketManager.RegisterEvent("poker tip sng fail", TipFail);
			socketManager.RegisterEvent("show winner sng", ShowWinnerSNG);
			socketManager.RegisterEvent("remove player sng", RemovePlayerSNG);
			socketManager.RegisterEvent("reconnect poker game sng", ReconnectPokerGameSNG);
			socketManager.RegisterEvent("reconnect poker game expired sng", ReconnectPokerGameExpiredSNG);
			socketManager.RegisterEvent("finish sng success", FinishSNG);

			//Code Tournament
			socketManager.RegisterEvent("join poker tournament success", JoinPokerTournamentSuccess);
			socketManager.RegisterEvent("tournament start countdown", TournamentStartCountdown);
			socketManager.RegisterEvent("start tournament game success", StartTournamentGameSuccess);
			socketManager.RegisterEvent("exit table tournament success", ExitTableTournamentSuccess);
			socketManager.RegisterEvent("poker send emoticon tournament success", EmoticonSuccess);
			socketManager.RegisterEvent("poker action tournament success", PokerActionTournamentSuccess);
			socketManager.RegisterEvent("update community card tournament", UpdateCommunityCardTournament);
			socketManager.RegisterEvent("show winner tournament", ShowWinnerTournament);
			socketManager.RegisterEvent("restart tournament game success", RestartTournamentGameSuccess);
			socketManager.RegisterEvent("remove player tournament", RemovePlayerTournament);
			socketManager.RegisterEvent("poker tip tournament success", TipSuccess);
			socketManager.RegisterEvent("poker tip tournament fail", TipFail);
			socketManager.RegisterEvent("reconnect poker tournament", ReconnectPokerTournament);
			socketManager.RegisterEvent("reconnect poker tournament expired", ReconnectPokerTournamentExpired);
			socketManager.RegisterEvent("finish tournament game success", FinishTournament);
			socketManager.RegisterEvent("get winner success", GetWinnerSuccess);
			socketManager.RegisterEvent("join new tournament game success", JoinNewTournamentSuccess);
			socketManager.RegisterEvent("refresh game players", RefreshGamePlayers);

            // Shop and currency replies, forwarded to ShopManager and ConvertChipAPI.
            socketManager.RegisterEvent("update coin purchase success", SocketIAPEmitCallback);
            socketManager.RegisterEvent("convert chips success", SocketConvertEmitSuccessCallback);
            socketManager.RegisterEvent("convert chips failed", SocketConvertEmitFailedCallback);
            socketManager.RegisterEvent("get coin total success", SocketGetCoinTotalCallback);

			// Only the regular join starts JoinGameTimeOut here; JoinGameSitNGo and
			// JoinGameTournament start it themselves once the socket is connected. For sit-and-go
			// the table loading icon is hidden first.
			if(StaticData.gameType == EnumData.PokerType.regular)
            {
                JoinAGame();
				StartCoroutine(JoinGameTimeOut());
			} else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
			{
				pokerUI.loadingTableIcon.SetActive(false);
				JoinGameSitNGo();
			} else if(StaticData.gameType == EnumData.PokerType.tournament)
			{
				JoinGameTournament();
			}
        }
    }

	void OnDestroy ()
	{
		// Cleared before unregistering so other scripts stop using this component while it is
		// being torn down.
		instance = null;
		// Mirrors Init: each pair must use the same handler delegate that was registered, or
		// SocketManager would keep that handler.
		if(socketManager != null)
		{
			socketManager.UnregisterEvent("join poker game success", JoinGameSuccess);
			socketManager.UnregisterEvent("join poker game fail", JoinGameFail);
			socketManager.UnregisterEvent("poker seat success", SeatSuccess);
			socketManager.UnregisterEvent("poker seat fail", SeatFail);
			socketManager.UnregisterEvent("start poker game success", StartGameSuccess);
			socketManager.UnregisterEvent("start poker game fail", StartGameFail);
			socketManager.UnregisterEvent("poker action success", ActionSuccess);
			socketManager.UnregisterEvent("poker action fail", ActionFail);
			socketManager.UnregisterEvent("poker standup success", StandUpSuccess);
			socketManager.UnregisterEvent("poker standup fail", StandUpFail);
			socketManager.UnregisterEvent("poker restart success", RestartGameSuccess);
			socketManager.UnregisterEvent("poker restart fail", RestartGameFail);
			socketManager.UnregisterEvent("poker send emoticon success", EmoticonSuccess);
			socketManager.UnregisterEvent("open", SocketConnected);
			socketManager.UnregisterEvent("close", SocketDisconnected);

			socketManager.UnregisterEvent("poker tip success", TipSuccess);
			socketManager.UnregisterEvent("poker tip fail", TipFail);
			socketManager.UnregisterEvent("kicked",KickToLobby);
			 
			socketManager.UnregisterEvent("update community card", updateComCard);

			socketManager.UnregisterEvent("show winner", showWinnerNew);
			socketManager.UnregisterEvent("disable next player", disableNextPlayer);
			socketManager.UnregisterEvent("reconnect poker game success",ReconnectPokerGame);
			socketManager.UnregisterEvent("reconnect poker game expired",ReconnectExpired);
			socketManager.UnregisterEvent("poker back to lobby",PokerBackToLobby);

			//Code SNG
			socketManager.UnregisterEvent("join poker game sng success", JoinGameSitNGoSuccess);
			socketManager.UnregisterEvent("exit table sng success", ExitTableSng);
			socketManager.UnregisterEvent("start game sng success", StartGameSNGSuccess);
			socketManager.UnregisterEvent("poker send emoticon sng success", EmoticonSuccess);
			socketManager.UnregisterEvent("restart game sng success", RestartGameSNGSuccess);
			socketManager.UnregisterEvent("poker action sng success", actionSNGSuccess);
			socketManager.UnregisterEvent("update community card sng", updateComCardSNG);
			socketManager.UnregisterEvent("show winner sng", ShowWinnerSNG);
			socketManager.UnregisterEvent("remove player sng", RemovePlayerSNG);
			socketManager.UnregisterEvent("reconnect poker game sng", ReconnectPokerGameSNG);
			socketManager.UnregisterEvent("reconnect poker game expired sng", ReconnectPokerGameExpiredSNG);
			socketManager.UnregisterEvent("finish sng success", FinishSNG);
			socketManager.UnregisterEvent("poker tip sng success", TipSuccess);
			socketManager.UnregisterEvent("poker tip sng fail", TipFail);

			//Code Tournament
			socketManager.UnregisterEvent("join poker tournament success", JoinPokerTournamentSuccess);
			socketManager.UnregisterEvent("tournament start countdown", TournamentStartCountdown);
			socketManager.UnregisterEvent("start tournament game success", StartTournamentGameSuccess);
			socketManager.UnregisterEvent("exit table tournament success", ExitTableTournamentSuccess);
			socketManager.UnregisterEvent("poker action tournament success", PokerActionTournamentSuccess);
			socketManager.UnregisterEvent("poker send emoticon tournament success", EmoticonSuccess);
			socketManager.UnregisterEvent("update community card tournament", UpdateCommunityCardTournament);
			socketManager.UnregisterEvent("show winner tournament", ShowWinnerTournament);
			socketManager.UnregisterEvent("restart tournament game success", RestartTournamentGameSuccess);
			socketManager.UnregisterEvent("remove player tournament", RemovePlayerTournament);
			socketManager.UnregisterEvent("reconnect poker tournament", ReconnectPokerTournament);
			socketManager.UnregisterEvent("reconnect poker tournament expired", ReconnectPokerTournamentExpired);
			socketManager.UnregisterEvent("finish tournament game success", FinishTournament);
			socketManager.UnregisterEvent("poker tip tournament success", TipSuccess);
			socketManager.UnregisterEvent("poker tip tournament fail", TipFail);
			socketManager.UnregisterEvent("get winner success", GetWinnerSuccess);
			socketManager.UnregisterEvent("join new tournament game success", JoinNewTournamentSuccess);
			socketManager.UnregisterEvent("refresh game players", RefreshGamePlayers);

            socketManager.UnregisterEvent("update coin purchase success", SocketIAPEmitCallback);
            socketManager.UnregisterEvent("convert chips success", SocketConvertEmitSuccessCallback);
            socketManager.UnregisterEvent("convert chips failed", SocketConvertEmitFailedCallback);
            socketManager.UnregisterEvent("get coin total success", SocketGetCoinTotalCallback);

			// Closes the socket after all handlers are removed, so nothing from this table runs on
			// a late reply.
			socketManager.Close();
		}
		// Restores the default runInBackground that Start changed and restarts the global
		// announcements that the join handlers stopped.
		Application.runInBackground = false;
		GlobalSystem.instance.StartAnnounce();
	}

	/// <summary>
	/// Disconnect watchdog. Each second it adds one to counterTimeOut, stopping at 50; handlers
	/// reset the counter on each event. Only the exact value 23 triggers the check, so a silence
	/// shows the popup at most once until an event resets the counter. Example: the last event
	/// arrives, 23 seconds pass with no event, the counter reads 23 and the popup is raised; at 24
	/// through 50 nothing more happens.
	/// </summary>
	private IEnumerator checkConnectSocketTimeOut()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);

			// The cap keeps the counter from growing without bound while the table sits idle.
			if(counterTimeOut < 50)
			{
				counterTimeOut += 1;
			}
			

			// Each mode raises the popup only once a game is under way: a regular table with more
			// than one player and isRegularStart set, a sit-and-go that has started and not
			// finished, or a tournament that has started and not finished. Confirming the popup
			// goes back to the lobby.
			if(counterTimeOut == 23 )
			{
				if(StaticData.gameType == EnumData.PokerType.regular)
				{
					if(counterPlayer > 1 && isRegularStart == true)
					{
						GlobalSystem.instance.SetPopupSingleBtn("Whoops","You have been disconnected, back to lobby",backToLobby);
					}
				}
				else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
				{
					if(!isFinishSNG && isSNGGameStarted)
					{
						GlobalSystem.instance.SetPopupSingleBtn("Whoops","You have been disconnected, back to lobby",backToLobby);
					}

				}
				else if(StaticData.gameType == EnumData.PokerType.tournament)
				{
					if(!isFinishTournament && isTournamentStart)
					{
						GlobalSystem.instance.SetPopupSingleBtn("Whoops","You have been disconnected, back to lobby",backToLobby);
					}
				}
			}
		}
	}


    #region Tournament and SNG Solid

    /// <summary>
    /// Redraws the seats from a "gameDetail" list sent by the server without a hand change;
    /// GetPlayingPlayerData also refreshes counterPlayer and the local side-pot display.
    /// </summary>
    private void RefreshGamePlayers(SocketIO.SocketIOEvent e)
    {
        Debug.Log("REFRESH GAME PLAYERS: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
    }

    //Code SNG
    public void moveToPoker()
    {
        // Reloads the Poker scene by name; FinishTournament invokes it three seconds after a
        // rank-1 result in tournament state 1.
        SceneUtility.ChangeScene("Poker");
    }

    //SNG Next Board
    private void GetWinnerSuccess(SocketIOEvent e)
    {
        // Handles the move to the next board after a round. The handler stores the zone and
        // tournament ids globally, updates gameId so AddBasicData sends it, and asks the server to
        // join the new game. The server then replies with "join new tournament game success".
        Debug.Log("GET WINNER: " + e.data.ToString());

        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        // Marks a request as in flight so JoinAGame and LoginToServer do not send another one
        // meanwhile.
        isLoggingIn = true;
        int tournamentState = APIUtility.GetInt(gameData, "tournamentState");
        StaticData.zoneIdTournament = APIUtility.GetInt(gameData, "zoneId");
        StaticData.tournamentId = APIUtility.GetInt(gameData, "tournamentId");
        gameId = ""+APIUtility.GetInt(gameData, "gameId");
        int newGameId = APIUtility.GetInt(gameData, "newGameId");

        // Resets the table's popups before the new board is joined.
        pokerUI.SetPopUpDefaultCondition();

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["zoneId"] = StaticData.zoneIdTournament + "";
        data["tournamentState"] = tournamentState + "";
        data["tournamentId"] = StaticData.tournamentId + "";
        data["newGameId"] = newGameId + "";
        Debug.Log("JOIN FINAL TOURNAMENT GAME: " + data["zoneId"]);
        // Sent through SendDataViaSocket, which adds tournamentId, gameId, sessionId and playerId
        // to these four fields.
        SendDataViaSocket("join new tournament game", data);
    }

    /// <summary>
    /// Sets up a tournament table after moving to a new board. It shows "Please Wait" rather than a
    /// countdown, rebuilds the seats from gameDetail, and seats the local player if the list
    /// contains them. The flow is the same as JoinPokerTournamentSuccess apart from the countdown
    /// text.
    /// </summary>
    private void JoinNewTournamentSuccess(SocketIOEvent e)
    {
        Debug.Log("JOIN NEW TOURNAMENT: " + e.data.ToString());

        string json = e.data.ToString();
        Dictionary<string, object> temp = Json.Deserialize(json) as Dictionary<string, object>;

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        int status = APIUtility.GetInt(gameData, "status");
        int playerId = APIUtility.GetInt(gameData, "playerId");
        int tournamentId = APIUtility.GetInt(gameData, "tournamentId");
        int countdown = APIUtility.GetInt(gameData, "countdown");
        int countdownType = APIUtility.GetInt(gameData, "countdownType");

        // Shows the tournament panel with a waiting text until TournamentStartCountdown or
        // StartTournamentGameSuccess replaces it.
        pokerUI.PanelTournament.SetActive(true);
        pokerUI.TimerTournament.text = "Please Wait";

        isGameJoined = true;
        setIsStartOfGame(true);
        pokerUI.SetPopUpDefaultCondition();
        pokerUI.setTextRoundTitle("Please");
        pokerUI.setTextRound("Wait");
        pokerUI.setTournamentIdText("" + tournamentId);
        // Allows the sit-here button to send a seat request again.
        PokerSystem.pokerInstance.isPressSitHere = false;

        pokerUI.loadingTableIcon.SetActive(false);

        long playerChip = 0;
        int myPlayerId = StaticData.playerId;
        string playerCard1 = string.Empty;
        string playerCard2 = string.Empty;

        counterTimeOut = 0;
        // Replaces the selected table data with a fresh object, so any blind or currency values
        // from the previous board are gone before SetTableChipSprite runs.
        StaticData.selectedTableData = new GameTableData();
        pokerUI.SetTableChipSprite();

        // For tournaments this reads "gameId"; a missing or zero id keeps the previous gameId.
        SaveGameId(gameData);
		
		pokerUI.txtGameID.text = gameId.ToString();

		//Fill in data
		List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
		pokerGameplay.FillActivePlayers(playingPlayers);
		pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);


		List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
		for (int i=0; i < playingPlayers.Count; i++)
		{
            PokerPlayerCard cardPlayer = new PokerPlayerCard();
            cardPlayer.playerId = playingPlayers[i].playerID;
            cardPlayer.holeCard.Add(playingPlayers[i].card1);
            cardPlayer.holeCard.Add(playingPlayers[i].card2);
            playerCards.Add(cardPlayer);
		}

		int currentPlayer = 0;
		long currentPot = 0;
		// A new board starts with an empty pot display.
		pokerGameplay.UpdatePotValue(currentPot);

		// Registers the session on the socket before the table is marked as not exiting.
		RegisterSession();
		isGoingToExit = false;

		GlobalSystem.instance.StopAnnounce();
        // Mobile builds report a daily-active event through AppsFlyer with a success flag.
        if (Application.isMobilePlatform)
        {
            Dictionary<string, string> valuesToPass = new Dictionary<string, string>();
            valuesToPass.Add("af_success", "1");
            AppsFlyer.trackRichEvent("af_DAU", valuesToPass);
        }

			pokerGameplay.isPlaying = true;
			pokerUI.txtGameID.text = gameId.ToString();
			PokerPlayerData playerData = null;

            // Finds the local player's entry; if the id appears nowhere, playerData stays null and
            // the seating block below is skipped.
            for(int i=0; i < playingPlayers.Count; i++)
			{
				if(StaticData.playerId == playingPlayers[i].playerID)
				{
					playerData = playingPlayers[i];
					playerChip = playingPlayers[i].playerChips;
					playerCard1 = playerData.card1;
					playerCard2 = playerData.card2;
				}
            }
                
			// Seats the local player only once: isSit must be false and the player must be in the
			// list.
			if (!(pokerGameplay.isSit == true) && playerData != null && pokerGameplay.isSit == false)
			{
				// The local seat comes from the server list, so the second FillPlayerSeat call
				// lays out the table around it.
				seatPosition = playerData.seatPosition;
					pokerGameplay.isSit = true;

					pokerGameplay.SetPlayerChip(playerChip);

					PokerGamePlaySystem.instance.clearNonFoldedPlayers();
					// Counts as still in the hand every player whose status is neither fold nor
					// empty.
					for (int i=0; i < playingPlayers.Count; i++)
					{
						if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
						{
							PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
						}
					}
					
					Debug.Log("SUCCESS");					
					pokerUI.SetAllPlayerCardHide();
					pokerUI.HideActionMenu();
					// Clears the local hole cards, which stay empty until a hand start event deals
					// new ones.
					pokerUI.SetPlayerCard(null,null);
					pokerUI.SetGlobalChipAnimation();

					pokerUI.SetUIStandUpCondition(false);
					pokerUI.SetPlayerMenuInit(playerData);
			}

		// Redraws the seats now that seatPosition may have changed.
		pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
    }

    //SNG Next Board
    private void FinishTournament(SocketIOEvent e)
    {
        // Reads the final tournament ranking. Only the local player's entry with rank 1 produces a
        // popup; other ranks show nothing here.
        Debug.Log("FINISH TOURNAMENT: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        isFinishTournament = true;
        counterTimeOut = 0;
        counterGoToFinalRound = 0;
       

        // The event must contain "rankList"; indexing a dictionary with a missing key throws.
        List<object> rankListTournament = gameData["rankList"] as List<object>;
        int stateTournament = APIUtility.GetInt(gameData, "tournamentState");

        int playerIdTournament = 0;
        int finalRank = 0;
        for(int a=0; a<rankListTournament.Count; a++)
        {
            Dictionary<string, object> playing = rankListTournament[a] as Dictionary<string, object>;
            playerIdTournament = APIUtility.GetInt(playing, "playerId");
            if(playerIdTournament == StaticData.playerId)
            {
                finalRank = APIUtility.GetInt(playing, "rank");
                if(finalRank == 1)
                {
                    // In tournament state 1 the winner goes on to the final round: the popup has
                    // no callback, and moveToPoker reloads the table three seconds later. Any
                    // other state is treated as the final round, and the popup returns to the
                    // lobby.
                    if(stateTournament == 1)
                    {
                        //regular
                        GlobalSystem.instance.SetPopupSingleBtn("Congratulations!","You will go to final round!",null);
                        Invoke("moveToPoker",3);

                    }else
                    {
                        //final round
                        GlobalSystem.instance.SetPopupSingleBtn("Congratulations!","You are the champion!",backToLobby);
                    }
                    
                }
            }
        }
    }

	/// <summary>
	/// Rebuilds a tournament table after a reconnect. The steps run in this order: state flags and
	/// ids, waiting countdown or started panel, round text, currency, saved id and token, the local
	/// player's bet choices, community cards, players and seats, pot and active bet, then the local
	/// seat, turn menu, hole cards, and each player's fold or all-in state.
	/// </summary>
	private void ReconnectPokerTournament(SocketIOEvent e)
    {
        Debug.Log("RECONNECT POKER TOURNAMENT: " + e.data.ToString());
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        // Also marks the sit-and-go flag as started, which this handler sets as well.
        isSNGGameStarted = true;

        isGameJoined = true;
        setIsStartOfGame(true);
        pokerUI.SetMenuAuto(true);
        PokerSystem.pokerInstance.isPressSitHere = false;
        // Hides the reconnect notice that GlobalSystem shows while the link is down.
        GlobalSystem.instance.textReconnect.gameObject.SetActive(false);

        long playerChip = 0;
        int myPlayerId = StaticData.playerId;

        currentPlayer = APIUtility.GetInt(gameData, "currentPlayer");
        int coinTypeId = APIUtility.GetInt(gameData, "coinTypeId");
        roundSNG = APIUtility.GetInt(gameData, "round");
        gameIdTemp = APIUtility.GetInt(gameData, "gameId");
		StaticData.tournamentId = APIUtility.GetInt(gameData, "tournamentId");
        int isTournamentStarted = APIUtility.GetInt(gameData, "tournamentStarted");

        int playerId = APIUtility.GetInt(gameData, "playerId");
        int countdown = APIUtility.GetInt(gameData, "countdown");
        int countdownType = APIUtility.GetInt(gameData, "countdownType");
        // "tournamentStarted" 0 means waiting: the countdown panel appears only when countdownType
        // is 1. A value of 1 hides the panel and marks the tournament started for the watchdog.
        if(isTournamentStarted == 0)
        {
            isTournamentStart = false;

            pokerUI.setTournamentIdText("" + StaticData.tournamentId);
            if(countdownType == 1)
            {
                pokerUI.PanelTournament.SetActive(true);
                pokerUI.setTextTimerTournament(countdown, countdownType);
            }

        }else if(isTournamentStarted == 1){
			isTournamentStart = true;

            pokerUI.PanelTournament.SetActive(false);
            pokerUI.setTournamentIdText("" + StaticData.tournamentId);

        }


        // Round 0 is shown as the waiting text instead of a number.
        if(roundSNG != 0)
        {
            SetRoundText(roundSNG);
        }else
        {
            pokerUI.setTextRoundTitle("Please");
            pokerUI.setTextRound("Wait");
        }

        string cardPlayer = string.Empty;
        string cardPlayer2 = string.Empty;

        // Replaced with a fresh object before the currency is set, so only blindCurrencyId is
        // restored here.
        StaticData.selectedTableData = new GameTableData();
        // Maps coinTypeId 1, 2 and 3 to silver, gold and diamond; any other value leaves the fresh
        // table data's default currency.
        switch (coinTypeId)
        {
            case 1:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
                break;
            case 2:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.gold;
                break;
            case 3:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.diamond;
                break;
            default:
                break;
        }

        pokerUI.SetTableChipSprite();
        pokerUI.SetAllPlayerCardHide();

        SaveGameId(gameData);
        // Stores the token that later start and winner requests send back.
        GetToken(gameData);

        // "playerChoices" must hold a "raise" list of at least two numbers, minimum first. The
        // (long) casts work because MiniJSON returns integer numbers as long; a decimal value in
        // that list would make the cast throw.
        Dictionary<string, object> betChoice = gameData["playerChoices"] as Dictionary<string, object>;
        long checkValue = APIUtility.GetLong(betChoice, "check");
        long callValue = APIUtility.GetLong(betChoice, "call");
        List<object> raiseValueList = betChoice["raise"] as List<object>;
        long minRaise = (long)raiseValueList[0];
        long maxRaise = (long)raiseValueList[1];

        long foldValue = APIUtility.GetLong(betChoice, "fold");
        long allInValue = APIUtility.GetLong(betChoice, "all_in");

        // Exactly five slots are read, so "comCard" must have at least five entries; "-1" marks a
        // card not dealt yet and is skipped. Example: three card ids followed by "-1", "-1" shows
        // a three-card board.
        List<object> cCard = gameData["comCard"] as List<object>;
        List<string> communityCards = new List<string>();
        for (int i=0; i<5; i++)
        {
            if(cCard[i].ToString() != "-1")
            {
                communityCards.Add(cCard[i].ToString());
            }
        }
        pokerGameplay.ShowCommunityCard(communityCards);
        pokerUI.txtGameID.text = gameId.ToString();

       
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

		// Hole cards are only shown once the tournament has started; before that every seat stays
		// card-less.
		List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
        if(isTournamentStarted == 1)
        {
                for(int i=0; i < playingPlayers.Count; i++)
                {
                PokerPlayerCard playerCard = new PokerPlayerCard();
                            playerCard.playerId = playingPlayers[i].playerID;
                            playerCard.holeCard.Add(playingPlayers[i].card1);
                            playerCard.holeCard.Add(playingPlayers[i].card2);
                            playerCards.Add(playerCard);
                }
                pokerGameplay.SetHoleCardDisplay(playerCards);
        }

        long currentPot = GetPot(gameData);
        pokerGameplay.UpdatePotValue(currentPot);
        Debug.Log("SEHABIS UPDATE POT");

        RegisterSession();
        isGoingToExit = false;

        // A non-zero currentPlayer starts that player's turn timer and highlight.
        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }

        GlobalSystem.instance.StopAnnounce();
        pokerGameplay.isPlaying = true;
        pokerUI.txtGameID.text = gameId.ToString();
        // Finds the local player's entry; the last match wins if the id appears more than once.
        PokerPlayerData playerData = null;

        for(int i=0; i < playingPlayers.Count; i++)
        {
            if(StaticData.playerId == playingPlayers[i].playerID)
            {
                playerData = playingPlayers[i];
                playerChip = playingPlayers[i].playerChips;
                cardPlayer = playerData.card1;
                cardPlayer2 = playerData.card2;
            }
        }

		if(isTournamentStarted == 1)
		{
			pokerGameplay.SetPlayerCardData(playerCards);
		}


        // Seats the local player only when not already seated and present in the list; a player
        // who was already seated keeps their earlier seat and menu state.
        if (!(pokerGameplay.isSit == true) && playerData != null && pokerGameplay.isSit == false)
        {
            seatPosition = playerData.seatPosition;
            pokerGameplay.isSit = true;
            pokerGameplay.SetPlayerChip(playerChip);

            PokerGamePlaySystem.instance.clearNonFoldedPlayers();
            for (int i=0; i < playingPlayers.Count; i++)
            {
                if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
                {
                    PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
                }
            }
            

            pokerUI.SetAllPlayerCardHide();
            pokerUI.SetGlobalChipAnimation();
            // On the local player's turn the server's bet choices go into PokerGamePlaySystem, and
            // the call, all-in and raise limits are copied back into this class's caches so
            // SendAction and the community-card handlers see the same values.
            if (currentPlayer == StaticData.playerId)
            {
                pokerGameplay.setCheckValueTemp(checkValue);
                pokerGameplay.setCallValueTemp(callValue);
                pokerGameplay.setMinRaiseValueTemp(minRaise);
                pokerGameplay.setMaxRaiseValueTemp(maxRaise);
                pokerGameplay.setFoldValueTemp(foldValue);
                pokerGameplay.setAllInValueTemp(allInValue);

                callValueTemp = pokerGameplay.getCallValueTemp();
                allInValueTemp = pokerGameplay.getAllInValueTemp();
                raiseMinTemp = pokerGameplay.getMinRaiseValueTemp();
                raiseMaxTemp = pokerGameplay.getMaxRaiseValueTemp();

                pokerGameplay.RefreshPlayerMenuUI();
            }
            else
            {
                // When it is someone else's turn, the auto-action menu appears unless the hand is
                // already at showdown.
                if (!pokerGameplay.getIsShowDown())
                {
                    pokerUI.SetMenuAuto(true);
                }
                else
                {
                    pokerUI.HideActionMenu();
                }
            }
            // currentPlayer 0 means nobody is acting, so the menu is hidden even if the branch
            // above showed it.
            if (currentPlayer == 0)
            {
                pokerUI.HideActionMenu();
            }
            if (isTournamentStarted == 1)
            {
                PokerGamePlaySystem.instance.SetPlayerHoleCard(cardPlayer, cardPlayer2);
            }
            pokerUI.SetUIStandUpCondition(false);
            pokerUI.SetPlayerMenuInit(playerData);
        }

        // Redraws the seats around the restored seatPosition.
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        if(isTournamentStarted == 1)
        {
            if(playingPlayers.Count >= 2)
            {
                for(int i=0; i < playingPlayers.Count; i++)
                {
                            PokerPlayerCard playerCard = new PokerPlayerCard();
                            playerCard.playerId = playingPlayers[i].playerID;
                            playerCard.holeCard.Add(playingPlayers[i].card1);
                            playerCard.holeCard.Add(playingPlayers[i].card2);
                            playerCards.Add(playerCard);
                }
                pokerGameplay.SetHoleCardDisplay(playerCards);
            }
        }
        

        

        // statusPlayer was just refreshed by GetPlayingPlayerData, so this shows the folded look
        // only if the server says the local player folded.
        if (statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.SetPlayerStatusFold(false);
        }
        else
        {
            pokerUI.SetPlayerStatusFold(true);
        }

        // Before the tournament starts, the local player is shown as folded and without cards
        // regardless of status.
        if(isTournamentStarted == 0)
        {
            pokerUI.SetPlayerStatusFold(true);
            pokerUI.SetPlayerCard(null, null);
        }

        // Applies each player's status to their seat; for the local player, isFold 1 or an all-in
        // status also sets the gameplay flag and hides the action menu.
        for(int i=0; i < playingPlayers.Count; i++)
        {
            pokerUI.SetOtherPlayerStatus(pokerGameplay.GetPlayerSeatIndex(playingPlayers[i].playerID), playingPlayers[i].status, playingPlayers[i].playerID);

            if(playingPlayers[i].playerID == StaticData.playerId)
            {
                if(playingPlayers[i].isFold == 1)
                {
                    pokerGameplay.isFold = true;
                    pokerUI.HideActionMenu();
                }
                if(playingPlayers[i].status == EnumData.PokerPlayerActionType.all_in)
                {
                    pokerGameplay.isAllIn = true;
                    pokerUI.HideActionMenu();
                }
            }
        }

        // Hides the loading icon once the table is fully rebuilt.
        pokerUI.loadingTableIcon.SetActive(false);
    }

	/// <summary>
	/// Sent when the reconnect window has closed; only the player named in the event gets the
	/// expiry popup, which returns to the lobby.
	/// </summary>
	private void ReconnectPokerTournamentExpired(SocketIOEvent e)
	{
        Debug.Log("RECONNECT POKER GAME EXPIRED TOURNAMENT: " + e.data.ToString());
        counterTimeOut = 0;
        
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        int playerId = APIUtility.GetInt(gameData, "playerId");
        if (playerId == StaticData.playerId)
        {
            pokerUI.SetPopupSingleBtn("global_title_whoops","poker_game_expired","btn_ok",backToLobby);
        }
    }

    /// <summary>
    /// Tournament showdown. It stops timers, shows the table announcement, rebuilds the non-folded
    /// list, flips cards when more than one hand remains, credits each winner, and schedules the
    /// win and jackpot animations. Finally it sets the pot to the sum of the winning pots and
    /// highlights the winners' cards.
    /// </summary>
    private void ShowWinnerTournament(SocketIO.SocketIOEvent e)
    {
        Debug.Log("SHOW WINNER TOURNAMENT: " + e.data.ToString());

        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;

        pokerGameplay.StopAllTimer();
        pokerGameplay.setIsShowDown(true);

        pokerUI.SetTableAnnouncement(true, string.Empty);
        pokerUI.HideActionMenu();

        // Disables the hover card unless the local player folded; the player loop below also
        // disables it when their isFold is 0.
        if(statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.disableHoverCard();
        }

        // Reports the local player as still online with isDisconnect 0.
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["isDisconnect"] = "0";
        data["playerId"] = "" + StaticData.playerId;
        SendDataViaSocket("check online", data);

        long totalPot = 0;

        // get non folded players
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.clearNonFoldedPlayers();
        for (int i=0; i < playingPlayers.Count; i++)
        {
            if (playingPlayers[i].isFold == 0)
            {
                pokerGameplay.addNonFoldedPlayers(playingPlayers[i]);
            }

            if(playingPlayers[i].playerID == StaticData.playerId )
            {
                if(playingPlayers[i].isFold == 0)
                {
                    pokerUI.disableHoverCard();
                }
            }

        }
        Debug.Log("NON FOLDED PLAYERS: " + pokerGameplay.getCountNonFoldedPlayers());
        // A hand won by everyone else folding leaves one non-folded player, so no cards are
        // flipped.
        if (pokerGameplay.getCountNonFoldedPlayers() > 1)
        {
            pokerGameplay.FlipAllPlayerCard();
        }

        //Code SNG
        pokerGameplay.StopAllTimer();

        Debug.Log("AFTER STOP ALL TIMER");

        pokerUI.txtGameID.text = gameId.ToString();
        PokerSystem.pokerInstance.isPressSitHere = false;
        // Blocks further action events until RestartTournamentGameSuccess sets this again.
        isAcceptAction = false;
        List<int> winnerIds = new List<int>();

        // Each "winner_detail" entry is one winner; entries that are not objects are skipped. For
        // each winner, the seat chips are set to "gameCoin" and the winning pot is taken off their
        // bet display.
        List<object> winningResults = gameData["winner_detail"] as List<object>;
        for (int i=0; i<winningResults.Count; i++)
        {
            Dictionary<string, object> result = winningResults[i] as Dictionary<string, object>;
            if (result == null)
            {
                continue;
            }

            long newIDChip = APIUtility.GetLong(result, "gameCoin");
            long winningPot = APIUtility.GetLong(result, "pot");
            int playerID = APIUtility.GetInt(result, "id");
            float playerPoint = APIUtility.GetFloat(result, "gamePoint");
            string combination = APIUtility.GetString(result, "hand");

            //Code Jackpot
            int jackpotWinner = APIUtility.GetInt(result, "isJackpotWinner");

            // Total shown as the pot after showdown; for example, two split pots of 300 and 150
            // show 450.
            totalPot += winningPot;
            int winFlag = APIUtility.GetInt(result, "winFlag");

            long jackpotTotal = APIUtility.GetLong(result, "jackpotTotal");
            winnerIds.Add(playerID);
            pokerGameplay.UpdatePlayerChip(playerID, newIDChip);
            pokerGameplay.UpdatePlayerChipAndBet(playerID, -winningPot);
            Debug.Log("winner: " + playerID);
            // Writes the win to the history at once and plays the winner animation one second
            // later.
            StartCoroutine(UpdateWinnerDelay(playerID, combination, winFlag, winningPot));

            // Jackpot winners get a second animation 3.5 seconds later with the jackpot total and
            // the player's new chips.
            if (jackpotWinner == 1)
            {
                StartCoroutine(UpdateJackpotWinnerDelay(playerID, jackpotTotal, combination, newIDChip));
            }

            // For the local player only, the string form of "gamePoint" selects the share prompt's
            // hand name. Example: 6.2 formats as "6.2", which contains "6.", so the prompt names
            // "Full House". Only the first matching branch runs, and its hand and chip count are
            // kept in combinationHandCard and winCoins.
            if (playerPoint.ToString().Contains("4.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight"});
            }else if (playerPoint.ToString().Contains("5.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Flush"});
            }else if (playerPoint.ToString().Contains("6.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Full House"});
            }else if (playerPoint.ToString().Contains("7.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Four of Kind"});
            }else if (playerPoint.ToString().Contains("8.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight Flush"});
            }else if (playerPoint.ToString().Contains("9.") == true && playerID == StaticData.playerId)
            {
                
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Royal Flush"});
            }
        }
        Debug.Log("AFTER WINNER DETAIL");
        PokerGamePlaySystem.instance.UpdatePotValue(totalPot);
        pokerGameplay.HighlightWinnerCard(winnerIds);

    }

    /// <summary>
    /// Starts a new tournament hand in place. It updates the round, hides the side-pot markers of
    /// the players recorded at the last hand start, saves a new game id if one is sent, accepts
    /// actions again, resets auto-action and animations, and restarts the table logic.
    /// </summary>
    private void RestartTournamentGameSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("RESTART TOURNAMENT: " + e.data.ToString());

        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        roundSNG = APIUtility.GetInt(gameData, "round");

        // Resets the side-pot total display to zero.
        pokerUI.AnimateSidePotText(0);

        for(int i = 0; i < playersIdTempList.Count; i++)
        {
            pokerUI.HidePlayerSidePotBet(playersIdTempList[i]);
        }

        SaveGameId(gameData);

        SetRoundText(roundSNG);
        isAcceptAction = true;
        // Lets the next hand start event rebuild the table.
        pokerGameplay.isUpdateTable = true;
        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();
        pokerUI.winAnimation.InactiveAnimation();
        pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
        // Cleared before RestartGame so the per-hand restart in RestartGame does not run again for
        // this hand.
        pokerGameplay.isOkToRestart = false;
        pokerGameplay.RestartGame();
    }

    /// <summary>
    /// Removes eliminated tournament players. For each id in "playerLeft", the local player is
    /// stood up and shown a game-over popup that returns to the lobby. Every listed id is also
    /// written to the history and removed from play, and the seats are redrawn.
    /// </summary>
    private void RemovePlayerTournament(SocketIOEvent e)
    {
        Debug.Log("REMOVE PLAYER TOURNAMENT: " + e.data.ToString());

        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;

        int rank = 0;

        List<object> playerLeft = gameData["playerLeft"] as List<object>;

        // Parsed twice: one list is used for the redraws below, the other is kept for
        // DelayShowBtnSitHere.
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);

        playingPlayersGlobal = GetPlayingPlayerData(gameData);

        for(int i = 0; i < playerLeft.Count; i++)
        {
            // "playerLeft" entries come from MiniJSON as long values; concatenating them to ""
            // gives digits that int.Parse accepts, so 1234 becomes "1234" and then 1234.
            if (int.Parse("" + playerLeft[i]) == StaticData.playerId)
            {
                pokerUI.loadingTableIcon.SetActive(true);
                pokerGameplay.isSit = false;
                pokerGameplay.isPlaying = false;
                pokerUI.SetUIStandUpCondition(true);
                pokerUI.SetAllPlayerCardHide();

                pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
                pokerUI.ChangeAutoAction();

                GlobalSystem.instance.SetPopupSingleBtn("Game Over", "You have been eliminated. ", backToLobby);

                
            }

            pokerGameplay.HistoryPlayerStandUp(int.Parse("" + playerLeft[i]));
            
            pokerGameplay.RemoveHoverCard(int.Parse("" + playerLeft[i]));
            pokerGameplay.RemovePlayerFromPlay(int.Parse("" + playerLeft[i]));
            pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
        }

        

        // Hides the player menu whenever the local player no longer holds a seat.
        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }

    }

    /// <summary>
    /// Shows the new board cards and clears the round's bet chips. Example: after an action that
    /// left call, all-in, raise minimum and raise maximum all at -1, the action menu is hidden as
    /// well.
    /// </summary>
    private void UpdateCommunityCardTournament(SocketIOEvent e)
    {
        Debug.Log("UPDATE COM CARD TOURNAMENT: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;

        List<string> communityCard = GetCommunityCard(gameData);

        pokerGameplay.ShowCommunityCard(communityCard);
        pokerUI.SetPlayerBetHide();
        if (callValueTemp == -1 && allInValueTemp == -1 && raiseMinTemp == -1 && raiseMaxTemp == -1)
        {
            pokerUI.HideActionMenu();
        }
        pokerGameplay.HideAllPlayersBet();
    }

    /// <summary>
    /// Applies one tournament betting action. While isAcceptAction is false (between showdown and
    /// restart) the event is dropped unparsed. Otherwise the action and the next player's choices
    /// are read into PokerPlayerAction, the choices are cached for SendAction, side-pot markers are
    /// refreshed, and PokerGamePlaySystem processes the action last, after the caches are filled.
    /// </summary>
    private void PokerActionTournamentSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("POKER ACTION TOURNAMENT: " + e.data.ToString());
        string json = e.data.ToString();
        if (!isAcceptAction)
        {
            return;
        }
        counterTimeOut = 0;

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        PokerPlayerAction playerAction = new PokerPlayerAction();
        playerAction.playerDoingActionId = APIUtility.GetInt(gameData, "playerId");
        playerAction.nextPlayerId = APIUtility.GetInt(gameData, "nextPlayer");
        playerAction.actionType = (EnumData.PokerPlayerActionType) APIUtility.GetInt(gameData, "actionType");
        playerAction.raiseValue = APIUtility.GetLong(gameData, "raise");
        playerAction.playerId = APIUtility.GetInt(gameData, "playerId");
        playerAction.playerChip = APIUtility.GetLong(gameData, "gameCoin");
        playerAction.playerTotalBet = APIUtility.GetLong(gameData, "gameRaiseTemp");
        playerAction.isSmallBigBlind = APIUtility.GetInt(gameData, "isSmallBigBlind");
        playerAction.totalPot = APIUtility.GetLong(gameData, "totalPot");

        // "nextPlayerChoices" must hold a "raise" list of at least two integers, minimum then
        // maximum, as MiniJSON longs.
        Dictionary<string, object> nextPlayerAvailableActions = gameData["nextPlayerChoices"] as Dictionary<string, object>;
        playerAction.check = APIUtility.GetLong(nextPlayerAvailableActions, "check");
        playerAction.call = APIUtility.GetLong(nextPlayerAvailableActions, "call");
        List<object> raiseValueList = nextPlayerAvailableActions["raise"] as List<object> ;
        playerAction.raiseMin = (long) raiseValueList[0];
        playerAction.raiseMax = (long) raiseValueList[1];
        playerAction.fold = APIUtility.GetLong(nextPlayerAvailableActions, "fold");
        playerAction.all_in = APIUtility.GetLong(nextPlayerAvailableActions, "all_in");

        // Tournament actions carry the id as "gameId"; the sit-and-go version reads "SNGId".
        gameIdTemp = APIUtility.GetInt(gameData, "gameId");
        //Round Sit N Go round depend from server
        roundSNG = APIUtility.GetInt(gameData, "round");

        callValueTemp = playerAction.call;
        allInValueTemp = playerAction.all_in;
        playerIdTemp = playerAction.playerId;
        raiseMinTemp = playerAction.raiseMin;
        raiseMaxTemp = playerAction.raiseMax;

        actionTypeTemp = APIUtility.GetInt(gameData, "actionType");

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        // A positive sidePotBet shows that player's side-pot chip; zero or less hides it.
        for(int i=0; i < playingPlayers.Count; i++)
        {
            Debug.Log("player id: " + playingPlayers[i].playerID + " side pot bet: " + playingPlayers[i].sidePotBet);
            if(playingPlayers[i].sidePotBet > 0)
            {
                pokerUI.SetPlayerSidePotBet(playingPlayers[i].playerID, playingPlayers[i].sidePotBet);
            }else
            {
                pokerUI.HidePlayerSidePotBet(playingPlayers[i].playerID);
            }
        }

        pokerGameplay.ProcessPlayerAction(playerAction);
    }

    /// <summary>
    /// A player has left a tournament table. For the local player the seat UI is cleared and the
    /// sit-here button is hidden, then shown again one second later through DelayShowBtnSitHere.
    /// For any player, history, hover card, play state and seats are updated.
    /// </summary>
    private void ExitTableTournamentSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("EXIT TABLE TOURNAMENT: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");

        int playerId = APIUtility.GetInt(gameData, "playerId");

        counterTimeOut = 0;

        pokerUI.txtGameID.text = gameId.ToString();

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);

        playingPlayersGlobal = GetPlayingPlayerData(gameData);

        if(playerId == StaticData.playerId)
        {
            pokerUI.loadingTableIcon.SetActive(true);
            pokerGameplay.isSit = false;
            pokerGameplay.isPlaying = false;
            pokerUI.SetUIStandUpCondition(true);
            pokerUI.SetAllPlayerCardHide();

            pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
            pokerUI.ChangeAutoAction();

            pokerGameplay.isShowBtnSitHere = false;
            // Invoked by name, so renaming DelayShowBtnSitHere breaks this call silently.
            Invoke("DelayShowBtnSitHere",1f);
        }
        pokerGameplay.HistoryPlayerStandUp(playerId);
        pokerGameplay.RemoveHoverCard(playerId);
        pokerGameplay.RemovePlayerFromPlay(playerId);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }
    }

    /// <summary>
    /// Deals a new tournament hand. It marks the tournament and sit-and-go flags as started, sets
    /// the round and tournament id texts, fills seats, records player ids for the later restart
    /// cleanup, and builds one PokerPlayerCard per player with the dealer flagged. It then hands
    /// the cards to the table with an empty board.
    /// </summary>
    private void StartTournamentGameSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("START TOURNAMENT GAME: " + e.data.ToString());
        string json = e.data.ToString();
        
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        isTournamentStart = true;
        
        roundSNG = APIUtility.GetInt(gameData, "round");
        int tournamentId = APIUtility.GetInt(gameData, "tournamentId");
        // "dealerId" arrives as a string; int.Parse throws if it is not a number.
        int dealerId = int.Parse(APIUtility.GetString(gameData, "dealerId"));
        counterTimeOut = 0;
        isSNGGameStarted = true;

        SetRoundText(roundSNG);
        pokerUI.PanelTournament.SetActive(false);
        pokerUI.setTournamentIdText("" + tournamentId);
        pokerUI.enableHoverCard();

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        
        

        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
        isSitAndGoStart = true;

        // Each hand starts with a zero pot display.
        PokerGamePlaySystem.instance.UpdatePotValue(0);

        // Cleared and refilled so RestartTournamentGameSuccess hides exactly this hand's players'
        // side-pot markers.
        playersIdTempList.Clear();
        for (int i = 0; i < playingPlayers.Count; i++)
		{
            List<string> cardList = new List<string>();
            cardList.Add(playingPlayers[i].card1);
            cardList.Add(playingPlayers[i].card2);
            
            playersIdTempList.Add(playingPlayers[i].playerID);

			PokerPlayerCard cardPlayer = new PokerPlayerCard();
			cardPlayer.playerId = playingPlayers[i].playerID;
			// Exactly the player whose id equals dealerId is marked dealer; if no id matches, no
			// card is flagged.
			if(cardPlayer.playerId == dealerId)
			{
				cardPlayer.isDealer = true;
			}else
			{
				cardPlayer.isDealer = false;
			}

			for (int j = 0; j < cardList.Count; j++)
			{
				cardPlayer.holeCard.Add(cardList[j].ToString());
			}
            playerCards.Add(cardPlayer);
        }

        
        // Clears this class's start flag but sets the gameplay one before UpdateGameTable; the two
        // flags are separate.
        setIsStartOfGame(false);

        pokerGameplay.SetHoleCardDisplay(playerCards);

        pokerGameplay.SetPlayerCardData(playerCards);
 
        List<string> EMPTY = new List<string>();

        pokerGameplay.isStartOfGame = true;
        pokerGameplay.UpdateGameTable(EMPTY,playerCards);
        
    }

    /// <summary>
    /// Shows the tournament panel and the countdown value with its type on each tick the server
    /// sends.
    /// </summary>
    private void TournamentStartCountdown(SocketIOEvent e)
    {
        Debug.Log("TOURNAMENT START COUNTDOWN: " + e.data.ToString());
        string json = e.data.ToString();
        pokerUI.PanelTournament.SetActive(true);

        counterTimeOut = 0;

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        int countdown = APIUtility.GetInt(gameData, "countdown");
        int countdownType = APIUtility.GetInt(gameData, "countdownType");
        
        pokerUI.setTextTimerTournament(countdown, countdownType);
        

    }

    /// <summary>
    /// First join to a tournament table. It shows the tournament panel with the countdown, sets
    /// waiting texts, clears the table data, saves the id, fills seats, resets the pot, registers
    /// the session and seats the local player if listed. Apart from the countdown, the flow is the
    /// same as JoinNewTournamentSuccess.
    /// </summary>
    private void JoinPokerTournamentSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("JOIN POKER TOURNAMENT SUCCESS: " + e.data.ToString());
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        // The panel is shown before parsing so the countdown text set below lands on a visible
        // panel.
        pokerUI.PanelTournament.SetActive(true);

        Dictionary<string, object> gameData2 = Json.Deserialize(json) as Dictionary<string, object>;

        int status = APIUtility.GetInt(gameData2, "status");
        int playerId = APIUtility.GetInt(gameData2, "playerId");
        int tournamentId = APIUtility.GetInt(gameData2, "tournamentId");
        int countdown = APIUtility.GetInt(gameData2, "countdown");
        int countdownType = APIUtility.GetInt(gameData2, "countdownType");

        counterTimeOut = 0;
        isGameJoined = true;
        setIsStartOfGame(true);
        pokerUI.setTextRoundTitle("Please");
        pokerUI.setTextRound("Wait");
        pokerUI.setTextTimerTournament(countdown,countdownType);
        pokerUI.setTournamentIdText("" + tournamentId);
        PokerSystem.pokerInstance.isPressSitHere = false;

        pokerUI.loadingTableIcon.SetActive(false);

        long playerChip = 0;
        int myPlayerId = StaticData.playerId;
        string playerCard1 = string.Empty;
        string playerCard2 = string.Empty;
        StaticData.selectedTableData = new GameTableData();
        pokerUI.SetTableChipSprite();

        // A positive "gameId" replaces the tournament id that JoinGameTournament put in gameId.
        SaveGameId(gameData2);
		
		pokerUI.txtGameID.text = gameId.ToString();

		//Fill in data
		List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData2);
		pokerGameplay.FillActivePlayers(playingPlayers);
		pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);


		List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
		for (int i=0; i < playingPlayers.Count; i++)
		{
            PokerPlayerCard cardPlayer = new PokerPlayerCard();
            cardPlayer.playerId = playingPlayers[i].playerID;
            cardPlayer.holeCard.Add(playingPlayers[i].card1);
            cardPlayer.holeCard.Add(playingPlayers[i].card2);
            playerCards.Add(cardPlayer);
		}

		int currentPlayer = 0;
		long currentPot = 0;
		pokerGameplay.UpdatePotValue(currentPot);

		RegisterSession();
		isGoingToExit = false;

		GlobalSystem.instance.StopAnnounce();
        // Mobile builds report a daily-active event through AppsFlyer, as on the new-board join.
        if (Application.isMobilePlatform)
        {
            Dictionary<string, string> valuesToPass = new Dictionary<string, string>();
            valuesToPass.Add("af_success", "1");
            AppsFlyer.trackRichEvent("af_DAU", valuesToPass);
        }

            pokerGameplay.isPlaying = true;
            pokerUI.txtGameID.text = gameId.ToString();
            PokerPlayerData playerData = null;

            for(int i=0; i < playingPlayers.Count; i++)
            {
                if(StaticData.playerId == playingPlayers[i].playerID)
                {
                    playerData = playingPlayers[i];
                    playerChip = playingPlayers[i].playerChips;
                    playerCard1 = playerData.card1;
                    playerCard2 = playerData.card2;
                }
            }
                
			// Seats the local player only on the first join that lists them while isSit is still
			// false.
			if (!(pokerGameplay.isSit == true) && playerData != null && pokerGameplay.isSit == false)
			{
				
                seatPosition = playerData.seatPosition;
					
				pokerGameplay.isSit = true;

				pokerGameplay.SetPlayerChip(playerChip);

				PokerGamePlaySystem.instance.clearNonFoldedPlayers();
				for (int i=0; i < playingPlayers.Count; i++)
				{
					if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
					{
						PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
					}
				}
				
				Debug.Log("SUCCESS");					
				pokerUI.SetAllPlayerCardHide();
				pokerUI.HideActionMenu();
				pokerUI.SetPlayerCard(null,null);
				pokerUI.SetGlobalChipAnimation();

				pokerUI.SetUIStandUpCondition(false);
				pokerUI.SetPlayerMenuInit(playerData);

			}

		pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

    }
    
    /// <summary>
    /// Same expiry handling as the tournament version: only the named player gets the popup, which
    /// returns to the lobby.
    /// </summary>
    private void ReconnectPokerGameExpiredSNG(SocketIOEvent e)
    {
        Debug.Log("RECONNECT POKER GAME EXPIRED SNG: " + e.data.ToString());
        counterTimeOut = 0;
        
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        int playerId = APIUtility.GetInt(gameData, "playerId");
        if (playerId == StaticData.playerId)
        {
            pokerUI.SetPopupSingleBtn("global_title_whoops","poker_game_expired","btn_ok",backToLobby);
        }
    }

    /// <summary>
    /// Rebuilds a sit-and-go table after a reconnect, in the same order as the tournament version.
    /// The game is always treated as started, so hole cards are always shown. The round text is set
    /// at once, and the currency is written into the existing selected table data.
    /// </summary>
    private void ReconnectPokerGameSNG(SocketIOEvent e)
    {
        Debug.Log("RECONNECT POKER GAME SNG: " + e.data.ToString());
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        isSNGGameStarted = true;

        isGameJoined = true;
        setIsStartOfGame(true);
        PokerSystem.pokerInstance.isPressSitHere = false;
        GlobalSystem.instance.textReconnect.gameObject.SetActive(false);

        long playerChip = 0;
        int myPlayerId = StaticData.playerId;
        currentPlayer = APIUtility.GetInt(gameData, "currentPlayer");
        int coinTypeId = APIUtility.GetInt(gameData, "coinTypeId");
        roundSNG = APIUtility.GetInt(gameData, "round");
        // Sit-and-go events carry the game id as "SNGId".
        gameIdTemp = APIUtility.GetInt(gameData, "SNGId");
        SetRoundText(roundSNG);

        string cardPlayer = string.Empty;
        string cardPlayer2 = string.Empty;

        // Maps coinTypeId 1, 2 and 3 to silver, gold and diamond; other values keep the current
        // currency.
        switch (coinTypeId)
        {
            case 1:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
                break;
            case 2:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.gold;
                break;
            case 3:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.diamond;
                break;
            default:
                break;
        }

        pokerUI.SetTableChipSprite();
        

        SaveGameId(gameData);
        GetToken(gameData);

        // The "raise" entry must be a list of at least two integers, read as MiniJSON longs.
        Dictionary<string, object> betChoice = gameData["playerChoices"] as Dictionary<string, object>;
        long checkValue = APIUtility.GetLong(betChoice, "check");
        long callValue = APIUtility.GetLong(betChoice, "call");
        List<object> raiseValueList = betChoice["raise"] as List<object>;
        long minRaise = (long)raiseValueList[0];
        long maxRaise = (long)raiseValueList[1];

        long foldValue = APIUtility.GetLong(betChoice, "fold");
        long allInValue = APIUtility.GetLong(betChoice, "all_in");


        // Reads exactly five "comCard" slots and skips "-1" placeholders.
        List<object> cCard = gameData["comCard"] as List<object>;
        List<string> communityCards = new List<string>();
        for (int i=0; i<5; i++)
        {
            if(cCard[i].ToString() != "-1")
            {
                communityCards.Add(cCard[i].ToString());
            }
        }
        pokerGameplay.ShowCommunityCard(communityCards);
        pokerUI.txtGameID.text = gameId.ToString();

       
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

		List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
		for (int i=0; i < playingPlayers.Count; i++)
		{
            PokerPlayerCard playerCard = new PokerPlayerCard();
            playerCard.playerId = playingPlayers[i].playerID;
            playerCard.holeCard.Add(playingPlayers[i].card1);
            playerCard.holeCard.Add(playingPlayers[i].card2);
            playerCards.Add(playerCard);
		}
		pokerGameplay.SetHoleCardDisplay(playerCards);
        long currentPot = GetPot(gameData);
        pokerGameplay.UpdatePotValue(currentPot);
        Debug.Log("SEHABIS UPDATE POT");

        RegisterSession();
        isGoingToExit = false;

        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }

        GlobalSystem.instance.StopAnnounce();
        pokerGameplay.isPlaying = true;
        pokerUI.txtGameID.text = gameId.ToString();
        PokerPlayerData playerData = null;

        for(int i=0; i < playingPlayers.Count; i++)
        {
            if(StaticData.playerId == playingPlayers[i].playerID)
            {
                playerData = playingPlayers[i];
                playerChip = playingPlayers[i].playerChips;
                cardPlayer = playerData.card1;
                cardPlayer2 = playerData.card2;
            }
        }
        // Card data is stored for every player before the local seat is restored.
        pokerGameplay.SetPlayerCardData(playerCards);

        if (!(pokerGameplay.isSit == true) && playerData != null && pokerGameplay.isSit == false)
        {
            seatPosition = playerData.seatPosition;
            pokerGameplay.isSit = true;
            pokerGameplay.SetPlayerChip(playerChip);

            PokerGamePlaySystem.instance.clearNonFoldedPlayers();
            for (int i=0; i < playingPlayers.Count; i++)
            {
                if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
                {
                    PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
                }
            }
            
            pokerUI.SetAllPlayerCardHide();
            pokerUI.SetGlobalChipAnimation();
            // On the local player's turn the bet choices go into PokerGamePlaySystem and are
            // mirrored into this class's caches for SendAction.
            if (currentPlayer == StaticData.playerId)
            {
                pokerGameplay.setCheckValueTemp(checkValue);
                pokerGameplay.setCallValueTemp(callValue);
                pokerGameplay.setMinRaiseValueTemp(minRaise);
                pokerGameplay.setMaxRaiseValueTemp(maxRaise);
                pokerGameplay.setFoldValueTemp(foldValue);
                pokerGameplay.setAllInValueTemp(allInValue);

                callValueTemp = pokerGameplay.getCallValueTemp();
                allInValueTemp = pokerGameplay.getAllInValueTemp();
                raiseMinTemp = pokerGameplay.getMinRaiseValueTemp();
                raiseMaxTemp = pokerGameplay.getMaxRaiseValueTemp();

                pokerGameplay.RefreshPlayerMenuUI();
            }
            else
            {
                if (!pokerGameplay.getIsShowDown())
                {
                    pokerUI.SetMenuAuto(true);
                }
                else
                {
                    pokerUI.HideActionMenu();
                }
            }
            if (currentPlayer == 0)
            {
                pokerUI.HideActionMenu();
            }
            PokerGamePlaySystem.instance.SetPlayerHoleCard(cardPlayer, cardPlayer2);
            pokerUI.SetUIStandUpCondition(false);
            pokerUI.SetPlayerMenuInit(playerData);
        }
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

		// With two or more players, the list is rebuilt after the seat redraw and shown again so
		// the cards follow the final seat layout.
		if(playingPlayers.Count >= 2)
		{
			playerCards.Clear();
			for (int i=0; i < playingPlayers.Count; i++)
			{
				PokerPlayerCard playerCard = new PokerPlayerCard();
				playerCard.playerId = playingPlayers[i].playerID;
				playerCard.holeCard.Add(playingPlayers[i].card1);
				playerCard.holeCard.Add(playingPlayers[i].card2);
				playerCards.Add(playerCard);
			}
			pokerGameplay.SetHoleCardDisplay(playerCards);
		}
        

        // Shows or clears the folded look from the status GetPlayingPlayerData just stored.
        if (statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.SetPlayerStatusFold(false);
        }
        else
        {
            pokerUI.SetPlayerStatusFold(true);
        }

        // Per-seat statuses; the local player's fold or all-in also sets the gameplay flag and
        // hides the action menu.
        for(int i=0; i < playingPlayers.Count; i++)
        {
            pokerUI.SetOtherPlayerStatus(pokerGameplay.GetPlayerSeatIndex(playingPlayers[i].playerID), playingPlayers[i].status, playingPlayers[i].playerID);

            if(playingPlayers[i].playerID == StaticData.playerId)
            {
                if(playingPlayers[i].isFold == 1)
                {
                    pokerGameplay.isFold = true;
                    pokerUI.HideActionMenu();
                }
                if(playingPlayers[i].status == EnumData.PokerPlayerActionType.all_in)
                {
                    pokerGameplay.isAllIn = true;
                    pokerUI.HideActionMenu();
                }
            }
        }
    }

	private void PokerBackToLobby(SocketIOEvent e)
	{
		// The server ended this table session; the popup's button returns to the lobby.
		Debug.Log("BACK TO LOBBY: " + e.data.ToString());
		pokerUI.SetPopupSingleBtn("global_title_whoops","poker_game_disconnect","btn_ok",backToLobby);
	}

	private void ReconnectExpired(SocketIOEvent e)
	{
		// Only the player named in the event gets the expiry popup; other clients ignore it apart
		// from resetting the watchdog.
		Debug.Log("RECONNECT EXPIRED: " + e.data.ToString());
		counterTimeOut = 0;
		string info = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(info) as Dictionary<string, object>;

        int playerId = APIUtility.GetInt(gameData, "playerId");
        if (playerId == StaticData.playerId)
		{
            pokerUI.SetPopupSingleBtn("global_title_whoops","poker_game_expired","btn_ok",backToLobby);
        }
	}

	private void backToLobby()
	{		
		// Refreshes the coin balance before loading the lobby scene.
		GlobalSystem.instance.refreshPlayerCoin();
		SceneUtility.ChangeScene("Lobby");
	}

    /// <summary>
    /// Rebuilds a regular table after a reconnect. An inactive game shows a session-expired popup
    /// and stops there. Otherwise the handler saves id and token, reads the local player's bet
    /// choices, shows the board, seats, cards and pot, and re-requests a pending seat. It then
    /// restores the turn, the local seat and menu, the player statuses and isRegularStart.
    /// </summary>
    private void ReconnectPokerGame(SocketIOEvent e)
    {
        Debug.Log("RECONNECT POKER GAME: " + e.data.ToString());
        counterTimeOut = 0;
        isGameJoined = true;
        setIsStartOfGame(true);
        PokerSystem.pokerInstance.isPressSitHere = false;
        string json = e.data.ToString();
        GlobalSystem.instance.textReconnect.gameObject.SetActive(false);

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        long playerChip = 0;
        int myPlayerId = StaticData.playerId;
        currentPlayer = APIUtility.GetInt(gameData, "currentPlayer");
        int coinTypeId = APIUtility.GetInt(gameData, "coinTypeId");
        // Jackpot total shown on the table.
        long jackpotValue = APIUtility.GetLong(gameData, "jackpotValue");

        string cardPlayer = string.Empty;
        string cardPlayer2 = string.Empty;
        switch (coinTypeId)
        {
            case 1:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.silver;
                break;
            case 2:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.gold;
                break;
            case 3:
                StaticData.selectedTableData.blindCurrencyId = EnumData.CurrencyType.diamond;
                break;
            default:
                break;
        }

        pokerUI.SetTableChipSprite();
        pokerUI.SetTableJackpotInfo(jackpotValue);
        

        // The channel is forced to 1 on reconnect.
        StaticData.selectedTableData.channelID = 1;

        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType)APIUtility.GetInt(gameData, "gameStatus");

		// An inactive game ends the handler before any id, token or seat is stored; the popup,
		// raised at most once, leaves the table on confirm.
		if(gameStatus == EnumData.PokerGameStatusType.inactive)
        {
            if(myPlayerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;                
                string strError = APIUtility.GetString(gameData, "message");
                pokerUI.SetPopupSingleBtn(string.Empty,"This table session has expired, please try again." + strError,string.Empty,ExitTableWhenFailSocket);
                pokerUI.SetPopupSingleBtn(string.Empty,"poker_table_session_expired",string.Empty,ExitTableWhenFailSocket);
            }
				
			return;
		}
		
        SaveGameId(gameData);
        GetToken(gameData);
        
        // The "raise" entry must be a list of at least two integer values, minimum first.
        Dictionary<string, object> betChoice = gameData["playerChoices"] as Dictionary<string, object>;
        long checkValue = APIUtility.GetLong(betChoice, "check");
        long callValue = APIUtility.GetLong(betChoice, "call");
        List<object> raiseValueList = betChoice["raise"] as List<object>;
        long minRaise = (long)raiseValueList[0];
        long maxRaise = (long)raiseValueList[1];

        long foldValue = APIUtility.GetLong(betChoice, "fold");
        long allInValue = APIUtility.GetLong(betChoice, "all_in");


        // Five "comCard" slots are read; "-1" placeholders are skipped.
        List<object> cCard = gameData["comCard"] as List<object>;
        List<string> communityCards = new List<string>();
        for (int i=0; i<5; i++)
        {
            if(cCard[i].ToString() != "-1")
            {
                communityCards.Add(cCard[i].ToString());
            }
        }
        pokerGameplay.ShowCommunityCard(communityCards);
        pokerUI.txtGameID.text = gameId.ToString();

       
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

		List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
		for (int i=0; i < playingPlayers.Count; i++)
		{
            PokerPlayerCard playerCard = new PokerPlayerCard();
            playerCard.playerId = playingPlayers[i].playerID;
            playerCard.holeCard.Add(playingPlayers[i].card1);
            playerCard.holeCard.Add(playingPlayers[i].card2);
            playerCards.Add(playerCard);
		}

        pokerGameplay.SetPlayerCardData(playerCards);
        pokerGameplay.SetHoleCardDisplay(playerCards);

        long currentPot = GetPot(gameData);
        pokerGameplay.UpdatePotValue(currentPot);

        RegisterSession();
        isGoingToExit = false;

        // A seat asked for before a restart is requested again once the table is back.
        if(isRestartAndSeat)
        {
            isRestartAndSeat = false;
            RequestASeat(temporarySeatPosition);
        }

        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }

        GlobalSystem.instance.StopAnnounce();
        pokerGameplay.isPlaying = true;
        pokerUI.txtGameID.text = gameId.ToString();
        PokerPlayerData playerData = null;

        for(int i=0; i < playingPlayers.Count; i++)
        {
            if(StaticData.playerId == playingPlayers[i].playerID)
            {
                playerData = playingPlayers[i];
                playerChip = playingPlayers[i].playerChips;
                cardPlayer = playerData.card1;
                cardPlayer2 = playerData.card2;
            }
        }

        // The inactive check inside this block can only return if gameStatus was inactive, which
        // already returned earlier, so in practice this block seats the player.
        if (!(pokerGameplay.isSit == true))
        {
            if (playerData != null && pokerGameplay.isSit == false)
            {
                if(gameStatus == EnumData.PokerGameStatusType.inactive)
                {
                    if(myPlayerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
                    {
                        isPopupRematchmakingIsOn= true;
                        pokerUI.SetPopupSingleBtn(string.Empty, "poker_seat_failed",string.Empty, ExitTableAndRejoinGame);
                    }
                    return;
                }
                seatPosition = playerData.seatPosition;
                pokerGameplay.isSit = true;

                pokerGameplay.SetPlayerChip(playerChip);

                PokerGamePlaySystem.instance.clearNonFoldedPlayers();
                for (int i=0; i < playingPlayers.Count; i++)
                {
                    if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
                    {
                        PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
                    }
                }
                
                pokerUI.SetAllPlayerCardHide();
                pokerUI.SetGlobalChipAnimation();
                // On the local player's turn the choices are pushed into the table logic and
                // mirrored into this class's caches.
                if (currentPlayer == StaticData.playerId)
                {
                    pokerGameplay.setCheckValueTemp(checkValue);
                    pokerGameplay.setCallValueTemp(callValue);
                    pokerGameplay.setMinRaiseValueTemp(minRaise);
                    pokerGameplay.setMaxRaiseValueTemp(maxRaise);
                    pokerGameplay.setFoldValueTemp(foldValue);
                    pokerGameplay.setAllInValueTemp(allInValue);

                    callValueTemp = pokerGameplay.getCallValueTemp();
                    allInValueTemp = pokerGameplay.getAllInValueTemp();
                    raiseMinTemp = pokerGameplay.getMinRaiseValueTemp();
                    raiseMaxTemp = pokerGameplay.getMaxRaiseValueTemp();

                    pokerGameplay.RefreshPlayerMenuUI();
                }
                else
                {
                    if (!pokerGameplay.getIsShowDown())
                    {
                        pokerUI.SetMenuAuto(true);
                    }
                    else
                    {
                        pokerUI.HideActionMenu();
                    }
                }
                if (currentPlayer == 0)
                {
                    pokerUI.HideActionMenu();
                }
                
                PokerGamePlaySystem.instance.SetPlayerHoleCard(cardPlayer, cardPlayer2);
                
                pokerUI.SetUIStandUpCondition(false);
                pokerUI.SetPlayerMenuInit(playerData);
            }

			// With two or more players and a game that is not active, state 1 is set so
			// UpdateGameState will ask to start.
			if (playingPlayers.Count >= 2 && gameStatus != EnumData.PokerGameStatusType.active)
			{
				SetGameState(1);
			}
        }
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

		if(playingPlayers.Count >= 2)
		{
			playerCards.Clear();
			for (int i=0; i < playingPlayers.Count; i++)
			{
				PokerPlayerCard playerCard = new PokerPlayerCard();
				playerCard.playerId = playingPlayers[i].playerID;
				playerCard.holeCard.Add(playingPlayers[i].card1);
				playerCard.holeCard.Add(playingPlayers[i].card2);
				playerCards.Add(playerCard);
			}
			pokerGameplay.SetHoleCardDisplay(playerCards);
		}
        

        if (statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.SetPlayerStatusFold(false);
        }
        else
        {
            pokerUI.SetPlayerStatusFold(true);
        }

        for(int i=0; i < playingPlayers.Count; i++)
        {
            pokerUI.SetOtherPlayerStatus(pokerGameplay.GetPlayerSeatIndex(playingPlayers[i].playerID), playingPlayers[i].status, playingPlayers[i].playerID);

            if(playingPlayers[i].playerID == StaticData.playerId)
            {
                if(playingPlayers[i].isFold == 1)
                {
                    pokerGameplay.isFold = true;
                    pokerUI.HideActionMenu();
                }
                if(playingPlayers[i].status == EnumData.PokerPlayerActionType.all_in)
                {
                    pokerGameplay.isAllIn = true;
                    pokerUI.HideActionMenu();
                }
            }
        }

		// More than one player means the regular watchdog may raise its popup on silence.
		if(playingPlayers.Count > 1)
		{
			isRegularStart = true;
		}else
		{
			isRegularStart = false;
		}

    }

    /// <summary>
    /// Freezes the table between turns: timers stop, profile glows go off, the action menu hides
    /// and an empty announcement is shown.
    /// </summary>
    private void disableNextPlayer(SocketIOEvent e)
    {
        Debug.Log("disable next player: " + e.data.ToString());
        pokerGameplay.StopAllTimer();
        pokerUI.turnAllProfileGlowOff();
        pokerUI.HideActionMenu();
        pokerUI.SetTableAnnouncement(true, "");
    }

	/// <summary>
	/// Regular-table showdown. It stops timers, reports the player online, rebuilds the non-folded
	/// list from isFold, credits each winner, and schedules the win and jackpot animations. It sets
	/// the pot to the sum of the won pots, flips cards when more than one hand remains, and
	/// highlights the winners.
	/// </summary>
	private void showWinnerNew(SocketIOEvent e)
	{        
		pokerGameplay.StopAllTimer();
		pokerGameplay.setIsShowDown(true);

		pokerUI.SetTableAnnouncement(true, "");
		pokerUI.HideActionMenu();

		Dictionary<string, string> data = new Dictionary<string, string>();
		data["isDisconnect"] = "0";
		data["playerId"] = "" + StaticData.playerId;
		// Reports the local player online before the event is parsed.
		SendDataViaSocket("check online", data);
		
		counterTimeOut = 0;

        Debug.Log("Show Winner New: " + e.data.ToString());

		string json = e.data.ToString();
		Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

		long totalPot = 0;

		// get non folded players
		List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
		pokerGameplay.clearNonFoldedPlayers();
		for (int i=0; i < playingPlayers.Count; i++)
		{
			if (playingPlayers[i].isFold == 0)
			{
				pokerGameplay.addNonFoldedPlayers(playingPlayers[i]);
			}

            if(playingPlayers[i].playerID == StaticData.playerId )
            {
                if(playingPlayers[i].isFold == 0)
                {
                    pokerUI.disableHoverCard();
                }
            }
		}
		Debug.Log("NON FOLDED PLAYERS: " + pokerGameplay.getCountNonFoldedPlayers());

		pokerGameplay.StopAllTimer();

        pokerUI.txtGameID.text = gameId.ToString();
        PokerSystem.pokerInstance.isPressSitHere = false;
        // Drops action events until the next hand start sets this again.
        isAcceptAction = false;
		List<int> winnerIds = new List<int>();

		// Entries that are not objects are skipped; each winner's chips are set to "gameCoin" and
		// the pot is taken off their bet display.
		List<object> winningResults = gameData["winner_detail"] as List<object>;
		for (int i=0; i<winningResults.Count; i++)
		{
			Dictionary<string, object> result = winningResults[i] as Dictionary<string, object>;
			if (result == null)
			{
				continue;
			}

			long newIDChip = APIUtility.GetLong(result, "gameCoin");
			long winningPot = APIUtility.GetLong(result, "pot");
			int playerID = APIUtility.GetInt(result, "id");
			float playerPoint = APIUtility.GetFloat(result, "gamePoint");
			string combination = APIUtility.GetString(result, "hand");

            //Code Jackpot
            int jackpotWinner = APIUtility.GetInt(result, "isJackpotWinner");

			totalPot += winningPot;
			int winFlag = APIUtility.GetInt(result, "winFlag");

            long jackpotTotal = APIUtility.GetLong(result, "jackpotTotal");
			winnerIds.Add(playerID);
			pokerGameplay.UpdatePlayerChip(playerID, newIDChip);
			pokerGameplay.UpdatePlayerChipAndBet(playerID, -winningPot);
			Debug.Log("winner: " + playerID);
			StartCoroutine(UpdateWinnerDelay(playerID, combination, winFlag, winningPot));

			if (jackpotWinner == 1)
			{
				StartCoroutine(UpdateJackpotWinnerDelay(playerID, jackpotTotal, combination, newIDChip));
			}

			
			// For the local player only, the string form of "gamePoint" picks the hand name for
			// the share prompt. Example: 4.7 formats as "4.7", which contains "4.", so the prompt
			// names "Straight". Only the first match runs.
			if (playerPoint.ToString().Contains("4.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight"});
			}else if (playerPoint.ToString().Contains("5.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Flush"});
			}else if (playerPoint.ToString().Contains("6.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Full House"});
			}else if (playerPoint.ToString().Contains("7.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Four of Kind"});
			}else if (playerPoint.ToString().Contains("8.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight Flush"});
			}else if (playerPoint.ToString().Contains("9.") == true && playerID == StaticData.playerId)
			{
				combinationHandCard = combination;
				winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Royal Flush"});
			}
		}

		PokerGamePlaySystem.instance.UpdatePotValue(totalPot);

		// Cards are flipped only when at least two players reached showdown.
		if(pokerGameplay.getCountNonFoldedPlayers() > 1)
		{
			pokerGameplay.FlipAllPlayerCard();
		}

		pokerGameplay.HighlightWinnerCard(winnerIds);


	}

	/// <summary>
	/// Shows new community cards for a regular table and clears the round's bets. The action menu
	/// is hidden when all four cached limits are -1, as in the sit-and-go and tournament versions.
	/// </summary>
	private void updateComCard(SocketIOEvent e)
	{
        Debug.Log("update community card: " + e.data.ToString());
		string json = e.data.ToString();
		Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
		counterTimeOut = 0;

		List<string> communityCard = GetCommunityCard(gameData);

		long pot = APIUtility.GetLong(gameData, "gamePot");
        
		pokerGameplay.ShowCommunityCard(communityCard);
		pokerUI.SetPlayerBetHide();
		if (callValueTemp == -1 && allInValueTemp == -1 && raiseMinTemp == -1 && raiseMaxTemp == -1)
		{
			pokerUI.HideActionMenu();
		}
		pokerGameplay.HideAllPlayersBet();
    }

    #endregion


    #region implementation

    /// <summary>
    /// Turns "gameDetail" into the list the table uses. Entries with seatPosition 0 or less are
    /// left out, a playerId seen twice keeps its first entry, and the result is sorted by seat.
    /// Example: seats 3, 0 and 1 give two players ordered seat 1 then seat 3. Side effects: the
    /// local player's status goes into statusPlayer, their side-pot texts are updated, and
    /// counterPlayer is set to the count.
    /// </summary>
    private List<PokerPlayerData> GetPlayingPlayerData(Dictionary<string, object> gameData)
    {
        // The event must contain "gameDetail"; a missing key throws.
        List<object> playerDataList = gameData["gameDetail"] as List<object>;

        List<PokerPlayerData> playingPlayers = new List<PokerPlayerData>();

        List<PokerPlayer> players = pokerUI.listPlayer;

        for (int i = 0; i < playerDataList.Count; i++)
        {
            Dictionary<string, object> temp = playerDataList[i] as Dictionary<string, object>;
            // Seat 0 or a missing seat marks an empty or standing entry, which is left out of the
            // list.
            int seatPosition = APIUtility.GetInt(temp, "seatPosition");

            if (seatPosition > 0)
            {
                PokerPlayerData playingPlayerData = new PokerPlayerData();
                playingPlayerData.playerName = APIUtility.GetString(temp, "playerName");
                playingPlayerData.playerID = APIUtility.GetInt(temp, "playerId");
                
                //Code Socket
                playingPlayerData.seatPosition = seatPosition;
                
                // Chips are read with GetInt, so they are held in int range before being stored.
                playingPlayerData.playerChips = APIUtility.GetInt(temp, "gameCoin");
                playingPlayerData.playerURLProfilePicture = APIUtility.GetString(temp, "avatar");
                playingPlayerData.profileHighestWin = APIUtility.GetLong(temp, "highest_win");
                playingPlayerData.profileTotalGames = APIUtility.GetInt(temp, "total_play");
                playingPlayerData.profileWinRatio = APIUtility.GetFloat(temp, "win_ratio");
                playingPlayerData.profileBestCard = APIUtility.GetString(temp, "best_card");
                playingPlayerData.currentBet = APIUtility.GetLong(temp, "gameRaiseTemp");
                playingPlayerData.seatPosition = seatPosition;

                // "isPlaying" is cast straight to the action-type enum that the status checks
                // elsewhere compare against.
                playingPlayerData.status = (EnumData.PokerPlayerActionType)APIUtility.GetInt(temp, "isPlaying");

                //Code Socket
                playingPlayerData.playerURLIconBadge = APIUtility.GetString(temp, "titlePath");
                playingPlayerData.isFold = APIUtility.GetInt(temp, "isFold");

                playingPlayerData.isHideStatus = APIUtility.GetBool(temp, "profile_status");
                // Every parse of the local player's entry overwrites statusPlayer, including
                // parses of winner and seat events.
                if(StaticData.playerId == playingPlayerData.playerID)
                {
                    statusPlayer = playingPlayerData.status;
                }


                playingPlayerData.titleName = APIUtility.GetString(temp, "title_name");
                playingPlayerData.achievementId = APIUtility.GetInt(temp, "achievement_id");
                playingPlayerData.sngFirstWinner = APIUtility.GetInt(temp, "sngFirstWinner");
                playingPlayerData.sngSecondWinner = APIUtility.GetInt(temp, "sngSecondWinner");
                playingPlayerData.sngThirdWinner = APIUtility.GetInt(temp, "sngThirdWinner");
                
                // "card" must be a list. An empty list gives two empty strings; otherwise it needs
                // at least two entries, read as the two hole cards.
                List<object> cardList = temp["card"] as List<object>;
                if (cardList.Count >0)
                {
                    playingPlayerData.card1 = cardList[0].ToString();
                    playingPlayerData.card2 = cardList[1].ToString();
                }else
                {
                    playingPlayerData.card1 = string.Empty;
                    playingPlayerData.card2 = string.Empty;
                }

                //Code Side Pot
                Dictionary<string, object> sidePot = temp["sidePot"] as Dictionary<string, object>;
                playingPlayerData.sidePotBet = APIUtility.GetLong(sidePot, "bets");
                playingPlayerData.sidePotTotal = APIUtility.GetLong(sidePot, "total");

                // Only the local player's side-pot total and bet marker are updated here; callers
                // that need other players' markers loop over the list themselves.
                if(StaticData.playerId == playingPlayerData.playerID)
                {
                    if(playingPlayerData.sidePotTotal > 0)
                    {
                        pokerUI.AnimateSidePotText(playingPlayerData.sidePotTotal);
                    }
                    if(playingPlayerData.sidePotBet > 0)
                    {
                        pokerUI.SetPlayerSidePotBet(StaticData.playerId,playingPlayerData.sidePotBet);
                    }else
                    {
                        pokerUI.HidePlayerSidePotBet(StaticData.playerId);
                    }
                }

                // Skips a second entry for the same playerId; the first entry's data is kept.
                if(playingPlayers.Find(x => x.playerID == playingPlayerData.playerID) == null)
                {
                    playingPlayers.Add(playingPlayerData);
                }
            }
        }

        //sort
        playingPlayers.Sort((x, y) => x.seatPosition.CompareTo(y.seatPosition));

        // Feeds the regular-table watchdog, which needs more than one player.
        counterPlayer = playingPlayers.Count;
        return playingPlayers;
    }

    /// <summary>
    /// Converts every "communityCard" entry to a string. Unlike the "comCard" scans, "-1" values
    /// are not filtered out.
    /// </summary>
    private List<string> GetCommunityCard(Dictionary<string, object> gameData)
    {
        List<object> communityDataList = gameData["communityCard"] as List<object>;

        List<string> communityCard = new List<string>();

        for (int i = 0; i < communityDataList.Count; i++)
        {
            communityCard.Add(communityDataList[i].ToString());
        }

        return communityCard;
    }

    /// <summary>
    /// The key for the id depends on the mode: sit-and-go uses "SNGId", regular and tournament use
    /// "gameId". An unknown mode returns 0, which SaveGameId ignores.
    /// </summary>
    private int GetGameId(Dictionary<string, object> data)
    {
        int id = 0;
        switch (StaticData.gameType)
        {
            case EnumData.PokerType.regular:
                id = APIUtility.GetInt(data, "gameId");
                break;
            case EnumData.PokerType.sit_n_go:
                id = APIUtility.GetInt(data, "SNGId");
                break;
            case EnumData.PokerType.tournament:
                id = APIUtility.GetInt(data, "gameId");
                break;
            default:
                break;
        }

        Debug.Log("ID: " + id);

        return id;
    }

    public void SetGameState(int state)
    {
        gameState = state;
    }

    /// <summary>
    /// Stores the id only when it is positive. Example: a reply without the key, or with 0, leaves
    /// the previous gameId in place.
    /// </summary>
    private void SaveGameId(Dictionary<string, object> data)
    {
        int newID = GetGameId(data);

        if (newID > 0)
        {
            gameId = newID.ToString();
            Debug.Log("GAME ID: " + gameId);
        }
       
    }

    /// <summary>
    /// Compares by string, so an event id of 42 matches a gameId of "42". StartGameSuccess and
    /// TipSuccess drop events from other games this way.
    /// </summary>
    private bool isValidGameId(Dictionary<string, object> data)
    {
        if (GetGameId(data).ToString().Equals(gameId) == true)
        {
            return true;
        }
        return false;
    }

    private void GetToken(Dictionary<string, object> data)
    {
        // Always overwrites the token, even when the key is missing.
        token = APIUtility.GetString(data, "token");
    }

    private long GetPot(Dictionary<string, object> gameData)
    {
        long pot = 0;
        pot = APIUtility.GetLong(gameData, "pot");

        return pot;
    }

    /// <summary>
    /// Adds the fields every request needs to the caller's dictionary: the id under the mode's key
    /// (regular "gameId", sit-and-go "sngId", tournament "tournamentId" plus "gameId"), then
    /// "sessionId" and "playerId". Keys written here replace any the caller set with the same name.
    /// </summary>
    private void AddBasicData(Dictionary<string, string> data)
    {
        Debug.Log("GAME ID: " + gameId);

        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            data["gameId"] = gameId;
        }
        else  if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            data["sngId"] = gameId;
        }else if (StaticData.gameType == EnumData.PokerType.tournament)
        {
            data["tournamentId"] = StaticData.tournamentId + "";
            data["gameId"] = gameId;
        }
        
        data["sessionId"] = StaticData.apiSession;
        
        data["playerId"] = StaticData.playerId.ToString();
    }

    #endregion

    #region Play Game - SOCKET.IO

    /// <summary>
    /// On a socket open, a regular table that is not yet joined sends its join again; other modes
    /// rejoin through CheckSocketConnection instead.
    /// </summary>
    private void SocketConnected(SocketIO.SocketIOEvent e)
    {
        if (!isGameJoined && StaticData.gameType == EnumData.PokerType.regular)
        {
            JoinAGame();
        }
    }

    private void SocketDisconnected(SocketIO.SocketIOEvent e)
    {
        // After a close, the next open or CheckSocketConnection pass may join again.
        isGameJoined = false;
    }

    public void tryReconnect()
    {
        // Points GlobalSystem at the reconnect address, then sends the reconnect request one
        // second later.
        GlobalSystem.instance.ChangePort(StaticData.reconnectGameUrl);
        Invoke("sendDataReconnect",1f);
    }
    public void sendDataReconnect()
    {
        // CancelInvoke with no name cancels every pending Invoke on this component, such as the
        // start request, restart, sit-here redraw and socket polling.
        CancelInvoke();
        Debug.Log("DATA SENT");
        // Registers the session before the reconnect request so the server can match the socket to
        // the player.
        RegisterSession();
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["type"] = "2";
        SendDataViaSocket("reconnect poker game", data);
    }

    /// <summary>
    /// Fills in the basic fields through AddBasicData and emits the event on the shared socket; the
    /// dictionary passed in is modified.
    /// </summary>
    public void SendDataViaSocket(string eventName, Dictionary<string, string> data)
    {
        AddBasicData(data);

        socketManager.EmitEvent(eventName, new JSONObject(data));
    }

    /// <summary>
    /// Called every 0.5 s by InvokeRepeating while the socket connects. Once it is connected and no
    /// request is in flight, the polling stops and the join for the current mode is sent.
    /// </summary>
    private void CheckSocketConnection()
    {
        if (socketManager.IsConnected == true && !isLoggingIn)
        {
            CancelInvoke("CheckSocketConnection");
            if (StaticData.gameType == EnumData.PokerType.sit_n_go)
                JoinGameSitNGo();
            else if (StaticData.gameType == EnumData.PokerType.tournament)
                JoinGameTournament();
            else
                JoinAGame();
        }
    }

    /// <summary>
    /// Restarts a four-second timer each time it is called during play. Starting the coroutine by
    /// name is what lets StopCoroutine with the same name cancel it; if four seconds pass without
    /// another call, GlobalSystem is flagged as disconnected.
    /// </summary>
    public void SetPingSession()
    {
        StopCoroutine("NotReceivedPing");
        if (pokerGameplay.isPlaying)
        {
            StartCoroutine("NotReceivedPing");
        }
    }

    private IEnumerator NotReceivedPing()
    {
        yield return new WaitForSeconds(4f);
        GlobalSystem.instance.SetFlagDisconnect();
        StopCoroutine("NotReceivedPing");
    }

    /// <summary>
    /// Sends the regular join, with checks in this order: the socket must be connected (otherwise
    /// connect and poll); an already joined game returns; a missing session starts a guest login
    /// whose callback comes back here; a request already in flight returns. With no saved reconnect
    /// the join carries zone, channel and room; otherwise a reconnect request goes out with gameId
    /// taken from the saved reconnect id.
    /// </summary>
    private void JoinAGame()
    {
        Debug.Log("JOIN A GAME");
        counterTimeOut = 0;

        if (!socketManager.IsConnected)
        {
            socketManager.Connect();

            Debug.Log("Connecting to socket");
            // Polls every half second until CheckSocketConnection sees the socket up and calls
            // this method again.
            InvokeRepeating("CheckSocketConnection", 0.5f, 0.5f);
            return;
        }

        if (isGameJoined)
        {
            return;
        }

        if (string.IsNullOrEmpty(StaticData.apiSession))
        {
            LoginToServer();
            return;
        }
        if (isLoggingIn)
        {
            return;
        }

        // Set before the emit so a second call while the reply is pending returns early.
        isLoggingIn = true;

        Dictionary<string, string> data = new Dictionary<string, string>();

        if(StaticData.reconnectIsExist == 0)
        {
            data["zoneId"] = StaticData.selectedTableData.zoneID.ToString();
            data["channel"] = StaticData.selectedTableData.channelID.ToString();
            data["roomId"] = StaticData.privateRoomID.ToString();
            SendDataViaSocket("join poker game", data);
        }else
        {
            data["type"] = "1";
            // gameId is set before sending so AddBasicData puts the saved game id into the
            // reconnect request.
            gameId = ""+StaticData.reconnectGameId;
            Debug.Log("SEND DATA FOR RECONNECT");
            Debug.Log("TYPE: " + data["type"]);
            Debug.Log("GAME ID: " + gameId);
            SendDataViaSocket("reconnect poker game", data);
        }
    }

    /// <summary>
    /// Gives any join six seconds. If no success has arrived by then, the in-flight flag is cleared
    /// and, in the Poker scene, a popup offers to leave the table, shown only once.
    /// </summary>
    private IEnumerator JoinGameTimeOut()
    {
        yield return new WaitForSeconds(6);
        if (!isGameJoined)
        {
            isLoggingIn = false;
            if(SceneUtility.currentScene=="Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;
                pokerUI.SetPopupSingleBtn("global_title_whoops",string.Empty,string.Empty,ExitTableWhenFailSocket);
            }
        }
    }

    // call back that join a game succeed
    private void JoinGameSuccess(SocketIO.SocketIOEvent e)
    {
        // Sets up a regular table after joining. An inactive game shows a session-expired popup
        // and stops. Otherwise the handler saves id and token, shows the board and blinds, fills
        // seats, records player ids, shows hole cards and pot, turns off the manual and auto
        // menus, registers the session, re-requests a pending seat, and starts the current turn's
        // timer.
        Debug.Log("Success join a game " + e.data.ToString());

        counterTimeOut = 0;

        isGameJoined = true;
        setIsStartOfGame(true);

        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        int playerId = APIUtility.GetInt(gameData, "playerId");
        currentPlayer = APIUtility.GetInt(gameData, "currentPlayer");
		EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType) APIUtility.GetInt(gameData, "gameStatus");
        // The room id is kept globally so a later rejoin sends the same room.
        StaticData.privateRoomID = APIUtility.GetInt(gameData,"roomId");

        // The currency id is cast straight to the currency enum.
        StaticData.selectedTableData.blindCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(gameData, "currencyId");
		
		// An inactive game ends the handler before the id or token is saved.
		if(gameStatus == EnumData.PokerGameStatusType.inactive)
        {
            if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;                
                string strError = APIUtility.GetString(gameData, "message");
                pokerUI.SetPopupSingleBtn(string.Empty,"This table session has expired, please try again." + strError,string.Empty,ExitTableWhenFailSocket);
                pokerUI.SetPopupSingleBtn(string.Empty,"poker_table_session_expired",string.Empty,ExitTableWhenFailSocket);
            }
				
			return;
		}

        SaveGameId(gameData);
        GetToken(gameData);

        List<object> cCard = gameData["comCard"] as List<object>;
        List<string> communityCards = new List<string>();
        // Reads five "comCard" slots; "-1" marks an undealt card and is skipped.
        for (int i = 0; i < 5; i++)
        {
            if (cCard[i].ToString() != "-1")
            {
                communityCards.Add(cCard[i].ToString());
            }
        }
        pokerGameplay.ShowCommunityCard(communityCards);
        pokerUI.txtGameID.text = gameId.ToString();

        
        // Falls back to blinds of 5 and 10. Example: a small blind of 0 becomes 5 and a big blind
        // of 0 becomes 10; a small blind of 20 with a big blind of 10 keeps 20 and raises the big
        // blind to 40.
        long blindSmall = StaticData.selectedTableData.blind_Small;
        long blindBig = StaticData.selectedTableData.blind_Big;
        if (blindSmall == 0) blindSmall = 5;
        if (blindBig <= blindSmall) blindBig = blindSmall * 2;
        

        pokerGameplay.SetBlindValue(blindSmall, blindBig);

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        // Records this table's players so RestartGameSuccess can hide their side-pot markers and
        // count them.
        playersIdTempList.Clear();
        for (int i=0; i<playingPlayers.Count; i++)
        {
            playersIdTempList.Add(playingPlayers[i].playerID);
        }

        // More than one player enables the regular watchdog popup.
        if(playingPlayers.Count > 1)
		{
			isRegularStart = true;
		}else
		{
			isRegularStart = false;
		}

        List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
        for (int i = 0; i < playingPlayers.Count; i++)
        {
            PokerPlayerCard cardPlayer = new PokerPlayerCard();
            cardPlayer.playerId = playingPlayers[i].playerID;
            cardPlayer.holeCard.Add(playingPlayers[i].card1);
            cardPlayer.holeCard.Add(playingPlayers[i].card2);
            playerCards.Add(cardPlayer);
        }
        pokerGameplay.SetHoleCardDisplay(playerCards);

        long currentPot = GetPot(gameData);
        pokerGameplay.UpdatePotValue(currentPot);

        // Turns off both action menus until the local player is seated and it is their turn.
        pokerUI.SetMenuManual(false, false, 0, true, false, false);
        pokerUI.SetMenuAuto(false);

        RegisterSession();
        isGoingToExit = false;

        if(isRestartAndSeat)
        {
            isRestartAndSeat = false;
            RequestASeat(temporarySeatPosition);
        }

        // A non-zero currentPlayer starts that player's turn display.
        if (currentPlayer != 0)
        {
            PokerGamePlaySystem.instance.SetActiveBetSession(currentPlayer);
        }

        GlobalSystem.instance.StopAnnounce();
    }

    // call back that join a game fail
    private void JoinGameFail(SocketIO.SocketIOEvent e)
    {
        // Join rejected. The in-flight and joined flags are cleared so a later JoinAGame can try
        // again. Status 2 hands the event to SocketManager's ban handling and stops; an "Online"
        // status logs out and shows the server message. Then the named player gets the join-failed
        // popup once.
        Debug.Log("Fail to join a game " + e.data.ToString());

        isGameJoined = false;
        isLoggingIn = false;
        setIsStartOfGame(true);
        counterTimeOut = 0;
        string info = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(info) as Dictionary<string, object>;
        int status = APIUtility.GetInt(gameData, "status");
        string message = APIUtility.GetString(gameData, "message");

        if (status == 2) // banned
        {
            socketManager.BanSuccess(e);
            return;
        }else if((EnumData.ConnectionVerificationIdType)status == EnumData.ConnectionVerificationIdType.Online)
        {
            GlobalSystem.instance.Logout();
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty,message,null);
        }

        int playerId = APIUtility.GetInt(gameData, "playerId");
        if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
        {
            isPopupRematchmakingIsOn = true;
            string strError = APIUtility.GetString(gameData, "message");
            pokerUI.SetPopupSingleBtn(string.Empty,"poker_join_fail",string.Empty,ExitTableWhenFailSocket);
        }
    }

    /// <summary>
    /// Shows "Round" with the number and refreshes the game id text, which sit-and-go and
    /// tournament handlers use after reading "round".
    /// </summary>
    public void SetRoundText(int round)
    {
        Debug.Log("SET ROUND TEXT TO " + round);
        pokerUI.setTextRoundTitle("Round");
        pokerUI.setTextRound(""+round);
        pokerUI.txtGameID.text = gameId.ToString();
    }

    /// <summary>
    /// Marks the sit-and-go as finished so the watchdog stops, and shows a win popup that returns
    /// to the lobby when the local player's rank in "rankList" is 1.
    /// </summary>
    private void FinishSNG(SocketIO.SocketIOEvent e)
    {
        Debug.Log("FINISH SNG: " + e.data.ToString());
        string json = e.data.ToString();
        isFinishSNG = true;
        counterTimeOut = 0;

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        List<object> rankListTournament = gameData["rankList"] as List<object>;

        int playerIdTournament = 0;
        int finalRank = 0;
        for(int a=0; a<rankListTournament.Count; a++)
        {
            Dictionary<string, object> playing = rankListTournament[a] as Dictionary<string, object>;
            playerIdTournament = APIUtility.GetInt(playing, "playerId");
            if(playerIdTournament == StaticData.playerId)
            {
                finalRank = APIUtility.GetInt(playing, "rank");
                if(finalRank == 1)
                {
                    GlobalSystem.instance.SetPopupSingleBtn("Congratulations!","You win this game!",backToLobby);
                }
            }
        }
    }

	/// <summary>
	/// Removes players knocked out of a sit-and-go. The local player's rank is read from the "rank"
	/// list, and if they are among "playerLeft" they are stood up and shown a game-over popup with
	/// their place. Every removed id is written to history and taken out of play, and the seats are
	/// redrawn.
	/// </summary>
	private void RemovePlayerSNG(SocketIOEvent e)
	{
		Debug.Log("REMOVE PLAYER SNG: " + e.data.ToString());

		string json = e.data.ToString();
        counterTimeOut = 0;

		Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
		int rank = 0;

		List<object> playerLeft = gameData["playerLeft"] as List<object>;

		List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);

		List<object> rankListMatch = gameData["rank"] as List<object>;

		// If the local player is missing from the "rank" list, rank stays 0 and no place text is
		// added.
		for(int i = 0; i < rankListMatch.Count; i++)
        {
            Dictionary<string, object> playing = rankListMatch[i] as Dictionary<string, object>;

            int id = APIUtility.GetInt(playing, "playerId");
            if(id == StaticData.playerId)
            {
                rank = APIUtility.GetInt(playing, "rank");
            }
        }

		playingPlayersGlobal = GetPlayingPlayerData(gameData);

        for(int i = 0; i < playerLeft.Count; i++)
        {
            if (int.Parse("" + playerLeft[i]) == StaticData.playerId)
            {

                var place = "";

                // Ranks 1 to 3 add a congratulation line to the popup. Example: rank 2 gives "You
                // have been eliminated. Congratulations you got 2nd place"; rank 4 or more gives
                // only the first sentence.
                switch(rank)
                {
                    case 3:
                        place = "Congratulations you got 3rd place";
                        break;
                    case 2:
                        place = "Congratulations you got 2nd place";
                        break;
                    case 1:
                        place = "Congratulations you got 1st place";
                        break;
                    default:
                        break;
                }

                pokerUI.loadingTableIcon.SetActive(true);
                pokerGameplay.isSit = false;
                pokerGameplay.isPlaying = false;
                pokerUI.SetUIStandUpCondition(true);
                pokerUI.SetAllPlayerCardHide();

                pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
                pokerUI.ChangeAutoAction();

                GlobalSystem.instance.SetPopupSingleBtn("Game Over", "You have been eliminated. " + place, backToLobby);

                
            }

            pokerGameplay.HistoryPlayerStandUp(int.Parse("" + playerLeft[i]));
            
            pokerGameplay.RemoveHoverCard(int.Parse("" + playerLeft[i]));
            pokerGameplay.RemovePlayerFromPlay(int.Parse("" + playerLeft[i]));
            pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
        }

        

        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }

	}

	/// <summary>
	/// Sit-and-go showdown, the same steps as the tournament version. The hover card is disabled
	/// unless the local player folded, the player is reported online, non-folded players come from
	/// isFold, and cards flip when more than one hand remains. Winners are credited and animated,
	/// and the pot shows the sum of winning pots.
	/// </summary>
	private void ShowWinnerSNG(SocketIO.SocketIOEvent e)
	{
		Debug.Log("SHOW WINNER SNG: " + e.data.ToString());

		string json = e.data.ToString();
		Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
		counterTimeOut = 0;

		pokerGameplay.StopAllTimer();
		pokerGameplay.setIsShowDown(true);

		pokerUI.SetTableAnnouncement(true, "");
		pokerUI.HideActionMenu();

		if(statusPlayer != EnumData.PokerPlayerActionType.fold)
        {
            pokerUI.disableHoverCard();
        }

		Dictionary<string, string> data = new Dictionary<string, string>();
        data["isDisconnect"] = "0";
        data["playerId"] = "" + StaticData.playerId;
        SendDataViaSocket("check online", data);

		long totalPot = 0;

		// get non folded players
		List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
		pokerGameplay.clearNonFoldedPlayers();
		for (int i=0; i < playingPlayers.Count; i++)
		{
			if (playingPlayers[i].isFold == 0)
			{
				pokerGameplay.addNonFoldedPlayers(playingPlayers[i]);
			}

            if(playingPlayers[i].playerID == StaticData.playerId )
            {
                if(playingPlayers[i].isFold == 0)
                {
                    pokerUI.disableHoverCard();
                }
            }

		}
		Debug.Log("NON FOLDED PLAYERS: " + pokerGameplay.getCountNonFoldedPlayers());

		if (pokerGameplay.getCountNonFoldedPlayers() > 1)
		{
			pokerGameplay.FlipAllPlayerCard();
		}

        //Code SNG
        pokerGameplay.StopAllTimer();

        Debug.Log("AFTER STOP ALL TIMER");

        pokerUI.txtGameID.text = gameId.ToString();
        PokerSystem.pokerInstance.isPressSitHere = false;
        // Actions are ignored from here until RestartGameSNGSuccess sets this again.
        isAcceptAction = false;
        List<int> winnerIds = new List<int>();

        List<object> winningResults = gameData["winner_detail"] as List<object>;
        for (int i=0; i<winningResults.Count; i++)
        {
            Dictionary<string, object> result = winningResults[i] as Dictionary<string, object>;
            if (result == null)
            {
                continue;
            }

            long newIDChip = APIUtility.GetLong(result, "gameCoin");
            long winningPot = APIUtility.GetLong(result, "pot");
            int playerID = APIUtility.GetInt(result, "id");
            float playerPoint = APIUtility.GetFloat(result, "gamePoint");
            string combination = APIUtility.GetString(result, "hand");
            

            //Code Jackpot
            int jackpotWinner = APIUtility.GetInt(result, "isJackpotWinner");

            totalPot += winningPot;
            int winFlag = APIUtility.GetInt(result, "winFlag");

            long jackpotTotal = APIUtility.GetLong(result, "jackpotTotal");
            winnerIds.Add(playerID);
            pokerGameplay.UpdatePlayerChip(playerID, newIDChip);
            pokerGameplay.UpdatePlayerChipAndBet(playerID, -winningPot);
            Debug.Log("winner: " + playerID);
            StartCoroutine(UpdateWinnerDelay(playerID, combination, winFlag, winningPot));

            if (jackpotWinner == 1)
            {
                StartCoroutine(UpdateJackpotWinnerDelay(playerID, jackpotTotal, combination, newIDChip));
            }

            // For the local player only, the text of "gamePoint" picks the share prompt's hand
            // name; 8.1 formats as "8.1" and selects "Straight Flush". Only the first match runs.
            if (playerPoint.ToString().Contains("4.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight"});
            }else if (playerPoint.ToString().Contains("5.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Flush"});
            }else if (playerPoint.ToString().Contains("6.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Full House"});
            }else if (playerPoint.ToString().Contains("7.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Four of Kind"});
            }else if (playerPoint.ToString().Contains("8.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Straight Flush"});
            }else if (playerPoint.ToString().Contains("9.") == true && playerID == StaticData.playerId)
            {
                combinationHandCard = combination;
                winCoins = newIDChip;
                GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "poker_share_facebook", pokerUI.ShareFacebook, null, string.Empty, string.Empty, new string[]{"Royal Flush"});
            }
        }
        Debug.Log("AFTER WINNER DETAIL");
        PokerGamePlaySystem.instance.UpdatePotValue(totalPot);
        pokerGameplay.HighlightWinnerCard(winnerIds);
	}

    /// <summary>
    /// Shows new sit-and-go community cards and clears the round's bets; the menu hides when all
    /// four cached limits are -1.
    /// </summary>
    private void updateComCardSNG(SocketIOEvent e)
    {
        Debug.Log("UPDATE COM CARD SNG: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;

        List<string> communityCard = GetCommunityCard(gameData);

        pokerGameplay.ShowCommunityCard(communityCard);
        pokerUI.SetPlayerBetHide();
        if (callValueTemp == -1 && allInValueTemp == -1 && raiseMinTemp == -1 && raiseMaxTemp == -1)
        {
            pokerUI.HideActionMenu();
        }
        pokerGameplay.HideAllPlayersBet();
    }

    /// <summary>
    /// Applies one sit-and-go betting action. While isAcceptAction is false the event is ignored.
    /// Otherwise it reads the action, the next player's choices and the round, caches the limits
    /// for SendAction, refreshes side-pot markers, and passes the action on last.
    /// </summary>
    private void actionSNGSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("ACTION SNG SUCCESS: " + e.data.ToString());
        string json = e.data.ToString();
        if (!isAcceptAction)
        {
            return;
        }
        counterTimeOut = 0;

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;

        PokerPlayerAction playerAction = new PokerPlayerAction();
        playerAction.playerDoingActionId = APIUtility.GetInt(gameData, "playerId");
        playerAction.nextPlayerId = APIUtility.GetInt(gameData, "nextPlayer");
        playerAction.actionType = (EnumData.PokerPlayerActionType) APIUtility.GetInt(gameData, "actionType");
        playerAction.raiseValue = APIUtility.GetLong(gameData, "raise");
        playerAction.playerId = APIUtility.GetInt(gameData, "playerId");
        playerAction.playerChip = APIUtility.GetLong(gameData, "gameCoin");
        playerAction.playerTotalBet = APIUtility.GetLong(gameData, "gameRaiseTemp");
        playerAction.isSmallBigBlind = APIUtility.GetInt(gameData, "isSmallBigBlind");
        playerAction.totalPot = APIUtility.GetLong(gameData, "totalPot");

        // "nextPlayerChoices" must contain a "raise" list of at least two integers, minimum then
        // maximum.
        Dictionary<string, object> nextPlayerAvailableActions = gameData["nextPlayerChoices"] as Dictionary<string, object>;
        playerAction.check = APIUtility.GetLong(nextPlayerAvailableActions, "check");
        playerAction.call = APIUtility.GetLong(nextPlayerAvailableActions, "call");
        List<object> raiseValueList = nextPlayerAvailableActions["raise"] as List<object> ;
        playerAction.raiseMin = (long) raiseValueList[0];
        playerAction.raiseMax = (long) raiseValueList[1];
        playerAction.fold = APIUtility.GetLong(nextPlayerAvailableActions, "fold");
        playerAction.all_in = APIUtility.GetLong(nextPlayerAvailableActions, "all_in");

        // Sit-and-go events carry the id as "SNGId", which SendAction sends back as SNGId.
        gameIdTemp = APIUtility.GetInt(gameData, "SNGId");
        //Round Sit N Go round depend from server
        roundSNG = APIUtility.GetInt(gameData, "round");

        callValueTemp = playerAction.call;
        allInValueTemp = playerAction.all_in;
        playerIdTemp = playerAction.playerId;
        raiseMinTemp = playerAction.raiseMin;
        raiseMaxTemp = playerAction.raiseMax;

        actionTypeTemp = APIUtility.GetInt(gameData, "actionType");

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        for(int i=0; i < playingPlayers.Count; i++)
        {
            Debug.Log("player id: " + playingPlayers[i].playerID + " side pot bet: " + playingPlayers[i].sidePotBet);
            if(playingPlayers[i].sidePotBet > 0)
            {
                pokerUI.SetPlayerSidePotBet(playingPlayers[i].playerID, playingPlayers[i].sidePotBet);
            }else
            {
                pokerUI.HidePlayerSidePotBet(playingPlayers[i].playerID);
            }
        }

        pokerGameplay.ProcessPlayerAction(playerAction);
    }

    /// <summary>
    /// Deals a new sit-and-go hand. It marks the game started for the watchdog, sets the round
    /// text, fills seats, records player ids for the restart cleanup, builds each player's two hole
    /// cards with the dealer flagged, and starts the table with an empty board.
    /// </summary>
    private void StartGameSNGSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("START SNG SUCCESS: " + e.data.ToString());
        string json = e.data.ToString();

        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        roundSNG = APIUtility.GetInt(gameData, "round");
        // "dealerId" comes as a string and must be numeric for int.Parse.
        int dealerID = int.Parse(APIUtility.GetString(gameData, "dealerId"));
        counterTimeOut = 0;
        isSNGGameStarted = true;

        SetRoundText(roundSNG);
        UnityEngine.Debug.Log("DISPLAY PLAYER CARD");
        pokerUI.enableHoverCard();

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
        

        pokerGameplay.FillActivePlayers(playingPlayers);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();

        isSitAndGoStart = true;

        PokerGamePlaySystem.instance.UpdatePotValue(0);

        // Refilled each hand so RestartGameSNGSuccess hides exactly these players' side-pot
        // markers.
        playersIdTempList.Clear();
        for (int i = 0; i < playingPlayers.Count; i++)
		{
            UnityEngine.Debug.Log("COUNT: " + playingPlayers.Count);
            UnityEngine.Debug.Log("GETTING CARD");
            List<string> cardList = new List<string>();
            cardList.Add(playingPlayers[i].card1);
            cardList.Add(playingPlayers[i].card2);
            UnityEngine.Debug.Log("AFTER GETTING CARD");
            
            playersIdTempList.Add(playingPlayers[i].playerID);

			PokerPlayerCard cardPlayer = new PokerPlayerCard();
			cardPlayer.playerId = playingPlayers[i].playerID;
			if(cardPlayer.playerId == dealerID)
			{
				cardPlayer.isDealer = true;
			}else
			{
				cardPlayer.isDealer = false;
			}

			for (int j = 0; j < cardList.Count; j++)
			{
				cardPlayer.holeCard.Add(cardList[j].ToString());
			}
            playerCards.Add(cardPlayer);
        }

        // Clears this class's start flag; the gameplay's own start flag is set just before
        // UpdateGameTable.
        setIsStartOfGame(false);
        
        UnityEngine.Debug.Log("SET HOLE CARD DISPLAY");
        pokerGameplay.SetHoleCardDisplay(playerCards);

        UnityEngine.Debug.Log("SET PLAYER CARD DATA");       
        pokerGameplay.SetPlayerCardData(playerCards);
 
        List<string> EMPTY = new List<string>();

        pokerGameplay.isStartOfGame = true;
        pokerGameplay.UpdateGameTable(EMPTY,playerCards);
        
    }

    /// <summary>
    /// Starts the next sit-and-go hand. Side-pot displays are cleared, the round is updated,
    /// actions are accepted again, auto-action and animations are reset, and the table logic
    /// restarts. Unlike the tournament version, no new game id is saved here.
    /// </summary>
    private void RestartGameSNGSuccess(SocketIO.SocketIOEvent e)
    {
        Debug.Log("RESTART GAME SNG: " + e.data.ToString());

        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        counterTimeOut = 0;
        roundSNG = APIUtility.GetInt(gameData, "round");

        pokerUI.AnimateSidePotText(0);
        
		for(int i = 0; i < playersIdTempList.Count; i++)
        {
            pokerUI.HidePlayerSidePotBet(playersIdTempList[i]);
        }

        SetRoundText(roundSNG);
        isAcceptAction = true;
        pokerGameplay.isUpdateTable = true;
        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();
        pokerUI.winAnimation.InactiveAnimation();
        pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
        pokerGameplay.isOkToRestart = false;
        pokerGameplay.RestartGame();
    }

    /// <summary>
    /// A player left a sit-and-go table; the steps match ExitTableTournamentSuccess, including the
    /// delayed sit-here button for the local player.
    /// </summary>
    private void ExitTableSng(SocketIO.SocketIOEvent e)
    {
        Debug.Log("EXIT TABLE SNG: " + e.data.ToString());
        string json = e.data.ToString();
        Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");
        int playerId = APIUtility.GetInt(gameData, "playerId");
        counterTimeOut = 0;

        pokerUI.txtGameID.text = gameId.ToString();

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);

        playingPlayersGlobal = GetPlayingPlayerData(gameData);

        if(playerId == StaticData.playerId)
        {
            pokerUI.loadingTableIcon.SetActive(true);
            pokerGameplay.isSit = false;
            pokerGameplay.isPlaying = false;
            pokerUI.SetUIStandUpCondition(true);
            pokerUI.SetAllPlayerCardHide();

            pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
            pokerUI.ChangeAutoAction();

            pokerGameplay.isShowBtnSitHere = false;
            // Invoked by name one second later to show the sit-here button again and redraw the
            // seats from playingPlayersGlobal.
            Invoke("DelayShowBtnSitHere",1f);
        }
        pokerGameplay.HistoryPlayerStandUp(playerId);
        pokerGameplay.RemoveHoverCard(playerId);
        pokerGameplay.RemovePlayerFromPlay(playerId);
        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);

        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }
    }

    /// <summary>
    /// Sends the sit-and-go join. If the socket is not connected yet, it connects and polls
    /// CheckSocketConnection, which calls back here. Once connected, it starts the six-second join
    /// timeout and sends either a join for the saved zone or, for a saved reconnect, "reconnect
    /// sng" with gameId set to the saved id.
    /// </summary>
    private void JoinGameSitNGo()
    {
        Debug.Log("NETWORK: " + NetworkConfig.backendRoot);

        counterTimeOut = 0;

        if (!socketManager.IsConnected)
        {
            socketManager.Connect();

            InvokeRepeating("CheckSocketConnection", 0.5f, 0.5f);
            return;
        }

        // The timeout coroutine starts only once the socket is up, because the unconnected path
        // returns first.
        StartCoroutine(JoinGameTimeOut());
        isLoggingIn = true;

        if(StaticData.reconnectIsExist == 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["zoneId"] = StaticData.zoneIdSNG.ToString();
            Debug.Log("JOIN SNG GAME: " + data["zoneId"]);
            SendDataViaSocket("join poker game sng", data);
        }else
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            gameId = StaticData.reconnectGameId.ToString();
            SendDataViaSocket("reconnect sng", data);
        }
        
    }

    /// <summary>
    /// Sends the tournament join. It follows the same connect, poll and timeout steps as the
    /// sit-and-go join, but the join request puts the tournament id into gameId so AddBasicData
    /// sends it until a success reply saves the real game id.
    /// </summary>
    private void JoinGameTournament()
    {
        counterTimeOut = 0;
        if (!socketManager.IsConnected)
        {
            socketManager.Connect();
            InvokeRepeating("CheckSocketConnection", 0.5f, 0.5f);
            return;
        }

        StartCoroutine(JoinGameTimeOut());
        isLoggingIn = true;

        if(StaticData.reconnectIsExist == 0)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data["zoneId"] = StaticData.zoneIdTournament.ToString();
            gameId = StaticData.tournamentId.ToString();
            Debug.Log("JOIN TOURNAMENT GAME: " + data["zoneId"]);
            SendDataViaSocket("join poker tournament", data);
        }else
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            gameId = StaticData.reconnectGameId.ToString();
            Debug.Log("SEND RECONNECT game id: " + gameId);
            SendDataViaSocket("reconnect tournament", data);
        }
    }
    
    /// <summary>
    /// Handles the sit-and-go join reply. Status 2 means the table is full: only the named player
    /// gets a popup back to the lobby, and the handler stops. Otherwise the currency, id and seats
    /// are set up, the pot is reset, the session is registered, and the local player is seated if
    /// listed.
    /// </summary>
    private void JoinGameSitNGoSuccess(SocketIO.SocketIOEvent e)
    {
        string info = e.data.ToString();
        counterTimeOut = 0;
        Debug.Log("SIT N GO SUCCESS: " + info);

        isGameJoined = true;
        pokerUI.setTextRoundTitle("Please");
        pokerUI.setTextRound("Wait");

        Dictionary<string, object> gameData = Json.Deserialize(info) as Dictionary<string, object>;

        int status = APIUtility.GetInt(gameData, "status");
        int playerId = APIUtility.GetInt(gameData, "playerId");
        if(status == 2)
        {
            if(playerId == StaticData.playerId)
            {
                GlobalSystem.instance.SetPopupSingleBtn("Whoops","Game has full, back to lobby",backToLobby);
            }
            return;
        }else
        {
            isGameJoined = true;
            setIsStartOfGame(true);
            PokerSystem.pokerInstance.isPressSitHere = false;

            pokerUI.loadingTableIcon.SetActive(false);

            long playerChip = 0;
            int myPlayerId = StaticData.playerId;
            string playerCard1 = string.Empty;
            string playerCard2 = string.Empty;
            // The currency id is cast straight to the currency enum before the chip sprite is
            // chosen.
            StaticData.selectedTableData.blindCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt(gameData, "currencyId");
            pokerUI.SetTableChipSprite();

            SaveGameId(gameData);
			
			pokerUI.txtGameID.text = gameId.ToString();

			//Fill in data
			List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);
			pokerGameplay.FillActivePlayers(playingPlayers);
			pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);


			List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
			for (int i=0; i < playingPlayers.Count; i++)
			{
				PokerPlayerCard cardPlayer = new PokerPlayerCard();
				cardPlayer.playerId = playingPlayers[i].playerID;
				cardPlayer.holeCard.Add(playingPlayers[i].card1);
				cardPlayer.holeCard.Add(playingPlayers[i].card2);
				playerCards.Add(cardPlayer);
			}

			int currentPlayer = 0;
			long currentPot = 0;
			pokerGameplay.UpdatePotValue(currentPot);

			RegisterSession();
			isGoingToExit = false;

			GlobalSystem.instance.StopAnnounce();

				pokerGameplay.isPlaying = true;
				pokerUI.txtGameID.text = gameId.ToString();
				PokerPlayerData playerData = null;

				for(int i=0; i < playingPlayers.Count; i++)
				{
					if(StaticData.playerId == playingPlayers[i].playerID)
					{
						playerData = playingPlayers[i];
						playerChip = playingPlayers[i].playerChips;
						playerCard1 = playerData.card1;
						playerCard2 = playerData.card2;
					}
				}
					
				// Seats the local player once, the first time they appear while isSit is false.
				if (!(pokerGameplay.isSit == true) && playerData != null && pokerGameplay.isSit == false)
				{
						seatPosition = playerData.seatPosition;
						pokerGameplay.isSit = true;

						pokerGameplay.SetPlayerChip(playerChip);

						PokerGamePlaySystem.instance.clearNonFoldedPlayers();
						for (int i=0; i < playingPlayers.Count; i++)
						{
							if (playingPlayers[i].status != EnumData.PokerPlayerActionType.fold && playingPlayers[i].status != EnumData.PokerPlayerActionType.empty)
							{
								PokerGamePlaySystem.instance.addNonFoldedPlayers(playingPlayers[i]);
							}
						}
						
						pokerUI.SetAllPlayerCardHide();
                        pokerUI.HideActionMenu();
                        pokerUI.SetPlayerCard(null,null);
                        pokerUI.SetGlobalChipAnimation();
						pokerUI.SetUIStandUpCondition(false);
						pokerUI.SetPlayerMenuInit(playerData);
				}

			pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
        }
    }

    /// <summary>
    /// Shows the server's failure message in a popup whose confirm leaves the table. It sets
    /// isPopupRematchmakingIsOn without checking it first.
    /// </summary>
    private void JoinGameSitNGoFail(SocketIO.SocketIOEvent e)
    {
        if(SceneUtility.currentScene == "Poker")
        {

            isPopupRematchmakingIsOn = true;
            string json = e.data.ToString();
            Dictionary<string, object> gameData = Json.Deserialize(json) as Dictionary<string, object>;
            string message = APIUtility.GetString(gameData, "message");
            Debug.Log("FAIL: " + e.data.ToString());
            pokerUI.SetPopupSingleBtn(string.Empty,"JoinGame Sit & Go Fail. error : "+message,string.Empty,ExitTableWhenFailSocket);
        }
    }

    #endregion

    /// <summary>
    /// Asks for a seat. isPressSitHere blocks repeat presses until SeatFail, a join or reconnect,
    /// or a restart clears it. The position is kept in temporarySeatPosition for a later
    /// re-request.
    /// </summary>
    public void RequestASeat(int position)
    {
		if(PokerSystem.pokerInstance.isPressSitHere)
		{
			return;
		}
		Debug.Log("REQUEST A SEAT!");
        PokerSystem.pokerInstance.isPressSitHere = true;
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["position"] = position.ToString();
		temporarySeatPosition = position;
		Debug.Log("posisi: " + data["position"]);
		SendDataViaSocket("poker seat", data);
    }

    /// <summary>
    /// Any player taking a seat sends this to the table. An inactive game shows a seat-failed popup
    /// to the named player and stops. Otherwise the player list is stored for UpdateGameState and
    /// the seats are redrawn; the local player is seated with the "buyIn" chips and a jackpot
    /// refresh. With two or more players, the game state is set and hole cards are shown.
    /// </summary>
    private void SeatSuccess(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("Seat Selection Success " + e.data.ToString());
        setIsStartOfGame(true);
        Dictionary<string, object> info = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        counterTimeOut = 0;

        int playerId = APIUtility.GetInt(info, "playerId");
        string type = APIUtility.GetString(info, "message");
        int buyIn = APIUtility.GetInt(info, "buyIn");
        int coinTypeId = APIUtility.GetInt(info, "coinTypeId");
        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType) APIUtility.GetInt(info, "gameStatus");

		
		// An inactive game stops the handler before any seat or player list is stored.
		if(gameStatus == EnumData.PokerGameStatusType.inactive)
        {
            if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;
                pokerUI.SetPopupSingleBtn(string.Empty,"poker_seat_failed", string.Empty, ExitTableWhenFailSocket);
            }
				
			return;
		}
        

        pokerUI.txtGameID.text = gameId.ToString();
        
        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(info);
        playingPlayersGlobal = GetPlayingPlayerData(info);

        // Kept for UpdateGameState, which counts the players who still hold chips.
        dataPlayer = playingPlayers;
        
        // see if we have sit in the first place
        PokerPlayerData playerData = null;
        for(int i=0; i < playingPlayers.Count; i++)
        {
            if(StaticData.playerId == playingPlayers[i].playerID)
            {
                playerData = playingPlayers[i];
            }
        }

        if (!(pokerGameplay.isSit == true))
        {
            if (playerData != null && pokerGameplay.isSit == false)
            {
                if(gameStatus == EnumData.PokerGameStatusType.inactive)
                {
                    if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
                    {
                        isPopupRematchmakingIsOn = true;
                        pokerUI.SetPopupSingleBtn(string.Empty, "poker_seat_failed",string.Empty, ExitTableAndRejoinGame);
                    }
					
					return;
				}
                    // The local seat comes from the player's own entry.
                    seatPosition = playerData.seatPosition;
                    pokerGameplay.isSit = true;
                    // Requests the jackpot values for this zone now that isSit is true, which
                    // UpdateJackpot requires.
                    UpdateJackpot();

                    long playerChip = buyIn;

                    pokerGameplay.SetPlayerChip(playerChip);

                    pokerUI.SetAllPlayerCardHide();

                    pokerUI.SetGlobalChipAnimation();

                    pokerUI.HideActionMenu();
                    pokerUI.SetPlayerCard(null,null);
                    pokerUI.SetUIStandUpCondition(false);
                    pokerUI.SetPlayerMenuInit(playerData);
            }

			// Two or more seated players on a game that is not active set state 1, so
			// UpdateGameState requires at least two of them to hold chips.
			if (playingPlayers.Count >= 2 && gameStatus != EnumData.PokerGameStatusType.active)
			{
				SetGameState(1);
			}
			
        }

        pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
        
        if (playingPlayers.Count >= 2)
        {
            List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
            for (int i = 0; i < playingPlayers.Count; i++)
            {
                PokerPlayerCard cardPlayer = new PokerPlayerCard();
                cardPlayer.playerId = playingPlayers[i].playerID;
                cardPlayer.holeCard.Add(playingPlayers[i].card1);
                cardPlayer.holeCard.Add(playingPlayers[i].card2);
                playerCards.Add(cardPlayer);
            }
            pokerGameplay.SetHoleCardDisplay(playerCards);
        }

        // Writes the seat event to the table history for the player named in the event.
        pokerGameplay.HistoryPlayerJoin(playerId);
    }

    /// <summary>
    /// Seat request rejected. The sit-here guard is cleared first so the player can try again. A
    /// missing login with no players at the table flags a disconnect; a player who is already
    /// seated gets a message; too few chips opens the buy-more prompt. Any other status on an
    /// inactive game shows a rejoin popup once; on an active game it shows a seat-fail popup that
    /// also rejoins.
    /// </summary>
    private void SeatFail(SocketIO.SocketIOEvent e)
    {
        PokerSystem.pokerInstance.isPressSitHere = false;
        setIsStartOfGame(true);
        counterTimeOut = 0;
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        int status = APIUtility.GetInt(gameData, "status");
        string message = APIUtility.GetString(gameData, "message");
        int playerId = APIUtility.GetInt(gameData, "playerId");

        UnityEngine.Debug.Log("SEAT FAIL: " + e.data.ToString());
        if((EnumData.SeatVerificationIdType) status == EnumData.SeatVerificationIdType.Missing_Login && pokerGameplay.TotalPlayer <= 0)
        {
            GlobalSystem.instance.SetFlagDisconnect();
        }else if((EnumData.SeatVerificationIdType) status == EnumData.SeatVerificationIdType.Player_Already_Sit)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","poker_seat_fail","btn_ok");
        }else if((EnumData.SeatVerificationIdType) status == EnumData.SeatVerificationIdType.Not_Enough_Chips)
        {
            pokerUI.SetConfirmBuyMoreChips();
        }else
        {		
            EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType) APIUtility.GetInt(gameData, "gameStatus");
            if(gameStatus == EnumData.PokerGameStatusType.inactive)
            {
                if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
                {
                    isPopupRematchmakingIsOn = true;
                    pokerUI.SetPopupSingleBtn(string.Empty,"poker_seat_failed",string.Empty,ExitTableAndRejoinGame);
                }
                return;
            }
            else
            {
                pokerUI.SetPopupSingleBtn("global_title_whoops","poker_seat_fail",string.Empty,ExitTableAndRejoinGame);
            }
        }
    }

    /// <summary>
    /// Decides whether to ask the server to start a hand. It returns with fewer than two players at
    /// the table. In state 1 it also returns unless at least two entries in the last seat list hold
    /// non-zero chips. When it passes, it cancels any pending call to itself and schedules
    /// RequestStartGame after 1 s plus randomExtraTime; with 1.2 that is 2.2 s.
    /// </summary>
    public void UpdateGameState()
    {
        pokerUI.winAnimation.InactiveAnimation();
        pokerGameplay.isUpdateTable = true;
        // A pending restart-and-seat rejoins the table instead of starting a hand.
        if (isRestartAndSeat)
        {
            isRestartAndSeat = true;
            JoinAGame();
            return;
        }

        if (pokerGameplay.TotalPlayer < 2)
        {
            return;
        }

        // check number of player, at least 2 player had at least 1 chips
        int count = 0;
                for(int i = 0; i<dataPlayer.Count; i++)
                {
                    if(dataPlayer[i].playerChips != 0)
                    {
                        count++;
                    }
                }

        if (gameState == 1) // idle
        {
            if (count < 2)
            {
                return;
            }
        }

        CancelInvoke("UpdateGameState");
        Invoke("RequestStartGame", 1 + randomExtraTime);
    }

    /// <summary>
    /// Sends the start request with the current token and game state, after re-checking that at
    /// least two players are at the table, then cancels any pending UpdateGameState.
    /// </summary>
    public void RequestStartGame()
    {
        if (pokerGameplay.TotalPlayer < 2)
        {
            return;
        }

        Dictionary<string, string> data = new Dictionary<string, string>();
        data["comCard"] = "1";
        data["token"] = token;
        data["gameState"] = gameState.ToString();
        SendDataViaSocket("start poker game", data);
        CancelInvoke("UpdateGameState");
        pokerGameplay.isUpdateTable = true;
    }

    /// <summary>
    /// A new regular hand has started. Timers and showdown state are reset, and events from another
    /// game id are ignored. Pending start and update calls are cancelled, and the jackpot, token
    /// and dealer are read. When the table may update, one PokerPlayerCard per "gameDetail" entry
    /// is built from the raw list (seat is not checked), the ids are recorded, and the table is
    /// rebuilt with an empty board.
    /// </summary>
    public void StartGameSuccess(SocketIO.SocketIOEvent e)
    {
		pokerGameplay.StopAllTimer();
		pokerUI.SetMenuManual(false, false, 0, true, false, false);
        // enable player hand back
        pokerUI.enableHoverCard();
		pokerGameplay.setIsShowDown(false);
        UnityEngine.Debug.Log("Game successfully started " + e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        counterTimeOut = 0;

        // Ignores a start event whose id differs from gameId, such as one for a table this client
        // has left.
        if (!isValidGameId(gameData))
        {
            UnityEngine.Debug.Log("Game Id given not valid. Start Game Success, but Fail.");
            return;
        }

        CancelInvoke("RequestStartGame");

        // we have to cancel this because when you access with different browser,
        // it will cause the update game state to go indefinitely
        CancelInvoke("UpdateGameState");
        pokerUI.SetTableJackpotInfo(APIUtility.GetLong(gameData,"jackpotValue"));
        pokerUI.txtGameID.text = gameId.ToString();
        // The dealer's player id arrives under "isDealer".
        int dealerID = APIUtility.GetInt(gameData, "isDealer");
        List<object> dataPlayerList = gameData["gameDetail"] as List<object>;

        token = APIUtility.GetString(gameData, "token");

        if (pokerGameplay.isUpdateTable)
        {
            isAcceptAction = true;

            int dealerCount = 0;

            PokerGamePlaySystem.instance.UpdatePotValue(0);
            List<PokerPlayerCard> playerCards = new List<PokerPlayerCard>();
            // Refilled so the restart handler hides exactly this hand's players' side-pot markers.
            playersIdTempList.Clear();
            for (int i = 0; i < dataPlayerList.Count; i++)
            {
                Dictionary<string, object> temp2 = dataPlayerList[i] as Dictionary<string, object>;
                List<object> cardList = temp2["card"] as List<object>;
                List<object> card22 = temp2["card"] as List<object>;

                playersIdTempList.Add(APIUtility.GetInt(temp2, "playerId"));
                PokerPlayerCard cardPlayer = new PokerPlayerCard();
                cardPlayer.playerId = APIUtility.GetInt(temp2, "playerId");
                if(cardPlayer.playerId == dealerID)
                {
                    cardPlayer.isDealer = true;
                }else
                {
                    cardPlayer.isDealer = false;
                }

                
                if(cardPlayer.isDealer)
                {
                    dealerCount++;
                }
                // Copies every entry of the player's "card" list into the hole cards.
                for (int j = 0; j < cardList.Count; j++)
                {
                    cardPlayer.holeCard.Add(card22[j].ToString());
                }
                playerCards.Add(cardPlayer);
            }

            isRegularStart = true;

            Debug.Log("START GAME COUNT: " + playersIdTempList.Count);

            pokerGameplay.SetPlayerCardData(playerCards);

            // When no player matched the dealer id, the first player is shown as dealer; this
            // needs at least one entry in "gameDetail".
            if(dealerCount == 0)
            {
                playerCards[0].isDealer = true;
            }

            List<string> EMPTY = new List<string>();

            pokerGameplay.isStartOfGame = true;
            pokerGameplay.UpdateGameTable(EMPTY,playerCards);
        }
        // Mobile builds that are seated and playing report the first hand once through
        // CheckFirstTimePlay.
        if (Application.isMobilePlatform && pokerGameplay.isPlaying) // throw event only success game started and in game
        {
            CheckFirstTimePlay();
        }
    }

    public void StartGameFail(SocketIO.SocketIOEvent e)
    {
        // Any start failure in the Poker scene shows the server message in a popup whose confirm
        // leaves the table.
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");
        if (SceneUtility.currentScene == "Poker")
        {
            isPopupRematchmakingIsOn = true;
            pokerUI.SetPopupSingleBtn(string.Empty,"StartGameFail. error: "+message,string.Empty,ExitTableWhenFailSocket); 
        }
    }

    public void setActionType(int actionType)
    {
        actionTypeTemp = actionType;
    }
    public int getActionType()
    {
        return actionTypeTemp;
    }

    /// <summary>
    /// Sends the local player's move for the current mode. isActionChosen stops a second send; this
    /// class sets it and never clears it. The value depends on the action: call sends the cached
    /// call amount, all-in the cached all-in amount, check and fold send 0, and raise sends the
    /// value passed in; any other type also sends 0. Example: with a cached call of 200, a call
    /// sends "raise" = "200".
    /// </summary>
    public void SendAction(EnumData.PokerPlayerActionType action, long value = 0)
    {
        if (pokerGameplay.isActionChosen) return;
        pokerGameplay.isActionChosen = true;
        long valueToSend = 0;
        switch (action)
        {
            case EnumData.PokerPlayerActionType.call:
                valueToSend = callValueTemp;
                break;
            case EnumData.PokerPlayerActionType.all_in:
                valueToSend = allInValueTemp;
                break;
            case EnumData.PokerPlayerActionType.check:
                valueToSend = 0;
                break;
            case EnumData.PokerPlayerActionType.fold:
                valueToSend = 0;
                break;
            case EnumData.PokerPlayerActionType.raise:
                valueToSend = value;
                break;
        }

        Dictionary<string, string> data = new Dictionary<string, string>();
        Debug.Log("Raise: " + valueToSend);
        // AddBasicData, run inside SendDataViaSocket, writes playerId again, and for regular and
        // tournament tables gameId too, so those keys go out as StaticData.playerId and gameId.
        data["playerId"] = playerIdTemp.ToString();
        data["actionType"] = actionTypeTemp.ToString();
        data["raise"] = valueToSend.ToString();
		if(StaticData.gameType == EnumData.PokerType.regular)
		{
			data["gameId"] = gameIdTemp.ToString();
			SendDataViaSocket("poker action", data);
		}else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
		{
			// Sit-and-go and tournament moves also carry the current round.
			data["SNGId"] = gameIdTemp.ToString();
			data["round"] = roundSNG.ToString();
			Debug.Log("SNGID: " + gameIdTemp.ToString());
			SendDataViaSocket("poker action sng", data);
		}else if(StaticData.gameType == EnumData.PokerType.tournament)
		{
			data["gameId"] = gameIdTemp.ToString();
			data["round"] = roundSNG.ToString();
			SendDataViaSocket("poker action tournament", data);
		}
		
        // After a move the auto-action menu is shown while the server processes it.
        pokerUI.SetMenuAuto(true);
    }

    /// <summary>
    /// Emits a fold for another player straight on the socket with the local seat, game id, current
    /// action number and token. It skips AddBasicData, so no session id is added, and does nothing
    /// while actions are blocked.
    /// </summary>
    public void SendOtherPlayerAction(int targetPlayerId)
    {
        if (!isAcceptAction)
        {
            return;
        }
        UnityEngine.Debug.Log("SEND OTHER PLAYER ACTION");
        int charge = targetPlayerId;
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["seatPosition"] = seatPosition.ToString();
        data["action"] = ((int)EnumData.PokerPlayerActionType.fold).ToString();
        data["value"] = "0";
        data["gameId"] = gameId;
        data["playerId"] = charge.ToString();
        data["originalAction"] = ((int)EnumData.PokerPlayerActionType.fold).ToString();
        data["additionValue"] = "0";
        data["actionNumber"] = pokerGameplay.ActionNumber.ToString();
        data["token"] = token;

        socketManager.EmitEvent("poker action", new JSONObject(data));
    }

    /// <summary>
    /// Applies one regular-table action. Events are dropped while actions are blocked. Any pending
    /// SendOtherPlayerAction is cancelled, the action and the next player's choices are read, and
    /// the limits are cached for SendAction. Side-pot markers are refreshed, and the action is
    /// passed on last.
    /// </summary>
    private void ActionSuccess(SocketIO.SocketIOEvent e)
    {
        if (!isAcceptAction)
        {
            return;
        }
        counterTimeOut = 0;
        UnityEngine.Debug.Log("Action success " + e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        // Cancels a fold for another player that may have been scheduled through Invoke, since the
        // server has now reported an action.
        CancelInvoke("SendOtherPlayerAction");

        pokerUI.txtGameID.text = gameId.ToString();
        PokerPlayerAction playerAction = new PokerPlayerAction();
        playerAction.playerDoingActionId = APIUtility.GetInt(gameData, "playerId"); // Player who has just made the action
        playerAction.currentAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt(gameData, "action");
        playerAction.originalAction = (EnumData.PokerPlayerActionType)APIUtility.GetInt(gameData, "originalAction");
        playerAction.additionValue = APIUtility.GetLong(gameData, "additionValue");
        playerAction.secondValue = APIUtility.GetLong(gameData, "secondValue");
        playerAction.value = APIUtility.GetLong(gameData, "value");
        playerAction.nextPlayerId = APIUtility.GetInt(gameData, "nextPlayer"); // The next player to make an action
        playerAction.actionNumber = APIUtility.GetInt(gameData, "actionNumber");
        playerAction.actionType = (EnumData.PokerPlayerActionType) APIUtility.GetInt(gameData, "actionType");
        playerAction.raiseValue = APIUtility.GetLong(gameData, "raise");
        playerAction.playerId = APIUtility.GetInt(gameData, "playerId");
        playerAction.playerChip = APIUtility.GetLong(gameData, "gameCoin");
        playerAction.playerTotalBet = APIUtility.GetLong(gameData, "gameRaiseTemp");
        playerAction.isSmallBigBlind = APIUtility.GetInt(gameData, "isSmallBigBlind");
        playerAction.totalPot = APIUtility.GetLong(gameData, "totalPot");

        // "nextPlayerChoices" must contain a "raise" list of at least two integers, minimum then
        // maximum.
        Dictionary<string, object> nextPlayerAvailableActions = gameData["nextPlayerChoices"] as Dictionary<string, object>;
        playerAction.check = APIUtility.GetLong(nextPlayerAvailableActions, "check");
        playerAction.call = APIUtility.GetLong(nextPlayerAvailableActions, "call");
        List<object> raiseValueList = nextPlayerAvailableActions["raise"] as List<object> ;
        playerAction.raiseMin = (long) raiseValueList[0];
        playerAction.raiseMax = (long) raiseValueList[1];
        playerAction.fold = APIUtility.GetLong(nextPlayerAvailableActions, "fold");
        playerAction.all_in = APIUtility.GetLong(nextPlayerAvailableActions, "all_in");

        gameIdTemp = APIUtility.GetInt(gameData, "gameId");
        callValueTemp = playerAction.call;
        allInValueTemp = playerAction.all_in;
        playerIdTemp = playerAction.playerId;
        raiseMinTemp = playerAction.raiseMin;
        raiseMaxTemp = playerAction.raiseMax;

        actionTypeTemp = APIUtility.GetInt(gameData, "actionType");

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(gameData);

        for(int i=0; i < playingPlayers.Count; i++)
        {
            if(playingPlayers[i].sidePotBet > 0)
            {
                pokerUI.SetPlayerSidePotBet(playingPlayers[i].playerID, playingPlayers[i].sidePotBet);
            }else
            {
                pokerUI.HidePlayerSidePotBet(playingPlayers[i].playerID);
            }
        }

        pokerGameplay.ProcessPlayerAction(playerAction);
    }

    private void ActionFail(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("ACTION FAIL: " + e.data.ToString());
    }

    /// <summary>
    /// Sends a tip with the table zone. The event name depends on the mode, and sit-and-go and
    /// tournament tips also carry the round.
    /// </summary>
    public void SendTip()
    {
		Dictionary<string, string> data = new Dictionary<string, string>();
		data["zoneId"] = StaticData.selectedTableData.zoneID.ToString();
		if(StaticData.gameType == EnumData.PokerType.regular)
		{
			SendDataViaSocket("poker tip", data);
		}else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
		{
			data["round"] = roundSNG.ToString();
			SendDataViaSocket("poker tip sng", data);
		}else if(StaticData.gameType == EnumData.PokerType.tournament)
		{
			data["round"] = roundSNG.ToString();
			SendDataViaSocket("poker tip tournament", data);
		}
        
    }

    /// <summary>
    /// Shows a tip on the tipping player's seat. Events for another game id are ignored, and the
    /// last argument tells the UI whether the local player sent it.
    /// </summary>
    private void TipSuccess(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("Tip Success: " + e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        int playerIdSocket = APIUtility.GetInt(gameData, "playerId");
        counterTimeOut = 0;

        if (!isValidGameId(gameData))
        {
            return;
        }

        int seatPosition = pokerGameplay.GetPlayerSeatIndex(playerIdSocket);

        // send message purpose
        if (playerIdSocket == StaticData.playerId)
        {
            pokerUI.BtnTipSuccess(seatPosition, playerIdSocket, true);
        }
        else
        {
            pokerUI.BtnTipSuccess(seatPosition, playerIdSocket, false);
        }
    }
    
    private void TipFail(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("Tip Fail " + e.data.ToString());
    }

    /// <summary>
    /// Sends an emoticon from the local player, but only while seated; the event name depends on
    /// the mode, and sit-and-go and tournament sends add the round.
    /// </summary>
    public void SendEmoticon(int toPlayerId, int emoticonId, int emoticonType)
    {
		if(!pokerGameplay.isSit)
		{
			return;
		}
        counterTimeOut = 0;
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["fromPlayerId"] = "" + StaticData.playerId;
        data["toPlayerId"] = "" + toPlayerId;
        data["emoticonId"] = "" + emoticonId;
        data["emoticonType"] = "" + emoticonType;

		if(StaticData.gameType == EnumData.PokerType.regular)
		{
			SendDataViaSocket("poker send emoticon", data);
		}else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
		{
			data["round"] = roundSNG.ToString();
			SendDataViaSocket("poker send emoticon sng", data);
		}else if(StaticData.gameType == EnumData.PokerType.tournament)
		{
			data["round"] = roundSNG.ToString();
			SendDataViaSocket("poker send emoticon tournament", data);
		}
        
    }

    /// <summary>
    /// Plays an emoticon between two players; the last argument marks whether the local player sent
    /// it.
    /// </summary>
    private void EmoticonSuccess(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("Emoticon " + e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        int playerIdFrom = APIUtility.GetInt(gameData, "fromPlayerId");
        int playerIdTo = APIUtility.GetInt(gameData, "toPlayerId");
        int emoticonId = APIUtility.GetInt(gameData, "emoticonId");
        int emoticonType = APIUtility.GetInt(gameData, "emoticonType");

        counterTimeOut = 0;
        if (playerIdFrom == StaticData.playerId)
        {
            pokerGameplay.SendEmoticon(playerIdFrom, playerIdTo, emoticonId, emoticonType, true);
        }
        else
        {
            pokerGameplay.SendEmoticon(playerIdFrom, playerIdTo, emoticonId, emoticonType, false);
        }
    }

    /// <summary>
    /// Leaves the seat, or the table. When not seated, it exits the table for the current mode only
    /// if an exit is pending. When seated, sit-and-go and tournament players exit the table at
    /// once. A regular player sends a stand-up for their seat, and StandUpTimeOut takes over if the
    /// server has not confirmed within a second.
    /// </summary>
    public void StandUp()
    {
        UnityEngine.Debug.Log("is sit: " + pokerGameplay.isSit);
        UnityEngine.Debug.Log("is going to exit: " + isGoingToExit);
        if (!pokerGameplay.isSit)
        {
            if (isGoingToExit)
            {
				if(StaticData.gameType == EnumData.PokerType.regular)
				{
					UnityEngine.Debug.Log("EXIT TABLE FOR REGULAR");
					ExitTable();
				}else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
				{
					UnityEngine.Debug.Log("EXIT TABLE FOR SNG");
					ExitTableForSNG();
				}else if(StaticData.gameType == EnumData.PokerType.tournament)
				{
					UnityEngine.Debug.Log("EXIT TABLE FOR TOURNAMENT");
					ExitTableForTournament();
				}
                
            }
            return;
        }
		pokerUI.loadingTableIcon.SetActive(true);
		if(StaticData.gameType == EnumData.PokerType.sit_n_go)
		{
			UnityEngine.Debug.Log("EXIT TABLE FOR SNG");
			ExitTableForSNG();
			return;
		}else if(StaticData.gameType == EnumData.PokerType.tournament)
		{
			UnityEngine.Debug.Log("EXIT TABLE FOR TOURNAMENT");
			ExitTableForTournament();
			return;
		}
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["seatPosition"] = seatPosition.ToString();

        SendDataViaSocket("poker standup", data);

        StartCoroutine(StandUpTimeOut());
    }

    /// <summary>
    /// After one second, a player still shown as seated has the loading icon hidden; if an exit was
    /// asked for, the table is left anyway.
    /// </summary>
    private IEnumerator StandUpTimeOut()
    {
        yield return new WaitForSeconds(1);
        if (pokerGameplay.isSit)
        {
            pokerUI.loadingTableIcon.SetActive(false);
            if (isGoingToExit)
            {
                UnityEngine.Debug.Log("stand up time out");
                ExitTable();
            }
        }
    }

    /// <summary>
    /// Shows the loading spinner and reloads the table scene one second later.
    /// </summary>
    private void ClosePopUpSingleBtn()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        Invoke("ReLoadTableScene", 1);
    }

    /// <summary>
    /// Someone stood up on a regular table. The local player's currency totals from "flag" are
    /// copied into StaticData, every departing player's side-pot marker is hidden, and an inactive
    /// game shows a rejoin popup once. Otherwise each "playerLeft" id is removed from play and the
    /// seats are redrawn. The local player is also stood up and, if an exit is pending, taken off
    /// the table; otherwise the sit-here button returns after a second.
    /// </summary>
    private void StandUpSuccess(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("StandUp Success " + e.data.ToString());
        int flag = 0;
        Dictionary<string, object> info = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        string message = APIUtility.GetString(info, "message");

        int playerId = APIUtility.GetInt(info, "playerId");

        List<object> flagList = info["flag"] as List<object>;

        for(int i = 0; i < flagList.Count; i++)
        {
            Dictionary<string, object> playing = flagList[i] as Dictionary<string, object>;

            int id = APIUtility.GetInt(playing, "playerId");
            if(id == StaticData.playerId)
            {
                List<object> coin = playing["coinTotal"] as List<object>;
                flag = APIUtility.GetInt(playing, "flag");
                for(int j = 0; j < coin.Count; j++)
                {
                    // Copies "coinTotal" by index into listStaticCurrency, which must have at
                    // least as many entries as the list sent.
                    StaticData.listStaticCurrency[j].value = Convert.ToInt64(coin[j].ToString());
                }
                HUDSystem.instance.SetGlobalChipAnimation();
            }
            
        }

        List<object> playerLeft = info["playerLeft"] as List<object>;

        counterTimeOut = 0;

        for(int i = 0; i < playerLeft.Count; i++)
        {
            pokerUI.HidePlayerSidePotBet(int.Parse("" + playerLeft[i]));
        }
		
        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType) APIUtility.GetInt(info, "gameStatus");
        // Shown by default; it is hidden again below for a second if the local player left.
        pokerGameplay.isShowBtnSitHere = true;
		if(gameStatus == EnumData.PokerGameStatusType.inactive)
        {
            Debug.Log("Game status = 0");
            if(playerId == StaticData.playerId && SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;
                pokerUI.SetPopupSingleBtn(string.Empty,"poker_table_inactive", string.Empty, ExitTableAndRejoinGame);
            }
			return;
		}

        pokerUI.txtGameID.text = gameId.ToString();

        List<PokerPlayerData> playingPlayers = GetPlayingPlayerData(info);
        playingPlayersGlobal = GetPlayingPlayerData(info);

        for (int i = 0; i < playerLeft.Count; i++)
        {
            // Flags 1, 2 and 3 all show the same restart message to the local player if they are
            // among those leaving.
            if(flag == 1)//Restart Game Success
            {
                Debug.Log("MASUK KONDISI FLAG 1");
                if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
                {
                    pokerUI.SetPopupSingleBtn(string.Empty, "poker_restart_game","btn_ok",null);
                }
            }else if(flag == 2)// Disconnect
            {
                Debug.Log("MASUK KONDISI FLAG 2");
                if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
                {
                    pokerUI.SetPopupSingleBtn(string.Empty, "poker_restart_game", "btn_ok",null);
                }
            }else if(flag == 3)// Logout
            {
                if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
                {
                    pokerUI.SetPopupSingleBtn(string.Empty, "poker_restart_game", "btn_ok",null);
                }
            }
            if(int.Parse("" + playerLeft[i]) == StaticData.playerId)
            {
                pokerUI.loadingTableIcon.SetActive(true);
                pokerGameplay.isSit = false;
                pokerGameplay.isPlaying = false;
                pokerUI.SetTableAnnouncement(false, "");
                pokerUI.SetUIStandUpCondition(true);
                pokerUI.SetAllPlayerCardHide();

                pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
                pokerUI.ChangeAutoAction();

                if (isGoingToExit)
                {
                    UnityEngine.Debug.Log("stand up success");
                    ExitTable();
                }
                pokerGameplay.isShowBtnSitHere = false;
                Invoke("DelayShowBtnSitHere",1f);
            }

            pokerGameplay.HistoryPlayerStandUp(int.Parse("" + playerLeft[i]));
            
            pokerGameplay.RemoveHoverCard(int.Parse("" + playerLeft[i]));
            pokerGameplay.RemovePlayerFromPlay(int.Parse("" + playerLeft[i]));
            pokerGameplay.FillPlayerSeat(playingPlayers, seatPosition);
        }

        if (!pokerGameplay.isSit)
        {
            pokerUI.SetPlayerMenu(false);
        }
    }
	
	/// <summary>
	/// Runs one second after the local player leaves a seat: the sit-here button is shown again and
	/// the seats are redrawn from the last stored player list.
	/// </summary>
	private void DelayShowBtnSitHere()
	{
		pokerGameplay.isShowBtnSitHere = true;
		pokerGameplay.FillPlayerSeat(playingPlayersGlobal, seatPosition);
	}

    /// <summary>
    /// A failed stand-up hides the loading icon and still leaves the table when an exit was asked
    /// for.
    /// </summary>
    private void StandUpFail(SocketIO.SocketIOEvent e)
    {
        pokerUI.loadingTableIcon.SetActive(false);
        if (isGoingToExit)
        {
            UnityEngine.Debug.Log("stand up fail");
            ExitTable();
        }
    }

    /// <summary>
    /// Asks the server for the hand result with the current token and cancels any pending call to
    /// itself.
    /// </summary>
    public void ShowWinner()
    {
        CancelInvoke("ShowWinner");
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["token"] = token;

        SendDataViaSocket("poker winner", data);
    }

    /// <summary>
    /// Shows the result of a regular hand when the game id matches. It sets state 1, blocks
    /// actions, and stores the new token. Each non-null winner is credited and animated, each
    /// jackpot entry is animated, and the cards are flipped and highlighted. RestartGame runs five
    /// seconds later.
    /// </summary>
    private void ShowWinnerSuccess(SocketIO.SocketIOEvent e)
    {
        UnityEngine.Debug.Log("Winner success " + e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;

        if (!isValidGameId(gameData))
        {
            return;
        }
        counterTimeOut = 0;

        pokerUI.txtGameID.text = gameId.ToString();

        SetGameState(1);
        isAcceptAction = false;
        gameID = APIUtility.GetInt(gameData, "gameId");
        List<object> winners = gameData["winner"] as List<object>;
        token = APIUtility.GetString(gameData, "token");

        string display = string.Empty;
        List<int> winnerIds = new List<int>();
        int j = 0;
        int i = 0;
        // j counts real winners and i walks the list; null slots are skipped without counting.
        // Example: [null, A] reads index 0 (null), then index 1 (A), and stops with j at 1.
        while (j < winners.Count)
        {
            object winnerObject = winners[i];
            if (winnerObject != null)
            {
                j++;
                Dictionary<string, object> winner = winnerObject as Dictionary<string, object>;
                int winnerId = APIUtility.GetInt(winner, "playerId");
                long winningPot = APIUtility.GetLong(winner, "win");
                string combination = APIUtility.GetString(winner, "hand");
                int winFlag = APIUtility.GetInt(winner, "winnerFlag");

                display += "Player " + winnerId + " won " + winningPot + " | ";
                Debug.Log("playerID: " + winnerId + ", winningPot: " + winningPot);
                pokerGameplay.UpdatePlayerChip(winnerId, winningPot);
                pokerGameplay.UpdatePlayerChipAndBet(winnerId, -winningPot);
                winnerIds.Add(winnerId);
                StartCoroutine(UpdateWinnerDelay(winnerId, combination, winFlag, winningPot));
            }
            i++;
        }


        //Code Jackpot
        List<object> jackpots = gameData["arrJackpot"] as List<object>;
        for (int  a = 0; a < jackpots.Count; a++)
        {
            Dictionary<string, object> jackpotDetail = jackpots[a] as Dictionary<string, object>;
            int playerIdJackpot = APIUtility.GetInt(jackpotDetail, "playerId");
            long jackpotValue = APIUtility.GetLong(jackpotDetail, "jackpotWin");
            string combination = APIUtility.GetString(jackpotDetail, "hand");
            long totalCoins = APIUtility.GetLong(jackpotDetail, "totalChip");
            StartCoroutine(UpdateJackpotWinnerDelay(playerIdJackpot, jackpotValue, combination, totalCoins));
        }

        pokerUI.SetTableAnnouncement(true, "");
        pokerUI.HideActionMenu();

        pokerGameplay.setIsShowDown(true);
        pokerGameplay.FlipAllPlayerCard();
        pokerGameplay.HighlightWinnerCard(winnerIds);
        pokerGameplay.StopAllTimer();
        Invoke("RestartGame", 5);
    }

    /// <summary>
    /// Adds the win to the history at once and plays the winner animation one second later.
    /// </summary>
    private IEnumerator UpdateWinnerDelay(int playerId, string combination, int winFlag, long winningPot)
    {
        pokerGameplay.HistoryPlayerWin(playerId, winningPot, combination);
        yield return new WaitForSeconds(1f);
        pokerGameplay.UpdateWinner(playerId, combination, winFlag, winningPot);
    }

    /// <summary>
    /// Adds the jackpot to the history at once and plays the jackpot animation 3.5 seconds later,
    /// after the ordinary win animation.
    /// </summary>
    private IEnumerator UpdateJackpotWinnerDelay(int playerId, long jackpotValue, string combination, long totalChip)
    {
        pokerGameplay.HistoryJackpotWin(playerId, jackpotValue, combination);
        yield return new WaitForSeconds(3.5f);
        pokerGameplay.UpdateWinnerJackpot(playerId, jackpotValue, totalChip);
    }

    private void ShowWinnerFail(SocketIO.SocketIOEvent e)
    {
    }

    /// <summary>
    /// Clears the table visuals and any pending call to itself. The table logic restarts only when
    /// it reports it may and the player is still playing; then state 1 is set.
    /// </summary>
    private void RestartGame()
    {
        PokerSystem.pokerInstance.isPressSitHere = false;
        pokerUI.winAnimation.InactiveAnimation();
        pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
        CancelInvoke("RestartGame");
        if (!pokerGameplay.isOkToRestart || !pokerGameplay.isPlaying)
        {
            return;
        }

        
        pokerGameplay.isOkToRestart = false;
        pokerGameplay.RestartGame();

        SetGameState(1);
    }

    /// <summary>
    /// The server has restarted a regular table. isRegularStart is set from the ids of the last
    /// hand before they are cleared, and their side-pot markers are hidden. An inactive game shows
    /// a popup once that leaves the table. Otherwise the new id is saved, auto-action and visuals
    /// are reset, the table logic restarts, the chip pile is reset if it was hidden, and state 1 is
    /// set.
    /// </summary>
    private void RestartGameSuccess(SocketIO.SocketIOEvent e)
    {
        PokerSystem.pokerInstance.isPressSitHere = false;
		pokerUI.turnAllProfileGlowOff();
        UnityEngine.Debug.Log("Restart success " + e.data.ToString());
        counterTimeOut = 0;
		// Uses the ids recorded at the last hand start; more than one keeps the regular watchdog
		// active.
		if(playersIdTempList.Count > 1)
		{
			isRegularStart = true;
		}else
		{
			isRegularStart = false;
		}
        
        pokerUI.AnimateSidePotText(0);
        
		Debug.Log("count player list: " + playersIdTempList.Count);
		for(int i = 0; i < playersIdTempList.Count; i++)
        {
			Debug.Log("player ID: " + playersIdTempList[i]);
            pokerUI.HidePlayerSidePotBet(playersIdTempList[i]);
        }

        playersIdTempList.Clear();

        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");
        EnumData.PokerGameStatusType gameStatus = (EnumData.PokerGameStatusType) APIUtility.GetInt(gameData, "gameStatus");
		if( gameStatus == EnumData.PokerGameStatusType.inactive)
        {
            if(SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
            {
                isPopupRematchmakingIsOn = true;
                pokerUI.SetPopupSingleBtn(string.Empty, "Rematchmaking table. Please try again.", string.Empty,ExitTableWhenFailSocket);
            }
			
			return;
		}
        // it means we can continue the game

        SaveGameId(gameData);
        pokerUI.txtGameID.text = gameId.ToString();
        pokerGameplay.isUpdateTable = true;

        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();
        pokerUI.winAnimation.InactiveAnimation();
        pokerUI.HideTableCardCover();
        pokerUI.SetAllPlayerCardHide();
        pokerGameplay.isOkToRestart = false;
        pokerGameplay.RestartGame();

        // Re-enables the chip pile and resets its sprites only when it was hidden.
        if(!pokerUI.pileChipsList.activeSelf)
        {
            pokerUI.pileChipsList.SetActive(true);
            pokerUI.ResetSpritePileChip();
        }

        SetGameState(1);
    }

    /// <summary>
    /// Clears the sit-here guard and shows the server's message in a popup, once, whose confirm
    /// leaves the table.
    /// </summary>
    private void RestartGameFail(SocketIO.SocketIOEvent e)
    {
        PokerSystem.pokerInstance.isPressSitHere = false;
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");
        if (SceneUtility.currentScene == "Poker" && !isPopupRematchmakingIsOn)
        {
            isPopupRematchmakingIsOn = true;
            pokerUI.SetPopupSingleBtn(string.Empty,"RestartGameFail. error: "+message,"btn_ok",ExitTableWhenFailSocket);
        }
    }

    /// <summary>
    /// Marks an exit as pending, picks the destination, and stands up; the StandUp paths read both
    /// flags.
    /// </summary>
    public void StandUpAndExit(bool isExitToLobby = true)
    {
        isGoingToExit = true;
        this.isExitToLobby = isExitToLobby;
        StandUp();
    }

    /// <summary>
    /// Sends the exit for a regular table, stops the ping timer, turns off the disconnect notice,
    /// shows the spinner, refreshes the coin balance, and changes scene one second later.
    /// </summary>
    public void ExitTable()
    {
        UnityEngine.Debug.Log("EXIT TABLE");
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = "" + StaticData.playerId;
        SendDataViaSocket("poker exit table", data);
        base.StopCoroutine("NotReceivedPing");

        GlobalSystem.instance.isShowDisconnect = false;

        GlobalSystem.instance.ShowLoadingRotation(true);
        GlobalSystem.instance.refreshPlayerCoin();

        if (isExitToLobby)
        {
            Invoke("LoadLobby",1);
        }else
        {
            Invoke("LoadTableSelection",1);
        }
    }

	/// <summary>
	/// Sit-and-go version of ExitTable; the sngId set here is the same value AddBasicData adds.
	/// </summary>
	public void ExitTableForSNG()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = "" + StaticData.playerId;
        data["sngId"] = "" + gameId;
        SendDataViaSocket("exit table sng", data);
        base.StopCoroutine("NotReceivedPing");

        GlobalSystem.instance.isShowDisconnect = false;

        GlobalSystem.instance.ShowLoadingRotation(true);
        GlobalSystem.instance.refreshPlayerCoin();

        if (isExitToLobby)
        {
            Invoke("LoadLobby",1);
        }else
        {
            Invoke("LoadTableSelection",1);
        }
    }

    /// <summary>
    /// Tournament version of ExitTable; tournamentId and gameId match the values AddBasicData adds.
    /// </summary>
    public void ExitTableForTournament()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = "" + StaticData.playerId;
        data["tournamentId"] = "" + StaticData.tournamentId;
        data["gameId"] = "" + gameId;
        SendDataViaSocket("exit table tournament", data);
        base.StopCoroutine("NotReceivedPing");

        GlobalSystem.instance.isShowDisconnect = false;

        GlobalSystem.instance.ShowLoadingRotation(true);
        GlobalSystem.instance.refreshPlayerCoin();

        if (isExitToLobby)
        {
            Invoke("LoadLobby",1);
        }else
        {
            Invoke("LoadTableSelection",1);
        }
    }
    
    /// <summary>
    /// Goes to the lobby and restarts the global background music.
    /// </summary>
    private void LoadLobby()
    {
		SceneUtility.ChangeScene("Lobby");
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    /// <summary>
    /// Goes to the lobby with changeTable set and clears the scene stack.
    /// </summary>
    private void LoadTableSelection()
    {
        StaticData.changeTable = true;
        SceneUtility.ChangeScene("Lobby");
        SceneUtility.ClearAllScene();
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    private void LoadTableSelectionSNG()
    {
        SceneUtility.ChangeScene("Lobby");
        SceneUtility.ClearAllScene();
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
    }
    private void LoadTableSelectionTournament()
    {
        SceneUtility.ChangeScene("Lobby");
        SceneUtility.ClearAllScene();
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
    }

    /// <summary>
    /// Reloads the Poker scene and removes the previous entry from the scene stack, so going back
    /// does not return to the old table.
    /// </summary>
    private void ReLoadTableScene()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        SceneUtility.ChangeScene("Poker");
        SceneUtility.RemoveLastScene();
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.inGameBGM);
    }

    /// <summary>
    /// Leaves the table to the lobby by the current mode's exit path; used as the confirm action of
    /// the failure popups.
    /// </summary>
    private void ExitTableWhenFailSocket()
    {
        UnityEngine.Debug.Log("exit table when fail socket");
        isExitToLobby = true;
        if(StaticData.gameType == EnumData.PokerType.regular)
        {
            ExitTable();
        } else if(StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            ExitTableForSNG();
        } else if(StaticData.gameType == EnumData.PokerType.tournament)
        {
            ExitTableForTournament();
        }
    }

    /// <summary>
    /// Sends the exit with only the basic fields, stops the ping timer and reloads the table scene
    /// a second later, which starts a fresh join.
    /// </summary>
    private void ExitTableAndRejoinGame()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        SendDataViaSocket("poker exit table", data);
        base.StopCoroutine("NotReceivedPing");
        GlobalSystem.instance.ShowLoadingRotation(true);
        Invoke("ReLoadTableScene",1);
    }

    #region Tournameny SNG

    //Code Jackpot
    private void KickToLobby(SocketIOEvent e)
	{
		// Shows the kick message and switches straight to the lobby without waiting for the popup.
		UnityEngine.Debug.Log("Kicked : " );
		GlobalSystem.instance.SetPopupSingleBtn("global_title_whoops","poker_kick_player",null);
		SceneUtility.ChangeScene("Lobby");
	}

	//Code Jackpot
	public void UpdateJackpot()
    {
		// Fetches jackpot values and cards for this zone, only while seated. With encryption on,
		// the zone id goes as encrypted text plus its IV; otherwise it goes as plain text. The
		// reply goes through the parser, then the callback.
		if(!pokerGameplay.isSit)
		{
			return;
		}
		

		APIRequest request = new APIRequest();
		request.apiName = "telvifenJackpot.php";
		if (NetworkConfig.IsUsingEncryption)
		{
			List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
			securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.selectedTableData.zoneID.ToString()));
			request.formData.AddField("zoneId", securityEncryptionDataList[0].encrypted);
			request.formData.AddField("ivZoneId", securityEncryptionDataList[0].iv);
			securityEncryptionDataList.Clear();
		}
		else
		{
			request.formData.AddField("zoneId", StaticData.selectedTableData.zoneID.ToString());
		}
		request.callback = JackpotPopupDetailsCallback;
		request.parser = JackpotPopupDetailsResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Ignores errors. A non-empty card list replaces the stored one and a non-empty value list
	/// replaces the stored values; the table then shows the first value, or 0 when no values came
	/// back.
	/// </summary>
	public void JackpotPopupDetailsCallback(APIResponse response)
	{
		if(response.isError)
		{
			return;
		}
		
		JackpotPopupDetailsAPIResponse jackpotPopupDetailsAPIResponse = (JackpotPopupDetailsAPIResponse)response;

        JackpotData newJackpotData = StaticData.jackpotData;
		if(jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList.Count > 0)
        {
            newJackpotData.jackpotCardDataList = jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList;
        }
        if(jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList.Count > 0)
        {
            newJackpotData.jackpotValueDataList = jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList;
            pokerUI.SetTableJackpotInfo(jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList[0].jackpotValue);
        }else
        {
            pokerUI.SetTableJackpotInfo(0);
        }

        StaticData.jackpotData = newJackpotData;
    }

    /// <summary>
    /// Builds the response from two lists: "jackpot" gives one currency and value pair per entry,
    /// and "jackpotCard" gives one card entry per item with its ids. Each card entry is added
    /// before its ids, so index i in jackpotCardDataList is the entry just created.
    /// </summary>
    public APIResponse JackpotPopupDetailsResponseParser(string jsonText)
    {
        JackpotPopupDetailsAPIResponse jackpotPopupDetailsAPIResponse = new JackpotPopupDetailsAPIResponse();

        Dictionary<string, object> resultActual = Json.Deserialize(jsonText) as Dictionary<string, object>;

        List<object> jackpotList = resultActual["jackpot"] as List<object>;

        for (int i=0; i < jackpotList.Count; i++)
        {
            Dictionary<string, object> temp = jackpotList[i] as Dictionary<string, object>;
            JackpotValueData jackpotValueData = new JackpotValueData();
            jackpotValueData.currencyId = APIUtility.GetInt(temp, "coin_type_id");
            jackpotValueData.jackpotValue = APIUtility.GetLong(temp, "jackpot");
            jackpotPopupDetailsAPIResponse.jackpotData.jackpotValueDataList.Add(jackpotValueData);
        }

        List<object> resultCardJp = resultActual["jackpotCard"] as List<object>;

        for(int i = 0; i < resultCardJp.Count; i++)
        {
            Dictionary<string, object> temp = resultCardJp[i] as Dictionary<string, object>;
            JackpotCardData jackpotCardData = new JackpotCardData();
            jackpotCardData.jackpotCardId = APIUtility.GetInt(temp, "jackpot_card_id");
            jackpotCardData.jackpotCardName = APIUtility.GetString(temp, "jackpot_card");
            jackpotCardData.jackpotBonusType = APIUtility.GetInt(temp, "win_type");
            jackpotCardData.bonusConversionRatio = APIUtility.GetFloat(temp, "ratio");
            jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList.Add(jackpotCardData);

            List<object> cardJp = temp["card"] as List<object>;

            for(int j = 0; j < cardJp.Count; j++ )
            {
                Dictionary<string, object> tCard = cardJp[j] as Dictionary<string, object>;
                int cardId = 0;

                cardId = APIUtility.GetInt(tCard, "card_id");
                jackpotPopupDetailsAPIResponse.jackpotData.jackpotCardDataList[i].cardID.Add(cardId);
                
            }
        }
        return jackpotPopupDetailsAPIResponse;
    }

    /// <summary>
    /// Starts a guest login when there is no session yet, unless one is already in flight. The
    /// fields go encrypted with their IVs, or as plain text. LoginCallback clears the flag and
    /// calls JoinAGame again.
    /// </summary>
    private void LoginToServer()
    {
        if(isLoggingIn)
        {
            return;
        }

        isLoggingIn = true;
        APIRequest request = new APIRequest();
        request.apiName = StaticData.apiLoginGuest;
        if (NetworkConfig.IsUsingEncryption)
        {
            List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.loginType.ToString()));
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt("2"));
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(string.Empty));
            request.formData.AddField("login_type", securityEncryptionDataList[0].encrypted);
            request.formData.AddField("platform_id", securityEncryptionDataList[1].encrypted);
            request.formData.AddField("sosmed_id", securityEncryptionDataList[2].encrypted);
            request.formData.AddField("sosmed_name", securityEncryptionDataList[3].encrypted);
            request.formData.AddField("url_avatar", securityEncryptionDataList[4].encrypted);
            request.formData.AddField("email", securityEncryptionDataList[5].encrypted);
            request.formData.AddField("ivLogin_type", securityEncryptionDataList[0].iv);
            request.formData.AddField("ivPlatform_id", securityEncryptionDataList[1].iv);
            request.formData.AddField("ivSosmed_id", securityEncryptionDataList[2].iv);
            request.formData.AddField("ivSosmed_name", securityEncryptionDataList[3].iv);
            request.formData.AddField("ivUrl_avatar", securityEncryptionDataList[4].iv);
            request.formData.AddField("ivEmail", securityEncryptionDataList[5].iv);
            securityEncryptionDataList.Clear();
        }
        else
        {
            request.formData.AddField("login_type", StaticData.loginType.ToString());
            request.formData.AddField("platform_id", 2);
            request.formData.AddField("sosmed_id", string.Empty);
            request.formData.AddField("sosmed_name", string.Empty);
            request.formData.AddField("url_avatar", string.Empty);
            request.formData.AddField("email",string.Empty);
        }
        request.callback = LoginCallback;
        request.parser = LoginResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Clears the in-flight flag before the error check, so a failed login can be started again. On
    /// success it stores session, player id, name and currencies, then calls JoinAGame, which now
    /// has a session and sends the join.
    /// </summary>
    private void LoginCallback(APIResponse response)
	{
		isLoggingIn = false;
		if (response.isError)
		{
			return;
		}
		
		LoginAPIResponse loginAPIResponse = (LoginAPIResponse)response;
		StaticData.apiSession = loginAPIResponse.sessionId;
		StaticData.playerId = loginAPIResponse.userId;
		StaticData.userName = loginAPIResponse.inGameName;
		StaticData.listStaticCurrency = loginAPIResponse.listCurrency;
        JoinAGame();
	}

	/// <summary>
	/// Reads session, name and player id; the currency list gets a single entry with id 1 holding
	/// "memberCoin".
	/// </summary>
	public APIResponse LoginResponseParser(string jsonText)
	{
		LoginAPIResponse loginAPIResponse = new LoginAPIResponse();
		Dictionary<string, object> resultActual = Json.Deserialize(jsonText) as Dictionary<string, object>;
		loginAPIResponse.sessionId = APIUtility.GetString(resultActual, "sessionId");
		loginAPIResponse.inGameName = APIUtility.GetString(resultActual, "playerName");
		loginAPIResponse.userId = APIUtility.GetInt(resultActual, "playerId");
		CurrencyData temp = new CurrencyData();
        temp.id = 1;
        temp.value = APIUtility.GetLong(resultActual, "memberCoin");
        loginAPIResponse.listCurrency.Add(temp);
		return loginAPIResponse;
	}

	/// <summary>
	/// Registers the session through the global SocketManager.instance.
	/// </summary>
	private void RegisterSession()
	{
		SocketManager.instance.RegisterSession();
		Debug.Log("REGISTER SESSION");
	}

    /// <summary>
    /// Tells the server about a purchase; gameId is added again by AddBasicData with the same
    /// value.
    /// </summary>
    public void EmitEventIAP()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = StaticData.playerId.ToString();
        data["gameId"] = gameId;

        SendDataViaSocket("update coin purchase", data);
    }

    /// <summary>
    /// Passes the purchased amount, the currency and the coin totals to ShopManager; a missing
    /// "coinTotal" gives an empty list.
    /// </summary>
    void SocketIAPEmitCallback(SocketIO.SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        int currencyType = APIUtility.GetInt(gameData, "currencyId");
        long purchasedCoin = APIUtility.GetLong(gameData, "purchasedCoin");
        List<long> coinTotal = new List<long>();
        List<object> coinTotalObj = gameData["coinTotal"] as List<object>;
		if (coinTotalObj != null) 
        {
			for (int j=0; j<coinTotalObj.Count; j++)
			{
            	long value = System.Convert.ToInt64(coinTotalObj[j].ToString());
            	coinTotal.Add(value);
			}
		}

        ShopManager.instance.SocketEventCallback(purchasedCoin, currencyType, coinTotal);
    }

    /// <summary>
    /// Asks the server to convert value from one currency id to another; the reply goes to the
    /// convert handlers.
    /// </summary>
    public void EmitSocketConvert(int originCurId, int resultCurId, long value)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = StaticData.playerId.ToString();
        data["originCurId"] = originCurId.ToString();
        data["resultCurId"] = resultCurId.ToString();
        data["value"] = value.ToString();

        SendDataViaSocket("convert chips", data);
    }

    /// <summary>
    /// Asks the server for the player's coin totals.
    /// </summary>
    public void EmitGetCoinTotal()
    {
        UnityEngine.Debug.Log("EmitGetCoinTotal");
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["playerId"] = StaticData.playerId.ToString();

        SendDataViaSocket("get coin total", data);
    }

    void SocketGetCoinTotalCallback(SocketIO.SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
    }

    /// <summary>
    /// Passes the server's message to ConvertChipAPI as a success.
    /// </summary>
    void SocketConvertEmitSuccessCallback(SocketIO.SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");

        ConvertChipAPI.Instance.SocketCallbackSuccess(message);
    }

    /// <summary>
    /// Passes the server's message to ConvertChipAPI as a failure.
    /// </summary>
    void SocketConvertEmitFailedCallback(SocketIO.SocketIOEvent e)
    {
        Debug.Log(e.data.ToString());
        Dictionary<string, object> gameData = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
        string message = APIUtility.GetString(gameData, "message");

        ConvertChipAPI.Instance.SocketCallbackFailed(message);
    }

    /// <summary>
    /// Reports the first hand once. It returns when already reported; otherwise it sends the player
    /// id, encrypted with its IV when encryption is on, and handles the reply in
    /// CheckFirstTimePlayCallBack.
    /// </summary>
    public void CheckFirstTimePlay()
    {
        if(cashTreeFlag)
        {
            return;
        }

        APIRequest request = new APIRequest();
        request.apiName = "telvifenFirstPlay.php";
        List<SecurityEncryptionData> securityEncryptionDataList = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            securityEncryptionDataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            request.formData.AddField("playerId", securityEncryptionDataList[0].encrypted);
            request.formData.AddField("ivPlayerId", securityEncryptionDataList[0].iv);
        }
        else
        {
            request.formData.AddField("playerId", StaticData.playerId);
        }
        request.callback = CheckFirstTimePlayCallBack;
        request.parser = CheckFirstTimePlayParser;

        securityEncryptionDataList.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        Debug.Log("Firing");
    }

    /// <summary>
    /// On an error the message is logged and the flag stays false, so the next qualifying hand
    /// start tries again. On success the Android tracking call runs, and the flag is saved to
    /// storage and set in memory.
    /// </summary>
    public void CheckFirstTimePlayCallBack(APIResponse response)
    {
        if(response.isError)
        {
            Debug.Log(response.errorMessage);
            return;
        }
        UpdateReviewAPIResponse reviewResponse = (UpdateReviewAPIResponse)response;
        CashTreeInit();
        DataUtility.SaveIsNotFirstTimePlay(true);
        cashTreeFlag = true;
    }

    /// <summary>
    /// Reads "message" and "isFirstTime" into the review response type that the callback casts to.
    /// </summary>
    public APIResponse CheckFirstTimePlayParser(string jsonText)
    {
        Debug.Log("Check First Play: " + jsonText);

        UpdateReviewAPIResponse reviewAPIResponse = new UpdateReviewAPIResponse();

        Dictionary<string, object> resultSigned = Json.Deserialize(jsonText) as Dictionary<string, object>;
        reviewAPIResponse.message = APIUtility.GetString(resultSigned, "message");
        reviewAPIResponse.isRating = APIUtility.GetInt(resultSigned, "isFirstTime");
        return reviewAPIResponse;
    }

    //Cash Tree Integration
    public void CashTreeInit()
    {
        // Uses AndroidJavaClass to get the current activity's application context, creates the
        // Java plugin class named below, calls its tracking method with that context, and logs the
        // returned string. It works only on Android, where that class must be in the build.
        Debug.Log(">>> TEST_CPE::STARTING...");
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
        Debug.Log(">>> UNITY_CONTEXT:: " + context);
        AndroidJavaObject cpe = new AndroidJavaObject("com.cashtree.bwp.CashtreeCPE");
        string result = cpe.Call<string>("adTrackingCashtree", context);
        Debug.Log(">>> CASHTREE_PLUGIN_CALLBACK:: " + result);
    }
    #endregion
}
