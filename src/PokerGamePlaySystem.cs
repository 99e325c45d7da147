/*
 * Runs the client side of a poker table. It keeps the seated players' data, maps server seat
 * positions to on-screen seat widgets, and turns server messages (seat lists, dealt cards, player
 * actions, winners, reconnect snapshots) into calls on the PokerSystem UI and the
 * PokerGameplaySocketManager. A hand goes through UpdateGameTable for the deal and each street,
 * then ProcessPlayerAction for each action: it stores the server's action limits, moves the turn
 * to nextPlayerId, and calls UpdateNextState when nextPlayerId is 0. UpdateNextState either shows
 * the winner at five community cards or sends a state code. Winners go through UpdateWinner and
 * HighlightWinnerCard, and RestartGame clears per-hand values. State shared across all of this is
 * the three player lists, the seat map and the playerAction dictionary. FillPlayerSeat must run
 * before any call that looks up another player's seat, because that lookup indexes the seat map
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CasinoMiniJSON;

/// <summary>
/// Singleton MonoBehaviour. Awake reads its PokerSystem UI and PokerGameplaySocketManager from the
/// same GameObject, so both components must sit next to this one.
/// </summary>
public class PokerGamePlaySystem: MonoBehaviour
{
#region INSTANCE
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Several methods here call themselves back through it,
    /// for example instance.UpdatePlayerBet.
    /// </summary>
    public static PokerGamePlaySystem instance;
#endregion
#region VARIABLE
    //PUBLIC
    [HideInInspector]
    public bool
        isSit,
        isPlaying,
        isActionChosen,
        isOkToRestart,
        isLiveBlind,
        isLoadSeat,
        isLoadCard;

    /// <summary>
    /// Mirrors playerChip. SetPlayerChip, UpdatePlayerChip for the local player, and
    /// GetCallCallback all write that field.
    /// </summary>
    public long PlayerChip
    {
        get{
            return playerChip;
        }
    }

    /// <summary>
    /// Id of the player whose turn it is. ProcessPlayerAction copies nextPlayerId into it, so it
    /// becomes 0 when the server ends a betting round.
    /// </summary>
    public int ActivePlayerId
    {
        get{
            return currentActiveBetPlayerId;
        }
    }

    /// <summary>
    /// Returns the larger of the seated list and the in-hand list. activePlayers is appended to by
    /// several paths (dealing, hole-card display, reconnect, FillActivePlayers), so its count can
    /// exceed the seated count.
    /// </summary>
    public int TotalPlayer
    {
        get{
            return playersData.Count > activePlayers.Count? playersData.Count: activePlayers.Count;
        }
    }

    /// <summary>
    /// Advanced by ProcessPlayerAction and by the reconnect replay, and set to 3 by
    /// SetActiveBetSession when the local player's turn starts.
    /// </summary>
    public int ActionNumber
    {
        get{
            return actionNumber;
        }
    }

    /// <summary>
    /// Lets other classes rebuild the non-folded list. The fold branch of ProcessPlayerAction
    /// removes the folding player by index, so that player has to be in this list when a fold
    /// arrives.
    /// </summary>
    public void addNonFoldedPlayers(PokerPlayerData data){
        nonFoldedPlayers.Add(data);
    }

    public void clearNonFoldedPlayers(){
        nonFoldedPlayers.Clear();
    }

    public int getCountNonFoldedPlayers(){
        return nonFoldedPlayers.Count;
    }

    /// <summary>
    /// Set to true by UpdateNextState once five community cards are shown. While true,
    /// SetActiveBetSession does nothing and the winner methods use the showdown presentation.
    /// </summary>
    public void setIsShowDown(bool isShowDown)
    {
        this.isShowDown = isShowDown;
    }

    public bool getIsShowDown()
    {
        return this.isShowDown;
    }

    /// <summary>
    /// These set/get pairs expose the per-turn action limits that ProcessPlayerAction copies from
    /// the server. RefreshPlayerMenuUI treats a value of zero or more as "action available" and a
    /// negative value as "not available".
    /// </summary>
    public void setCheckValueTemp(long checkValueTemp)
    {
        this.checkValueTemp=checkValueTemp;
    }

    public long getCheckValueTemp()
    {
        return this.checkValueTemp;
    }

    public void setCallValueTemp(long callValueTemp)
    {
        this.callValueTemp=callValueTemp;
    }

    public long getCallValueTemp()
    {
        return this.callValueTemp;
    }

    public void setFoldValueTemp(long foldValueTemp)
    {
        this.foldValueTemp=foldValueTemp;
    }

    public long getFoldValueTemp()
    {
        return this.foldValueTemp;
    }

    public void setAllInValueTemp(long allInValueTemp)
    {
        this.allInValueTemp=allInValueTemp;
    }

    public long getAllInValueTemp()
    {
        return this.allInValueTemp;
    }

    public void setMinRaiseValueTemp(long minRaiseValueTemp)
    {
        this.minRaiseValueTemp=minRaiseValueTemp;
    }

    public long getMinRaiseValueTemp()
    {
        return this.minRaiseValueTemp;
    }

    public void setMaxRaiseValueTemp(long maxRaiseValueTemp)
    {
        this.maxRaiseValueTemp=maxRaiseValueTemp;
    }

    public long getMaxRaiseValueTemp()
    {
        return this.maxRaiseValueTemp;
    }
    //PRIVATE
    private Object[] cardSpriteSheet;
    /// <summary>
    /// Every seated player in the last seat list passed to FillPlayerSeat. Lookups by player id
    /// (names, seat index) search this list.
    /// </summary>
    private List<PokerPlayerData> playersData = new List<PokerPlayerData>();
    /// <summary>
    /// Players in the current hand, sorted by seat position after dealing. StartPlacingBlind uses
    /// that order to find who acts after the dealer.
    /// </summary>
    private List<PokerPlayerData> activePlayers = new List<PokerPlayerData>();
    /// <summary>
    /// Players still contesting the pot. A fold removes its entry. UpdateGameTable sorts this list
    /// by chip count to read the two biggest stacks.
    /// </summary>
    private List<PokerPlayerData> nonFoldedPlayers = new List<PokerPlayerData>();
    //PRIVATE
    private Dictionary<string,string> cardIdImageMap = new Dictionary<string,string>();
    /// <summary>
    /// Server seat position to on-screen widget, rebuilt on every FillPlayerSeat. Indexing it with
    /// a seat that was not mapped throws KeyNotFoundException, so every direct index here assumes
    /// the seat is occupied.
    /// </summary>
    private Dictionary<int,PokerPlayer> playerSeatMap = new Dictionary<int,PokerPlayer>();
    private bool isShowDown;
    /// <summary>
    /// The local player's fold and all-in flags. They hide the action menu until RestartGame clears
    /// them.
    /// </summary>
    public bool isAllIn,isFold;
    private int actionNumber;
    private int totalCheck;
    private long playerChip;
    private int dealerId;
    /// <summary>
    /// Sum of the additionValue of each processed action. Reset per street in UpdateGameTable and
    /// per hand in RestartGame.
    /// </summary>
    private long highestBet;
    private long currentBet;
    private long callValue;
    private long raiseValue;
    /// <summary>
    /// UpdateGameTable fills this and secondHighestChip from the non-folded list sorted by chips.
    /// </summary>
    private long highestChip;
    private long secondHighestChip;
    private long lowestDifferenceValueFromHighestChip;
    private long lowestChip;
    /// <summary>
    /// How many community cards the last ShowCommunityCard call received. UpdateNextState picks the
    /// next state from this number.
    /// </summary>
    private int communityCardCount;
    [HideInInspector]
    public bool isUpdateTable = true;
    /// <summary>
    /// First table-card slot not yet drawn. It lets ShowCommunityCard draw only newly arrived
    /// cards. RestartGame sets it back to 0.
    /// </summary>
    private int currentCommunityCard;
    /// <summary>
    /// During a showdown with several winners, only the first one gets the hand animation and the
    /// winner announcement.
    /// </summary>
    private bool isFirstWinner = true;
    [HideInInspector]
    public bool isStartOfGame = true;
    private int currentActiveBetPlayerId;
    /// <summary>
    /// Running pot. UpdatePotValue overwrites it; UpdatePlayerChipAndBet adds to it.
    /// </summary>
    private long totalPot;
    [HideInInspector]
    public bool isShowBtnSitHere = true;

    private List<string> communityCards;
    /// <summary>
    /// Seconds for each turn timer, used for both seat widgets and the local player's timer.
    /// </summary>
    private float actionTime = 15f;
    /// <summary>
    /// Default blinds, replaced by SetBlindValue. ReconnectGame applies its own fallbacks from
    /// table data.
    /// </summary>
    private long smallBlindValue = 5;
    private long bigBlindValue = 10;
    /// <summary>
    /// Each player's hole cards for the hand, kept for the flip at showdown and for highlighting
    /// winning cards.
    /// </summary>
    private List<PokerPlayerCard> listPlayerCard;
    private PokerSystem pokerUI;
    private PokerGameplaySocketManager pokerSocket;
    /// <summary>
    /// Last noted action per player id in the hand. The counting helpers read it to find how many
    /// players can still act or have folded.
    /// </summary>
    private Dictionary<int, EnumData.PokerPlayerActionType> playerAction;
    private long checkValueTemp;
    private long callValueTemp;
    private long foldValueTemp;
    private long allInValueTemp;
    private long minRaiseValueTemp;
    private long maxRaiseValueTemp;
#endregion
#region FUNCTION
    /// <summary>
    /// Sets the static instance before the scene check, so instance exists outside the "Poker"
    /// scene too, but then the UI and socket references stay null and Init is not run.
    /// </summary>
    private void Awake()
    {
        instance = this;
        if(SceneUtility.currentScene == "Poker")
        {
            pokerUI = gameObject.GetComponent<PokerSystem>();
            pokerSocket = gameObject.GetComponent<PokerGameplaySocketManager>();
            Init();
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// Prepares state for a fresh table. It shows the loading spinner, which InitSprites hides once
    /// the card data is loaded. It must run once per component, because InitSprites adds to
    /// cardIdImageMap with Dictionary.Add and a repeated id would throw.
    /// </summary>
    public void Init()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        isUpdateTable = true;
        isActionChosen = false;
        isSit = false;
        isPlaying = false;
        isOkToRestart = true;
        InitSprites();
        playerAction = new Dictionary<int, EnumData.PokerPlayerActionType>();
    }

    /// <summary>
    /// Polls until a pending reconnect has both card and seat data (flags set elsewhere). It clears
    /// the static flag before calling ReconnectGame, so the rebuild runs only once per reconnect.
    /// </summary>
    private void FixedUpdate(){
        if(StaticData.isReconnecting && isLoadCard && isLoadSeat){
            StaticData.isReconnecting = false;
            ReconnectGame();
        }
    }

    /// <summary>
    /// Appends every player whose status is neither fold nor empty. It does not clear the list
    /// first, so calling it twice adds the same players twice.
    /// </summary>
    public void FillActivePlayers(List<PokerPlayerData> playingPlayers)
    {
        for(int i = 0; i < playingPlayers.Count; i++){
            PokerPlayerData data = playingPlayers[i];

            if(data.status!=EnumData.PokerPlayerActionType.fold
                && data.status!=EnumData.PokerPlayerActionType.empty){
                activePlayers.Add(data);
            }
        }
    }

    /// <summary>
    /// Rebuilds every seat widget from a seat list. When seated, widget 6 is the local player and
    /// the other six widgets show seats clockwise after the own seat. When not seated, widget i
    /// shows seat i + 1 and empty seats can offer a seat selector.
    /// </summary>
    public void FillPlayerSeat(List<PokerPlayerData> playingPlayers, int seatPosition)
    {
        pokerUI.turnAllProfileGlowOff();
        pokerUI.loadingTableIcon.SetActive(false);

        List<PokerPlayer> listPlayer = pokerUI.listPlayer; 

        // Mid-hand, with more than one active player, the timer restarted on the acting player is
        // actionTime minus that widget's remainingTime. For example, remainingTime 4 gives 11
        // seconds.
        float timeLeft = actionTime;
        if(!isStartOfGame && activePlayers.Count>1){
            PokerPlayer playerTemp = listPlayer.Find(y => y.playerData.playerID==currentActiveBetPlayerId);
            if(playerTemp!=null){
                timeLeft -= playerTemp.remainingTime;
            }
        }

        // Cleared before rebuilding. The Add calls below throw on a seat position already present,
        // so each seat number may appear only once in the incoming list.
        playerSeatMap.Clear();

        //Update player data
        if(isSit){
            for(int i = 0 ; i < 6 ; i++){
                // Wraps positions into 1..7. With own seat 5, widgets 0..5 show seats 6, 7, 1, 2,
                // 3, 4; with own seat 7, widget 0 shows seat 1.
                int position = seatPosition + i + 1;
                if(position > 7){
                    position-=7;
                }

                PokerPlayerData playerData = playingPlayers.Find(x => x.seatPosition == position);

                if(playerData != null){

                    listPlayer[i].SetShowPlayer(playerData);
                    playerSeatMap.Add(playerData.seatPosition, listPlayer[i]);
                    if(playerData.status!=EnumData.PokerPlayerActionType.fold
                       && playerData.status!=EnumData.PokerPlayerActionType.empty){

                        listPlayer[i].SetUIGameBegin();

                        // Only other players get a widget timer here. The local player's countdown
                        // is started by RefreshPlayerMenuUI through SetPlayerTimer.
                        if(playerData.playerID==currentActiveBetPlayerId && playerData.playerID!=StaticData.playerId){
						    listPlayer[i].SetTimer(timeLeft, null);
                            pokerUI.turnProfileGlowOn(GetPlayerSeatIndex(playerData.playerID));
                        }
                    }
                    else if(playerData.status==EnumData.PokerPlayerActionType.fold){
                        pokerUI.SetPlayerCardHide(i);
                    }
                    else{
                        pokerUI.SetPlayerCardHide(i);
                    }
                }
                else {
                    listPlayer[i].SetHideAll();
                    pokerUI.SetPlayerCardHide(i);
                }
            }
            // Widget 6 stays hidden in the seated layout. The local player's cards and chips are
            // drawn by the PokerSystem player menu, and GetPlayerSeatIndex returns 6 for them.
            listPlayer[6].SetHideAll();
            pokerUI.SetPlayerCardHide(6);

            PokerSystem.pokerInstance.isPressSitHere = false;
        }
        else{
            // Widget i maps to seat i + 1, so listPlayer needs one widget per seat number that can
            // occur.
            for(int i = 0 ; i < listPlayer.Count ; i++){
                listPlayer[i].SetHideAll();

                int seat = i + 1;

                PokerPlayerData playerData = playingPlayers.Find(x => x.seatPosition == seat);

                if(playerData != null){

                    listPlayer[i].SetShowPlayer(playerData);
                    playerSeatMap.Add(playerData.seatPosition, listPlayer[i]);
                    if(playerData.status!=EnumData.PokerPlayerActionType.fold
                       && playerData.status!=EnumData.PokerPlayerActionType.empty){

                        listPlayer[i].SetUIGameBegin();

                        // Before the first deal, no turn glow or timer is shown even if an active
                        // id is still set.
                        if(playerData.playerID==currentActiveBetPlayerId && !isStartOfGame){
						    listPlayer[i].SetTimer(timeLeft, null);
                            pokerUI.turnProfileGlowOn(GetPlayerSeatIndex(playerData.playerID));
                        }
                    }
                    else if(playerData.status==EnumData.PokerPlayerActionType.fold){
                        pokerUI.SetPlayerCardHide(i);
                    }
                    else{
                        pokerUI.SetPlayerCardHide(i);
                    }
                }
                else{
                    // With isShowBtnSitHere false, an empty seat's widget stays hidden from the
                    // SetHideAll call above.
                    if(isShowBtnSitHere){
                        listPlayer[i].SetShowSeatSelector();
                        pokerUI.SetPlayerCardHide(i);
                    }
                }
            }
        }
        // Replaced only after the seat map is built. From here on, id lookups and
        // GetPlayerSeatIndex use the new list.
        playersData = playingPlayers;

        // The order is bets, then the active turn glow and announcement, then statuses. During a
        // showdown SetActiveBetSession returns early, and any running timers are stopped.
        updateAllPlayerChipInfo();
        SetActiveBetSession(instance.currentActiveBetPlayerId);
        setAllPlayerStatus();
        if(isShowDown){
            instance.StopAllTimer();
        }
    }

    /// <summary>
    /// A player counts as inactive only when both hole cards are empty strings. One missing card
    /// still counts as active.
    /// </summary>
    public bool IsPlayerActiveOrNot(PokerPlayerData pokerPlayerData)
    {
        bool isPlayerActive = true;
        if (pokerPlayerData.card1 == string.Empty && pokerPlayerData.card2 == string.Empty) {
            isPlayerActive = false;
        }
        return isPlayerActive;
    }

    public void SetBlindValue(long small, long big)
    {
        smallBlindValue=small;
        bigBlindValue=big;
    }

    /// <summary>
    /// Also shows the local player menu, so calling it makes the menu visible even outside a hand.
    /// </summary>
    public void SetPlayerChip(long chip)
    {
        playerChip=chip;
        pokerUI.SetPlayerMenu(true);
        pokerUI.SetPlayerChip(playerChip);
    }

    public long GetPlayerChip()
    {
        return playerChip;
    }

    /// <summary>
    /// The local player's status is not sent to the seat status method. Any player whose two cards
    /// are both empty is marked as waiting for the next hand.
    /// </summary>
    public void setAllPlayerStatus()
    {
        for (int i = 0; i < playersData.Count; i++)
        {
            if(playersData[i].playerID!=StaticData.playerId){
                pokerUI.SetOtherPlayerStatus(GetPlayerSeatIndex(playersData[i].playerID), playersData[i].status, playersData[i].playerID);
            }
            if(playersData[i].card1 == string.Empty && playersData[i].card2 == string.Empty){
                pokerUI.SetOtherPlayerWaitForGameBegin(GetPlayerSeatIndex(playersData[i].playerID));
            }
        }
    }

    /// <summary>
    /// Adds each player's playerChips into totalPot through UpdatePlayerChipAndBet, which ignores
    /// negative values and redraws the pot after each add.
    /// </summary>
    public void SetPlayerChipOnGameStart(List<PokerPlayerData> playerData)
    {
        for(int i = 0 ; i < playerData.Count ; i++){
            UpdatePlayerChipAndBet(playerData[i].playerID, playerData[i].playerChips);
        }
     }

    /// <summary>
    /// Draws slots from currentCommunityCard up to 4. Slots at or past the list length get null,
    /// which shows a card back. For example, a flop of 3 draws slots 0–2 and sets the marker to 3;
    /// a later 4-card list then draws only slot 3 and leaves slot 4 as a back. An empty list with
    /// the marker at 0 turns all five slots into backs.
    /// </summary>
    public void ShowCommunityCard(List<string> listCardId)
    {
        communityCards = listCardId;
        communityCardCount = listCardId.Count;
        for(int i = currentCommunityCard; i<5; i++){
            if(i < communityCardCount){
                // Throws KeyNotFoundException if the server sends an id that is not in the card
                // data loaded by InitSprites.
                string card = cardIdImageMap[listCardId[i].ToString()];

                Sprite thisSprite = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, card);
                pokerUI.SetTableCard(i, thisSprite);
                currentCommunityCard = communityCardCount;
            }
            else{
                //Unloaded card becomes back cards.
                pokerUI.SetTableCard(i, null);
            }
        }

        // The card sound plays only when more than three cards are on the board, that is, for the
        // turn and the river.
        if(communityCardCount>3){
            GlobalSystem.instance.playSoundClipType(EnumData.SfxType.cardGet);
        }
    
    }

    public void UpdatePotValue(long pot)
    {
        totalPot = pot;
        pokerUI.SetTablePot(pot);
    }

    public void SetPlayerCardData(List<PokerPlayerCard> listCard)
    {
        listPlayerCard = listCard;
    }

	/// <summary>
	/// Registers each listed player as dealt-in by appending to activePlayers and nonFoldedPlayers
	/// without clearing them. It shows the share-card marker only when both of a player's cards are
	/// non-empty, and shows the dealer icon. The socket's start-of-game flag decides whether the
	/// deal animates.
	/// </summary>
	public void SetHoleCardDisplay(List<PokerPlayerCard> arrPlayer){
		for (int i = 0; i < arrPlayer.Count; i++) {
			PokerPlayerCard pokerPlayerCard = arrPlayer[i];
			PokerPlayerData data = playersData.Find(x=>x.playerID == pokerPlayerCard.playerId);
			if(data!=null){
                data.playerBet = 0;
				activePlayers.Add(data);
                nonFoldedPlayers.Add(data);
				int playerSeatIndex = GetPlayerSeatIndex(data.playerID);
                if(data.card1 != string.Empty && data.card2 != string.Empty)
				    pokerUI.SetShareCardToPlayer(playerSeatIndex);
			}

			//if date is dealer, show dealer icon.
			if (pokerPlayerCard.isDealer) {
				dealerId = pokerPlayerCard.playerId;
				int seatIndex = GetPlayerSeatIndex (dealerId);
				pokerUI.ShowDealerIcon (seatIndex);
			}
		}

        Debug.Log("START OF GAME: " + PokerGameplaySocketManager.instance.getIsStartOfGame());
        if(PokerGameplaySocketManager.instance.getIsStartOfGame()){
            pokerUI.ShowShareCardWithoutAnimation();
        }
        else{
		    pokerUI.ShowShareCardAnimation();
        }
		// Seat order lets StartPlacingBlind step from the dealer to the next seat. Subtracting
		// seat numbers is a safe comparer for small seat values.
		activePlayers.Sort((x,y) => {return x.seatPosition - y.seatPosition;});
	}

    /// <summary>
    /// Handles each table update: draws the community cards, resets street betting and the
    /// auto-action, and stores the hole cards. On the first deal of a hand it rebuilds the hand's
    /// player lists and starts the blinds. Once cards are on the board, it either asks for the next
    /// state or restarts the turn for the current player.
    /// </summary>
    public void UpdateGameTable(List<string> communityCards, List<PokerPlayerCard> arrPlayer){

		ShowCommunityCard(communityCards);

        // Each new street clears any queued auto-action, so a check or fold chosen on the previous
        // street is not applied to the new one.
        isOkToRestart = true;
        isLiveBlind = false;
        pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
        pokerUI.ChangeAutoAction();

        currentBet = 0;
        highestBet = 0;

        SetPlayerCardData(arrPlayer);

        HideAllPlayersBet();

		// Runs once per hand: it needs an empty board and isStartOfGame, and it sets isStartOfGame
		// to false until RestartGame sets it back.
		if (communityCardCount == 0 && isStartOfGame) {
            activePlayers.Clear();
            nonFoldedPlayers.Clear();
            playerAction.Clear ();
            actionNumber = 0 ;
            isStartOfGame = false;
            isShowDown = false;
            pokerUI.HideTableCardCover();

			for (int i = 0; i < arrPlayer.Count; i++) {
                PokerPlayerCard pokerPlayerCard = arrPlayer[i];
                PokerPlayerData data = playersData.Find(x=>x.playerID == pokerPlayerCard.playerId);
                if(data!=null){
                    data.status = EnumData.PokerPlayerActionType.waiting;
                    data.playerBet = 0;
				    activePlayers.Add(data);
                    // Each dealt player is noted as check here. ResetCheckCounter below turns
                    // those into waiting, so every playerAction entry starts the hand as waiting.
                    NotePlayerAction(data.playerID, EnumData.PokerPlayerActionType.check);

                    nonFoldedPlayers.Add(data);
                    if(data.playerID == StaticData.playerId){
                        pokerUI.SetPlayerUIGameBegin();
                        SetPlayerChip(data.playerChips);
                    }
                    else{
                        int seatIndex = data.seatPosition;
                        // Needs FillPlayerSeat to have mapped this seat position, or the index
                        // throws.
                        PokerPlayer pokerPlayer = playerSeatMap[seatIndex];
                        pokerPlayer.SetBet(data.playerBet);
                        pokerPlayer.SetChip(data.playerChips);

                        pokerUI.SetOtherPlayerUIGameBegin(GetPlayerSeatIndex(data.playerID));
                    }
                    int playerSeatIndex = GetPlayerSeatIndex(data.playerID);

                    pokerUI.SetShareCardToPlayer(playerSeatIndex);
                }

				//if date is dealer, show dealer icon.
				if (pokerPlayerCard.isDealer) {
					dealerId = pokerPlayerCard.playerId;
					int seatIndex = GetPlayerSeatIndex (dealerId);
					pokerUI.ShowDealerIcon (seatIndex);
				}

				// Marks the local player as playing and draws holeCard[0] and holeCard[1]. The
				// server must send both cards for the local player.
				if (pokerPlayerCard.playerId == StaticData.playerId) {
					isPlaying = true;
                    pokerUI.SetPlayerStatusFold(false);
					SetPlayerHoleCard (pokerPlayerCard.holeCard [0], pokerPlayerCard.holeCard [1]);
				}
			}
            ResetCheckCounter();

			pokerUI.ShowShareCardAnimation ();
			activePlayers.Sort ((x, y) => {
				return x.seatPosition - y.seatPosition;
			});

            pokerUI.SetHistoryMultiLanguage("poker_game_begun", new string[] {pokerSocket.gameId});

            // The turn starts at the player seated after the dealer, found once activePlayers is
            // sorted.
            StartPlacingBlind();
		}

		if (communityCardCount > 0) {
            isLiveBlind = false;
            isUpdateTable = true;

            // GetAvailableAction counts players who have neither folded nor gone all-in. With one
            // or fewer able to act, there is no betting this street and the next state is
            // requested at once.
            if(GetAvailableAction() <= 1 && isPlaying){
                UpdateNextState();
            }
            else if(currentActiveBetPlayerId==0 && isPlaying){
                UpdateNextState();
            }
            else{
                // An ascending sort puts the biggest stack last. For example, chips 100, 300, 250
                // sort to 100, 250, 300, giving highest 300 and second 250. At least two
                // non-folded players are needed for these indexes.
                nonFoldedPlayers.Sort((x,y) => x.playerChips.CompareTo(y.playerChips));
                int range = nonFoldedPlayers.Count - 1;
                int secondRange = nonFoldedPlayers.Count - 2;

                highestChip = nonFoldedPlayers[range].playerChips;
                secondHighestChip = nonFoldedPlayers[secondRange].playerChips;

                SetActiveBetSession(currentActiveBetPlayerId);
            }
		}
	}

    /// <summary>
    /// Picks the first actor as the player after the dealer in seat order, wrapping to the front.
    /// With 4 players and the dealer at index 3, the index becomes 4, which wraps to 0. If the
    /// dealer id is not among the active players, it only logs.
    /// </summary>
    private void StartPlacingBlind()
    {
        int dealerIndex = activePlayers.FindIndex(x => x.playerID==dealerId);
        if(dealerIndex >= 0){
            int transitionIndex = dealerIndex + 1;
            while(transitionIndex >= activePlayers.Count){
                transitionIndex-=activePlayers.Count;
            }

            int nextPlayer = activePlayers[transitionIndex].playerID;
            currentActiveBetPlayerId = nextPlayer;
            SetActiveBetSession(nextPlayer);
        }
        else{
            Debug.Log("Dealer Not Found, Server error");
        }
    }

    /// <summary>
    /// Hands the turn to a player. It does nothing during a showdown or for id 0. The local player
    /// gets actionNumber 3, vibration, isActionChosen reset and the "your action" announcement.
    /// Another player gets a widget timer when found in activePlayers; otherwise only their name is
    /// announced from playersData. The active id is stored last.
    /// </summary>
    public void SetActiveBetSession(int playerId)
    {
        if(!isShowDown){
            Debug.Log("SET ACTIVE BET SESSION: " + playerId);

            if(playerId !=0){
                string debugMessage = string.Empty;
                pokerUI.turnProfileGlowOn(GetPlayerSeatIndex(playerId));

                if (playerId == StaticData.playerId) {
                    actionNumber = 3;
                	GlobalSystem.instance.playVibration ();

                    isActionChosen=false;

                    debugMessage = "Your Turn Now";
                    pokerUI.SetTableAnnouncementMultiLanguage(true,"poker_your_action",new string[] {});
                }
                else{
                    PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
                    if(playerId==0){
                        debugMessage = "Pleast wait for the match to end...";
                        pokerUI.SetTableAnnouncementMultiLanguage(true,"poker_set_active_bet",new string[] {});
                    }
                    else{
                        if(data!=null)
                        {
                            // This path needs the player's seat to be in the seat map.
                            playerSeatMap[data.seatPosition].SetTimer(actionTime, null);
                            debugMessage = data.playerName + "'s turn";
                            Debug.Log("TURN: " + data.playerName);
                            pokerUI.SetTableAnnouncementMultiLanguage(true,"poker_history_player_turn",new string[] {data.playerName});
                        }
                        else
                        {
                            PokerPlayerData playerData = playersData.Find(x => x.playerID == playerId);
                            if(playerData != null)
                            {
                                debugMessage = playerData.playerName + "'s turn";
                                Debug.Log("TURN 2: " + playerData.playerName);
                                pokerUI.SetTableAnnouncementMultiLanguage(true,"poker_history_player_turn",new string[] {playerData.playerName});
                            }
                        }
                    }
                }
                currentActiveBetPlayerId = playerId;
            }
        }
    }

    /// <summary>
    /// Waits 0.4 seconds, then sends the queued auto-action to the server through the socket
    /// manager.
    /// </summary>
    private IEnumerator AutoActionDelay(EnumData.PokerPlayerActionType action, int value)
    {
        yield return new WaitForSeconds(0.4f);
        pokerSocket.SendAction(action, value);
    }

    #region SKIP_ACTIVE_BETTING_SESSION
    public void SkipCurrentActiveBetSession(int playerId)
    {
        EndActiveBetSession(playerId);
    }
    #endregion

    #region END_ACTIVE_BETTING_SESSION
    /// <summary>
    /// Ends a player's turn. For the local player, the auto-action menu comes back unless they
    /// folded or went all-in, in which case the menu is hidden, and the local timer stops. For
    /// another player, their widget timer stops if they are in activePlayers.
    /// </summary>
    public void EndActiveBetSession(int playerId)
    {
        Debug.Log("ENDING BET SESSION FOR: " + playerId);
        pokerUI.turnProfileGlowOff(GetPlayerSeatIndex(playerId));
        //if player choose active session such as fold,
        if (playerId == StaticData.playerId) {
            if(!isFold && !isAllIn){
                pokerUI.SetMenuAuto(true);
            }
            else{
                pokerUI.HideActionMenu();
            }
            pokerUI.SetPlayerTimerStop();
        } else {
            PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
            if (data !=  null)
            {
                playerSeatMap[data.seatPosition].StopTimer();
            }
            // Cancels any pending Invoke scheduled under the name EndOtherPlayerAction.
            CancelInvoke("EndOtherPlayerAction");
        }
    }

    /// <summary>
    /// Callback for the local turn timer. If the turn is still the local player's, it sets the
    /// socket's chosen action to fold. The send is not done here.
    /// </summary>
    private void WaitingTimeOver()
    {
        if(currentActiveBetPlayerId==StaticData.playerId){
            PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.fold);
        }
    }

    private void EndOtherPlayerAction()
    {
    }
    #endregion

    /// <summary>
    /// Returns the call amount from the last ProcessPlayerAction, not the callValue field.
    /// </summary>
    public long GetCallValue()
    {
        return callValueTemp;
    }

    /// <summary>
    /// Maps a slider fraction to a raise amount. It takes maxRaise × percentage, rounds that to the
    /// minRaise step with GlobalUtility, adds minRaise, and clamps to maxRaise. For example, if the
    /// rounding gives 500 for max 1000, min 20 and 0.5, the result is 520; any sum above max
    /// returns max.
    /// </summary>
    public long GetRaiseValue(float percentage){
        float totalRaise = maxRaiseValueTemp * percentage;
        long raiseValueTemp=GlobalUtility.RoundToNearestFraction(totalRaise, minRaiseValueTemp);
        raiseValueTemp += minRaiseValueTemp;

        if(raiseValueTemp > maxRaiseValueTemp){
            raiseValueTemp = maxRaiseValueTemp;
        }

        return raiseValueTemp;
    }

    /// <summary>
    /// Sets a player's bet in the hand. For the local player, currentBet is updated even if they
    /// are not in activePlayers. Other players must be in activePlayers and mapped to a seat.
    /// isAnimateText chooses the animated bet display over a plain text update.
    /// </summary>
    public void UpdatePlayerBet(int playerId, long value, bool isAnimateText)
    {
        if(playerId==StaticData.playerId)
        {
            currentBet=value;

            PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
            if(data != null){
                data.playerBet = value;
				pokerUI.SetPlayerBetShow(data.playerBet);
            }
        }
        else{
            PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
            if (data != null) {
                data.playerBet = value;
                int seatIndex = data.seatPosition;
                PokerPlayer pokerPlayer = playerSeatMap[seatIndex];

                if(isAnimateText){
                    pokerPlayer.SetBet(data.playerBet);
                }
                else{
                    pokerPlayer.setPlayerBetText(data.playerBet);
                }
            }
        }
    }

    /// <summary>
    /// Same pattern as UpdatePlayerBet, for chip stacks. The local playerChip field changes even
    /// when the local player is missing from activePlayers.
    /// </summary>
    public void UpdatePlayerChip(int playerId, long value)
    {
        if(playerId==StaticData.playerId){
            playerChip = value;

            PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
            if(data != null){
                data.playerChips = value;
                pokerUI.SetPlayerChip(data.playerChips);
            }
        }
        else{
            PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
            if (data != null) {
                data.playerChips = value;

                int seatIndex = data.seatPosition;
                PokerPlayer pokerPlayer = playerSeatMap[seatIndex];
                pokerPlayer.SetChip(data.playerChips);
            }
        }
    }

    /// <summary>
    /// Hides only the bet widget of one player still in the hand. Their stored playerBet is left
    /// unchanged.
    /// </summary>
    public void resetAllBet(int playerId)
    {
        PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
        if (data != null) {
            int seatIndex = data.seatPosition;
            PokerPlayer pokerPlayer = playerSeatMap[seatIndex];
            pokerPlayer.HideBet();
        }
    }

    /// <summary>
    /// Ignores playerId and adds the value to the pot. Negative values are skipped, so the pot
    /// never drops through this path.
    /// </summary>
    public void UpdatePlayerChipAndBet(int playerId, long value)
    {
        if(value >= 0){
            totalPot += value;

            UpdatePotValue(totalPot);
        }
    }

    /// <summary>
    /// Pushes chips and bets from a server list. The local player goes through SetPlayerChip with
    /// the local bet hidden. Every other player's seat must be in the seat map.
    /// </summary>
    public void UpdateAllPlayerChip(List<PokerPlayerData> allPlayer)
    {
        for(int i = 0 ; i < allPlayer.Count ; i++){
            PokerPlayerData player = allPlayer[i];
            if (player.playerID == StaticData.playerId) {
                Debug.Log("UPDATE PLAYER CHIP " +player.playerID + ": " + player.playerChips);
                SetPlayerChip(player.playerChips);
                pokerUI.SetPlayerBetHide();
            } else { 
                int seatIndex = player.seatPosition;
                PokerPlayer pokerPlayer = playerSeatMap[seatIndex];
                pokerPlayer.SetBet(player.playerBet);
                pokerPlayer.SetChip(player.playerChips);
            }
        }
    }

    /// <summary>
    /// Clears bet displays on every widget and for the local player, and zeroes playerBet for
    /// players in the hand, ready for the next street or the pot award.
    /// </summary>
    public void HideAllPlayersBet()
    {
        List<PokerPlayer> listPlayer = pokerUI.listPlayer;
        for (int i = 0; i < listPlayer.Count; i++)
        {
            listPlayer[i].HideBet();
        }
        pokerUI.SetPlayerBetHide();

        for (int i = 0; i < activePlayers.Count; i++)
        {
            activePlayers[i].playerBet = 0;
        }
    }

	/// <summary>
	/// Shows one winner. It returns early if the winner is not in activePlayers. At a showdown only
	/// the first winner gets the hand animation and the announcement, while the local player is
	/// vibrated on every win. Without a showdown, meaning the others folded, the generic big-win
	/// animation plays. Chips fly to the seat 1.5 seconds later.
	/// </summary>
	public void UpdateWinner(int playerId, string winDetail, int winFlag, long winningChips)
    {
        HideAllPlayersBet();

		PokerPlayerData data = activePlayers.Find(x => x.playerID == playerId);
		if (data==null) {
			return;
		}

		string announcement = "poker_history_player_wins";
		string playerName = data.playerName;

        if (StaticData.playerId == playerId) {
            // winFlag is the server's hand code, read directly as a CardCombination value.
            EnumData.CardCombination cardCombinationType = (EnumData.CardCombination)winFlag;

			if (isShowDown) {
				if(isFirstWinner){
	                pokerUI.winAnimation.ShowWinAnimation(cardCombinationType);
					pokerUI.SetWinnerAnnouncementMultiLanguage(true,announcement,new string[] {playerName});
					isFirstWinner = false;
				}
				GlobalSystem.instance.playVibration();
			} else {
	            pokerUI.winAnimation.ShowWinAnimation(EnumData.CardCombination.winnerBig);
				pokerUI.SetWinnerAnnouncementMultiLanguage(true,announcement,new string[] {playerName});
				isFirstWinner = false;
				GlobalSystem.instance.playVibration();
			}
			StartCoroutine (AnimateDelay (GetPlayerSeatIndex (playerId), winningChips));
		} 
		else {
			EnumData.CardCombination cardCombinationType = (EnumData.CardCombination)winFlag;
			int playerIndex = GetPlayerSeatIndex(playerId);
			// Another winner without a resolvable seat index (-1) gets no display at all.
			if(playerIndex >= 0){
				if(isShowDown){
					if(isFirstWinner){
						pokerUI.winAnimation.ShowWinAnimation(cardCombinationType);
						pokerUI.ShowOtherPlayerWin(playerIndex);
						pokerUI.SetWinnerAnnouncementMultiLanguage(true,announcement,new string[] {playerName});
						isFirstWinner = false;
					}
				}
				else{
                    pokerUI.winAnimation.ShowWinAnimation(EnumData.CardCombination.winnerBig);
					pokerUI.SetWinnerAnnouncementMultiLanguage(true,announcement,new string[] {playerName});
					isFirstWinner = false;
				}
				StartCoroutine (AnimateDelay (playerIndex, winningChips));
			}
		}
    }

    /// <summary>
    /// Delay so the win animation plays before the chips move. It also hides the chip pile and the
    /// dealer icons for the end of the hand.
    /// </summary>
    private IEnumerator AnimateDelay(int playerIndex, long winningChips)
    {
		yield return new WaitForSeconds (1.5f);
	    pokerUI.AnimateChipsToPlayer(playerIndex, winningChips);
        pokerUI.pileChipsList.SetActive(false);
        pokerUI.HideAllDealerIcon();
    }

	/// <summary>
	/// Jackpot variant of the win display. For both the local player and others, the chips only
	/// animate when the seat index resolves.
	/// </summary>
	public void UpdateWinnerJackpot(int playerId, long jackpotValue, long totalChipAfterJackpot)
    {
        if (StaticData.playerId == playerId) {
            pokerUI.winAnimation.ShowWinAnimation(EnumData.CardCombination.winnerBigJackpot);
            GlobalSystem.instance.playVibration();

            int playerIndex = GetPlayerSeatIndex(playerId);
            if(playerIndex >= 0){
                StartCoroutine (AnimateDelayJackpot (playerIndex, jackpotValue, totalChipAfterJackpot));
            }
        } else {
            int playerIndex = GetPlayerSeatIndex(playerId);
            if(playerIndex >= 0){
                pokerUI.ShowOtherPlayerJackpot(playerIndex);
                StartCoroutine (AnimateDelayJackpot(playerIndex, jackpotValue, totalChipAfterJackpot));
            }
        }
    }

    private IEnumerator AnimateDelayJackpot(int playerIndex, long jackpotWin, long totalChip)
    {
        yield return new WaitForSeconds (1.5f);
        pokerUI.pileChipsList.SetActive(false);
        pokerUI.AnimateJackpotChipsToPlayer(playerIndex, jackpotWin, totalChip);
    }



    /// <summary>
    /// At a showdown, marks every community card and every non-winner's hole cards with the fold
    /// flag. It then clears that flag on the cards that form each winner's best hand and writes a
    /// history line naming the hand and its kickers. Outside a showdown it only resets the restart
    /// flag and re-marks a seated player as playing.
    /// </summary>
    public void HighlightWinnerCard(List<int> winnersId)
    {
        isOkToRestart=true;
        if(isSit){
            isPlaying=true;
        }

        if(isShowDown){
            //Hiding default view
            for(int i=0;i<communityCards.Count;i++){
                pokerUI.SetTableCardFold(i, true);
            }

            //Open all player cards
            for(int i = 0, max = listPlayerCard.Count; i < max; i++){
                PokerPlayerCard card = listPlayerCard[i];

                int playerIndex = GetPlayerSeatIndex(card.playerId);
                if(playerIndex >= 0){
                    //Show winner cards only
                    if(winnersId.Contains(card.playerId)){
                        // Works out the winner's best five-card hand from their hole cards and the
                        // community cards, with the cards that make it up in comboCards.
                        PlayerWinnerData highlightedCards = PokerHelper.PokerHandChecker.GetCardCombinations(card.holeCard, communityCards);

                        bool showCard1 = true;
                        bool showCard2 = true;
                        for(int index=0;index<highlightedCards.comboCards.Count;index++){

                            //Highlight Hole cards
                            int conIndex = card.holeCard.FindIndex(x => x == highlightedCards.comboCards[index]);
                            if(conIndex >= 0){
                                if(conIndex==0){
                                    showCard1=false;
                                }

                                if(conIndex==1){
                                    showCard2=false;
                                }
                            }
                            //Highlight Community Cards
                            else{
                                int commIndex = communityCards.FindIndex(x=> x==highlightedCards.comboCards[index]);

                                if(commIndex >= 0){
                                    pokerUI.SetTableCardFold(commIndex, false);
                                }
                            }
                            
                        }

                        pokerUI.SetPlayerFoldCards(playerIndex, showCard1, showCard2);

                            // The winner's name comes from nonFoldedPlayers. The history key
                            // depends on how many kickers FindKickerCards returned: 1, 2 or 3 each
                            // pick a template, and any other count uses the same key as a single
                            // kicker but without kicker values.
                            PokerPlayerData winnerData = nonFoldedPlayers.Find(x => x.playerID == card.playerId);
                            List<PokerHelper.Card> kickers = new List<PokerHelper.Card>();

                            kickers = FindKickerCards(highlightedCards);

                            string winningHand = GetCombinationString(highlightedCards);

                            switch(kickers.Count)
                            {
                                case 1:
                                pokerUI.SetHistoryMultiLanguage("poker_history_won_card",new string[] {winnerData.playerName,winningHand, kickers[0].number.ToString()});
                                    break;
                                
                                case 2:
                                pokerUI.SetHistoryMultiLanguage("poker_history_won_card_2kicker",new string[] {winnerData.playerName, winningHand, kickers[0].number.ToString(), kickers[1].number.ToString()});
                                    break;
                                
                                case 3:
                                pokerUI.SetHistoryMultiLanguage("poker_history_won_card_3kicker",new string[] {winnerData.playerName, winningHand,  kickers[0].number.ToString(),  kickers[1].number.ToString(), kickers[2].number.ToString()});
                                    break;
                            
                                default:
                                pokerUI.SetHistoryMultiLanguage("poker_history_won_card",new string[] {winnerData.playerName, winningHand});
                                    break;
                            }
                    }
                    else{
                        pokerUI.SetPlayerFoldCards(playerIndex, true, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds an English hand description by reading fixed positions in comboCards. A full house
    /// names comboCards[2]'s rank over comboCards[0]'s, two pair uses positions 0 and 2, and a
    /// straight names position 4. Other hands use position 0's suit or rank. comboCards must be
    /// long enough for the position read.
    /// </summary>
    public string GetCombinationString(PlayerWinnerData winData)
    {
        string returnText;

        switch(winData.combinationType)
        {
            case PokerHelper.CardCombination.RoyalFlush:
                PokerHelper.Card winDataRoyalFlush = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Royal Flush of " + winDataRoyalFlush.symbol.ToString();
                break;

            case PokerHelper.CardCombination.StraightFlush:
                PokerHelper.Card winDataStraightFlush = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Straight Flush of " + winDataStraightFlush.symbol.ToString();
                break;

            case PokerHelper.CardCombination.FourOfAKind:
                PokerHelper.Card fourOfAKind = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Four of A Kind " + fourOfAKind.number.ToString() + "s";
                break;

            case PokerHelper.CardCombination.FullHouse:
                PokerHelper.Card fullHouse1 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[2]);
                PokerHelper.Card fullHouse2 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Full House " + fullHouse1.number.ToString() + "s over " + fullHouse2.number.ToString() + "s";
                break;

            case PokerHelper.CardCombination.Flush:
                PokerHelper.Card winDataFlush = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Flush of " + winDataFlush.symbol.ToString();
                break;

            case PokerHelper.CardCombination.Straight:
                PokerHelper.Card straight = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[4]);
            returnText = "Straight " + straight.number.ToString();
                break;

            case PokerHelper.CardCombination.ThreeOfAKind:
                PokerHelper.Card threeOfAKind = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Three of A Kind " + threeOfAKind.number.ToString() + "s";
                break;

            case PokerHelper.CardCombination.TwoPair:
                PokerHelper.Card winDataTwoPair1 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
                PokerHelper.Card winDataTwoPair2 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[2]);
            returnText = "Two Pairs of " + winDataTwoPair1.number.ToString() + "s and " + winDataTwoPair2.number.ToString() + "s";
                break;

            case PokerHelper.CardCombination.OnePair:
                PokerHelper.Card pair = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "Pair of " + pair.number.ToString() + "s";
                break;

            default:
                PokerHelper.Card highCard = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
            returnText = "High Card " + highCard.number.ToString();
                break;
        }

            return returnText;
    }

    /// <summary>
    /// Picks kicker cards by fixed positions in a five-card combo. Four of a kind gives position 4,
    /// three of a kind 3 and 4, two pair 4, one pair 2 to 4, and flush or straight flush position
    /// 0. Royal flush, full house, straight and any other type give none. With fewer than five
    /// combo cards the list is empty.
    /// </summary>
    public List<PokerHelper.Card> FindKickerCards(PlayerWinnerData winData)
    {
        List<PokerHelper.Card> returnCards = new List<PokerHelper.Card>();
        if (winData.comboCards.Count < 5) return returnCards;

            switch(winData.combinationType)
            {
                case PokerHelper.CardCombination.RoyalFlush:
                    break;

                case PokerHelper.CardCombination.StraightFlush:
                PokerHelper.Card straightFlushWinData = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
                returnCards.Add(straightFlushWinData);
                    break;

                case PokerHelper.CardCombination.FourOfAKind:
                 PokerHelper.Card fourOfAKindWinData = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[4]);
                 returnCards.Add(fourOfAKindWinData);
                    break;

                case PokerHelper.CardCombination.FullHouse:
                    break;

                case PokerHelper.CardCombination.Flush:
                PokerHelper.Card flushWinData = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[0]);
                returnCards.Add(flushWinData);
                    break;

                case PokerHelper.CardCombination.Straight:
                    break;

                case PokerHelper.CardCombination.ThreeOfAKind:
                PokerHelper.Card threeOfAKindWinData = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[3]);
                returnCards.Add(threeOfAKindWinData);
                PokerHelper.Card threeOfAKindWinData2 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[4]);
                returnCards.Add(threeOfAKindWinData2);
                    break;

                case PokerHelper.CardCombination.TwoPair:
                PokerHelper.Card kickerTwoPair = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[4]);
                returnCards.Add(kickerTwoPair);
                    break;

                case PokerHelper.CardCombination.OnePair:
                PokerHelper.Card pairWinDataKicker = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[2]);
                returnCards.Add(pairWinDataKicker);

                PokerHelper.Card pairWinDataKicker2 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[3]);
                returnCards.Add(pairWinDataKicker2);

                PokerHelper.Card pairWinDataKicker3 = PokerHelper.PokerHandChecker.GetCardById(winData.comboCards[4]);
                returnCards.Add(pairWinDataKicker3);
                    break;

                default:
                    break;
            }

            return returnCards;
    }

    /// <summary>
    /// At showdown, flips the hole cards of every other player still in the hand. The local
    /// player's cards are already face up, so they are skipped. Each player card entry is matched
    /// by id against the non-folded list.
    /// </summary>
    public void FlipAllPlayerCard()
    {
        Debug.Log("LIST PLAYER CARD COUNT: " + listPlayerCard.Count);
        for (int i = 0; i < listPlayerCard.Count; i++) {
            int playerId = listPlayerCard[i].playerId;
            
            //Process only non folded players
            for(int j = 0 ; j < nonFoldedPlayers.Count ; j ++){
                if(nonFoldedPlayers[j].playerID == playerId && StaticData.playerId != playerId){
                    int playerIndex = GetPlayerSeatIndex(playerId);
                    if (playerIndex >= 0) {
                        // Needs two hole card ids for that player, each present in the card map.
                        Sprite card1 = GetCardSprite(listPlayerCard[i].holeCard[0]);
                        Sprite card2 = GetCardSprite(listPlayerCard[i].holeCard[1]);
                        Debug.Log("ANIMATE PLAYER CARD FLIP");
                        pokerUI.AnimatePlayerCardFlip(playerIndex,card1, card2);
                    }

                }
            }
        }
    }
    #region HELPER
        #region UPDATE_PLAYER_INFO
    /// <summary>
    /// Re-applies each seated player's currentBet as a plain text bet. Only players found in
    /// activePlayers change on screen, though the local currentBet is always set.
    /// </summary>
    public void updateAllPlayerChipInfo()
    {
        for (int i = 0; i < playersData.Count; i++)
        {
            instance.UpdatePlayerBet(playersData[i].playerID, playersData[i].currentBet, false);
        }
    }
        #endregion
    /// <summary>
    /// Main handler for one server action, and its order matters. The action limits are stored
    /// first so RefreshPlayerMenuUI at the end reads them. The acting player's turn ends before the
    /// next player's turn begins. A nextPlayerId of 0 closes the street through UpdateNextState
    /// instead of starting a new turn.
    /// </summary>
    public void ProcessPlayerAction(PokerPlayerAction actionData)
    {
        //UPDATE VARIABLES
        int playerIndex = GetPlayerSeatIndex(actionData.playerId);
        
        checkValueTemp=actionData.check;
        foldValueTemp=actionData.fold;
        minRaiseValueTemp=actionData.raiseMin;
        maxRaiseValueTemp=actionData.raiseMax;
        callValueTemp=actionData.call;
        allInValueTemp=actionData.all_in;

        isUpdateTable = true;

        callValue = callValueTemp;

        // The pot is taken from the server value, not summed from bets.
        UpdatePotValue(actionData.totalPot);
        //HANDLE AUTO BUTTON
        if(actionData.playerId==StaticData.playerId){
            pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
            pokerUI.ChangeAutoAction();

            pokerUI.EnableAutoButtonInteract();
            pokerUI.ClearGlowAutoAction();
        }
        //RECORD HISTORY
        HistoryPlayerAction(actionData.playerId, actionData);

		// Keeps the larger of the local and server counters, then adds one. For example, local 3
		// and server 5 gives 6; local 7 and server 5 gives 8.
		if (actionNumber < actionData.actionNumber) {
			actionNumber = actionData.actionNumber;
		} 
		actionNumber++;

        if(actionData.playerId == StaticData.playerId && actionData.actionType == EnumData.PokerPlayerActionType.fold){
            isFold = true;
        }

        if(actionData.playerId == StaticData.playerId && actionData.actionType == EnumData.PokerPlayerActionType.all_in){
            isAllIn = true;
        }

        //HIDE ALL CUR ACTIVE PLAYER TIMERS
        EndActiveBetSession(actionData.playerId);

        switch (actionData.actionType) {
            case EnumData.PokerPlayerActionType.all_in:
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.allin);
                if(actionData.playerId != StaticData.playerId){
                    pokerUI.SetOtherPlayerStatus(playerIndex, EnumData.PokerPlayerActionType.all_in, actionData.playerId);
                }
                break;
            case EnumData.PokerPlayerActionType.call:
				// A nonzero isSmallBigBlind marks a forced blind post. It plays no call sound and
				// shows no call badge.
				if (actionData.isSmallBigBlind == 0) {
                	GlobalSystem.instance.playSoundClipType(EnumData.SfxType.call);
				}
                if(actionData.playerId != StaticData.playerId && actionData.isSmallBigBlind == 0){
                    pokerUI.SetOtherPlayerStatus(playerIndex, EnumData.PokerPlayerActionType.call, actionData.playerId);
                }
                break;
            case EnumData.PokerPlayerActionType.check:
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.check);
                if(actionData.playerId != StaticData.playerId){
                    pokerUI.SetOtherPlayerStatus(playerIndex, EnumData.PokerPlayerActionType.check, actionData.playerId);
                }
                break;
            case EnumData.PokerPlayerActionType.fold:
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.fold);
                RemoveHoverCard(actionData.playerId);
                if(actionData.playerId == StaticData.playerId){
                    pokerUI.HideActionMenu();
                }

                //Remove player from non folded list
                int index = nonFoldedPlayers.FindIndex(x => x.playerID == actionData.playerId);
                nonFoldedPlayers.RemoveAt(index);

                if(actionData.playerId == StaticData.playerId){
                    pokerUI.SetPlayerStatusFold(true);
                }
                else{
                    pokerUI.SetOtherPlayerStatus(playerIndex, EnumData.PokerPlayerActionType.fold, actionData.playerId);
                }
                break;
            case EnumData.PokerPlayerActionType.raise:
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.raise);
                if(actionData.playerId != StaticData.playerId){
                    pokerUI.SetOtherPlayerStatus(playerIndex, EnumData.PokerPlayerActionType.raise, actionData.playerId);
                }
                break;
        }

        // COMPLETE ANIMATION
        AnimatePlayerAction (actionData);

        // Accumulates each action's added amount into the street's highest bet.
        highestBet+=actionData.additionValue;

        currentActiveBetPlayerId = actionData.nextPlayerId;

        //UPDATE STATE IF ITS END
        if (actionData.nextPlayerId == 0) {
            totalCheck = 0;
            ResetCheckCounter();
            UpdateNextState();
        }

        // Chips and the animated bet text are updated only when the action carries a positive
        // raiseValue.
        if(actionData.raiseValue > 0) {
            instance.UpdatePlayerChip(actionData.playerId,actionData.playerChip);
			instance.UpdatePlayerBet(actionData.playerId, actionData.playerTotalBet,true);
		}

        if(actionData.nextPlayerId!=0){
            SetActiveBetSession(actionData.nextPlayerId);
        }

        // Runs last so the local menu and any auto-action use the limits stored at the top and the
        // turn set just above.
        RefreshPlayerMenuUI();
    }
		
    /// <summary>
    /// Plays the chip animation for any action that puts chips in (not check or fold). From action
    /// number 2 on, it also refreshes the status badge of the player named in playerDoingActionId,
    /// or marks the local player folded.
    /// </summary>
    private void AnimatePlayerAction(PokerPlayerAction actionData)
    {
        int playerIndex = GetPlayerSeatIndex(actionData.playerId);

        if (actionData.actionType != EnumData.PokerPlayerActionType.check &&
           actionData.actionType != EnumData.PokerPlayerActionType.fold) {
            if(playerIndex>=0){
                pokerUI.AnimateChips(playerIndex);
            }
        }

        if (actionData.actionNumber > 1) {
            if (actionData.playerDoingActionId != StaticData.playerId) {
                if(playerIndex >= 0){
                    pokerUI.SetOtherPlayerStatus(playerIndex, actionData.actionType, actionData.playerDoingActionId);
                }
            } 
            else if (actionData.actionType == EnumData.PokerPlayerActionType.fold && actionData.actionType == EnumData.PokerPlayerActionType.fold) {
                //Player Did the action
                pokerUI.SetPlayerStatusFold(true);
            }
        }
    }

    /// <summary>
    /// Returns 6 for the local player, the widget's SeatID for anyone else in playersData, and -1
    /// for an unknown id. A known player whose seat is missing from the seat map makes the index
    /// throw.
    /// </summary>
    public int GetPlayerSeatIndex(int playerId)
    {
        int seatIndex = -1;

        PokerPlayerData data = playersData.Find(x => x.playerID == playerId);
        if (data != null){
            if(data.playerID == StaticData.playerId){
                seatIndex = 6;
            }
            else{
                PokerPlayer ownerPlayer = playerSeatMap[data.seatPosition];

                seatIndex = ownerPlayer.SeatID;
            }
        } 
        return seatIndex;
    }

    /// <summary>
    /// Returns the in-hand player at a server seat position, or null if none.
    /// </summary>
    public PokerPlayerData GetPlayerNameFromSeatIndex(int seatIndex)
    {
        return activePlayers.Find(x => x.seatPosition == seatIndex);
    }
        #region RECONNECT METHOD
    /// <summary>
    /// Rebuilds a hand in progress from the reconnect snapshot in StaticData. It restores socket
    /// ids and blinds, removes duplicate players, seats the local player, and redraws community
    /// cards, seats and dealt cards. It then replays each player's recorded action to rebuild
    /// history, pot, fold state and playerAction. It stops early and shows the winner once at most
    /// one player can still win.
    /// </summary>
    public void ReconnectGame()
    {
        pokerSocket.isGoingToExit=false;
        pokerSocket.isExitToLobby=false;
        pokerUI.txtGameID.text = StaticData.reconnectGameId.ToString();
        pokerSocket.gameId = StaticData.reconnectGameId.ToString();
        pokerSocket.token = StaticData.reconnectGameToken.ToString();

        long small = StaticData.selectedTableData.blind_Small;
        long big = StaticData.selectedTableData.blind_Big;

        // Blind fallbacks: a zero small blind becomes 5, and a big blind not above the small one
        // becomes twice the small. For example, 0/0 gives 5/10 and 20/10 gives 20/40.
        if(small == 0) {
            small = 5;
        }

        if(big <= small) {
            big = small * 2;
        }

        SetBlindValue(small, big);

        List<PokerPlayerData> listPlayerData = new List<PokerPlayerData>();
        for(int i = 0, max = StaticData.reconnectPlayerList.Count; i < max; i++){
            ReconnectPlayerActionData playerReconnectData = StaticData.reconnectPlayerList[i];
        
            PokerPlayerData playerData = new PokerPlayerData();

            // Keeps only the first entry for each player id, so a repeated id in the snapshot does
            // not add a second seat.
            bool isDuplicated = false;
            for(int j = 0 ; j < listPlayerData.Count; j ++){
                if(playerReconnectData.playerId == listPlayerData[j].playerID){
                    isDuplicated = true;
                }
            }

            if(!isDuplicated){
                playerData.playerID = playerReconnectData.playerId;
                playerData.playerName = playerReconnectData.playerName;
                playerData.playerURLProfilePicture = playerReconnectData.playerAvatarUrl;
                playerData.playerChips = playerReconnectData.playerChips;
                playerData.playerBet = playerReconnectData.currentBet;
                playerData.seatPosition = playerReconnectData.seatPosition;
                listPlayerData.Add(playerData);
            }
        }

        PokerPlayerData player = new PokerPlayerData();
        // The local player must be in the snapshot, because their seat position is read without a
        // null check.
        player = listPlayerData.Find(x => x.playerID == StaticData.playerId);
        int seatPosition = player.seatPosition;

        isSit = true;
        isPlaying = true;
        SetPlayerChip(player.playerChips);

        pokerUI.SetGlobalChipAnimation();
        pokerUI.HideActionMenu();
        pokerUI.SetUIStandUpCondition(false);
        pokerUI.SetPlayerMenuInit(player);

        pokerUI.SetPlayerStatusFold(false);

        currentActiveBetPlayerId = StaticData.currentPlayer;
        SetActiveBetSession(currentActiveBetPlayerId);
        //Reconnect game UI show the cards and chips

        ShowCommunityCard(StaticData.reconnectCommCards);

        // Each snapshot entry becomes a card record for the showdown flip. Hole cards are copied
        // only when the snapshot has them.
        List<PokerPlayerCard> updatedTableData = new List<PokerPlayerCard>();
        for(int i = 0; i < StaticData.reconnectPlayerList.Count; i++){
            ReconnectPlayerActionData temp = StaticData.reconnectPlayerList[i];
            PokerPlayerCard tempCard = new PokerPlayerCard();
            tempCard.playerId = temp.playerId;
            if(temp.holeCards!=null){
                tempCard.holeCard = temp.holeCards;
            }

            updatedTableData.Add(tempCard);
        }

        SetPlayerCardData(updatedTableData);

        //Refilling Players
        FillActivePlayers(listPlayerData);
        FillPlayerSeat(listPlayerData, seatPosition);
        //divide cards to player
        for(int i = 0; i < updatedTableData.Count; i++){
            PokerPlayerCard pokerPlayerCard = updatedTableData[i];
			PokerPlayerData data = playersData.Find(x=>x.playerID == pokerPlayerCard.playerId);
			if(data!=null){
                data.status = EnumData.PokerPlayerActionType.waiting;
                data.playerBet = 0;
				activePlayers.Add(data);
                NotePlayerAction(data.playerID, EnumData.PokerPlayerActionType.check);

                nonFoldedPlayers.Add(data);
                if(data.playerID == StaticData.playerId){
                    pokerUI.SetPlayerUIGameBegin();
                    SetPlayerChip(data.playerChips);
                }
                else{
                    int seatIndex = data.seatPosition;
                    PokerPlayer pokerPlayer = playerSeatMap[seatIndex];
                    pokerPlayer.SetBet(data.playerBet);
                    pokerPlayer.SetChip(data.playerChips);

                    pokerUI.SetOtherPlayerUIGameBegin(GetPlayerSeatIndex(data.playerID));
                }
                int playerSeatIndex = GetPlayerSeatIndex(data.playerID);

                pokerUI.SetShareCardToPlayer(playerSeatIndex);
			}

			//if date is dealer, show dealer icon.
			if (pokerPlayerCard.playerId == StaticData.dealerId) {
				dealerId = pokerPlayerCard.playerId;
				int seatIndex = GetPlayerSeatIndex (dealerId);
				pokerUI.ShowDealerIcon (seatIndex);
			}
				if (pokerPlayerCard.playerId == StaticData.playerId) {
					isPlaying = true;
                    // A local player with no hole cards in the snapshot is shown as folded.
                    if(pokerPlayerCard.holeCard.Count > 0){
                        pokerUI.SetPlayerStatusFold(false);
					    SetPlayerHoleCard (pokerPlayerCard.holeCard [0], pokerPlayerCard.holeCard [1]);
                    }
                    else{
                        pokerUI.SetPlayerStatusFold(true);
                    }
				}
        }

        //Show player card
        ReconnectPlayerActionData data_temp = StaticData.reconnectPlayerList.Find(x => x.playerId == StaticData.playerId);
        // Draws the local hole cards straight from the snapshot, or clears them when the snapshot
        // has none.
        if(data_temp.holeCards != null){
            SetPlayerHoleCard(data_temp.holeCards[0], data_temp.holeCards[1]);
        }
        else{
            pokerUI.SetPlayerCard(null, null);
        }

        //SET ALL SHARED CARD
        pokerUI.ShowShareCardWithoutAnimation();
        pokerUI.HideTableCardCover();
        //END SET ALL SHARED CARD

        for(int i = 0; i < StaticData.reconnectPlayerList.Count; i++){
        	ReconnectPlayerActionData temp = StaticData.reconnectPlayerList[i];
        	PokerPlayerAction actionTemp = new PokerPlayerAction();
        	actionTemp.playerDoingActionId = temp.playerId;
			actionTemp.currentAction = temp.currentAction;
			actionTemp.originalAction = temp.originalAction;
			actionTemp.actionNumber = temp.actionNumber;
			// The added amount is the player's bet minus the highest bet replayed so far. For
			// example, bets of 10 then 20 give 10 and then 10, because highestBet is raised after
			// each entry.
			actionTemp.additionValue = temp.currentBet - highestBet;

            // Players with no recorded action are skipped entirely: no history, no counter step,
            // no pot change.
            if(actionTemp.currentAction == EnumData.PokerPlayerActionType.empty){
                continue;
            }

            if(actionTemp.currentAction!=EnumData.PokerPlayerActionType.check
               && actionTemp.currentAction!=EnumData.PokerPlayerActionType.fold){
                    // Any betting action adds the player's whole current bet to the pot.
                    UpdatePlayerChipAndBet(actionTemp.playerDoingActionId, temp.currentBet);
            }
            HistoryPlayerAction(temp.playerId ,actionTemp);

			if (actionNumber < actionTemp.actionNumber) {
				actionNumber = actionTemp.actionNumber;
			} 
			actionNumber++;

            if(actionTemp.playerDoingActionId == StaticData.playerId && actionTemp.originalAction == EnumData.PokerPlayerActionType.fold){
                isFold = true;
            }

            if(actionTemp.playerDoingActionId == StaticData.playerId && actionTemp.currentAction == EnumData.PokerPlayerActionType.all_in){
                isAllIn = true;
            }

            EndActiveBetSession(actionTemp.playerDoingActionId);

            // A raise reopens betting: check marks are cleared and the raiser is noted as raise,
            // or as all_in when the raise went all in. A queued check auto-action is dropped
            // because it no longer fits.
            if(actionTemp.originalAction == EnumData.PokerPlayerActionType.raise){
                isLiveBlind=false;
                ResetCheckCounter();

                if(actionTemp.currentAction == EnumData.PokerPlayerActionType.all_in){
                    totalCheck=0;
                    NotePlayerAction(actionTemp.playerDoingActionId, EnumData.PokerPlayerActionType.all_in);
                }
                else{
                    totalCheck=1;
                    NotePlayerAction(actionTemp.playerDoingActionId, EnumData.PokerPlayerActionType.raise);
                }

                if(pokerUI.autoAction==EnumData.PokerAutoActionType.check){
                    pokerUI.autoAction = EnumData.PokerAutoActionType.empty;
                    pokerUI.ChangeAutoAction();
                }
            }
            else if(actionTemp.originalAction == EnumData.PokerPlayerActionType.fold){
                NotePlayerAction(actionTemp.playerDoingActionId, EnumData.PokerPlayerActionType.fold);

                //Remove player from playing player list
                int index = nonFoldedPlayers.FindIndex(x => x.playerID == actionTemp.playerDoingActionId);
                nonFoldedPlayers.RemoveAt(index);
            }
            else if (actionTemp.currentAction == EnumData.PokerPlayerActionType.all_in)
            {
                NotePlayerAction(actionTemp.playerDoingActionId, EnumData.PokerPlayerActionType.all_in);
            }
            else{
                totalCheck++;
                NotePlayerAction(actionTemp.playerDoingActionId, EnumData.PokerPlayerActionType.check);
            }

            // When the counter lands on 2, the replay marks the live-blind phase.
            if(actionNumber == 2){
                isLiveBlind=true;
            }

            AnimatePlayerAction (actionTemp);

            // Active players minus noted folds. For example, 3 active with 2 folds leaves 1, so
            // the winner is shown and the rest of the replay is skipped.
            if(activePlayers.Count - GetTotalFold() <= 1){
                pokerSocket.ShowWinner();
                return;
            }

            if(highestBet < temp.currentBet){
                highestBet = temp.currentBet;
            }

            // The player from the last snapshot entry gets the turn display.
            if(i==StaticData.reconnectPlayerList.Count-1){
                SetActiveBetSession(actionTemp.playerDoingActionId);
            }
		}
    }
        #endregion

    /// <summary>
    /// Writes the join line only if the id is seated in playersData and has a non-empty name.
    /// </summary>
    public void HistoryPlayerJoin(int playerId)
    {
        string nickname = GetPlayerNameById(playerId);
        if(!string.IsNullOrEmpty(nickname)){
            pokerUI.SetHistoryMultiLanguage("poker_history_join_game",new string[] {nickname});
        }
    }

    public void HistoryPlayerStandUp(int playerId)
    {
        string nickname = GetPlayerNameById(playerId);
        if(!string.IsNullOrEmpty(nickname)){
            pokerUI.SetHistoryMultiLanguage("poker_history_left",new string[] {nickname});
        }
    }

    /// <summary>
    /// Writes one history line for an action. A raise with action number 0 is logged with the
    /// small-blind template, 1 with the check template, and anything later as a raise with its
    /// value. Types not listed fall back to a generic line. Unknown ids write nothing.
    /// </summary>
    public void HistoryPlayerAction(int playerId, PokerPlayerAction actionData)
    {
        string playerName = GetPlayerNameById(playerId);
        if(!string.IsNullOrEmpty(playerName)){
            string actionMessage = string.Empty;
            switch(actionData.actionType){
                case EnumData.PokerPlayerActionType.check:
                pokerUI.SetHistoryMultiLanguage("poker_history_check",new string[] {playerName, pokerSocket.gameId});
                    break;
                
                case EnumData.PokerPlayerActionType.call:
                pokerUI.SetHistoryMultiLanguage("poker_history_call",new string[] {playerName, pokerSocket.gameId});
                    break;
                
                case EnumData.PokerPlayerActionType.fold:
                pokerUI.SetHistoryMultiLanguage("poker_history_fold",new string[] {playerName,pokerSocket.gameId});
                    break;
                
                case EnumData.PokerPlayerActionType.all_in:
                pokerUI.SetHistoryMultiLanguage("poker_history_all_in",new string[] {playerName, pokerSocket.gameId});
                    break;
                
                case EnumData.PokerPlayerActionType.raise:
                    if(actionData.actionNumber==0){
                        pokerUI.SetHistoryMultiLanguage("poker_history_small_blind",new string[] {playerName, pokerSocket.gameId});
                        
                    }
                    else if(actionData.actionNumber==1){
                        pokerUI.SetHistoryMultiLanguage("poker_history_check",new string[] {playerName, pokerSocket.gameId});
                    }
                    else{
                        pokerUI.SetHistoryMultiLanguage("poker_history_raise",new string[] {playerName, actionData.value.ToString(), pokerSocket.gameId});
                    }
                    break;
                
                default:
                pokerUI.SetHistoryMultiLanguage("poker_history_do_act",new string[] {playerName, pokerSocket.gameId});
                    break;
            }
        }
    }

    /// <summary>
    /// Writes the win line with name and amount. Nothing is written for an unknown id.
    /// </summary>
    public void HistoryPlayerWin(int playerId, long value, string combination)
    {
        string nickname = GetPlayerNameById(playerId);
        if(!string.IsNullOrEmpty(nickname)){
            pokerUI.SetHistoryMultiLanguage("poker_history_won",new string[] {nickname, value.ToString()});
        }
    }

    public void HistoryJackpotWin(int playerId, long value, string combination)
    {
        string nickname = GetPlayerNameById(playerId);
        if(!string.IsNullOrEmpty(nickname)){
            pokerUI.SetHistoryMultiLanguage("poker_history_win_jackpot_combination",new string[] {nickname, value.ToString(), combination});
        }
    }

    /// <summary>
    /// Returns an empty string when the id is not in playersData. The history methods use that to
    /// skip the entry.
    /// </summary>
    public string GetPlayerNameById(int playerId)
    {
        string playerName = string.Empty;
        PokerPlayerData data = playersData.Find(x => x.playerID == playerId);
        if(data != null){
            playerName = data.playerName;
        }
        return playerName;
    }

    /// <summary>
    /// With five or more community cards it enters the showdown and asks the socket to show the
    /// winner. Otherwise it picks a state code from the board size (0 → 2, 3 → 3, 4 → 4, anything
    /// else → 1) and asks the socket to send it.
    /// </summary>
    private void UpdateNextState()
    {
        if(communityCardCount >= 5){
            isShowDown = true;

            
            pokerSocket.ShowWinner();
        }
        else{
            switch(communityCardCount){
                case 0:
                    PokerGameplaySocketManager.instance.SetGameState(2);
                break;
                case 3:
                    PokerGameplaySocketManager.instance.SetGameState(3);
                break;
                case 4:
                    PokerGameplaySocketManager.instance.SetGameState(4);
                break;
                default:
                    PokerGameplaySocketManager.instance.SetGameState(1);
                break;
            }
            pokerSocket.UpdateGameState();
        }
    }
		
    /// <summary>
    /// Clears per-hand betting, dealer, fold/all-in and showdown state so UpdateGameTable's dealing
    /// branch can run for the next hand. The player lists themselves are cleared there, not here.
    /// currentCommunityCard is set to 0 before the empty ShowCommunityCard call so all five table
    /// slots go back to card backs.
    /// </summary>
    public void RestartGame()
    {
        totalCheck = 0;
        ResetCheckCounter();

        currentBet = 0;
        highestBet = 0;
        callValue = 0;
        raiseValue = 0;

        dealerId = 0;

        isAllIn=false;
        isFold=false;

        isPlaying = false;
        isShowDown = false;
        isFirstWinner = true;
        isStartOfGame = true;
        currentCommunityCard = 0;

        for(int i = 0 ; i < activePlayers.Count ; i++){
            activePlayers[i].playerBet = 0;
        }

        List<string> listCardId = new List<string>();
        ShowCommunityCard(listCardId);
        pokerUI.HideTableCardCover();
        pokerUI.SetTablePot(0);
        pokerUI.SetPlayerCard(null, null);
        // Frees assets no longer referenced, such as card sprites from the finished hand.
        Resources.UnloadUnusedAssets();
        pokerSocket.UpdateGameState();
    }

    /// <summary>
    /// Hides a player's hole cards, for example on fold. Unknown ids are ignored.
    /// </summary>
    public void RemoveHoverCard(int playerId)
    {
        int playerIndex = GetPlayerSeatIndex(playerId);
        if(playerIndex >= 0){
            pokerUI.SetPlayerCardHide(playerIndex);
        }
    }

    /// <summary>
    /// Takes a player out of the hand, the action map and the seat map. For the local player it
    /// also switches to the stand-up UI and asks the server for fresh currency, even when they were
    /// not in the hand.
    /// </summary>
    public void RemovePlayerFromPlay(int playerId)
    {
        PokerPlayerData playerToRemove = activePlayers.Find(x => x.playerID == playerId);
        if(playerToRemove!=null){
            activePlayers.Remove(playerToRemove);
            RemovePlayerAction(playerId);

            playerSeatMap.Remove(playerToRemove.seatPosition);

            if(playerId == StaticData.playerId){
                isPlaying = false;
                isSit=false;
            }
        }

        if(playerId == StaticData.playerId){
            pokerUI.SetUIStandUpCondition(true);
            UpdateCurrentChip();
        }
    }

    /// <summary>
    /// Decides the local player's menu on their turn. Each stored limit of zero or more counts as
    /// an available action. A queued auto-action is carried out after a 0.4 second delay or, when
    /// it no longer fits, dropped for the manual menu with the turn timer. With no auto-action, the
    /// manual menu shows unless nothing is available.
    /// </summary>
    public void RefreshPlayerMenuUI()
    {
        if(isFold || isAllIn){        
            pokerUI.HideActionMenu();
        }

        if(currentActiveBetPlayerId!=StaticData.playerId || !isPlaying){
            return;
        }

        bool canCall = false;
        bool canRaise = false;
        bool canAllIn = false;
        bool canCheck = false;

        if(callValueTemp >= 0){
            canCall = true;
        }

        if(allInValueTemp >= 0L){
            canAllIn = true;
        }

        if(minRaiseValueTemp >= 0L && maxRaiseValueTemp >= 0L){
            canRaise = true;
        }

        if(checkValueTemp >= 0L){
            canCheck = true;
        }

        // With nothing available, the menu is configured this way first. The branches below then
        // may hide it.
        if(!canCall && !canAllIn && !canRaise && !canCheck){
            pokerUI.SetMenuManual(false, false, 0, true, false, false);
        }

        if(pokerUI.autoAction!=EnumData.PokerAutoActionType.empty){
            if(!canCall && !canAllIn && !canRaise && !canCheck){
                pokerUI.HideActionMenu();
                return;
            }

        switch(pokerUI.autoAction)
        {
            case EnumData.PokerAutoActionType.call_all:
                // For example, a call of 0 with all-in unavailable (negative) auto-checks, a call
                // of 50 with all-in unavailable auto-calls, and any available all-in falls back to
                // the manual menu.
                if(callValueTemp <= 0L && allInValueTemp < 0L){
                    PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.check);
                    StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.check, 0));
                }
                else if(allInValueTemp < 0L){
                    PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.call);
                    StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.call, 0));
                }
                else{
                    pokerUI.autoAction=EnumData.PokerAutoActionType.empty;
                    pokerUI.ChangeAutoAction();
                    pokerUI.SetMenuManual(true, canCall, callValueTemp, canRaise, canAllIn, canCheck);
                    pokerUI.SetPlayerTimer(actionTime, new System.Action(WaitingTimeOver));
                }
                break;

            case EnumData.PokerAutoActionType.check_fold:
                // A negative check limit means checking is not allowed, so check-or-fold folds;
                // otherwise it checks.
                if(checkValueTemp < 0L){
                    PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.fold);
                    StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.fold, 0));
                }
                else{
                    PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.check);
                    StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.check, 0));
                }
                break;

            case EnumData.PokerAutoActionType.check:
                // Auto-check fires only when the check limit is exactly 0. Any other value,
                // including a negative one, drops the auto-action and shows the manual menu.
                if(checkValueTemp == 0){
                    PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.check);
                    StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.check, 0));

                }
                else{
                    pokerUI.autoAction=EnumData.PokerAutoActionType.empty;
                    pokerUI.ChangeAutoAction();
                    pokerUI.SetMenuManual(true, canCall, callValueTemp, canRaise, canAllIn, canCheck);
                    pokerUI.SetPlayerTimer(actionTime, new System.Action(WaitingTimeOver));
                }
                break;

            case EnumData.PokerAutoActionType.fold:
                StartCoroutine(AutoActionDelay(EnumData.PokerPlayerActionType.fold, 0));
                PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.fold);
                break;
            }

            // The auto buttons stop responding for this turn, whichever branch ran.
            pokerUI.DisableAutoButtonInteract();
        }
        else{

            if(!canCall && !canAllIn && !canRaise && !canCheck){
                pokerUI.HideActionMenu();
            }
            else{
                pokerUI.SetMenuManual(true, canCall, callValueTemp, canRaise, canAllIn, canCheck);
                pokerUI.SetPlayerTimer(actionTime, new System.Action(WaitingTimeOver));
            }
        }
    }

    /// <summary>
    /// When seated, stops the six other widgets' timers, hides widget 6 and stops the local timer.
    /// When standing, stops every widget's timer.
    /// </summary>
    public void StopAllTimer()
    {
        Debug.Log("STOP ALL TIMER");
        List<PokerPlayer> listPlayer = pokerUI.listPlayer;
        if(isSit){
            for(int i = 0 ; i < 6 ; i++){
                listPlayer[i].StopTimer();
            }
            listPlayer[6].SetHideAll();
            pokerUI.SetPlayerTimerStop();
        }
        else{
            for(int i = 0 ; i < listPlayer.Count ; i++){                    
                listPlayer[i].StopTimer();
            }
        }
    }

    /// <summary>
    /// Notes an action only for players in the current hand. It inserts the player or overwrites
    /// their earlier action.
    /// </summary>
    private void NotePlayerAction(int playerId, EnumData.PokerPlayerActionType action)
    {
        PokerPlayerData playerData = activePlayers.Find(x => x.playerID == playerId);
        if(playerData != null){
            if(!playerAction.ContainsKey(playerId)){
                playerAction.Add(playerId, action);
            }
            else{
                playerAction[playerId] = action;
            }
        }
    }

    /// <summary>
    /// Turns every check or raise mark back into waiting. Fold and all_in marks stay, so
    /// GetAvailableAction keeps excluding those players. The ids are collected first because
    /// changing a dictionary while enumerating it throws InvalidOperationException.
    /// </summary>
    private void ResetCheckCounter()
    {
        List<int> playerCheckingIds = new List<int>();
        foreach(KeyValuePair<int, EnumData.PokerPlayerActionType> entry in playerAction)
        {
            if(entry.Value == EnumData.PokerPlayerActionType.check || entry.Value == EnumData.PokerPlayerActionType.raise){
                playerCheckingIds.Add(entry.Key);
            }
        }

        for (int i = 0; i < playerCheckingIds.Count; i++)
        {
            playerAction[playerCheckingIds[i]] = EnumData.PokerPlayerActionType.waiting;
        }
    }

    /// <summary>
    /// Missing ids are ignored.
    /// </summary>
    public void RemovePlayerAction(int playerId)
    {
        if(playerAction.ContainsKey(playerId)){
            playerAction.Remove(playerId);
        }
    }

    /// <summary>
    /// Counts players not marked fold or all_in. For example, marks waiting, fold, all_in, check
    /// give 2.
    /// </summary>
    private int GetAvailableAction()
    {
        int totalAvailableAction = 0;
        foreach(KeyValuePair<int, EnumData.PokerPlayerActionType> entry in playerAction)
        {
            if(entry.Value == EnumData.PokerPlayerActionType.fold || entry.Value == EnumData.PokerPlayerActionType.all_in){
            }
            else{
                totalAvailableAction++;
            }
        }

        return totalAvailableAction;
    }

    /// <summary>
    /// Counts entries marked check or raise.
    /// </summary>
    private int GetTotalCheck()
    {
        int totalCheck = 0;
        foreach(KeyValuePair<int, EnumData.PokerPlayerActionType> entry in playerAction)
        {
            if(entry.Value == EnumData.PokerPlayerActionType.check || entry.Value == EnumData.PokerPlayerActionType.raise){
                totalCheck++;
            }
        }

        return totalCheck;
    }

    /// <summary>
    /// Counts entries marked all_in.
    /// </summary>
    private int GetTotalAllIn()
    {
        int totalAllIn = 0;
        foreach(KeyValuePair<int, EnumData.PokerPlayerActionType> entry in playerAction)
        {
            if(entry.Value == EnumData.PokerPlayerActionType.all_in){
                totalAllIn++;
            }
        }

        return totalAllIn;
    }

    /// <summary>
    /// Counts entries marked fold. ReconnectGame subtracts this from the active count to detect a
    /// single remaining player.
    /// </summary>
    private int GetTotalFold()
    {
        int totalFold = 0;
        foreach(KeyValuePair<int, EnumData.PokerPlayerActionType> entry in playerAction){
            if(entry.Value == EnumData.PokerPlayerActionType.fold){
                totalFold++;
            }
        }

        return totalFold;
    }

    /// <summary>
    /// Plays an emote between two seats, resolved with GetPlayerIndex. It returns if either player
    /// cannot be placed. When isPlayer is set, the emote price is taken from listStaticCurrency[1]
    /// whatever the table's blind currency, and the chip display is refreshed.
    /// </summary>
    public void SendEmoticon(int fromPlayerId, int toPlayerId, int emoticonId, int emoticonType, bool isPlayer = false)
    {
        int indexFrom = GetPlayerIndex(fromPlayerId);
        int indexTo = GetPlayerIndex(toPlayerId);

        if(indexFrom < 0 || indexTo < 0){
            return;
        }

        EmoticonData emoticon = new EmoticonData();

        EnumData.EmotType emotType = (EnumData.EmotType) emoticonType;

        if(emotType == EnumData.EmotType.Emot){
            emoticon = StaticData.listEmotItem.Find(x => x.id == emoticonId && x.emotType==emotType);
        }
        else{
            emoticon = StaticData.listEmotItem.Find(x => x.id == emoticonId && x.emotType == emotType);
        }
    
        pokerUI.ShowEffectEmot(indexFrom, indexTo, emoticon);
        
        if(isPlayer){
            switch (StaticData.selectedTableData.blindCurrencyId){
                case EnumData.CurrencyType.silver:
                    StaticData.listStaticCurrency[1].value -= emoticon.price;
                    break;
                case EnumData.CurrencyType.gold:
                    StaticData.listStaticCurrency[1].value -= emoticon.price;
                    break;
                default:
                    StaticData.listStaticCurrency[1].value -= emoticon.price;
                    break;
            }

            pokerUI.SetGlobalChip();
        }
    }

    /// <summary>
    /// Converts a player id into a position in listParentSeat. The local player is the last
    /// position. Others use their seat minus the own seat, wrapped by the seat count, minus one.
    /// For example, with 7 seats, own seat 5 and other seat 2: −3 wraps to 4, giving index 3, the
    /// same widget FillPlayerSeat gives seat 2.
    /// </summary>
    private int GetPlayerIndex(int playerId)
    {
        int indexPlayer = -1;
        if(playerId==StaticData.playerId){
            indexPlayer = pokerUI.listParentSeat.Count-1;
        }
        else{
            PokerPlayerData player = playersData.Find(x => x.playerID == playerId);
            if(player != null){
                int indexPlayerTemp = player.seatPosition - pokerSocket.SeatPosition;
                if(indexPlayerTemp < 0){
                    indexPlayerTemp += pokerUI.listParentSeat.Count;
                }
                indexPlayer = indexPlayerTemp-1;
            }
        }
        return indexPlayer;
    }
    #endregion
    #region CARD
    
    /// <summary>
    /// Loads the card list JSON from Resources. It maps each entry's id to its image_name, loads
    /// the card sprite sheet, and then hides the loading spinner that Init showed. A repeated id in
    /// the data makes Dictionary.Add throw.
    /// </summary>
    private void InitSprites()
    {
        //BEGIN - CARD LIST
        TextAsset cardData=Resources.Load<TextAsset>("Data/pokercard");
        List<object> tempJsonDesToList = Json.Deserialize(cardData.text) as List<object>;
        for (int i = 0; i < tempJsonDesToList.Count; i++) {
            Dictionary<string, object> tempJsonDesToDictionary = tempJsonDesToList[i] as Dictionary<string, object>;

            // id, card
            string id = APIUtility.GetString(tempJsonDesToDictionary, "id");
            string card = APIUtility.GetString(tempJsonDesToDictionary, "image_name");
            cardIdImageMap.Add(id, card);
        }

        cardSpriteSheet = GlobalUtility.LoadTexturePack("Spritesheet_New_Card");

        GlobalSystem.instance.ShowLoadingRotation(false);
    }

    /// <summary>
    /// Looks up a card id's sprite name and loads it from the sheet. An id missing from the map
    /// throws KeyNotFoundException.
    /// </summary>
    private Sprite GetCardSprite(string cardId)
    {
        string card = cardIdImageMap[cardId];
        return GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, card);
    }

    public void SetPlayerHoleCard(string card1Id, string card2Id)
    {
        Sprite card1Sprite = GetCardSprite(card1Id);
        Sprite card2Sprite = GetCardSprite(card2Id);
        pokerUI.SetPlayerCard(card1Sprite, card2Sprite);
    }
    #endregion
    #region CHECK SESSION
    /// <summary>
    /// Asks the server for the session data after the local player leaves their seat. The callback
    /// replaces the cached currency list.
    /// </summary>
    private void UpdateCurrentChip()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenCheckSession.php";
        request.callback = CheckSessionCallback;
        request.parser = CheckSessionResponseParser;
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// Errors are only logged. On success the whole cached currency list is replaced and the chip
    /// display is redrawn.
    /// </summary>
    public void CheckSessionCallback(APIResponse response)
    {
        if (response.isError == true) {
            Debug.Log(response.errorMessage);
        } else {
            CheckSessionAPIResponse apiResponse = (CheckSessionAPIResponse)response;
            StaticData.listStaticCurrency = apiResponse.listCurrency;
            pokerUI.SetGlobalChip();
        }
    }

    /// <summary>
    /// Reads nickName, playerId and the chips array. Indexing "chips" directly throws
    /// KeyNotFoundException if the response has no such field.
    /// </summary>
    public APIResponse CheckSessionResponseParser(string jsonText)
    {
        CheckSessionAPIResponse response = new CheckSessionAPIResponse();
    
        Dictionary<string, object> jsonDic = Json.Deserialize(jsonText) as Dictionary<string, object>;
        response.nickName = APIUtility.GetString(jsonDic, "nickName");
        response.playerId = APIUtility.GetInt(jsonDic, "playerId");
        List<object> chips = jsonDic["chips"] as List<object>;
        response.listCurrency = GlobalUtility.ParseCurrencyData(chips);
        return response;
    }
    #endregion

    #region UPDATE CURRENT CALL
    /// <summary>
    /// Requests the current call, raise and chip values for this game. The game id is sent either
    /// encrypted with its IV field or as plain text, depending on NetworkConfig.IsUsingEncryption.
    /// The list is cleared only after its values have been copied into the form.
    /// </summary>
    private void UpdateCurrentCall()
    {
        Debug.Log("UPDATE CURRENT CALL");
        APIRequest request = new APIRequest();
        request.apiName = "telvifenGetCall.php";

        List<SecurityEncryptionData> list = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            list.Add(SecurityEncryptionUtility.Encrypt(pokerSocket.gameId.ToString()));
            request.formData.AddField("gameId", list[0].encrypted);
            request.formData.AddField("ivGameId", list[0].iv);
        }
        else
        {
            request.formData.AddField("gameId", pokerSocket.gameId);
        }
        request.callback = GetCallCallback;
        request.parser = GetCallResponseParser;
        list.Clear();
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    /// <summary>
    /// On error it logs and sends the request again at once. On success it stores chips, call and
    /// raise, then rebuilds the local menu.
    /// </summary>
    public void GetCallCallback(APIResponse response)
    {
        if (response.isError == true) 
        {
            Debug.Log(response.errorMessage);
            UpdateCurrentCall();
        } 
        else 
        {
            GetCallAPIResponse apiResponse = (GetCallAPIResponse)response;

            playerChip = apiResponse.playerChip;
            callValue = apiResponse.callValue;
            raiseValue = apiResponse.raiseValue;

            RefreshPlayerMenuUI();
        }
    }

    /// <summary>
    /// The values are read from the nested "result" object. Indexing "result" directly throws
    /// KeyNotFoundException if it is absent.
    /// </summary>
    public APIResponse GetCallResponseParser(string jsonText)
    {
        GetCallAPIResponse response = new GetCallAPIResponse();

        Dictionary<string, object> jsonDic = Json.Deserialize(jsonText) as Dictionary<string, object>;
        Dictionary<string, object> jsonResult = jsonDic["result"] as Dictionary<string, object>;
        response.callValue = APIUtility.GetLong(jsonResult, "callValue");
        response.raiseValue = APIUtility.GetLong(jsonResult, "raiseValue");
        response.playerChip = APIUtility.GetLong(jsonResult, "playerChip");
        return response;
    }

    /// <summary>
    /// Waits three seconds, then requests the current call values.
    /// </summary>
    private IEnumerator UpdateCallDelay()
    {
        yield return new WaitForSeconds(3.0f);
        UpdateCurrentCall();
    }
    #endregion
#endregion
}
