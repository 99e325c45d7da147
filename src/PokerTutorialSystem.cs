/*
 * Runs a scripted poker tutorial hand. An intro popup sequence comes first, then four CPU seats
 * are spawned beside the player's frame, blinds are posted and cards are dealt. Fixed betting
 * rounds follow and end in a table-wide all-in and a full-house win for the player. The
 * currentState field decides what each button press and each CPUTurn call does, and clickAble
 * blocks input until SetClickAbleTrue re-enables it after a short delay. Card sprites are looked
 * up through an id-to-image map read from a JSON resource at Start. After the tutorial, one path
 * requests a reward from the server; the lobby path fetches table and channel lists, takes the
 * first of each and waits for the socket before loading the poker scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using CasinoMiniJSON;
using DG.Tweening;

public class PokerTutorialSystem : MonoBehaviour {
	/// <summary>
	/// Set in Start and cleared in OnDestroy, so other scripts can reach the live tutorial only
	/// while this component exists.
	/// </summary>
	public static PokerTutorialSystem instance;

	/// <summary>
	/// One seat parent per CPU; InitializePlayerPosition reads indices 0 to 3, so at least four are
	/// required.
	/// </summary>
	public List<Transform> listParentSeat = new List<Transform>();
	public List<PokerPlayer> listPlayer = new List<PokerPlayer>();
	/// <summary>
	/// The five community-card images, indexed the same way as tableId.
	/// </summary>
	public List<Image> listCardTable = new List<Image>();
	/// <summary>
	/// Cover images over the community cards; SetTableCardFold toggles them by the same index.
	/// </summary>
	public List<Image> listCardTableCover = new List<Image>();
	/// <summary>
	/// Display names of CPU seats 0 to 3, used in announcements and name labels.
	/// </summary>
	string[] nameCPU = new string[4]{"Adam","Barney","Cecillia","Daniel"};
	/// <summary>
	/// Keys into cardIdImageMap. Indices 0 and 1 are the player's hand; each later pair (2-3, 4-5,
	/// 6-7, 8-9) is one CPU's hand in seat order, as read by ShowPlayerCards.
	/// </summary>
	string[] cardId = new string[10]
	{
		"39","38",
		"14","10",
		"30","4",
		"48",
		"28",
		"24","42"
	};
	/// <summary>
	/// Community card keys into cardIdImageMap. UpdateTableCard reveals 0 to 2 on Flop, 3 on Turn
	/// and 4 on BeginAllin.
	/// </summary>
	string[] tableId = new string[5]{"26","51","44","20","0"};
	public Sprite[] spriteCPU = new Sprite[4];
	public Sprite[] pileChips = new Sprite[4];
	/// <summary>
	/// Four pot-pile images, one per tier, switched on one at a time by ChangeSpritePileChips and
	/// PileChipsDelay.
	/// </summary>
	public UnityEngine.UI.Image[] pileMainChip = new Image[4];
	public LobbyReward rewardPopUpScript;
	/// <summary>
	/// Filled from the pokercard JSON in InitSprites; maps a card id string to its sprite name in
	/// cardSpriteSheet.
	/// </summary>
	Dictionary<string,string> cardIdImageMap = new Dictionary<string, string>();

	public PokerIngamePlayerFrame playerFrame;
	public PokerIngameCard cards;

	//Prefab
	public GameObject prefabPlayer;

	/// <summary>
	/// Round of the scripted hand; every button handler and CPUTurn branch on it.
	/// </summary>
	public GameState currentState;

	/// <summary>
	/// 1-based count of CPU actions in the current round. CPUTurn uses cpuTurnNumber - 1 as the
	/// seat index and resets it to 1 after the fourth action.
	/// </summary>
	int cpuTurnNumber = 1;
	SingleSpritesheetAnimation ssAnimMascot;

	Object[] cardSpriteSheet;
	string namePlayer = string.Empty;

	public GameObject overlay;
	public GameObject playerMenu;
	public GameObject playerButton;
	public GameObject popupFinish;
	public GameObject pnlClickAnywhere;
	public GameObject panelIntroButton;
	public GameObject panelRaise;
	public GameObject animFullHouse;
	public GameObject popupShare;
	public GameObject popupPeek;
	public GameObject buttonSitHere;
	public GameObject introFold;
	public GameObject introCheck;
	public GameObject introCall;
	public GameObject introRaise;
	public GameObject mascotGameObject;
	public GameObject announcementObj;
	public GameObject potTextBetEffect;

	public GameObject hoverCard;
	public GameObject hoverCardUnavailable;
	public GameObject imgHand;
	public GameObject imgGlow;
	public GameObject imgHandRaise;
	public GameObject imgGlowRaise;

	public GameObject btnCheck;
	public GameObject btnCall;

	public Text txtCall;
	public Text txtTablePot;
	public Text txtPlayerChip;
	public Text introTitle;
	public Text introContent;
	public Text announcementTxt;
	public Text txtRaiseChip;

	public Image iconFirstCard;	    
	public Image iconSecondCard;	
	public Image model;
	public Image FrameRaise;
	public Image pileMainChips;

	public Transform destinationChips;

	public Scrollbar scrollRaise;

	public Animator pileChipsAnimator;

    List<GameTableData> listTableShow = new List<GameTableData>();
    List<GameChannelData> listChannelShow = new List<GameChannelData>();

	/// <summary>
	/// Pot value last shown in txtTablePot, used as the start of its count animation and to compute
	/// the "+" effect.
	/// </summary>
	long currPot;
	/// <summary>
	/// Running pot total. UpdateTablePot adds to it and passes it to SetTablePot.
	/// </summary>
	long tablePot;
	/// <summary>
	/// Player chip value last shown, used as the start of the next chip text animation; it starts
	/// at 0.
	/// </summary>
	long currPlayingPlayerChip;

	/// <summary>
	/// Incremented by every IntroMessage call; ButtonIntroOK uses it to pick the next intro page.
	/// </summary>
	int introStep;
	string msgIntro;
	string msgTitle;

	/// <summary>
	/// Input gate. The round handlers set it false when they act, SetClickAbleTrue sets it back
	/// true after 0.5 s, and SetRaiseText sets it only when the raise slider is at its maximum.
	/// </summary>
	bool clickAble;
	/// <summary>
	/// Set only at the end of InitializePlayerPosition, so PlayerSeatHere does nothing until the
	/// seats exist.
	/// </summary>
	bool isSitable;
	/// <summary>
	/// Once the share flow has run, StartShowdown skips the card reveal and payout.
	/// </summary>
	bool isPressedShare;
	/// <summary>
	/// Becomes true after the player drags the hover card far enough; until then ShowPlayerButton
	/// shows the peek popup instead of the action buttons.
	/// </summary>
	bool isPeeking = false;

	//for drag card
	private float offsetX = 0.0f;
	/// <summary>
	/// Offset between the hover card and the pointer, recorded in BeginDrag so the card doesn't
	/// jump to the pointer while being dragged.
	/// </summary>
	private float offsetY = 0.0f;

	void OnDestroy() {
		instance = null;
	}

	/// <summary>
	/// Publishes the instance before anything else, resets the table UI to its hidden state and
	/// opens the first intro page. The mascot animator is looked up only when a mascot object is
	/// assigned.
	/// </summary>
	void Start () {
		instance = this;
		InitSprites();

		GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.inGameBGM);

		currentState = GameState.NullState;
		announcementObj.SetActive(false);
		playerMenu.SetActive(false);
		playerButton.SetActive(false);
		buttonSitHere.SetActive(false);
		imgHand.SetActive(false);
		imgGlow.SetActive(false);

	    clickAble = true;
		StartIntro();

		if(mascotGameObject != null){
			ssAnimMascot = mascotGameObject.GetComponent<SingleSpritesheetAnimation>();
		}
	}

	void InitSprites() {
		// Each JSON entry supplies an "id" and an "image_name"; a duplicate id makes
		// Dictionary.Add throw.
		TextAsset allPokerCard = Resources.Load<TextAsset>("Data/pokercard");
		List<object> listPokerCard = Json.Deserialize(allPokerCard.text) as List<object>;

		for(int i=0; i<listPokerCard.Count; i++){
			Dictionary<string, object> dataPokerCard = listPokerCard[i] as Dictionary<string, object>;
			string cardID = APIUtility.GetString(dataPokerCard, "id");
			string cardName = APIUtility.GetString(dataPokerCard, "image_name");

			cardIdImageMap.Add(cardID, cardName);
		}

		//The reason why i dont use Atlasing Sprite is because it would feel odd if i loaded, say, 100 sprites from a bunch of folders specifically for cards
		//It's better to use Atlasing Texture because it reduces the amount of drawcalls anyway
		cardSpriteSheet = GlobalUtility.LoadTexturePack("Spritesheet_New_Card");
	}

	/// <summary>
	/// Fills the player's seat. The name falls back to "You" when no user name is stored, the
	/// chip's on-screen position is recorded for the chip animations, the chips are set to 10000,
	/// and the hand is dealt from cardId[0] and cardId[1].
	/// </summary>
	void SetShowPlayerFrame() {
		if (string.IsNullOrEmpty(StaticData.userName)) {
			namePlayer = "You";
		} else {
			namePlayer = StaticData.userName;	
		}
		
	    playerFrame.txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, namePlayer);
		playerFrame.HideBet();
	    playerFrame.playerChipTransform = playerFrame.playerChip.transform.position;
	    // SetPlayerChip only updates while playerMenu is active, so this call relies on
	    // PlayerSeatHere activating the menu first.
	    SetPlayerChip(10000L);

		string cardOne = cardIdImageMap[cardId[0]];
		string cardTwo = cardIdImageMap[cardId[1]];

		Sprite cardSpriteOne = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardOne);
		Sprite cardSpriteTwo = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardTwo);
	    SetPlayerCard(cardSpriteOne, cardSpriteTwo);
	}
	
	public void SetPlayerBetShow(long bet) {
		playerFrame.SetBetValue(bet);
	}

	/// <summary>
	/// Animates the chip text from the last shown value to the new one. While playerMenu is hidden
	/// the call is ignored and currPlayingPlayerChip keeps its old value.
	/// </summary>
	public void SetPlayerChip(long playerCurrentChip) {
		if (playerMenu.activeSelf) {
			txtPlayerChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPlayingPlayerChip, playerCurrentChip);
        	currPlayingPlayerChip = playerCurrentChip;	
		}
	}

	/// <summary>
	/// A null sprite hides that card slot instead of clearing its sprite.
	/// </summary>
	public void SetPlayerCard(Sprite card_1, Sprite card_2){
		if (card_1 != null) {
			iconFirstCard.sprite = card_1;
			iconFirstCard.gameObject.SetActive(true);
		} else {
			iconFirstCard.gameObject.SetActive(false);
		}
		
		if (card_2 != null) {
			iconSecondCard.sprite = card_2;
			iconSecondCard.gameObject.SetActive(true);
		} else {
			iconSecondCard.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Spawns one player prefab under each of the four seat parents with a zeroed local transform,
	/// then fills in each seat. Only after that does it enable sitting and announce that the CPUs
	/// joined.
	/// </summary>
	void InitializePlayerPosition() {
		for (int i=0; i<4; i++) {
			GameObject player = Instantiate(prefabPlayer);
			player.transform.SetParent(listParentSeat[i]);
			player.transform.localPosition = Vector3.zero;
			player.transform.localEulerAngles = Vector3.zero;
			player.transform.localScale = Vector3.one;

			player.GetComponent<PokerPlayer>().Init(i);
			listPlayer.Add(player.GetComponent<PokerPlayer>());
		}

		for (int i=0; i<4; i++) {
			SetShowPlayer(i);	
		}

		SetTableAnnouncement(true, "pokertuto_cpu_join");
		isSitable = true;
	}

	/// <summary>
	/// Shows a CPU seat with its name, profile sprite and 10000 chips, with its status, timer, glow
	/// and bet hidden.
	/// </summary>
	void SetShowPlayer(int i) {
		listPlayer[i].seatSelector.SetActive(false);
		listPlayer[i].player.SetActive(true);
		listPlayer[i].profilePicture.sprite = spriteCPU[i];
		listPlayer[i].profileGlow.enabled = false;
		listPlayer[i].timeBackground.SetActive(false);
		listPlayer[i].timeForeground.gameObject.SetActive(false);
		listPlayer[i].textHoverBet.SetActive(false);
		listPlayer[i].txtBet.text = string.Empty;
		listPlayer[i].HideBet();
		listPlayer[i].txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + nameCPU[i]);
		listPlayer[i].txtChip.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + 0);
		listPlayer[i].SetChip(10000L);
		listPlayer[i].txtName.enabled = true;
		listPlayer[i].txtStatus.enabled = false;
		listPlayer[i].iconBadge.enabled = false;
	}

	void HideAllPlayersBet() {
		for (int i=0; i<4; i++) {
			listPlayer[i].HideBet();
		}

		playerFrame.HideBet();
	}

	/// <summary>
	/// Adds a signed amount to the running pot; a negative value is used to pay the winner out of
	/// the pot.
	/// </summary>
	void UpdateTablePot(long additionalValue) {
		tablePot += additionalValue;
		SetTablePot(tablePot);

		ChangeSpritePileChips();
	}

    /// <summary>
    /// Picks a pile tier from tablePot: up to 75 is tier 1, up to 250 tier 2, up to 11000 tier 3,
    /// and anything above is tier 4. A tier starts only when the previous tier's image is already
    /// enabled and its own is not, so tiers advance one step at a time. For example, a pot of 125
    /// moves to tier 2 only after the 25 blind has turned on pileMainChip[0].
    /// </summary>
    void ChangeSpritePileChips()
    {
        // A pot of 0 or less matches no earlier branch and falls to the tier 4 branch, which still
        // requires pileMainChip[2] to be enabled.
        if (tablePot > 0 && tablePot <= 75)
        {
            if (!pileMainChip[0].enabled)
            {
				pileChipsAnimator.SetTrigger("Tier 1");
				StartCoroutine(PileChipsDelay(1));
            }
        }
        else if (tablePot > 75 && tablePot <= 250)
        {
            if (pileMainChip[0].enabled && !pileMainChip[1].enabled)
            {
                pileChipsAnimator.SetTrigger("Tier 2");
				StartCoroutine(PileChipsDelay(2));
            }
        }
        else if (tablePot > 250 && tablePot <= 11000)
        {
            if (pileMainChip[1].enabled && !pileMainChip[2].enabled)
            {
                pileChipsAnimator.SetTrigger("Tier 3");
				StartCoroutine(PileChipsDelay(3));
            }
        }
        else
        {
            if (pileMainChip[2].enabled && !pileMainChip[3].enabled)
            {
                pileChipsAnimator.SetTrigger("Tier 4");
				StartCoroutine(PileChipsDelay(4));
            }
        }
    }
	
	/// <summary>
	/// Waits half a second so the tier animation plays before the image changes. It then disables
	/// the previous tier's image, blinks and enables this tier's image; tier 1 has no previous
	/// image to disable.
	/// </summary>
	IEnumerator PileChipsDelay(int tier)
	{
		yield return new WaitForSeconds(0.5f);

        if (tier == 1)
        {
            pileChipsAnimator.SetTrigger("Blink");
            pileMainChip[0].enabled = true;
        }
        else if (tier == 2)
        {
            ResetSpritePileChips(1);
            pileChipsAnimator.SetTrigger("Blink");
            pileMainChip[1].enabled = true;
        }
        else if (tier == 3)
        {
            ResetSpritePileChips(2);
            pileChipsAnimator.SetTrigger("Blink");
            pileMainChip[2].enabled = true;
        }
        else
        {
            ResetSpritePileChips(3);
            pileChipsAnimator.SetTrigger("Blink");
            pileMainChip[3].enabled = true;
        }
	}
    void ResetSpritePileChips(int index){
        pileMainChip[index].enabled = false;
    }

	/// <summary>
	/// Shows a "+difference" effect only when the pot grows. When it shrinks, as at the payout, the
	/// text still animates but no effect appears.
	/// </summary>
	public void SetTablePot(long tableCurrentPot) {
        txtTablePot.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPot, tableCurrentPot);
        if (currPot < tableCurrentPot) {
        	long valToPot = tableCurrentPot - currPot;
			ShowBetValueToPotEffect(GlobalUtility.CurrencyFormater(valToPot));
        }
        currPot = tableCurrentPot;	
	}

	public void ShowBetValueToPotEffect(string betvalue) {
		potTextBetEffect.SetActive(true);
		potTextBetEffect.GetComponent<Text>().text = "+" + betvalue;
	}
	
    /// <summary>
    /// The announcement text is translated from a language key with optional format arguments;
    /// isActive only controls visibility.
    /// </summary>
    void SetTableAnnouncement(bool isActive,string announcement = "", params string[] value)
    {
		LanguageManager.instance.SafeTranslateFormattedText(announcementTxt, announcement, value);
        announcementObj.SetActive(isActive);
    }
	
	void SetAnnounPlayerName() {
        SetTableAnnouncement(true, "poker_history_player_turn", namePlayer);
	}

    // Opening Animation
    void SetShareCardAnimation()
    {
        // Hands these fixed indices to the card component before the deal animation starts.
        SetShareCardToPlayer(0);
        SetShareCardToPlayer(2);
        SetShareCardToPlayer(3);
        SetShareCardToPlayer(4);
        SetShareCardToPlayer(6);
        PokerGamePlaySystem.instance.isSit = true;
        ShowShareCardAnimation();
    }


    /// <summary>
    /// Index 4 stands for the human player's frame, 0 to 3 for CPU seats, and negative indices do
    /// nothing; AnimateChipsToPlayer uses the same mapping.
    /// </summary>
    public void AnimateChipsToDealer(int indexPlayer)
    {
		if (indexPlayer >= 0) {
			if (indexPlayer == 4) {
				playerFrame.AnimateChipToDealer(destinationChips, null);		//Special case for player
				GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
			} else {
				listPlayer[indexPlayer].AnimateChipToDealer(destinationChips, null);
				GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
			}
			
		}
    }

    public void AnimateChipsToPlayer(int indexPlayer,long winGain)
    {
		if (indexPlayer >= 0) {
			if (indexPlayer == 4) {

				playerFrame.AnimateChipFromDealer(destinationChips, null);		//Special case for player
				playerFrame.ShowPlayerWinChipText(winGain);
				GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
			} else {
				listPlayer[indexPlayer].AnimateChipFromDealer(destinationChips, null);
				listPlayer[indexPlayer].ShowPlayerWinChipText(winGain);
				GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
			}
		}
    }

    /// <summary>
    /// Resets all card visuals on every call, then flips the given CPU's two cards from the card
    /// back to the given faces.
    /// </summary>
    public void AnimatePlayerCardFlip(int indexPlayer,Sprite spriteOne,Sprite spriteTwo)
    {
        Sprite cardBack = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, "CardV3");
		if (indexPlayer >= 0) {
			cards.ResetAllCard();
			listPlayer[indexPlayer].AnimatePlayerCardSprite(cardBack, spriteOne, spriteTwo);
		}

    }

    public void SetShareCardToPlayer(int indexPlayer)
    {
		if (indexPlayer >= 0) {
			cards.shownCardToActivePlayer(indexPlayer);
		}
    }

    public void ShowShareCardAnimation()
    {
		cards.PlayCardShuffleAnimation();
    }

    // Final Show Up

    void PlayMascotAnimation()
    {
		// The callback runs only if the mascot object is active, and ssAnimMascot is set only when
		// Start found a mascot object.
		if(mascotGameObject.activeSelf){
			ssAnimMascot.Init(CallbackFinish);
		}
    }

	void CallbackFinish() {
		GlobalSystem.instance.PlayRandomizeEnumSFX(EnumData.SfxType.thanks1, EnumData.SfxType.thanks2);
	}

    void ShowAnimationFullHouse()
    {
        animFullHouse.SetActive(true);
		GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
    }

	// Tween Card
    public void SetTableCard(int index,Sprite newCard)
    {
        if (newCard != null)
        {
            DOTween.Init();
            float duration = 6.829514f;
            StartCoroutine(ChangeComCardSprite(index, newCard));
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(listCardTable[index].gameObject.transform.DORotate(new Vector3(0, 90, 0), 0.15f, RotateMode.Fast))
                    .Append(listCardTable[index].gameObject.transform.DORotate(new Vector3(0, 0, 0), 0.15f, RotateMode.Fast));
        }
        else{
            listCardTable[index].enabled = false;
        }
    }

    IEnumerator ChangeComCardSprite(int index,Sprite newCard)
    {
        yield return new WaitForSeconds(0.15f);
        listCardTable[index].sprite = newCard;
        listCardTable[index].enabled = true;
    }

    public void SetTableCardFold(int index, bool isFoldActive)
    {
        listCardTableCover[index].enabled = isFoldActive;
    }

	/// <summary>
	/// Does nothing unless the state is Showdown. On the first run it reveals the CPU hands, covers
	/// two community cards and all CPU cards, announces the full house, pays 47500 from the pot to
	/// the player, and then plays the mascot and shows the finish popup. After the share flow it
	/// skips straight to the mascot and the popup.
	/// </summary>
	IEnumerator StartShowdown() {
		if (currentState == GameState.Showdown) {
			if (!isPressedShare) {
				yield return new WaitForSeconds(0.5f);
				ShowPlayerCards();

				yield return new WaitForSeconds(0.5f);
				ShowTableCardCover();
				ShowCPUCardCover();

				yield return new WaitForSeconds(0.5f);
				SetTableAnnouncement(true, "poker_history_win_fullhouse", namePlayer, "47500", "Full House");
				ShowAnimationFullHouse();
				pileMainChips.enabled = false;

				yield return new WaitForSeconds(1.5f);
				// Pays the player by removing the amount from the pot and then setting the shown
				// chips to the same amount. Before this the pot holds 75 in blinds, 175 in
				// pre-flop calls, 10000 from the 2000 round and 39750 from five all-ins of 7950,
				// which is 50000.
				UpdateTablePot(-47500L);	
				AnimateChipsToPlayer(4, 47500L);
				SetPlayerChip(47500L);

				yield return new WaitForSeconds(2);
				PlayMascotAnimation();

				yield return new WaitForSeconds(2);
				overlay.SetActive(true);
				popupFinish.SetActive(true);
			} else {
				PlayMascotAnimation();

				yield return new WaitForSeconds(2);
				overlay.SetActive(true);
				popupFinish.SetActive(true);
			}
		}
	}


    // Button Methods
	public void ShareTutorial() {
		overlay.SetActive(false);
		popupShare.SetActive(false);
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", "pokertuto_share_fb_succ", string.Empty, ContinueShowdown);
	}

	/// <summary>
	/// Callback of the share success popup. It marks the share as done and starts the showdown
	/// coroutine again, which now takes the short path.
	/// </summary>
	void ContinueShowdown() {
		isPressedShare = true;
		StartCoroutine("StartShowdown");
	}

	/// <summary>
	/// Walks cardId from index 2 in steps of two, so seat j gets the pair at indices 2j+2 and 2j+3;
	/// for example seat 1 gets cardId[4] and cardId[5].
	/// </summary>
	public void ShowPlayerCards() {
		int j = 0;
		string cardOne = string.Empty;
		string cardTwo = string.Empty;

		for (int i=2; i<10; i+=2) {
			cardOne = cardIdImageMap[cardId[i]];
			cardTwo = cardIdImageMap[cardId[i+1]];

			Sprite cardSpriteOne = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardOne);
			Sprite cardSpriteTwo = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardTwo);
			AnimatePlayerCardFlip(j, cardSpriteOne, cardSpriteTwo);
			j++;
		}
	}

	void ShowTableCardCover() {
		SetTableCardFold(2, true);
		SetTableCardFold(3, true);
	}

	void ShowCPUCardCover() {
		for (int i=0; i<4; i++) {
			listPlayer[i].SetCardCover(true, true);
		}
	}

    /// <summary>
    /// Clears all visible bets first, then reveals the community cards for the current state.
    /// NullState and BeforeFlop reveal nothing, and the last card is revealed when the state
    /// becomes BeginAllin.
    /// </summary>
    public void UpdateTableCard(){
		HideAllPlayersBet();

		if ((currentState == GameState.NullState) || (currentState == GameState.BeforeFlop)) {
			
		} else if (currentState == GameState.Flop) {
			for (int i=0; i<3; i++) {
				Sprite cardSprite = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardIdImageMap[tableId[i]]);
				SetTableCard(i, cardSprite);
			}
		} else if (currentState == GameState.Turn) {
			Sprite cardSprite = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardIdImageMap[tableId[3]]);
			SetTableCard(3, cardSprite);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.cardGet);
		} else if (currentState == GameState.BeginAllin) {
			Sprite cardSprite = GlobalUtility.LoadSpriteFromTexturePack(cardSpriteSheet, cardIdImageMap[tableId[4]]);
			SetTableCard(4, cardSprite);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.cardGet);
		}
	}

    /// <summary>
    /// Animates the player's bet for a call, raise or all-in; the three differ only in sound. The
    /// value reaches the pot after 0.2 s, while a check only plays a sound. The player's chip total
    /// is set separately by the caller.
    /// </summary>
    IEnumerator SetTurnPlayer(long value, bool isCall = false, bool isRaise = false, bool isAllin = false) {
		HidePlayerButton();
        if (isCall) {
        	SetPlayerBetShow(value);
			AnimateChipsToDealer(4);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.call);

			yield return new WaitForSeconds(0.2f);
			UpdateTablePot(value);
		} else if (isRaise) {
			SetPlayerBetShow(value);
			AnimateChipsToDealer(4);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.raise);

			yield return new WaitForSeconds(0.2f);
			UpdateTablePot(value);
		} else if (isAllin) {
			SetPlayerBetShow(value);
			AnimateChipsToDealer(4);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.allin);

			yield return new WaitForSeconds(0.2f);
			UpdateTablePot(value);
        } else {
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.check);
        }

        yield return new WaitForSeconds(0.3f);
	}

    /// <summary>
    /// Same as SetTurnPlayer for a CPU seat. It announces the seat's turn and lights its glow, and
    /// after 0.5 s shows the bet, status and sound; the value reaches the pot 0.25 s later. The
    /// CPU's chip total is set by the caller.
    /// </summary>
    IEnumerator SetTurnCPU(int indexCPU, long value, bool isAnnouncement = true, bool isCall = false, bool isRaise = false, bool isAllin = false)
    {
    	string name = nameCPU[indexCPU];
        SetTableAnnouncement(isAnnouncement, "poker_history_player_turn", name);
        PlayerTurnStatus(indexCPU, EnumData.PokerPlayerActionType.waiting);

        if (isCall) {
        	yield return new WaitForSeconds(0.5f);
			AnimateChipsToDealer(indexCPU);
        	listPlayer[indexCPU].SetBet(value);
			PlayerTurnStatus(indexCPU, EnumData.PokerPlayerActionType.call);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.call);

			yield return new WaitForSeconds(0.25f);
			UpdateTablePot(value);
		} else if (isRaise) {
			yield return new WaitForSeconds(0.5f);
			AnimateChipsToDealer(indexCPU);
        	listPlayer[indexCPU].SetBet(value);
			PlayerTurnStatus(indexCPU, EnumData.PokerPlayerActionType.raise);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.raise);

			yield return new WaitForSeconds(0.25f);
			UpdateTablePot(value);
		} else if (isAllin) {
			yield return new WaitForSeconds(0.5f);
			AnimateChipsToDealer(indexCPU);
        	listPlayer[indexCPU].SetBet(value);
        	PlayerTurnStatus(indexCPU, EnumData.PokerPlayerActionType.all_in);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.allin);

			yield return new WaitForSeconds(0.25f);
			UpdateTablePot(value);
        } else {
            yield return new WaitForSeconds(0.3f);
			PlayerTurnStatus(indexCPU, EnumData.PokerPlayerActionType.check);
			GlobalSystem.instance.playSoundClipType(EnumData.SfxType.check);
        }

        yield return new WaitForSeconds(0.25f);
    }

    /// <summary>
    /// Posts a blind without a status label: glow on, chips animated and bet shown, the pot updated
    /// after 0.25 s, then glow off.
    /// </summary>
    IEnumerator SetBlindPlayer(int index, long value) {
		PlayerTurnStatus(index, EnumData.PokerPlayerActionType.waiting);
		AnimateChipsToDealer(index);
		listPlayer[index].SetBet(value);

		yield return new WaitForSeconds(0.25f);
		UpdateTablePot(value);

		listPlayer[index].profileGlow.enabled = false;

        yield return new WaitForSeconds(0.25f);
	}

	/// <summary>
	/// Every action turns the glow off and shows the status label, and each case then sets the
	/// label's key and colour. Waiting does the reverse, showing the name and glow, while fold also
	/// shows the fold overlay and hides the hand.
	/// </summary>
	void PlayerTurnStatus(int i, EnumData.PokerPlayerActionType actionType) {
		listPlayer[i].profileGlow.enabled = false;
		listPlayer[i].txtStatus.enabled = true;

		Color theColor = new Color();
		switch(actionType)
		{
			case EnumData.PokerPlayerActionType.waiting:
				listPlayer[i].txtName.enabled = true;
				listPlayer[i].txtStatus.enabled = false;
				listPlayer[i].profileGlow.enabled = true;
			break;
			case EnumData.PokerPlayerActionType.check:
				LanguageManager.instance.SafeTranslateText(listPlayer[i].txtStatus, "pokertuto_player_status_check");
                ColorUtility.TryParseHtmlString("#00FF43", out theColor);
                listPlayer[i].txtStatus.color = theColor;
			break;
			case EnumData.PokerPlayerActionType.call:
				LanguageManager.instance.SafeTranslateText(listPlayer[i].txtStatus, "poker_player_status_call");
                ColorUtility.TryParseHtmlString("#00FF43", out theColor);
                listPlayer[i].txtStatus.color = theColor;
			break;
			case EnumData.PokerPlayerActionType.all_in:
				LanguageManager.instance.SafeTranslateText(listPlayer[i].txtStatus, "pokertuto_player_status_all_in");
                ColorUtility.TryParseHtmlString("#FF9800", out theColor);
                listPlayer[i].txtStatus.color = theColor;
			break;
			case EnumData.PokerPlayerActionType.raise:
            	LanguageManager.instance.SafeTranslateText(listPlayer[i].txtStatus, "pokertuto_player_status_raise");
                ColorUtility.TryParseHtmlString("#00B1FF", out theColor);
                listPlayer[i].txtStatus.color = theColor;
			break;
			case EnumData.PokerPlayerActionType.fold:
				LanguageManager.instance.SafeTranslateText(listPlayer[i].txtStatus, "poker_player_status_fold");
                ColorUtility.TryParseHtmlString("#FF1E00", out theColor);
                listPlayer[i].txtStatus.color = theColor;
				listPlayer[i].foldCondition.SetActive(true);
				listPlayer[i].HideHandCard();
			break;
			case EnumData.PokerPlayerActionType.empty:
				listPlayer[i].txtStatus.enabled = false;
				listPlayer[i].txtName.enabled = true;
			break;
			default:
			break;
		}
	}

	IEnumerator SetClickAbleTrue() {
		yield return new WaitForSeconds(0.5f);
		clickAble = true;	
	}
    

    // Receive Process
    IEnumerator StartPlacingBlind() {
		PokerGamePlaySystem.instance.isSit = false;

		yield return new WaitForSeconds(1);
		listPlayer[1].dealerIcon.SetActive(true);
		StartCoroutine(SetBlindPlayer(2, 25L));
		listPlayer[2].SetChip(9975L);
		SetTableAnnouncement(true,"poker_history_player_turn_small_blind", nameCPU[2]);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetBlindPlayer(3, 50L));
		listPlayer[3].SetChip(9950L);
        SetTableAnnouncement(true, "poker_history_player_turn_big_blind", nameCPU[3]);

		yield return new WaitForSeconds(1);
        SetShareCardAnimation();
		
		yield return new WaitForSeconds(3);
		ShowPlayerButton();
		HideAllPlayersBet();
		SetTableAnnouncement(true, "poker_history_player_turn", namePlayer);
		ChangeToBtnCall(true, 50);
    }

    /// <summary>
    /// Called four times, one second apart, after each player action. Pre-flop, seats 0 and 1 call
    /// 50, seat 2 adds 25 to its small blind, and seat 3 checks on its big blind. On Flop and River
    /// all four check. The fourth call moves the state on, resets the counter, reveals cards and
    /// schedules the player's buttons and turn announcement.
    /// </summary>
    public void CPUTurn() {
		if (currentState == GameState.BeforeFlop) {
			int index;
        	if (cpuTurnNumber == 4) {
				index = cpuTurnNumber - 1;
				StartCoroutine(SetTurnCPU(index, 0L, true, false, false, false));
        	} else if (cpuTurnNumber == 3) {
				index = cpuTurnNumber - 1;
				StartCoroutine(SetTurnCPU(index, 25L, true, true, false, false));
				listPlayer[index].SetChip(9950L);
        	} else if (cpuTurnNumber < 3) {
				index = cpuTurnNumber - 1;
        		StartCoroutine(SetTurnCPU(index, 50L, true, true, false, false));
				listPlayer[index].SetChip(9950L);
        	}

        	cpuTurnNumber++;
        	// Reached only after the fourth increment. The next round's cards and buttons are
        	// shown with Invoke delays so they come after the last CPU animation.
        	if (cpuTurnNumber == 5) {
				currentState = GameState.Flop;
				StartCoroutine(SetClickAbleTrue());
        		cpuTurnNumber = 1;
        		ChangeToBtnCall(false, 0);
				Invoke("UpdateTableCard", 1f);
				Invoke("ShowPlayerButton", 1.5f);
				Invoke("HideAllPlayersBet", 2f);
				Invoke("SetAnnounPlayerName", 1f);
        	}
		} else if (currentState == GameState.Flop) {
			int index;
       	 	if (cpuTurnNumber < 5) {
				index = cpuTurnNumber - 1;
				StartCoroutine(SetTurnCPU(index, 0L, true, false, false, false));
        	}
			
        	cpuTurnNumber++;
			if (cpuTurnNumber == 5) {
				currentState = GameState.Turn;
				StartCoroutine(SetClickAbleTrue());
				cpuTurnNumber = 1;
				UpdateTableCard();
        		ChangeToBtnCall(false, 0);
				Invoke("ShowPlayerButton", 1f);
				Invoke("HideAllPlayersBet", 2f);
				Invoke("SetAnnounPlayerName", 1f);
			}
  		} else if (currentState == GameState.River) {
			int index;
       	 	if (cpuTurnNumber < 5) {
				index = cpuTurnNumber - 1;
				StartCoroutine(SetTurnCPU(index, 0L, true, false, false, false));
        	}
			
        	cpuTurnNumber++;
			if (cpuTurnNumber == 5) {
				// The River round moves straight to BeginAllin and shows the raise hints in place
				// of the normal hand and glow, steering the player to the raise button. clickAble
				// isn't re-enabled here because ButtonRaiseClicked doesn't check it.
				currentState = GameState.BeginAllin;
        		cpuTurnNumber = 1;
				UpdateTableCard();
        		ChangeToBtnCall(false, 0);
        		imgHand.SetActive(false);
        		imgGlow.SetActive(false);
        		imgHandRaise.SetActive(true);
        		imgGlowRaise.SetActive(true);
				Invoke("ShowPlayerButton", 1f);
				Invoke("HideAllPlayersBet", 2f);
				Invoke("SetAnnounPlayerName", 1f);
			}	
  		}
    }
    
    /// <summary>
    /// Runs after the player checks on the Turn. Seat 0 raises 2000 and seats 1 to 3 call, each
    /// left with 9950 - 2000 = 7950. The state then becomes River with a Call 2000 button.
    /// </summary>
    IEnumerator RaiseTwoThousand() {
		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(0, 2000, true, false, true, false));
		listPlayer[0].SetChip(7950L);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(1, 2000, true, true, false, false));
		listPlayer[1].SetChip(7950L);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(2, 2000, true, true, false, false));
		listPlayer[2].SetChip(7950L);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(3, 2000, true, true, false, false));
		listPlayer[3].SetChip(7950L);

		yield return new WaitForSeconds(0.8f);
		currentState = GameState.River;
		SetTableAnnouncement(true, "poker_history_player_turn", namePlayer);
		StartCoroutine(SetClickAbleTrue());
		ChangeToBtnCall(true, 2000);
		ShowPlayerButton();
	}

    /// <summary>
    /// Each CPU goes all-in with its remaining 7950, one second apart, and the coroutine then
    /// enters Showdown and starts the showdown sequence.
    /// </summary>
    IEnumerator AllPlayerAllIn() {
		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(0, 7950, true, false, false, true));
		listPlayer[0].SetChip(0);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(1, 7950, true, false, false, true));
		listPlayer[1].SetChip(0);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(2, 7950, true, false, false, true));
		listPlayer[2].SetChip(0);

		yield return new WaitForSeconds(1);
		StartCoroutine(SetTurnCPU(3, 7950, true, false, false, true));
		listPlayer[3].SetChip(0);

		yield return new WaitForSeconds(0.5f);
		StartCoroutine(SetClickAbleTrue());
		Invoke("HideAllPlayersBet", 1.5f);

		HidePlayerButton();
		currentState = GameState.Showdown;
		StartCoroutine("StartShowdown");
	}

    // Rasing Process
	public void SetRaiseScroll() {
		SetRaiseText(scrollRaise.value);
		FrameRaise.fillAmount = scrollRaise.value; 
	}

	public void SetRaiseHandlerTo(float percentage) {
		scrollRaise.value = percentage;
		SetRaiseText(scrollRaise.value);
	}

	/// <summary>
	/// The raise is armed only when the slider value is exactly 1, so the player has to drag to the
	/// full amount. Any other value shows the prompt text and blocks ButtonRaiseBarClick.
	/// </summary>
	void SetRaiseText(float value) {
		if(value == 1f){
			LanguageManager.instance.SafeTranslateText(txtRaiseChip, "poker_set_raise");
			clickAble = true;
		}else {
			LanguageManager.instance.SafeTranslateText(txtRaiseChip, "pokertuto_raise_text");
			clickAble = false;
		}
	}

	/// <summary>
	/// Opens the raise panel only in BeginAllin. clickAble is cleared so the bar stays locked until
	/// the slider reaches its maximum.
	/// </summary>
	public void ButtonRaiseClicked() {
		if (currentState == GameState.BeginAllin) {
			GlobalSystem.instance.playSoundTap();
			clickAble = false;
			overlay.SetActive(true);
			panelRaise.SetActive(true);
		}
	}

	/// <summary>
	/// Commits the player's all-in of 7950, sets the chips to 0 and starts the CPUs' all-ins.
	/// </summary>
	public void ButtonRaiseBarClick() {
		if (currentState == GameState.BeginAllin && clickAble) {
			GlobalSystem.instance.playSoundTap();
			clickAble = false;
			overlay.SetActive(false);
			panelRaise.SetActive(false);
			HidePlayerButton();
			StartCoroutine(SetTurnPlayer(7950L, false, false, true));
			SetPlayerChip(0L);
			StartCoroutine(AllPlayerAllIn());
		}
	}

	/// <summary>
	/// Folding is never carried out; FoldPressed only shows a hint and then restores the turn
	/// announcement.
	/// </summary>
	public void ButtonFoldClicked() {
		StartCoroutine("FoldPressed");
	}

	/// <summary>
	/// Each state allows one scripted action: call 50 pre-flop, check on Flop and Turn, call 2000
	/// on River. Pre-flop and River schedule four CPUTurn calls at 1 to 4 seconds, and the Turn
	/// starts RaiseTwoThousand instead. Pressing in any other state, or while clickAble is false,
	/// only shows a hint.
	/// </summary>
	public void ButtonCheckCallClicked() {
		GlobalSystem.instance.playSoundTap();
		if (currentState == GameState.BeforeFlop && clickAble) {
			clickAble = false;
			HidePlayerButton();
			StartCoroutine(SetTurnPlayer(50L, true, false, false));
			// 10000 minus the 50 call leaves 9950; the River branch below leaves 9950 - 2000 =
			// 7950.
			SetPlayerChip(9950L);
			for (int i=1; i<=4; i++) {
				Invoke("CPUTurn", i);
			}
		} else if (currentState == GameState.Flop && clickAble) {
			clickAble = false;
			HidePlayerButton();
			StartCoroutine(SetTurnPlayer(0, false, false, false));
			for (int i=1; i<=4; i++) {
				Invoke("CPUTurn", i);
			}
		} else if (currentState == GameState.Turn && clickAble) {
			clickAble = false;
			HidePlayerButton();
			StartCoroutine(SetTurnPlayer(0, false, false, false));
			StartCoroutine(RaiseTwoThousand());
		} else if (currentState == GameState.River && clickAble) {
			clickAble = false;
			HidePlayerButton();
			StartCoroutine(SetTurnPlayer(2000L, true, false, false));
			SetPlayerChip(7950L);
			for (int i=1; i<=4; i++) {
				Invoke("CPUTurn", i);
			}
		} else {
			StartCoroutine("CheckPressed");
		}
	}

	IEnumerator FoldPressed() {
		GlobalSystem.instance.playSoundTap();
		SetTableAnnouncement(true, "pokertuto_fold_press");
		yield return new WaitForSeconds(1);
        SetTableAnnouncement(true, "poker_history_player_turn", namePlayer);
		StopCoroutine("FoldPressed");
	}

	IEnumerator CheckPressed() {
		GlobalSystem.instance.playSoundTap();
		SetTableAnnouncement(true, "pokertuto_check_press");
		yield return new WaitForSeconds(1);
        SetTableAnnouncement(true, "poker_history_player_turn", namePlayer);
		StopCoroutine("CheckPressed");
	}

    public void BeginDrag()
    {
        offsetX = hoverCard.transform.localPosition.x - Input.mousePosition.x;
        offsetY = hoverCard.transform.localPosition.y - Input.mousePosition.y;

    }

    public void OnDrag()
    {
        hoverCard.transform.localPosition = new Vector2(offsetX + Input.mousePosition.x,offsetY + Input.mousePosition.y);
    }

    /// <summary>
    /// A release more than 20 units from centre horizontally or 40 vertically counts as a peek. The
    /// card is always snapped back to the centre afterwards.
    /// </summary>
    public void EndDrag()
    {
        float x =  hoverCard.transform.localPosition.x;
        float y = hoverCard.transform.localPosition.y;

        Debug.Log("x: "+x);
        Debug.Log("y: "+y);

        if(x > 20 || x < -20 || y > 40 || y < -40){
			disableHoverCard();
        }
        hoverCard.transform.localPosition = new Vector2(0f,0f); 
    }

    /// <summary>
    /// Records that the player peeked and moves the hand hint down 3.2 units; closePopupPeeking
    /// moves it back up by the same amount.
    /// </summary>
    public void disableHoverCard(){
		hoverCard.SetActive(false);
		isPeeking = true;
		imgHand.transform.Translate(0, -3.2f, 0);
		ShowPlayerButton();
	}

	public void closePopupPeeking(){
		popupPeek.SetActive (false);
        imgHand.SetActive(true);
        imgHand.transform.Translate(0, 3.2f, 0);
    }

    void ChangeToBtnCall(bool isCall = false, long value = 0) {
    	if (isCall) {
    		btnCheck.SetActive(false);
    		btnCall.SetActive(true);
    		txtCall.text = GlobalUtility.CurrencyFormater(value);
    	} else {
    		btnCheck.SetActive(true);
    		btnCall.SetActive(false);
    	}
    }

    /// <summary>
    /// Until the player has peeked, the peek popup and hover card are shown instead of the action
    /// buttons. After that the normal hand and glow hints are turned on unless both raise hints are
    /// already active.
    /// </summary>
    void ShowPlayerButton() {
    	if (isPeeking) {
    		if (!imgHandRaise.activeSelf || !imgGlowRaise.activeSelf) {
				imgHand.SetActive(true);
				imgGlow.SetActive(true);
    		}
			playerButton.SetActive(true);
    	} else {
			popupPeek.SetActive(true);	
            hoverCard.SetActive(true);
            hoverCardUnavailable.SetActive(false);
    	}
    }

    // Method to Hide
	void HidePlayerButton() {
		imgHand.SetActive(false);
		imgGlow.SetActive(false);
		imgHandRaise.SetActive(false);
		imgGlowRaise.SetActive(false);
		playerButton.SetActive(false);
	}

	/// <summary>
	/// Leaves the intro and resets the table to an empty pot in NullState. The seats are spawned
	/// 0.3 s later, which makes the sit button usable.
	/// </summary>
	public void PanelClickAnywhereClicked() {
		overlay.SetActive(false);
		pnlClickAnywhere.SetActive(false);
		currentState = GameState.NullState;
		txtTablePot.text = "0";
		buttonSitHere.SetActive(true);
		Invoke("InitializePlayerPosition", 0.3f);
	}

	/// <summary>
	/// Starts the hand: sets BeforeFlop, shows the player menu before SetShowPlayerFrame so the
	/// chip text can update, and then posts the blinds.
	/// </summary>
	public void PlayerSeatHere() {
		if (isSitable) {
	    	currentState = GameState.BeforeFlop;
			playerMenu.SetActive(true);
			buttonSitHere.SetActive(false);
			UpdateTableCard();
	    	SetShowPlayerFrame();
			StartCoroutine("StartPlacingBlind");
		}
	}

	public void LoadLobby() {
		GetGameTableList();
	}

	public void CheckTutorialPrize() {
        PanelTutorialPrize();
	}

    public void PanelTutorialPrize(){
		GetTutorialReward();
    }

	IEnumerator SetDailyReward(RewardDailyLoginData data){
		yield return new WaitForSeconds(0.5f);
		rewardPopUpScript.Init(data);
	}

	/// <summary>
	/// Shows the loading spinner and sends the request with TutorialRewardResponseParser as the
	/// parser and TutorialRewardCallback as the callback.
	/// </summary>
	public void GetTutorialReward(){
		GlobalSystem.instance.ShowLoadingRotation(true);

		APIRequest request = new APIRequest();
		request.apiName = "telvifenFinishTutorial.php";
		request.callback = TutorialRewardCallback;
		request.parser = TutorialRewardResponseParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	/// <summary>
	/// Hides the spinner first on every path. A statusTutorial of 0 saves the prize flag, closes
	/// the finish popup, shows the reward after 0.5 s and replaces the cached currency list; any
	/// other status goes to the lobby.
	/// </summary>
	public void TutorialRewardCallback(APIResponse response){
		GlobalSystem.instance.ShowLoadingRotation(false);
		if(response.isError){
			Debug.Log(response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", response.errorMessage, "btn_ok");
		} else {
			TutorialRewardAPIResponse res = (TutorialRewardAPIResponse)response;
			if(res.statusTutorial == 0){
				DataUtility.SaveTutorialPrize(true);
			    popupFinish.SetActive (false);

				StartCoroutine(SetDailyReward(res.rewardDailyLoginData));
				StaticData.listStaticCurrency = res.listChip;
			} else {
				SceneUtility.ChangeScene("Lobby");
			}
		}
	}

	class TutorialRewardAPIResponse : APIResponse{
		public int statusTutorial;
		public RewardDailyLoginData rewardDailyLoginData = new RewardDailyLoginData();
		public List<CurrencyData> listChip = new List<CurrencyData>();
	}

	/// <summary>
	/// Builds one reward entry with a stack size of 1 from "reward" and "coin_type_id", and one
	/// CurrencyData per entry of "playerCoin". That key is read with the dictionary indexer, so the
	/// response must contain it.
	/// </summary>
	public APIResponse TutorialRewardResponseParser(string jsonText){
		TutorialRewardAPIResponse result = new TutorialRewardAPIResponse();
		Dictionary<string, object> data = Json.Deserialize(jsonText) as Dictionary<string, object>;
		RewardDailyLoginData rewardDailyLoginData = new RewardDailyLoginData();
		rewardDailyLoginData.rewardStringValue = (GlobalUtility.CurrencyFormater(APIUtility.GetLong(data, "reward")));
		rewardDailyLoginData.currType = (EnumData.CurrencyType)APIUtility.GetInt(data, "coin_type_id");
		rewardDailyLoginData.stackSize = 1;
		result.rewardDailyLoginData = rewardDailyLoginData;
		result.statusTutorial = APIUtility.GetInt(data, "statusTutorial");
		List<object> listPlayerCoin = data["playerCoin"] as List<object>;
		for(int i = 0, j = listPlayerCoin.Count; i < j; i++){
			Dictionary<string,object> dataPlayerCoin = listPlayerCoin[i] as Dictionary<string,object>;
			CurrencyData currencyData = new CurrencyData();

			currencyData.id = (APIUtility.GetInt(dataPlayerCoin, "currencyID"));
			currencyData.value = (APIUtility.GetLong(dataPlayerCoin, "chip"));

			result.listChip.Add(currencyData);
		}
		return result;
	}

	void StartIntro() {
		overlay.SetActive(false);
        panelIntroButton.SetActive(true);
		IntroAction();
	}

	void FinishIntro() {
		panelIntroButton.SetActive(false);
		overlay.SetActive(true);
		pnlClickAnywhere.SetActive(true);
	}

	/// <summary>
	/// introStep has already been advanced by the page just shown, so steps 1 to 5 open the fold,
	/// check, call, raise and closing pages. Step 6 ends the intro without advancing further.
	/// </summary>
	public void ButtonIntroOK() {
		ClosePopIntro();
		switch(introStep)
		{
			case 1:
				IntroFold();
			break;
			case 2:
				IntroCheck();
			break;
			case 3:
				IntroCall();
			break;
			case 4:
				IntroRaise();
			break;
			case 5:
				IntroClosing();
			break;
			case 6:
				FinishIntro();
			break;
		}
	}

	void ClosePopIntro() {
		introFold.SetActive(false);
		introCheck.SetActive(false);
		introCall.SetActive(false);
		introRaise.SetActive(false);
	}

	void IntroMessage(string intro, string content) {
		introTitle.text = intro;
		LanguageManager.instance.SafeTranslateText(introTitle, intro);
		LanguageManager.instance.SafeTranslateText(introContent, content);
		introStep++;
	}

	void IntroAction() {
		IntroMessage("pokertuto_title_action", "pokertuto_info_action");
	}

	void IntroFold() {
		introFold.SetActive(true);
		IntroMessage("pokertuto_title_fold", "pokertuto_info_fold");
	}

	void IntroCheck() {
		introCheck.SetActive(true);
		IntroMessage("pokertuto_title_check", "pokertuto_info_check");
	}

	void IntroCall() {
		introCall.SetActive(true);
		IntroMessage("pokertuto_title_call", "pokertuto_info_call");
	}

	void IntroRaise() {
		introRaise.SetActive(true);
		IntroMessage("pokertuto_title_raise", "pokertuto_info_raise");
	}

	void IntroClosing() {
		IntroMessage("pokertuto_title_closing", "pokertuto_intro_closing");
	}

    #region API METHODs

    #region GET GAME TABLES
    /// <summary>
    /// Starts the lobby path: table list, then the first table's channel list, then the first
    /// channel.
    /// </summary>
    public void GetGameTableList() {
        ListGameAPI.Instance.SendRequest(ListTableCallback);
    }

    public void ListTableCallback(RegularTableSelectionAPIResponse listData)
    {
        // A missing or empty table list returns to the lobby with the global music.
        if (listData == null || listData.listTable.Count == 0)
        {
            Debug.Log("Error getting data");
            SceneUtility.ChangeScene("Lobby");
            GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
        } else
        {
			listTableShow = listData.listTable;
            GameTableData data = listTableShow[0];
            GetChannelList(data);
        }
    }
    #endregion

    #region GET GAME TABLES CHANNEL
    public void GetChannelList(GameTableData data)
    {
        ListChannelAPI.Instance.SendRequest(data, ListChannelCallback);
    }

    public void ListChannelCallback(List<GameChannelData> channelListData)
    {
        if (channelListData == null)
        {
            Debug.Log("Error getting Channel data");
            SceneUtility.ChangeScene("Lobby");
            GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
        }
        else
        {
            listChannelShow = channelListData;
            if (listChannelShow.Count > 0) {
                ExecuteChannel(listChannelShow[0]);
            } else {
                SceneUtility.ChangeScene("Lobby");
                GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.globalBGM);
            }
        }
    }

    /// <summary>
    /// Stores the chosen table and channel in StaticData for the poker scene. Outside the staging
    /// environment it also points the socket at the channel's URL.
    /// </summary>
    public void ExecuteChannel(GameChannelData data)
    {
        StaticData.selectedTableData = data.gameTableData;
        StaticData.selectedTableData.channelID = data.channelID;
        StaticData.privateRoomID = 0;
        StaticData.gameType = EnumData.PokerType.regular;
        StaticData.reconnectGameUrl = data.socketUrl;

        if(NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging){
            Debug.Log("Going to Change Port to " + data.socketUrl);
            StaticData.socketTarget = data.socketUrl;
            GlobalSystem.instance.ChangePort(data.socketUrl);
        }

        StartCoroutine(ExecuteTableDelay());
    }

    /// <summary>
    /// Checks the socket once per second. Starting from waited = 0 it retries up to waited = 10,
    /// which is 11 checks in about 11 s, and then shows a weak-connection popup that leads back to
    /// the lobby.
    /// </summary>
    IEnumerator ExecuteTableDelay(int waited = 0) {
        GlobalSystem.instance.ShowLoadingRotation(true);
        yield return new WaitForSeconds(1f);
        if (SocketManager.instance.IsConnected)
        {
            SceneUtility.ChangeScene("Poker");
        }  else if (waited < 10) {
            StartCoroutine(ExecuteTableDelay(waited + 1));
        }  else {
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_weak_connect", string.Empty, GlobalSystem.instance.backToLobby);
        }
    }
    #endregion

    #endregion

	/// <summary>
	/// Rounds of the scripted hand in play order.
	/// </summary>
	public enum GameState {
		NullState = 0,
		BeforeFlop = 1,
		Flop = 2,
		Turn = 3,
		River = 4,
		BeginAllin = 5,
		Showdown = 6
	}
}
