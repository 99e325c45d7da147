/*
 * Drives the whole in-game poker table screen in Unity: it builds the seats, shows cards, pot,
 * side pot and jackpot values, runs the action and auto-action menus, and opens and closes every
 * table popup. Game and socket code reach it through the static pokerInstance and call its
 * Set/Show/Animate methods. Those methods update UI objects wired in the Inspector and hand
 * player-level work to the PokerPlayer seat objects or the own-player frame. Seat index 6 marks
 * the local player when seated, and most per-seat methods route that index to playerFrame instead
 * of listPlayer. Shared state includes the running pot, side pot, jackpot and currency values used
 * as starting points for text animations, and the global StaticData.popupState, which Update reads
 * to decide what Escape does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

// Main Controller of Poker C# Scripts
public class PokerSystem : MonoBehaviour {

    /// <summary>
    /// Static access point for other scripts. It is assigned in Start and cleared in OnDestroy, so
    /// it is null until this component's Start has run.
    /// </summary>
    public static PokerSystem pokerInstance;

    /// <summary>
    /// The auto action the player has armed. The BtnAuto* handlers toggle it: pressing the selected
    /// one again resets it to empty. ChangeAutoAction reads it to highlight the matching button.
    /// </summary>
    public EnumData.PokerAutoActionType autoAction;

    // auto fold
    // auto check/fold
    // auto check
    // auto call

    public PokerIngamePlayerFrame playerFrame;
    /// <summary>
    /// Sub-controllers for the confirm dialog, the single-button dialog, the hand ranking popup,
    /// the card dealing and the shop. SetPopUpDefaultCondition hides confirm and singlePopup
    /// together with the other popups.
    /// </summary>
    public PokerIngameConfirm confirm;
    public PokerGlobalSingleButton singlePopup;
    public PokerIngameHands hands;
    public PokerIngameCard cards;
    public WinAnimationManager winAnimation;
    public PokerIngameShop shop;
    /// <summary>
    /// Player popups. emotRound is placed over a seat, emotRect is the self-emoticon panel and
    /// profile shows player details. SetPopUpDefaultCondition hides all three.
    /// </summary>
    public PokerIngameEmotRound emotRound;
    public PokerIngameProfile profile;
    public PokerIngameEmotRectangular emotRect;

    /// <summary>
    /// Made visible at the end of Start. Nothing in this class hides it again.
    /// </summary>
    public GameObject loadingTableIcon;

    /// <summary>
    /// Prefabs for the seat player, a history line, small winner and jackpot effects, and the
    /// floating tip text. Each is instantiated under its matching parent transform.
    /// </summary>
    public GameObject prefabPlayer;
    public GameObject prefabHistoryText;
    public GameObject prefabSmallWinner;
    public GameObject prefabJackpotEffect;
    public GameObject prefabTipsHover;

    public GameObject mascotGameObject;   // mascot
    public GameObject detailStatus;

    /// <summary>
    /// Announcement banners. The table banner is also forced off whenever the local player is not
    /// sitting.
    /// </summary>
    public GameObject globalAnnouncement;
    public GameObject tableAnnouncement;
    public GameObject winnerAnnouncement;

    /// <summary>
    /// Container for the own action area. playerMenuAuto and playerMenuManual inside it are shown
    /// one at a time by SetMenuAuto and SetMenuManual.
    /// </summary>
    public GameObject playerMenu;
    public GameObject playerMenuAuto;
    public GameObject playerMenuManual;

    /// <summary>
    /// Shared popup backdrop. SetPopUpOverlay toggles it together with StaticData.popupState, and
    /// the raise popup makes its image transparent.
    /// </summary>
    public GameObject popUp;
    public GameObject popUpRaise;
    public GameObject popUpSetting;
    public GameObject popUpHistory;
    public GameObject popUpHands;
    public GameObject popUpShop;

    public GameObject popupInvite;

    /// <summary>
    /// Draggable card preview. BeginDrag, OnDrag and EndDrag move it, and it snaps back to its
    /// local origin when released.
    /// </summary>
    public GameObject hoverCard;

    // NEW SIT N GO ROUND UI
    public GameObject roundUI;
    public Text txtRoundTitle;
    public Text txtRound;

    public GameObject pileChipsList;

    public GameObject objFrameJackpotInfo;

    // OWN PLAYER SECTION

    public GameObject objBtnStandUpCover;
    public GameObject objBtnStandUp;
    public GameObject objBtnLobbyCover;
    public GameObject objBtnLobby;
    public GameObject objBtnChangeTableCover;
    public GameObject objBtnChangeTable;
    public GameObject objBtnInvite;

    public GameObject objBtnShop;
    public GameObject objBtnSilver;
    public GameObject objBtnGold;
    public GameObject objBtnDiamond;
    public GameObject objBtnTip;

    /// <summary>
    /// Text object that shows "+amount" whenever SetTablePot sees the pot grow.
    /// </summary>
    public GameObject potTextBetEffect;

    /// <summary>
    /// Input blockers shown during the two-second cooldown after sending an emoticon or a tip.
    /// </summary>
    public GameObject emoticonOverlay;
    public GameObject objBtnTipOverlay;
    public GameObject emoticonRoundOverlay;

    /// <summary>
    /// Targets for chips flying between seats and the main pot, the side pot and the jackpot. They
    /// are passed to the seat objects' chip animations.
    /// </summary>
    public Transform destinationChips;
    public Transform destinationSideChips;
    public Transform tableJackpotPotChips;
    public Transform playerEmoPosition;

    public Transform parentEffectWinner;
    public Transform parentEffectEmot;
    public Transform parentEffectChip;
    public Transform parentHistory;
    public Transform parentTipHover;

    public Scrollbar scrollRaise;
    public Scrollbar scrollHistory;

    /// <summary>
    /// Auto action buttons. ChangeAutoAction swaps their sprites and the Enable/Disable methods
    /// switch their interactable state as a group.
    /// </summary>
    public Button menuAutoCallAll;
    public Button menuAutoCheck;
    public Button menuAutoCheckFold;
    public Button menuAutoFold;

    /// <summary>
    /// Manual action buttons. SetMenuManual hides all of these except fold and then shows only the
    /// ones the current turn allows.
    /// </summary>
    public Button menuManualRaise;
    public Button menuManualCall;
    public Button menuManualCheck;
    public Button menuManualFold;
    public Button menuManualAllin;

    /// <summary>
    /// Glow images around the action menu. SetMenuManual fetches the Image on rightGlow's object
    /// again to drive the raise glow.
    /// </summary>
    public Image leftGlow;
    public Image centerGlow;
    public Image rightGlow;

    public Button popUpOverlay;
    public Image iconEmot;
    public Image FrameRaise;
    public Image iconFirstCard;
    public Image iconSecondCard;

    public Image iconPot;
    public Image iconSidePot;
    public Image iconJackpotChip;
    public Image iconPlayerChip;

    /// <summary>
    /// Text fields for the player's global silver, gold and diamond balances. SetGlobalChip fills
    /// them directly and SetGlobalChipAnimation counts up or down to the new value.
    /// </summary>
    public Text txtChipSilver;
    public Text txtChipGold;
    public Text txtChipDiamond;

    public Text txtGlobalAnnouncement;
    /// <summary>
    /// Table-level texts. txtPot and txtSidePotTotal count toward their new values through a
    /// TextMoneyAnimation component, starting from currPot and curSidePot.
    /// </summary>
    public Text txtPot;
    public Text txtTableName;
    public Text txtTableMinBuyInValue;
    public Text txtTableBlindValue;
    public Text txtTableAnnouncement;
    public Text txtWinnerAnnouncement;
    public Text txtSidePotTotal;
    
    public Text txtPlayerChip;
    public Text txtMenuManualCallChip;
    public Text txtRaiseChip;
    public Text txtJackpotInfoChip;
    public Text txtSound;
    public Text txtMusic;

    /// <summary>
    /// In both toggles isOn means the channel is muted. SetToggleStatus stores the inverse of the
    /// saved settings, and ToggleStringChanger labels an on toggle "Off".
    /// </summary>
    public Toggle soundTog;
    public Toggle musicTog;

    /// <summary>
    /// Normal/selected sprite pairs for the four auto action buttons, swapped by ChangeAutoAction.
    /// </summary>
    public Sprite spriteBtnAutoCallAllNormal;
    public Sprite spriteBtnAutoCallAllSelected;
    public Sprite spriteBtnAutoCheckNormal;
    public Sprite spriteBtnAutoCheckSelected;
    public Sprite spriteBtnAutoCheckFoldNormal;
    public Sprite spriteBtnAutoCheckFoldSelected;
    public Sprite spriteBtnAutoFoldNormal;
    public Sprite spriteBtnAutoFoldSelected;
    public Sprite spriteBtnAutoNormal;
    public Sprite spriteBtnAutoSelected;

    /// <summary>
    /// Glow objects for the auto actions, indexed 0 call all, 1 check, 2 check/fold and 3 fold,
    /// matching the BtnAuto* handlers.
    /// </summary>
    public GameObject[] objectGlowAutoAction;

    /// <summary>
    /// Parallel seat lists. listParentSeat hosts the spawned player prefabs, listParentPlay gives
    /// the emoticon anchor for each seat, and listParentWinEffect gives where win effects appear.
    /// All three are indexed by seat index.
    /// </summary>
    public List<Transform> listParentSeat = new List<Transform>();
    public List<Transform> listParentPlay = new List<Transform>();
    public List<Transform> listParentWinEffect = new List<Transform>();

    /// <summary>
    /// Filled by SetPlayerSeat in the same order as listParentSeat, so listPlayer[i] is the player
    /// object under seat i.
    /// </summary>
    public List<PokerPlayer> listPlayer = new List<PokerPlayer>();
    /// <summary>
    /// History line objects in insertion order, oldest first. ManageHistoryCapacity trims the
    /// front.
    /// </summary>
    public List<GameObject> listHistory = new List<GameObject>();

    /// <summary>
    /// Community card images and their fold covers, addressed by card index in SetTableCard and
    /// SetTableCardFold.
    /// </summary>
    public List<Image> listCardTable = new List<Image>();
    public List<Image> listCardTableCover = new List<Image>();

    /// <summary>
    /// Four tier images per pile. ResetSpritePileChip disables all of them, and PileChipsDelay then
    /// enables only the image for the current tier.
    /// </summary>
    public Image[] pileMainChipsSilver = new Image[4];
    public Image[] pileMainChipsGold = new Image[4];
    public Image[] pileMainChipsDiamond = new Image[4];

    public Image[] pileSideChipSilver = new Image[4];
    public Image[] pileSideChipGold = new Image[4];
    public Image[] pileSideChipDiamond = new Image[4];

    /// <summary>
    /// Pile animators: indices 0 to 2 are the main pot for silver, gold and diamond, and 3 to 5 are
    /// the side pot in the same currency order. Each takes "Tier 1" to "Tier 4" and "Blink"
    /// triggers.
    /// </summary>
    public Animator[] animatorPileChips = new Animator[6];

    /// <summary>
    /// Last side pot total passed to AnimateSidePotText. It is the start value of the next side pot
    /// text animation and the amount the side pile tiers are measured against.
    /// </summary>
    [HideInInspector]public long curSidePot;

    public Sprite spriteBackOfCard;

    public bool isPressSitHere = false;

    /// <summary>
    /// Player whose round emoticon menu was opened last. ShowEmotRectangle reuses it.
    /// </summary>
    private PokerPlayerData playerData;
    /// <summary>
    /// emotData and toPosition hold the most recent emoticon effect. FinishEffectEmot reads them
    /// when an animation ends, so it uses whatever the latest ShowEffectEmot call stored.
    /// </summary>
    private EmoticonData emotData;
    private SingleSpritesheetAnimation ssAnimMascot;

    /// <summary>
    /// Callback for the single-button popup, invoked by SingleBtnPopup after the overlay closes. It
    /// may be null.
    /// </summary>
    private System.Action delegateYes;

    private string dataOnlineFriends;

    private int toPosition;

    /// <summary>
    /// True while standing. Update uses it to pick stand-up or lobby when Escape is pressed with no
    /// popup open.
    /// </summary>
    private bool isStandUpFlag = true;
    /// <summary>
    /// Set by SetPopupSingleBtn. Once true, Escape always shows the exit-game confirmation instead
    /// of the usual popup handling.
    /// </summary>
    private bool isPopupRematchmaking;
    /// <summary>
    /// Busy flags. isTipRun is set while the mascot tip animation plays, and the two sending flags
    /// block repeat sends until the two-second TipDelay or EmotDelay clears them.
    /// </summary>
    private bool isTipRun;
    private bool isTipSending;
    private bool isEmotSending;

    /// <summary>
    /// Last values shown for the pot, the own chips and the jackpot. Each is the start point of the
    /// next TextMoneyAnimation and is updated right after starting it.
    /// </summary>
    private long currPot;
    private long currPlayingPlayerChip;
    private long currJackpot;

    /// <summary>
    /// silver, gold and diamond are the balances just read from StaticData. The curr* fields are
    /// the balances last shown, which the animated update counts from.
    /// </summary>
    private long silver, gold, diamond; // Value
    private long currSilver, currGold, currDiamond;

    public Text txtGameID;

    public GameObject PanelTournament;
    public Text TimerTournament;

    public GameObject TournamentIDPanel;
    public Text TournamentIDText;

    public GameObject PopUpPromo;

    /// <summary>
    /// True when the given pile animator's base layer (layer 0) is currently in the named state.
    /// The pile methods use it to queue the next tier while the previous tier's animation is still
    /// running.
    /// </summary>
    private bool AnimationIsPlaying(int index, string stateName)
    {
        return animatorPileChips[index].GetCurrentAnimatorStateInfo(0).IsName(stateName);
    }

    // New Function for make round title
    // ====================================================
    public void setTextRoundTitle(string textInput)
    {
        // Concatenating with "" turns a null input into an empty text instead of null.
        txtRoundTitle.text = "" + textInput;
    }

    public void setTextRound(string textInput)
    {
        txtRound.text = "" + textInput;
    }

    public void setTournamentIdText(string textInput)
    {
        TournamentIDText.text = "" + textInput;
    }
    /// <summary>
    /// countdownType 1 appends " min" (for example 5 gives "5 min"). Any other type shows the bare
    /// number.
    /// </summary>
    public void setTextTimerTournament(int countdown, int countdownType)
    {
        if (countdownType == 1)
        {
            TimerTournament.text = countdown + " min";
        }
        else
        {
            TimerTournament.text = countdown + "";
        }
        
    }
    // ====================================================

    private bool isDrag;
    private float offsetX;
    private float offsetY;
    private bool isCardReleased;

    // Use this for initialization
    void Start () {
        Debug.Log("INITIALIZE POKER SYSTEM");
        if (StaticData.gameType == EnumData.PokerType.sit_n_go
            || StaticData.gameType == EnumData.PokerType.tournament)
        {
            Debug.Log("SIT N GO CALLED");

            objFrameJackpotInfo.SetActive(false);
            roundUI.SetActive(true);
        }
        else
        {
            roundUI.SetActive(false);
        }

        // The invite button is available only in private rooms.
        if(!StaticData.isPrivateRoom)
            objBtnInvite.SetActive(false);

        pokerInstance = this;
        GlobalSystem.instance.PlayBGM(GlobalSystem.instance.soundUtilityScript.inGameBGM);
        // temporary UI update condition
        SetPopUpOverlay(false, false);
        // The screen opens in the standing layout. SetUIStandUpCondition(false) is expected once
        // the player actually sits.
        SetUIStandUpCondition(true);
        SetPlayerMenu(false);
        SetGlobalChip();
        SetPlayerSeat();

        SetTableAnnouncement(false, string.Empty);
        SetWinnerAnnouncement(false, string.Empty);
        
        SetTableChipSprite();//sprite warna chip di center (silver, gold, diamond)
        SetTableInfo();
        SetToggleStatus();

        // The mascot is optional. Without it ssAnimMascot stays null, and AnimateMascotTip checks
        // mascotGameObject.activeSelf before using ssAnimMascot.
        if (mascotGameObject != null)
            ssAnimMascot = mascotGameObject.GetComponent<SingleSpritesheetAnimation>();

        loadingTableIcon.SetActive(true);

        Debug.Log("INITIALIZE POKER SYSTEM COMPLETED");
    }

    /// <summary>
    /// Handles the Android back/Escape key, ignored while the global loading screen is up. With a
    /// popup open it cancels a visible currency conversion confirm, or otherwise closes every
    /// popup. With no popup open it asks to stand up when seated, or to return to the lobby when
    /// standing. After a single-button rematch popup it asks to exit the game instead.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
        {
            if (!isPopupRematchmaking)
            {
                if (StaticData.popupState == EnumData.PopupState.on)
                {
                    if (shop.convert.convertConfirm.isActiveAndEnabled)
                    {
                        shop.convert.convertConfirm.BtnNo();
                    }
                    else
                    {
                        SetPopUpOverlay(true, false);
                        SetPopUpDefaultCondition();

                        GlobalSystem.instance.CloseAllPopup();
                    }
                }
                else if (StaticData.popupState == EnumData.PopupState.off)
                {
                    if (!isStandUpFlag)
                    {
                        BtnSettingStandUp();
                    }
                    else
                    {
                        BtnSettingLobby();
                    }
                }
            }
            else
            {
                GlobalSystem.instance.SetPopupConfirmExitGame();
            }
        }

    }
    /// <summary>
    /// Stores the offset between the card and the pointer so that OnDrag keeps the grab point under
    /// the finger instead of jumping the card's centre to it.
    /// </summary>
    public void BeginDrag()
    {
        offsetX = hoverCard.transform.localPosition.x - Input.mousePosition.x;
        offsetY = hoverCard.transform.localPosition.y - Input.mousePosition.y;
    }

    public void OnDrag()
    {
        hoverCard.transform.localPosition = new Vector2(offsetX + Input.mousePosition.x, offsetY + Input.mousePosition.y);
    }

    /// <summary>
    /// A release more than 20 units sideways or 40 units vertically from the origin hides the card.
    /// For example x=25, y=0 hides it, while x=10, y=30 keeps it. Either way the card is put back
    /// at (0,0).
    /// </summary>
    public void EndDrag()
    {
        float x = hoverCard.transform.localPosition.x;
        float y = hoverCard.transform.localPosition.y;

        if (x > 20 || x < -20 || y > 40 || y < -40)
        {
            disableHoverCard();
        }

        hoverCard.transform.localPosition = new Vector2(0f, 0f);
    }

    public void HidePopUpPromo()
    {
        // Turns off the overlay's GameObject directly rather than through SetPopUpOverlay, so
        // StaticData.popupState is not changed here.
        popUpOverlay.gameObject.SetActive(false);
        Debug.Log("HIDE POP UP PROMO");
        PopUpPromo.SetActive(false);
    }

    public void ShowPopUpPromoPack1()
    {
        Debug.Log("SHOW POP UP PROMO PACK 1");
        // RespawnPopUpPromo fills the promo for pack 1 before the popup becomes visible. Pack 2
        // below differs only in that number.
        PopUpPromo.GetComponent<PopupPromo>().RespawnPopUpPromo(1);
        SetPopUpOverlay(true, true);
        PopUpPromo.SetActive(true);
    }

    public void ShowPopUpPromoPack2()
    {
        Debug.Log("SHOW POP UP PROMO PACK 2");
        PopUpPromo.GetComponent<PopupPromo>().RespawnPopUpPromo(2);
        SetPopUpOverlay(true, true);
        PopUpPromo.SetActive(true);
    }

    public void disableHoverCard()
    {
        hoverCard.transform.localPosition = new Vector2(0f, 0f);
        hoverCard.SetActive(false);
    }

    public void enableHoverCard()
    {
        hoverCard.transform.localPosition = new Vector2(0f, 0f);
        hoverCard.SetActive(true);
    }

    void SetTempPlayerData()
    {
        playerData.playerID = StaticData.playerId;
    }

    /// <summary>
    /// Picks balances from the static currency list by id: 1 is silver, 2 gold, 3 diamond. An id
    /// missing from the list leaves the previous field value in place.
    /// </summary>
    void GetChipValue()
    {
        // Get Value
        for (int i = 0, count = StaticData.listStaticCurrency.Count; i < count; i++)
        {
            if (StaticData.listStaticCurrency[i].id == 1)
            {
                silver = StaticData.listStaticCurrency[i].value;
            }

            if (StaticData.listStaticCurrency[i].id == 2)
            {
                gold = StaticData.listStaticCurrency[i].value;
            }

            if (StaticData.listStaticCurrency[i].id == 3)
            {
                diamond = StaticData.listStaticCurrency[i].value;
            }
        }
    }

    /// <summary>
    /// Writes the balances without animation and makes them the new baseline for
    /// SetGlobalChipAnimation.
    /// </summary>
    public void SetGlobalChip()
    {
        GetChipValue();

        txtChipSilver.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(silver));
        txtChipGold.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(gold));
        txtChipDiamond.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(diamond));

        currSilver = silver;
        currGold = gold;
        currDiamond = diamond;
    }

    /// <summary>
    /// Counts each balance text from the last shown value to the new one. When the silver text is
    /// inactive, nothing is animated and the baseline is kept, so the next animated call starts
    /// from the older value.
    /// </summary>
    public void SetGlobalChipAnimation()
    {
        GetChipValue();

        if (txtChipSilver.gameObject.activeSelf)
        {
            txtChipSilver.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currSilver, silver);
            txtChipGold.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currGold, gold);
            txtChipDiamond.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currDiamond, diamond);

            currSilver = silver;
            currGold = gold;
            currDiamond = diamond;
        }
    }

    /// <summary>
    /// Switches the own-player buttons between standing and seated. Tip (outside sit_n_go and
    /// tournament) and shop show only when seated, and the buy buttons for the three currencies
    /// only when standing. When sitting, the lobby and change-table buttons are covered, and
    /// BtnSitDownDelay uncovers them after one second.
    /// </summary>
    public void SetUIStandUpCondition(bool isStandUp)
    {
        if(StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            objBtnTip.SetActive(!isStandUp);
        }
        objBtnShop.SetActive(!isStandUp);

        if(!isStandUp)
        {
            BtnStandUpCoverOn(true);
            BtnIsSitDelay(true);
            // Invoke looks the method up by its string name, so the name must stay in step with
            // BtnSitDownDelay.
            Invoke("BtnSitDownDelay", 1f);
        }
        else
        {
            BtnStandUpCoverOn(true);
            BtnIsSitDelay(false);
        }

        objBtnSilver.SetActive(isStandUp);
        objBtnGold.SetActive(isStandUp);
        objBtnDiamond.SetActive(isStandUp);

        isStandUpFlag = isStandUp;
    }

    /// <summary>
    /// The last two assignments decide the result: the stand-up button is shown exactly when the
    /// argument is false and its cover exactly when it is true.
    /// </summary>
    private void BtnStandUpCoverOn(bool isStandUpCoverActive)
    {
        if (!isStandUpCoverActive)
        {
            if(StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
            {
                objBtnStandUpCover.SetActive(isStandUpCoverActive);
            }
        }

        objBtnStandUp.SetActive(!isStandUpCoverActive);
        objBtnStandUpCover.SetActive(isStandUpCoverActive);
    }

    private void BtnIsSitDelay(bool isJustSit)
    {
        objBtnLobbyCover.SetActive(isJustSit);
        objBtnChangeTableCover.SetActive(isJustSit);

        objBtnLobby.SetActive(!isJustSit);
        objBtnChangeTable.SetActive(!isJustSit);
    }

    /// <summary>
    /// Runs one second after sitting. It removes the covers and shows the real stand-up, lobby and
    /// change-table buttons. In sit_n_go and tournament the stand-up cover is left active.
    /// </summary>
    private void BtnSitDownDelay()
    {
        if(StaticData.gameType != EnumData.PokerType.sit_n_go && StaticData.gameType != EnumData.PokerType.tournament)
        {
            objBtnStandUpCover.SetActive(false);
        }
        objBtnLobbyCover.SetActive(false);
        objBtnChangeTableCover.SetActive(false);

        objBtnStandUp.SetActive(true);
        objBtnLobby.SetActive(true);
        objBtnChangeTable.SetActive(true);
    }

    /// <summary>
    /// Counts the pot text from the last value to the new one, and if the pot grew shows the
    /// difference. For example 200 to 500 shows "+" with 300 formatted. It then stores the new pot
    /// and lets the pile method for the table's blind currency decide the pile tier.
    /// </summary>
    public void SetTablePot(long tableCurrentPot)
    {
        txtPot.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPot, tableCurrentPot);

        if (currPot < tableCurrentPot)
        {
            ShowBetValueToPotEffect(GlobalUtility.CurrencyFormater(tableCurrentPot - currPot));
        }

        currPot = tableCurrentPot;
        switch (StaticData.selectedTableData.blindCurrencyId)
        {
            case EnumData.CurrencyType.silver:
                ChangeSilverPileChips(false);
                break;
            case EnumData.CurrencyType.gold:
                ChangeGoldPileChips(false);
                break;
            case EnumData.CurrencyType.diamond:
                ChangeDiamondPileChips(false);
                break;
        }

    }

    /// <summary>
    /// Fills name, minimum buy-in and "small/big" blind texts from the selected table. They are
    /// left unchanged if there is no selected table.
    /// </summary>
    public void SetTableInfo()
    {
        if (StaticData.selectedTableData != null)
        {
            txtTableName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + StaticData.selectedTableData.zoneName);
            txtTableMinBuyInValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.buy_In));
            txtTableBlindValue.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.blind_Small) + "/" + GlobalUtility.CurrencyFormater(StaticData.selectedTableData.blind_Big));
        }
    }

    /// <summary>
    /// isActive is overridden when the local player is not sitting: the banner is then hidden
    /// whatever the caller asked.
    /// </summary>
    public void SetTableAnnouncement(bool isActive, string announcement = "")
    {
        txtTableAnnouncement.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + announcement);
        tableAnnouncement.SetActive(isActive);

        if (!PokerGamePlaySystem.instance.isSit)
            tableAnnouncement.SetActive(false);
    }

    /// <summary>
    /// Same as SetTableAnnouncement, but the text comes from a language keyword formatted with the
    /// given arguments.
    /// </summary>
    public void SetTableAnnouncementMultiLanguage(bool isActive, string keyword = "", params string[] array)
    {
        LanguageManager.instance.SafeTranslateFormattedText(txtTableAnnouncement, keyword, array);
        tableAnnouncement.SetActive(isActive);

        if (!PokerGamePlaySystem.instance.isSit)
            tableAnnouncement.SetActive(false);
    }

    public void SetWinnerAnnouncement(bool isActive, string announcement = "")
    {
        txtWinnerAnnouncement.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + announcement);
        winnerAnnouncement.SetActive(isActive);
    }

    public void SetWinnerAnnouncementMultiLanguage(bool isActive, string keyword = "", params string[] array)
    {
        LanguageManager.instance.SafeTranslateFormattedText(txtWinnerAnnouncement, keyword, array);
        winnerAnnouncement.SetActive(isActive);
    }

    /// <summary>
    /// The jackpot frame is hidden in sit_n_go and tournament and shown otherwise. Only a visible
    /// frame animates and updates currJackpot. A hidden one just gets the formatted value, and
    /// currJackpot keeps its old value.
    /// </summary>
    public void SetTableJackpotInfo(long jackpotValue)
    {
        if(StaticData.gameType == EnumData.PokerType.sit_n_go ||
            StaticData.gameType == EnumData.PokerType.tournament)
        {
            objFrameJackpotInfo.SetActive(false);
        }
        else
        {
            objFrameJackpotInfo.SetActive(true);
        }

        if (objFrameJackpotInfo.activeSelf)
        {
            txtJackpotInfoChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currJackpot, jackpotValue);
            currJackpot = jackpotValue;
        }
        else
        {
            txtJackpotInfoChip.text = "" + GlobalUtility.CurrencyFormater(jackpotValue);
        }
    }

    /// <summary>
    /// Flips a community card. The card turns to 90 degrees on Y over 0.15s, so it is edge-on. At
    /// the same moment the coroutine, which also waits 0.15s, swaps in the new sprite, and the card
    /// turns back over another 0.15s. A null sprite hides the card at that index instead.
    /// </summary>
    public void SetTableCard(int index, Sprite newCard)
    {
        if (newCard != null)
        {
            DOTween.Init();

            StartCoroutine(ChangeComCardSprite(index, newCard));
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(listCardTable[index].gameObject.transform.DORotate(new Vector3(0f, 90f, 0f), 0.15f));

            mySequence.Append(listCardTable[index].gameObject.transform.DORotate(new Vector3(0f, 0f, 0f), 0.15f));
        }
        else
        {
            listCardTable[index].enabled = false;
        }
    }

    IEnumerator ChangeComCardSprite(int index, Sprite newCard)
    {
        yield return new WaitForSeconds(0.15f);
        listCardTable[index].sprite = newCard;
        listCardTable[index].enabled = true;
    }

    /// <summary>
    /// Shows or hides the fold cover over one community card. HideTableCardCover below clears every
    /// cover.
    /// </summary>
    public void SetTableCardFold(int index, bool isFoldActive)
    {
        listCardTableCover[index].enabled = isFoldActive;
    }

    public void HideTableCardCover()
    {
        for(int i = 0; i < listCardTableCover.Count; i++)
        {
            listCardTableCover[i].enabled = false;
        }
    }

    public void SetTableChipSprite()
    {
        if(StaticData.selectedTableData != null)
        {
            GlobalSystem.instance.SpriteChipFormatter(iconPot, (int)StaticData.selectedTableData.blindCurrencyId);
            GlobalSystem.instance.SpriteChipFormatter(iconSidePot, (int)StaticData.selectedTableData.blindCurrencyId);
            GlobalSystem.instance.SpriteChipFormatter(iconPlayerChip, (int)StaticData.selectedTableData.blindCurrencyId);
            GlobalSystem.instance.SpriteChipFormatter(iconJackpotChip, (int)StaticData.selectedTableData.blindCurrencyId);      
        }
    }

    /// <summary>
    /// Chooses a pile tier from the pot and the table buy-in. For the main pot: above 0 and under
    /// 1x buy-in is tier 1, under 2x is tier 2, under 5x is tier 3, and 5x or more is tier 4. For
    /// the side pot the limits are 0.25x, 0.5x and 1x. For example, buy-in 1000 and pot 1500 is
    /// tier 2. A tier is triggered only when the previous tier's image is the one showing and the
    /// next is not. If the animator is still in the previous tier's state, only the delayed image
    /// update is queued. The tier therefore advances one step at a time.
    /// </summary>
    public void ChangeSilverPileChips(bool sidePot)
    {
        if (sidePot)
        {
            if(curSidePot > 0 && curSidePot < 0.25 * StaticData.selectedTableData.buy_In)
            {
                if(!pileSideChipSilver[0].enabled)
                {
                    animatorPileChips[3].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 1));
                }
            }
            else if(curSidePot >= 0.25 * StaticData.selectedTableData.buy_In && curSidePot < 0.5 * StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipSilver[0].enabled && !pileSideChipSilver[1].enabled)
                {
                    animatorPileChips[3].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 1));
                }
                else if (AnimationIsPlaying(3, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 1));
                }
            }
            else if(curSidePot >= 0.5 * StaticData.selectedTableData.buy_In && curSidePot < StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipSilver[1].enabled && !pileSideChipSilver[2].enabled)
                {
                    animatorPileChips[3].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 1));
                }
                else if (AnimationIsPlaying(3, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 1));
                }
            }
            else if(curSidePot >= StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipSilver[2].enabled && !pileSideChipSilver[3].enabled)
                {
                    animatorPileChips[3].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 1));
                }
                else if (AnimationIsPlaying(3, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 1));
                }
            }
        }

        if (!sidePot)
        {
            if(currPot > 0 && currPot < StaticData.selectedTableData.buy_In)
            {
                if (!pileMainChipsSilver[0].enabled)
                {
                    animatorPileChips[0].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 1));
                }
            }
            else if(currPot >= StaticData.selectedTableData.buy_In && currPot < 2 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsSilver[0].enabled && !pileMainChipsSilver[1].enabled)
                {
                    animatorPileChips[0].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 1));
                }
                else if(AnimationIsPlaying(0, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 1));
                }
            }
            else if(currPot >= 2 * StaticData.selectedTableData.buy_In && currPot < 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsSilver[1].enabled && !pileMainChipsSilver[2].enabled)
                {
                    animatorPileChips[0].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 1));
                }
                else if (AnimationIsPlaying(0, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 1));
                }
            }
            else if(currPot >= 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsSilver[2].enabled && !pileMainChipsSilver[3].enabled)
                {
                    animatorPileChips[0].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 1));
                }
                else if (AnimationIsPlaying(0, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 1));
                }
            }
        }
    }

    /// <summary>
    /// Same tier rules as the silver version, using the gold images, animators 1 (main) and 4
    /// (side), and chip type 2 for PileChipsDelay.
    /// </summary>
    public void ChangeGoldPileChips(bool sidepot)
    {
        if (sidepot)
        {
            if (curSidePot > 0 && curSidePot < 0.25 * StaticData.selectedTableData.buy_In)
            {
                if (!pileSideChipGold[0].enabled)
                {
                    animatorPileChips[4].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 2));
                }
            }
            else if (curSidePot >= 0.25 * StaticData.selectedTableData.buy_In && curSidePot < 0.5 * StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipGold[0].enabled && !pileSideChipGold[1].enabled)
                {
                    animatorPileChips[4].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 2));
                }
                else if (AnimationIsPlaying(4, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 2));
                }
            }
            else if (curSidePot >= 0.5 * StaticData.selectedTableData.buy_In && curSidePot < StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipGold[1].enabled && !pileSideChipGold[2].enabled)
                {
                    animatorPileChips[4].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 2));
                }
                else if (AnimationIsPlaying(4, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 2));
                }
            }
            else if (curSidePot >= StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipGold[2].enabled && !pileSideChipGold[3].enabled)
                {
                    animatorPileChips[4].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 2));
                }
                else if (AnimationIsPlaying(4, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 2));
                }
            }
        }

        if (!sidepot)
        {
            if (currPot > 0 && currPot < StaticData.selectedTableData.buy_In)
            {
                if (!pileMainChipsGold[0].enabled)
                {
                    animatorPileChips[1].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 2));
                }
            }
            else if (currPot >= StaticData.selectedTableData.buy_In && currPot < 2 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsGold[0].enabled && !pileMainChipsGold[1].enabled)
                {
                    animatorPileChips[1].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 2));
                }
                else if (AnimationIsPlaying(1, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 2));
                }
            }
            else if (currPot >= 2 * StaticData.selectedTableData.buy_In && currPot < 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsGold[1].enabled && !pileMainChipsGold[2].enabled)
                {
                    animatorPileChips[1].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 2));
                }
                else if(AnimationIsPlaying(1, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 2));
                }
            }
            else if (currPot >= 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsGold[2].enabled && !pileMainChipsGold[3].enabled)
                {
                    animatorPileChips[1].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 2));
                }
                else if (AnimationIsPlaying(1, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 2));
                }
            }
        }
    }

    /// <summary>
    /// Same tier rules as the silver version, using the diamond images, animators 2 (main) and 5
    /// (side), and chip type 3 for PileChipsDelay.
    /// </summary>
    public void ChangeDiamondPileChips(bool sidePot)
    {
        if (sidePot)
        {
            if (curSidePot > 0 && curSidePot < 0.25 * StaticData.selectedTableData.buy_In)
            {
                if (!pileSideChipDiamond[0].enabled)
                {
                    animatorPileChips[5].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 3));
                }
            }
            else if (curSidePot >= 0.25 * StaticData.selectedTableData.buy_In && curSidePot < 0.5 * StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipDiamond[0].enabled && !pileSideChipDiamond[1].enabled)
                {
                    animatorPileChips[5].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 3));
                }
                else if (AnimationIsPlaying(5, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 3));
                }
            }
            else if (curSidePot >= 0.5 * StaticData.selectedTableData.buy_In && curSidePot < StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipDiamond[1].enabled && !pileSideChipDiamond[2].enabled)
                {
                    animatorPileChips[5].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 3));
                }
                else if (AnimationIsPlaying(5, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 3));
                }
            }
            else if (curSidePot >= StaticData.selectedTableData.buy_In)
            {
                if (pileSideChipDiamond[2].enabled && !pileSideChipDiamond[3].enabled)
                {
                    animatorPileChips[5].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 3));
                }
                else if (AnimationIsPlaying(5, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 3));
                }
            }
        }

        if (!sidePot)
        {
            if (currPot > 0 && currPot < StaticData.selectedTableData.buy_In)
            {
                if (!pileMainChipsDiamond[0].enabled)
                {
                    animatorPileChips[2].SetTrigger("Tier 1");
                    StartCoroutine(PileChipsDelay(1, 3));
                }
            }
            else if (currPot >= StaticData.selectedTableData.buy_In && currPot < 2 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsDiamond[0].enabled && !pileMainChipsDiamond[1].enabled)
                {
                    animatorPileChips[2].SetTrigger("Tier 2");
                    StartCoroutine(PileChipsDelay(2, 3));
                }
                else if (AnimationIsPlaying(2, "Tier 1"))
                {
                    StartCoroutine(PileChipsDelay(2, 3));
                }
            }
            else if (currPot >= 2 * StaticData.selectedTableData.buy_In && currPot < 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsDiamond[1].enabled && !pileMainChipsDiamond[2].enabled)
                {
                    animatorPileChips[2].SetTrigger("Tier 3");
                    StartCoroutine(PileChipsDelay(3, 3));
                }
                else if (AnimationIsPlaying(2, "Tier 2"))
                {
                    StartCoroutine(PileChipsDelay(3, 3));
                }
            }
            else if (currPot >= 5 * StaticData.selectedTableData.buy_In)
            {
                if (pileMainChipsDiamond[2].enabled && !pileMainChipsDiamond[3].enabled)
                {
                    animatorPileChips[2].SetTrigger("Tier 4");
                    StartCoroutine(PileChipsDelay(4, 3));
                }
                else if (AnimationIsPlaying(2, "Tier 3"))
                {
                    StartCoroutine(PileChipsDelay(4, 3));
                }
            }
        }
    }

    #region PILE CHIPS DELEGATE FUNCTION
    
    /// <summary>
    /// Waits 0.8s so the tier animation can play, then clears all 24 pile images and enables only
    /// image tier-1 of the main pile for the chip type, with a Blink trigger. Chip type 1 is
    /// silver, 2 gold and 3 diamond, and any tier other than 1 to 3 is treated as tier 4. The side
    /// pile is set to the same tier index whenever curSidePot is non-zero. Because every call
    /// resets all piles first, the side pile always mirrors the last main or side update's tier.
    /// </summary>
    IEnumerator PileChipsDelay(int tier, int typeChips)
    {
        yield return new WaitForSeconds(0.8f);

        // typeChips list
        // 1 is silver
        // 2 is gold
        // 3 is diamond

        // tier value is 1,2,3,4

        if (typeChips == 1)
        {
            ResetSpritePileChip();

            if (tier == 1)
            {
                if(curSidePot != 0)
                {
                    animatorPileChips[3].SetTrigger("Blink");
                    pileSideChipSilver[tier - 1].enabled = true;
                }

                animatorPileChips[0].SetTrigger("Blink");
                pileMainChipsSilver[tier - 1].enabled = true;
            }
            else if (tier == 2)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[3].SetTrigger("Blink");
                    pileSideChipSilver[tier - 1].enabled = true;
                }

                animatorPileChips[0].SetTrigger("Blink");
                pileMainChipsSilver[tier - 1].enabled = true;
            }
            else if (tier == 3)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[3].SetTrigger("Blink");
                    pileSideChipSilver[tier - 1].enabled = true;
                }

                animatorPileChips[0].SetTrigger("Blink");
                pileMainChipsSilver[tier - 1].enabled = true;
            }
            else
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[3].SetTrigger("Blink");
                    pileSideChipSilver[3].enabled = true;
                }

                animatorPileChips[0].SetTrigger("Blink");
                pileMainChipsSilver[3].enabled = true;
            }
        }

        if (typeChips == 2)
        {
            ResetSpritePileChip();

            if (tier == 1)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[4].SetTrigger("Blink");
                    pileSideChipGold[tier - 1].enabled = true;
                }

                animatorPileChips[1].SetTrigger("Blink");
                pileMainChipsGold[tier - 1].enabled = true;
            }
            else if (tier == 2)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[4].SetTrigger("Blink");
                    pileSideChipGold[tier - 1].enabled = true;
                }

                animatorPileChips[1].SetTrigger("Blink");
                pileMainChipsGold[tier - 1].enabled = true;
            }
            else if (tier == 3)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[4].SetTrigger("Blink");
                    pileSideChipGold[tier - 1].enabled = true;
                }

                animatorPileChips[1].SetTrigger("Blink");
                pileMainChipsGold[tier - 1].enabled = true;
            }
            else
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[4].SetTrigger("Blink");
                    pileSideChipGold[3].enabled = true;
                }

                animatorPileChips[1].SetTrigger("Blink");
                pileMainChipsGold[3].enabled = true;
            }
        }

        if (typeChips == 3)
        {
            ResetSpritePileChip();

            if (tier == 1)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[5].SetTrigger("Blink");
                    pileSideChipDiamond[tier - 1].enabled = true;
                }

                animatorPileChips[2].SetTrigger("Blink");
                pileMainChipsDiamond[tier - 1].enabled = true;
            }
            else if (tier == 2)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[5].SetTrigger("Blink");
                    pileSideChipDiamond[tier - 1].enabled = true;
                }

                animatorPileChips[2].SetTrigger("Blink");
                pileMainChipsDiamond[tier - 1].enabled = true;
            }
            else if (tier == 3)
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[5].SetTrigger("Blink");
                    pileSideChipDiamond[tier - 1].enabled = true;
                }

                animatorPileChips[2].SetTrigger("Blink");
                pileMainChipsDiamond[tier - 1].enabled = true;
            }
            else
            {
                if (curSidePot != 0)
                {
                    animatorPileChips[5].SetTrigger("Blink");
                    pileSideChipDiamond[3].enabled = true;
                }

                animatorPileChips[2].SetTrigger("Blink");
                pileMainChipsDiamond[3].enabled = true;
            }
        }
    }

    /// <summary>
    /// Disables every main and side pile image for all three currencies. After this at most the
    /// images PileChipsDelay re-enables are visible.
    /// </summary>
    public void ResetSpritePileChip()
    {
        pileMainChipsSilver[0].enabled = false;
        pileMainChipsSilver[1].enabled = false;
        pileMainChipsSilver[2].enabled = false;
        pileMainChipsSilver[3].enabled = false;

        pileMainChipsGold[0].enabled = false;
        pileMainChipsGold[1].enabled = false;
        pileMainChipsGold[2].enabled = false;
        pileMainChipsGold[3].enabled = false;

        pileMainChipsDiamond[0].enabled = false;
        pileMainChipsDiamond[1].enabled = false;
        pileMainChipsDiamond[2].enabled = false;
        pileMainChipsDiamond[3].enabled = false;

        pileSideChipSilver[0].enabled = false;
        pileSideChipSilver[1].enabled = false;
        pileSideChipSilver[2].enabled = false;
        pileSideChipSilver[3].enabled = false;

        pileSideChipGold[0].enabled = false;
        pileSideChipGold[1].enabled = false;
        pileSideChipGold[2].enabled = false;
        pileSideChipGold[3].enabled = false;

        pileSideChipDiamond[0].enabled = false;
        pileSideChipDiamond[1].enabled = false;
        pileSideChipDiamond[2].enabled = false;
        pileSideChipDiamond[3].enabled = false;
    }

    #endregion

    #region PLAYER RELATED

    /// <summary>
    /// Spawns one player prefab under each seat parent. Each is reset to local origin, zero
    /// rotation and unit scale, given its seat index through Init, and added to listPlayer in the
    /// same order. When reconnecting, isLoadSeat is raised on the gameplay system.
    /// </summary>
    void SetPlayerSeat()
    {
        int totalSeat = listParentSeat.Count;
        for (int i = 0; i < totalSeat; i++)
        {
            // spawn player here
            GameObject existingPlayer;
            existingPlayer = Instantiate(prefabPlayer);
            existingPlayer.transform.SetParent(listParentSeat[i]);
            existingPlayer.transform.localPosition = Vector3.zero;
            existingPlayer.transform.localEulerAngles = Vector3.zero;
            existingPlayer.transform.localScale = Vector3.one;
            existingPlayer.GetComponent<PokerPlayer>().Init(i);
            listPlayer.Add(existingPlayer.GetComponent<PokerPlayer>());
        }

        // ini dber buat reconnect handler supaya seatIndex dari server masuk ke seat position, sedangkan seatIndex yg sebelumnya ga cocok
        if (StaticData.isReconnecting)
            PokerGamePlaySystem.instance.isLoadSeat = true;
    }

    // SPECIAL EVENT
    // to make this game has ability to get input from user, we need to make this function
    // this is for player action, so in our case, the player need to send a command to server to request a seat
    // event for on click when player want to join a table.
    public void SetSelectedSeat(int seatIndex)
    {
        // Server seat numbers start at 1, so seat index 0 is sent as seat 1.
        PokerGameplaySocketManager.instance.RequestASeat(seatIndex + 1);
    }
    // END

    public void SetOtherPlayerCard(int indexPlayer, Sprite cardOneSprite, Sprite cardTwoSprite)
    {
        // A negative index, used for a player with no seat, is ignored here and in the other
        // per-seat methods that check indexPlayer >= 0.
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetCardSprite(cardOneSprite, cardTwoSprite);
        }
    }

    public void SetOtherPlayerStatus(int indexPlayer, EnumData.PokerPlayerActionType otherActionType, int playerID)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetStatus(otherActionType);
        }
    }

    /// <summary>
    /// Clears the profile glow on every seat. turnProfileGlowOn and turnProfileGlowOff below change
    /// a single seat without checking the index.
    /// </summary>
    public void turnAllProfileGlowOff()
    {
        for (int i = 0; i < listPlayer.Count; i++)
        {
            listPlayer[i].turnProfileGlowOff();
        }
    }

    public void turnProfileGlowOn(int indexPlayer)
    {
        listPlayer[indexPlayer].turnProfileGlowOn();
    }

    public void turnProfileGlowOff(int indexPlayer)
    {
        listPlayer[indexPlayer].turnProfileGlowOff();
    }

    public void SetPlayerWaitForGameBegin()
    {
        playerFrame.SetWaitForGameBegin();
    }
    public void SetPlayerUIGameBegin()
    {
        playerFrame.SetUIGameBegin();
    }
    public void SetOtherPlayerWaitForGameBegin(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetWaitForGameBegin();
        }
    }
    public void SetOtherPlayerUIGameBegin(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            listPlayer[indexPlayer].SetUIGameBegin();
        }
    }

    #endregion

    #region MENU RELATED

    public void SetPlayerMenuInit(PokerPlayerData currentPlayerData)
    {
        playerFrame.Init(currentPlayerData);
    }

    public void SetPlayerMenu(bool isActive)
    {
        playerMenu.SetActive(isActive);
    }

    public void HideActionMenu()
    {
        playerMenuAuto.SetActive(false);
        playerMenuManual.SetActive(false);
        popUpRaise.SetActive(false);
    }

    public void SetMenuAuto(bool isActive)
    {
        playerMenuAuto.SetActive(isActive);
        playerMenuManual.SetActive(!isActive);
        popUpRaise.SetActive(false);
    }

    /// <summary>
    /// Shows the manual menu in place of the auto menu and writes the call amount. Raise, call,
    /// check and all-in are hidden first, and then only the allowed ones are shown. All-in appears
    /// only when check, raise and call are all unavailable, and its glow is on unless
    /// isAllinActive. Whenever check, raise or call is shown, the glow follows isRaiseActive. The
    /// turn sound plays only when the menu is being shown.
    /// </summary>
    public void SetMenuManual(bool isActive, bool isCallActive = false, long callChip = 0, bool isRaiseActive = true, bool isAllinActive = false, bool isCheckActive = false)
    {
        playerMenuManual.SetActive(isActive);
        playerMenuAuto.SetActive(!isActive);
        txtMenuManualCallChip.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(callChip));

        Image imgRaiseGlow = rightGlow.gameObject.GetComponent<Image>();

        menuManualAllin.gameObject.SetActive(false);
        menuManualCheck.gameObject.SetActive(false);
        menuManualRaise.gameObject.SetActive(false);
        menuManualCall.gameObject.SetActive(false);

        if (!isCheckActive && !isRaiseActive && !isCallActive)
        {
            menuManualAllin.gameObject.SetActive(true);
            rightGlow.enabled = !isAllinActive;
        }

        if (isCheckActive)
        {
            menuManualCheck.gameObject.SetActive(true);
            imgRaiseGlow.enabled = isRaiseActive;
        }

        if (isRaiseActive)
        {
            menuManualRaise.gameObject.SetActive(true);
            imgRaiseGlow.enabled = isRaiseActive;
        }

        if (isCallActive)
        {
            menuManualCall.gameObject.SetActive(true);
            imgRaiseGlow.enabled = isRaiseActive;
        }

        if (isActive)
        {
            GlobalSystem.instance.playSoundClipType(EnumData.SfxType.playerTurn);
        }
    }

    /// <summary>
    /// A null sprite hides that card slot instead of showing an empty image.
    /// </summary>
    public void SetPlayerCard(Sprite card_1, Sprite card_2)
    {
        if (card_1 != null)
        {
            iconFirstCard.sprite = card_1;
            iconFirstCard.gameObject.SetActive(true);
        }
        else
        {
            iconFirstCard.gameObject.SetActive(false);
        }

        if (card_2 != null)
        {
            iconSecondCard.sprite = card_2;
            iconSecondCard.gameObject.SetActive(true);
        }
        else
        {
            iconSecondCard.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The own chip count is animated only while the player menu is visible. Otherwise
    /// currPlayingPlayerChip is not updated either.
    /// </summary>
    public void SetPlayerChip(long playerCurrentChip)
    {
        if (playerMenu.activeSelf)
        {
            txtPlayerChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currPlayingPlayerChip, playerCurrentChip);
            currPlayingPlayerChip = playerCurrentChip;
        }
    }

    /// <summary>
    /// Index 6 while sitting means the local player, so the gift goes to the own frame. Any other
    /// index uses the seat object.
    /// </summary>
    public void SetPlayerItemStay(int indexPlayer, Sprite newGift, bool isActive = true)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.SetGift(newGift, isActive);
            }
            else
            {
                listPlayer[indexPlayer].SetGift(newGift, isActive);
            }
        }
    }

    public void SetPlayerBadge(Sprite newBadge, bool isActive= true)
    {
        playerFrame.SetBadge(newBadge, isActive);
    }

    public void SetPlayerTimer(float waitingTime, System.Action act)
    {
        playerFrame.SetTimer(waitingTime, act);
    }

    public void SetPlayerTimerStop()
    {
        playerFrame.StopTimer();
    }

    public void SetPlayerStatusFold(bool isActive)
    {
        playerFrame.SetPlayerFold(isActive);
    }

    /// <summary>
    /// Covers one or both hand cards of a folded player. Seat 6 while sitting goes to the own frame
    /// and other seats to their PokerPlayer.
    /// </summary>
    public void SetPlayerFoldCards(int indexPlayer, bool isFoldCard1, bool isFoldCard2)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.SetPlayerCardFold(isFoldCard1, isFoldCard2);
            }
            else
            {
                listPlayer[indexPlayer].SetCardCover(isFoldCard1, isFoldCard2);
            }
        }
    }

    // Set Bet To Frame and Animate (Bet Frame)
    public void SetPlayerBetShow(long bet)
    {
        playerFrame.SetBetValue(bet);
    }

    public void SetPlayerBetHide()
    {
        playerFrame.HideBet();
    }

    /// <summary>
    /// Spawns a jackpot effect at the seat's win anchor under the shared winner parent, scaled to
    /// 0.6 with a zero Z scale, and plays the win sound. ShowOtherPlayerWin does the same with the
    /// small winner prefab.
    /// </summary>
    public void ShowOtherPlayerJackpot(int indexSeat)
    {
        GameObject newJackpotEffect = null;
        newJackpotEffect = Instantiate(prefabJackpotEffect);
        newJackpotEffect.transform.SetParent(parentEffectWinner);
        newJackpotEffect.transform.localPosition = listParentWinEffect[indexSeat].localPosition;
        newJackpotEffect.transform.localEulerAngles = listParentWinEffect[indexSeat].localEulerAngles;
        newJackpotEffect.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
    }

    public void ShowOtherPlayerWin(int indexSeat)
    {
        // winner prefab
        GameObject newWinner = null;
        newWinner = Instantiate(prefabSmallWinner);
        newWinner.transform.SetParent(parentEffectWinner);
        newWinner.transform.localPosition = listParentWinEffect[indexSeat].localPosition;
        newWinner.transform.localEulerAngles = listParentWinEffect[indexSeat].localEulerAngles;
        newWinner.transform.localScale = new Vector3(0.6f, 0.6f, 0f);
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.win);
    }

    /// <summary>
    /// Spawns the emoticon prefab named by the data under the emoticon parent. An Emot-type
    /// animation starts and ends at the sender's seat, or at the own emoticon position when the
    /// target is seat 6 while sitting. Any other type flies from the sender to the target, and seat
    /// 6 while sitting resolves to the own position on either end. Both kinds report back to
    /// FinishEffectEmot.
    /// </summary>
    public void ShowEffectEmot(int indexFrom, int indexTo, EmoticonData emot)
    {
        toPosition = indexTo;
        emotData = emot;
        GameObject newPrefab = AssetManager.instance.LoadPrefab(emotData.keywordPrefab);
        GameObject newPrefabData = Instantiate(newPrefab);
        newPrefabData.transform.SetParent(parentEffectEmot);
        newPrefabData.transform.localPosition = Vector3.zero;
        newPrefabData.transform.localEulerAngles = Vector3.zero;
        newPrefabData.transform.localScale = Vector3.one;

        if (emotData.emotType == EnumData.EmotType.Emot)
        {
            EffectEmotData newData = new EffectEmotData();
            newData.callback = FinishEffectEmot;

            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                newData.currentPosition = playerEmoPosition.position;
                newData.destinationPosition = playerEmoPosition.position;
            }
            else
            {
                newData.currentPosition = listParentPlay[indexFrom].transform.position;
                newData.destinationPosition = listParentPlay[indexFrom].transform.position;
            }

            newPrefabData.GetComponent<AnimEffectEmot>().Init(newData);
        }
        else
        {
            Transform toParent;
            Transform fromParent;

            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                toParent = playerEmoPosition;
            }
            else
            {
                toParent = listParentPlay[toPosition].transform;
            }

            if (indexFrom == 6 && PokerGamePlaySystem.instance.isSit)
            {
                fromParent = playerEmoPosition;
            }
            else
            {
                fromParent = listParentPlay[indexFrom].transform;
            }

            EffectEmotData newData = new EffectEmotData();
            newData.currentPosition = fromParent.position;
            newData.destinationPosition = toParent.position;
            newData.callback = FinishEffectEmot;

            newPrefabData.GetComponent<AnimEffectEmot>().Init(newData);
        }
    }

    /// <summary>
    /// Runs when an emoticon animation ends. Only Item-type emoticons leave something behind: the
    /// item sprite is loaded into the own icon or the target seat's gift icon and kept there
    /// through SetPlayerItemStay. Nothing happens if no emoticon has been stored yet.
    /// </summary>
    public void FinishEffectEmot()
    {
        if (emotData == null)
            return;

        if (emotData.emotType == EnumData.EmotType.Item)
        {
            if (toPosition == 6 && PokerGamePlaySystem.instance.isSit)
            {
                iconEmot.sprite = AssetManager.instance.LoadSprite(emotData.keywordEmoSprite);
                iconEmot.enabled = true;
                SetPlayerItemStay(toPosition, iconEmot.sprite);
            }
            else
            {
                listPlayer[toPosition].iconGift.sprite = AssetManager.instance.LoadSprite(emotData.keywordEmoSprite);
                listPlayer[toPosition].iconGift.enabled = true;
                SetPlayerItemStay(toPosition, listPlayer[toPosition].iconGift.sprite);
            }
        }
    }

    /// <summary>
    /// Decides own player versus other by comparing player IDs rather than by seat index 6.
    /// </summary>
    public void HideEffectEmot(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            if (StaticData.playerId == listPlayer[indexPlayer].playerData.playerID)
            {
                iconEmot.enabled = false;
            }
            else
            {
                listPlayer[indexPlayer].iconGift.enabled = false;
            }
        }
    }

    /// <summary>
    /// Sends the bet chips toward the pot and plays the bet sound. Unlike the other seat-6 checks,
    /// this one routes to the own frame when the local player is playing, not merely sitting.
    /// </summary>
    public void AnimateChips(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isPlaying)
            {
                playerFrame.AnimateChipToDealer(destinationChips, destinationSideChips);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipToDealer(destinationChips, destinationSideChips);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsBet);
            }
        }
    }

    /// <summary>
    /// Counts the side pot text to the new total and stores it. The side pile is updated only when
    /// the total is non-zero, so a zero total leaves the piles as they were.
    /// </summary>
    public void AnimateSidePotText(long sidePotTotal)
    {
        txtSidePotTotal.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(curSidePot, sidePotTotal);
        curSidePot = sidePotTotal;

        if(curSidePot != 0)
        {
            switch (StaticData.selectedTableData.blindCurrencyId)
            {
                case EnumData.CurrencyType.silver:
                    ChangeSilverPileChips(true);
                    break;
                case EnumData.CurrencyType.gold:
                    ChangeGoldPileChips(true);
                    break;
                case EnumData.CurrencyType.diamond:
                    ChangeDiamondPileChips(true);
                    break;
            }
        }
    }

    // Set Side Pot
    public void SetPlayerSidePotBet(int playerId, long sidePot)
    {
        // Resolves the seat from the player ID. The owner is told apart by comparing with
        // StaticData.playerId, so the local player's side bet goes to the own frame.
        int seatIndex = PokerGamePlaySystem.instance.GetPlayerSeatIndex(playerId);

        if (seatIndex >= 0)
        {
            if(playerId != StaticData.playerId)
            {
                listPlayer[seatIndex].ShowSidePotBet(sidePot);
            }
            else
            {
                playerFrame.setSidePotBet(sidePot);
            }
        }
    }

    /// <summary>
    /// Mirror of SetPlayerSidePotBet: finds the seat by player ID and hides the bet on the own
    /// frame or on the seat object.
    /// </summary>
    public void HidePlayerSidePotBet(int playerId)
    {
        int seatIndex = PokerGamePlaySystem.instance.GetPlayerSeatIndex(playerId);

        if (seatIndex >= 0)
        {
            // Other Player
            if(playerId != StaticData.playerId)
            {
                listPlayer[seatIndex].HideSidePotBet();
            }
            // Own Player
            else
            {
                playerFrame.hideSidePotBet();
            }
        }
    }

    /// <summary>
    /// Animates chips from the main and side pot targets to the winner, shows the won amount and
    /// plays the collect sound.
    /// </summary>
    public void AnimateChipsToPlayer(int indexPlayer, long winGain)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.AnimateChipFromDealer(destinationChips, destinationSideChips);
                playerFrame.ShowPlayerWinChipText(winGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipFromDealer(destinationChips, destinationSideChips);
                listPlayer[indexPlayer].ShowPlayerWinChipText(winGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
            }
        }
    }

    /// <summary>
    /// Like AnimateChipsToPlayer, but the chips come from the jackpot target only (no side pot
    /// target), and the winner's chip count is then set to totalChip.
    /// </summary>
    public void AnimateJackpotChipsToPlayer(int indexPlayer, long jackpotGain, long totalChip)
    {
        if (indexPlayer >= 0)
        {
            if (indexPlayer == 6 && PokerGamePlaySystem.instance.isSit)
            {
                playerFrame.AnimateChipFromDealer(tableJackpotPotChips, null);
                playerFrame.ShowPlayerWinChipText(jackpotGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
                SetPlayerChip(totalChip);
            }
            else
            {
                listPlayer[indexPlayer].AnimateChipFromDealer(tableJackpotPotChips, null);
                listPlayer[indexPlayer].ShowPlayerWinChipText(jackpotGain);
                GlobalSystem.instance.playSoundClipType(EnumData.SfxType.chipsGet);
                listPlayer[indexPlayer].SetChip(totalChip);
            }
        }
    }

    /// <summary>
    /// Resets the dealt card visuals before turning this seat's cards from the card back to the
    /// given faces.
    /// </summary>
    public void AnimatePlayerCardFlip(int indexPlayer, Sprite spriteOne, Sprite spriteTwo)
    {
        if (indexPlayer >= 0)
        {
            cards.ResetAllCard();
            listPlayer[indexPlayer].AnimatePlayerCardSprite(spriteBackOfCard, spriteOne, spriteTwo);
        }
    }

    /// <summary>
    /// Hides the hand cards of every seat and then resets the dealing visuals.
    /// </summary>
    public void SetAllPlayerCardHide()
    {
        int totalPlayer = listPlayer.Count;
        for (int i = 0; i < totalPlayer; i++)
        {
            listPlayer[i].HideHandCard();
        }

        cards.ResetAllCard();
    }

    public void SetPlayerCardHide(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            cards.HideCardSeatIndex(indexPlayer);
        }
    }

    public void SetShareCardToPlayer(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            cards.shownCardToActivePlayer(indexPlayer);
        }
    }

    public void ShowShareCardAnimation()
    {
        cards.PlayCardShuffleAnimation();
    }

    public void ShowShareCardWithoutAnimation()
    {
        cards.PlayCardWithoutAnimation();
    }

    /// <summary>
    /// Removes the dealer icon from every seat first, so only the given seat shows it.
    /// </summary>
    public void ShowDealerIcon(int indexPlayer)
    {
        if (indexPlayer >= 0)
        {
            HideAllDealerIcon();
            listPlayer[indexPlayer].ShowDealerIcon();
        }
    }

    public void HideAllDealerIcon()
    {
        for (int i = 0; i < listPlayer.Count; i++)
        {
            listPlayer[i].HideDealerIcon();
        }
    }

    /// <summary>
    /// The text always starts with "+". Callers pass an already formatted amount.
    /// </summary>
    public void ShowBetValueToPotEffect(string betvalue)
    {
        potTextBetEffect.SetActive(true);
        potTextBetEffect.GetComponent<Text>().text = ("+" + betvalue);
    }
    #endregion

    #region POPUP RELATED
    /// <summary>
    /// Marks the tip animation as running so BtnTipSuccess does not restart it. CallbackTipFinish
    /// plays one of two thank-you sounds and clears the flag.
    /// </summary>
    void AnimateMascotTip()
    {
        isTipRun = true;
        if (mascotGameObject.activeSelf)
            ssAnimMascot.Init(CallbackTipFinish);

    }

    void CallbackTipFinish()
    {
        GlobalSystem.instance.PlayRandomizeEnumSFX(new EnumData.SfxType[] { EnumData.SfxType.thanks1, EnumData.SfxType.thanks2});
        isTipRun = false;
    }

    /// <summary>
    /// Shows a floating "-amount" tip text with the chip sprite of the table's blind currency. The
    /// overload below appends the tipping player's name.
    /// </summary>
    void CreateTipTextHover(long newValue)
    {
        GameObject newTipTextHover = Instantiate(prefabTipsHover);
        newTipTextHover.transform.SetParent(parentTipHover);
        newTipTextHover.transform.localPosition = Vector3.zero;
        newTipTextHover.transform.localEulerAngles = Vector3.zero;
        newTipTextHover.transform.localScale = Vector3.one;
        newTipTextHover.GetComponent<Text>().text = "-" + GlobalUtility.CurrencyFormater(newValue);
        if (StaticData.selectedTableData != null)
        {
            Image tipTextChips = newTipTextHover.GetComponentInChildren<Image>();
            GlobalSystem.instance.SpriteChipFormatter(tipTextChips, (int)StaticData.selectedTableData.blindCurrencyId);
        }
        newTipTextHover.SetActive(true);
    }

    void CreateTipTextHover(long newValue, string name)
    {
        GameObject newTipTextHover = Instantiate(prefabTipsHover);
        newTipTextHover.transform.SetParent(parentTipHover);
        newTipTextHover.transform.localPosition = Vector3.zero;
        newTipTextHover.transform.localEulerAngles = Vector3.zero;
        newTipTextHover.transform.localScale = Vector3.one;
        newTipTextHover.GetComponent<Text>().text = "-" + GlobalUtility.CurrencyFormater(newValue) + " " +name;
        if (StaticData.selectedTableData != null)
        {
            Image tipTextChips = newTipTextHover.GetComponentInChildren<Image>();
            GlobalSystem.instance.SpriteChipFormatter(tipTextChips, (int)StaticData.selectedTableData.blindCurrencyId);
        }
        newTipTextHover.SetActive(true);
    }
    
    /// <summary>
    /// Hides every table popup and marks the popup state off. The callers then reopen the one they
    /// need and set the overlay.
    /// </summary>
    public void SetPopUpDefaultCondition()
    {
        popUpRaise.SetActive(false);
        popUpSetting.SetActive(false);
        popUpHistory.SetActive(false);
        popUpHands.SetActive(false);
        popUpShop.SetActive(false);
        profile.gameObject.SetActive(false);
        emotRound.gameObject.SetActive(false);
        emotRect.gameObject.SetActive(false);
        confirm.gameObject.SetActive(false);
        singlePopup.gameObject.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    /// <summary>
    /// isInteractable decides whether tapping the backdrop (BtnOverlay) can close the popup. An
    /// active overlay also gets full alpha and the popup state on, and an inactive one sets the
    /// state off.
    /// </summary>
    void SetPopUpOverlay (bool isInteractable, bool isPopUpActive)
    {
        popUpOverlay.interactable = isInteractable;
        popUp.SetActive(isPopUpActive);

        if(isPopUpActive)
        {
            Color color = popUp.GetComponent<Image>().color;
            color.a = 1f;
            popUp.GetComponent<Image>().color = color;
            StaticData.popupState = EnumData.PopupState.on;
        }
        else
        {
            StaticData.popupState = EnumData.PopupState.off;
        }
    }

    /// <summary>
    /// Opens the raise panel and then makes the backdrop fully transparent so the table stays
    /// visible. BtnRaiseConfirm restores the alpha.
    /// </summary>
    public void SetPopUpRaise(int minRaise)
    {
        SetPopUpDefaultCondition();
        popUpRaise.SetActive(true);
        SetPopUpOverlay(true, true);
        Color color = popUp.GetComponent<Image>().color;
        color.a = 0f;
        popUp.GetComponent<Image>().color = color;
        txtRaiseChip.text = "" + GlobalUtility.CurrencyFormater(minRaise);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpSetting()
    {
        SetPopUpDefaultCondition();
        popUpSetting.SetActive(true);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// hands.Init runs after the panel is activated, so the panel is already active when it fills
    /// in.
    /// </summary>
    public void SetPopUpHands()
    {
        SetPopUpDefaultCondition();
        popUpHands.SetActive(true);
        hands.Init();
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void ShopClose()
    {
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);

    }

    /// <summary>
    /// The backdrop is not interactable here, so a tap outside cannot close the shop. ShopClose or
    /// the shop's own controls must do it.
    /// </summary>
    public void SetPopUpShop()
    {
        SetPopUpDefaultCondition();
        popUpShop.SetActive(true);
        shop.ResetShopFrame();
        SetPopUpOverlay(false, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Opens the shop and turns on the tab for the requested currency. ToggleHandler is called
    /// directly as well, so the tab content is set even if that toggle was already on.
    /// </summary>
    public void OpenShopPopUp(EnumData.CurrencyType type)
    {
        SetPopUpShop();

        switch(type)
        {
            case EnumData.CurrencyType.silver:
                shop.togSilver.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.silver);
                break;
            case EnumData.CurrencyType.gold:
                shop.togGold.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.gold);
                break;
            case EnumData.CurrencyType.diamond:
                shop.togDiamond.isOn = true;
                shop.ToggleHandler((int)EnumData.CurrencyType.diamond);
                break;
        }
    }

    public void SetPopUpHistory()
    {
        SetPopUpDefaultCondition();
        popUpHistory.SetActive(true);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Clears other popups before opening the profile for the given player. The gift callback lets
    /// the profile send gifts through BtnGift.
    /// </summary>
    public void SetProfile(PokerPlayerData player)
    {

        Debug.Log("SET PROFILE");
        SetPopUpDefaultCondition();
        if (player.isHideStatus)
        {
            Debug.Log("HIDE STATUS");
        }
        else
        {
            Debug.Log("NOT HIDE STATUS");
        }
        profile.Init(player, BtnGift);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Marks the popup state on after ShowEmotRound, which also sets it itself when the index is
    /// valid.
    /// </summary>
    public void SetPopUpEmotRound(int seatNumber, PokerPlayerData data)
    {
        emotRound.gameObject.SetActive(true);
        ShowEmotRound(seatNumber, data);
        StaticData.popupState = EnumData.PopupState.on;
    }

    public void SetPopUpEmotRectangle()
    {
        ShowEmotRectangle();
    }

    // facebook related
    // ==============
    public void ShareFacebook()
    {
        if(FB.IsLoggedIn)
        {
            System.Uri newLink = new System.Uri("https://app.appsflyer.com/com.example.pokergame?pid=Userinvite");

            System.Uri newMedia = new System.Uri("https://api.pokergame.example/casino/image/logo/bwp_logo.png");
            string newTitle = "I got some mad dough off of this game!";
            string newDescript = StaticData.userName + " just got " + PokerGameplaySocketManager.instance.combinationHandCard +" and won "+PokerGameplaySocketManager.instance.winCoins+" chips!";
            FB.FeedShare(AccessToken.CurrentAccessToken.UserId, newLink, "Play Big Wins Poker Now!!", "GET IT ON GOOGLE PLAY", newDescript, newMedia, string.Empty, ShareCallback);
        }
        else
        {
            Debug.Log("facebook login but error");
            FBLoginSDK();
            // required login (wait until finished to login then share)
        }
    }

    /// <summary>
    /// Requests the public_profile, email and user_friends read permissions. The loading spinner
    /// stays up until AuthCallback hides it.
    /// </summary>
    void FBLoginSDK()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");

        FB.LogInWithReadPermissions(permissions, AuthCallback);
        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// Repeats the same feed share as ShareFacebook once login succeeds. A login error and a
    /// finished login without a session each show their own message.
    /// </summary>
    void AuthCallback(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "invite_fb_login_failed", "btn_ok");
        }
        else if (FB.IsLoggedIn)
        {
            System.Uri newLink = new System.Uri("https://app.appsflyer.com/com.example.pokergame?pid=Userinvite");

            System.Uri newMedia = new System.Uri("https://api.pokergame.example/casino/image/logo/bwp_logo.png");
            string newTitle = "I got some mad dough off of this game!";
            string newDescript = StaticData.userName + " just got " + PokerGameplaySocketManager.instance.combinationHandCard + " and won " + PokerGameplaySocketManager.instance.winCoins + " chips!";
            FB.FeedShare(AccessToken.CurrentAccessToken.UserId, newLink, "Play Big Wins Poker Now!!", "GET IT ON GOOGLE PLAY", newDescript, newMedia, string.Empty, ShareCallback);
        }
        else
        {
            Debug.Log("facebook login but error");
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "invite_fail_auth", "btn_ok");
        }
    }

    /// <summary>
    /// A cancelled or failed share only logs. A share with or without a post id counts as success
    /// and reports the achievement.
    /// </summary>
    void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            // Print post identifier of the shared content
            Debug.Log(result.PostId);
            UpdateShareAchievement();
        }
        else
        {
            // Share succeeded without postID
            Debug.Log("ShareLink success!");
            UpdateShareAchievement();
        }
    }

    /// <summary>
    /// Sends the player id to the share achievement API. With encryption on, the encrypted id and
    /// its IV go as two fields, and otherwise the plain id is sent. The list is cleared after the
    /// form is built.
    /// </summary>
    public void UpdateShareAchievement()
    {
        APIRequest newRequest = new APIRequest();
        newRequest.apiName = "telvifenShareAchievement.php";

        List<SecurityEncryptionData> toEncryptList = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            toEncryptList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId + ""));
            newRequest.formData.AddField("playerId", toEncryptList[0].encrypted);
            newRequest.formData.AddField("ivPlayerId", toEncryptList[0].iv);
        }
        else
        {
            newRequest.formData.AddField("playerId", StaticData.playerId + "");
        }

        toEncryptList.Clear();

        newRequest.callback = UpdateShareAchievementCallback;
        newRequest.parser = UpdateShareAchievementParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(newRequest));
    }

    void UpdateShareAchievementCallback(APIResponse response)
    {
        if (response.isError)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", response.errorMessage, "btn_ok");
        }
        else
        {
            PromoCodeAPIResponse promoCodeResponse = (PromoCodeAPIResponse)response;
            GlobalSystem.instance.SetPopupSingleBtn("Success", "Share was successful!");
        }
    }

    /// <summary>
    /// Reads only status and message from the JSON reply into a PromoCodeAPIResponse.
    /// </summary>
    APIResponse UpdateShareAchievementParser(string jsonText)
    {
        Debug.Log("Update Share: " + jsonText);
        PromoCodeAPIResponse response = new PromoCodeAPIResponse();
        Dictionary<string, object> jsonValue = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        response.status = APIUtility.GetInt(jsonValue, "status");
        response.message = APIUtility.GetString(jsonValue, "message");

        return response;
    }

    /// <summary>
    /// Places the round emoticon menu over the seat's play anchor and remembers the player, which
    /// ShowEmotRectangle reuses.
    /// </summary>
    private void ShowEmotRound(int indexPlayer, PokerPlayerData data)
    {
        if (indexPlayer >= 0)
        {
            playerData = data;

            emotRound.gameObject.SetActive(true);
            emotRound.transform.position = listParentPlay[indexPlayer].position;
            emotRound.transform.localEulerAngles = Vector3.zero;
            emotRound.transform.localScale = Vector3.one;
            emotRound.Init(playerData, BtnGift, BtnMore);
            SetPopUpOverlay(true, true);
            StaticData.popupState = EnumData.PopupState.on;
        }
    }

    private void ShowEmotRectangle()
    {
        Debug.Log("SHOW EMOT!!");
        emotRect.gameObject.SetActive(true);
        emotRect.Init(playerData, BtnEmotSelf);
        SetPopUpOverlay(true, true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    private void HideEmotRound()
    {
        emotRound.gameObject.SetActive(false);
        SetPopUpOverlay(false, false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    private void HideEmotRectangle()
    {
        emotRect.gameObject.SetActive(false);
        SetPopUpOverlay(false, false);
        StaticData.popupState = EnumData.PopupState.off;
    }
 
    /// <summary>
    /// Sends the chosen emoticon to the target player at most once per two-second EmotDelay window.
    /// The overlays block input during that time. The round menu closes whether or not the send
    /// went out.
    /// </summary>
    private void BtnGift(EmoticonData emot, PokerPlayerData player)
    {
        Debug.Log("SEND GIFT!");
        if (!isEmotSending)
        {
            isEmotSending = true;
            emoticonOverlay.SetActive(true);
            emoticonRoundOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendEmoticon(player.playerID, emot.id, (int)emot.emotType);
            StartCoroutine(EmotDelay());
        }

        HideEmotRound();
    }

    /// <summary>
    /// Like BtnGift, but the emoticon targets the local player's own id, and both emoticon panels
    /// are closed.
    /// </summary>
    private void BtnEmotSelf(EmoticonData emot, PokerPlayerData player)
    {
        if (!isEmotSending)
        {
            isEmotSending = true;
            emoticonOverlay.SetActive(true);
            emoticonRoundOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendEmoticon(StaticData.playerId, emot.id, (int)emot.emotType);
            StartCoroutine(EmotDelay());
        }

        HideEmotRound();
        HideEmotRectangle();
    }

    IEnumerator EmotDelay()
    {
        yield return new WaitForSeconds(2f);
        isEmotSending = false;
        emoticonOverlay.SetActive(false);
        emoticonRoundOverlay.SetActive(false);
    }
    
    private void BtnMore(PokerPlayerData player)
    {
        SetProfile(player);
    }

    /// <summary>
    /// isExitToLobby is set before the confirm dialog opens: false for stand-up and change table,
    /// true for going to the lobby.
    /// </summary>
    public void SetConfirmStandUp()
    {
        SetPopUpDefaultCondition();
        PokerGameplaySocketManager.instance.isExitToLobby = false;
        confirm.InitMultiLanguage(string.Empty, "poker_ask_stand_up", "poker_btn_yes", "poker_confirm_btn_no", ConfirmStandUpYes, ConfirmStandUpNo);
        SetPopUpOverlay(false, true);
    }

    public void SetConfirmLobby()
    {
        SetPopUpDefaultCondition();
        PokerGameplaySocketManager.instance.isExitToLobby = true;
        confirm.InitMultiLanguage(string.Empty, "poker_ask_back_to_lobby", "poker_btn_yes", "poker_confirm_btn_no", ConfirmLobbyYes, ConfirmLobbyNo);
        SetPopUpOverlay(false, true);
    }

    public void SetConfirmChangeTable()
    {
        SetPopUpDefaultCondition();
        PokerGameplaySocketManager.instance.isExitToLobby = false;
        confirm.InitMultiLanguage(string.Empty, "poker_ask_change_table", "poker_btn_yes", "poker_confirm_btn_no", ConfirmChangeTableYes, ConfirmChangeTableNo);
        SetPopUpOverlay(false, true);
    }

    /// <summary>
    /// Both chip prompts use the same handlers: yes opens the shop and no closes the overlay.
    /// SetConfirmBuyMoreChips differs only in its message keyword.
    /// </summary>
    public void SetConfirmNeedChips()
    {
        SetPopUpDefaultCondition();
        confirm.InitMultiLanguage(string.Empty, "poker_ask_buy_chip", "poker_btn_yes", "poker_confirm_btn_no", ConfirmNeedChipsYes, ConfirmNeedChipsNo);
        SetPopUpOverlay(false, true);
    }

    public void SetConfirmBuyMoreChips()
    {
        SetPopUpDefaultCondition();
        confirm.InitMultiLanguage(string.Empty, "poker_ask_buy_more_chip", "poker_btn_yes", "poker_confirm_btn_no", ConfirmNeedChipsYes, ConfirmNeedChipsNo);
        SetPopUpOverlay(false, true);
    }

    /// <summary>
    /// Shows a one-button popup whose button runs actSingle, if one is given. The popup state is
    /// set off after the overlay turned it on, and isPopupRematchmaking switches Escape to the
    /// exit-game prompt.
    /// </summary>
    public void SetPopupSingleBtn( string txtNotice, string txtMessage, string txtBtn = "btn_retry", System.Action actSingle = null)
    {
        SetPopUpDefaultCondition();
        delegateYes = actSingle;
        singlePopup.InitMultiLanguage(txtNotice, txtMessage, txtBtn, SingleBtnPopup);
        SetPopUpOverlay(false, true);
        StaticData.popupState = EnumData.PopupState.off;

        isPopupRematchmaking = true;
    }

    void SingleBtnPopup()
    {
        SetPopUpOverlay(true, false);

        if (delegateYes != null)
        {
            delegateYes();
        }        
    }

    private void ConfirmStandUpYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUp();
    }

    private void ConfirmStandUpNo()
    {
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// StandUpAndExit(true) leaves for the lobby and StandUpAndExit(false) is the change-table path
    /// below.
    /// </summary>
    private void ConfirmLobbyYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUpAndExit(true);
    }

    private void ConfirmLobbyNo()
    {
        SetPopUpOverlay(true, false);
    }

    private void ConfirmChangeTableYes()
    {
        SetPopUpOverlay(true, false);
        PokerGameplaySocketManager.instance.StandUpAndExit(false);
    }

    private void ConfirmChangeTableNo()
    {
        SetPopUpOverlay(true, false);
    }

    private void ConfirmNeedChipsYes()
    {
        SetPopUpShop();
    }

    private void ConfirmNeedChipsNo()
    {
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// Converts the slider position into a raise amount through the gameplay system and shows it.
    /// At the far right, value exactly 1, the text becomes "ALL IN". The frame fill tracks the
    /// slider.
    /// </summary>
    public void SetRaiseScroll()
    {
        long newChips = PokerGamePlaySystem.instance.GetRaiseValue(scrollRaise.value);
        txtRaiseChip.text = newChips.ToString();
        SetRaiseText(scrollRaise.value);
        FrameRaise.fillAmount = scrollRaise.value;
    }

    /// <summary>
    /// Moves the slider to a given fraction and applies the all-in label at 1. The chip amount text
    /// is not recalculated here.
    /// </summary>
    public void SetRaiseHandlerTo(float percentage)
    {
        scrollRaise.value = percentage;
        SetRaiseText(scrollRaise.value);
    }

    private void SetRaiseText(float value)
    {
        if (value == 1)
        {
            txtRaiseChip.text = "ALL IN";
        }
    }

    /// <summary>
    /// New lines are placed first under the history parent, so the newest appears at the top, while
    /// listHistory keeps oldest-first order.
    /// </summary>
    public void SetHistory(string newHistory)
    {
        GameObject newText = Instantiate(prefabHistoryText);
        newText.transform.SetParent(parentHistory);
        newText.transform.localPosition = Vector3.zero;
        newText.transform.localEulerAngles = Vector3.zero;
        newText.transform.localScale = Vector3.one;
        newText.transform.SetAsFirstSibling();
        newText.GetComponent<Text>().text = newHistory;
        listHistory.Add(newText);
        ManageHistoryCapacity();
    }

    public void SetHistoryMultiLanguage(string keyword, params string[] array)
    {
        GameObject newText = Instantiate(prefabHistoryText);
        newText.transform.SetParent(parentHistory);
        newText.transform.localPosition = Vector3.zero;
        newText.transform.localEulerAngles = Vector3.zero;
        newText.transform.localScale = Vector3.one;
        newText.transform.SetAsFirstSibling();

        LanguageManager.instance.SafeTranslateFormattedText(newText.GetComponent<Text>(), keyword, array);

        listHistory.Add(newText);
        ManageHistoryCapacity();
    }

    /// <summary>
    /// Allows at most 30 history lines: when the 31st arrives, the oldest GameObject is destroyed
    /// and removed. One removal per addition keeps the count at 30.
    /// </summary>
    private void ManageHistoryCapacity()
    {
        int totalHistory = listHistory.Count;
        if (totalHistory > 30)
        {
            Destroy(listHistory[0]);
            listHistory.RemoveAt(0);
        }
    }

    /// <summary>
    /// Resets all four auto buttons to their normal sprite and then marks the armed one. For empty,
    /// none is marked.
    /// </summary>
    public void ChangeAutoAction()
    {
        menuAutoCallAll.image.sprite = spriteBtnAutoCallAllNormal;
        menuAutoCheck.image.sprite = spriteBtnAutoCheckNormal;
        menuAutoCheckFold.image.sprite = spriteBtnAutoCheckFoldNormal;
        menuAutoFold.image.sprite = spriteBtnAutoFoldNormal;

        switch (autoAction)
        {
            case EnumData.PokerAutoActionType.call_all:
                menuAutoCallAll.image.sprite = spriteBtnAutoCallAllSelected;
                break;
            case EnumData.PokerAutoActionType.check:
                menuAutoCheck.image.sprite = spriteBtnAutoCheckSelected;
                break;
            case EnumData.PokerAutoActionType.check_fold:
                menuAutoCheckFold.image.sprite = spriteBtnAutoCheckFoldSelected;
                break;
            case EnumData.PokerAutoActionType.fold:
                menuAutoFold.image.sprite = spriteBtnAutoFoldSelected;
                break;
        }
    }

    public void EnableAutoButtonInteract()
    {
        menuAutoCallAll.interactable = true;
        menuAutoCheck.interactable = true;
        menuAutoCheckFold.interactable = true;
        menuAutoFold.interactable = true;
    }

    public void DisableAutoButtonInteract()
    {
        menuAutoCallAll.interactable = false;
        menuAutoCheck.interactable = false;
        menuAutoCheckFold.interactable = false;
        menuAutoFold.interactable = false;
    }

    /// <summary>
    /// Invites need a Facebook login. Other login types get a warning and the invite popup stays
    /// closed.
    /// </summary>
    public void BtnInvite()
    {
        if (StaticData.loginType != EnumData.LoginType.facebook)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "poker_friend_warning", "btn_ok");
            return;
        }

        popupInvite.SetActive(true);
        popupInvite.GetComponent<PokerInviteFriend>().UpdateFriendList();
    }

    #endregion

    /// <summary>
    /// Sets the own chip baseline to 700, animates it to 300, puts a 200 bet on seat 0 and sends
    /// 700 in chips to seat 6.
    /// </summary>
    public void valueTest()
    {
        currPlayingPlayerChip = 700;
        SetPlayerChip(300);
        listPlayer[0].SetBet(200);
        AnimateChipsToPlayer(6, 700);
    }

    /// <summary>
    /// Shows win effects on seats 0 and 2 and a jackpot effect on seat 3. The next methods call the
    /// chip, card flip and shared card methods directly for a given seat.
    /// </summary>
    public void Btn_TEs()
    {
        ShowOtherPlayerWin(0);
        ShowOtherPlayerWin(2);
        ShowOtherPlayerJackpot(3);
    }

    public void Btn_Tes_Chip(int idx)
    {
        AnimateChips(idx);
        ShowBetValueToPotEffect("100.05K");
        listPlayer[idx].SetBet(100050);
    }

    public void Btn_Tes_FlipCard(int idx)
    {
        AnimatePlayerCardFlip(idx, spriteBackOfCard, spriteBackOfCard);
    }

    public void Btn_SetShare_Card(int idx)
    {
        SetShareCardToPlayer(idx);
    }

    public void Btn_ExceAnimateShare()
    {
        ShowShareCardAnimation();
    }


    /// <summary>
    /// Each currency button plays the tap sound and opens the shop on that currency's tab.
    /// </summary>
    public void BtnCurrencySilver()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.silver);
    }

    public void BtnCurrencyGold()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.gold);
    }

    public void BtnCurrencyDiamond()
    {
        GlobalSystem.instance.playSoundTap();
        OpenShopPopUp(EnumData.CurrencyType.diamond);
    }

    /// <summary>
    /// Sends a tip at most once per two seconds. The tip button overlay blocks presses until
    /// TipDelay clears the flag.
    /// </summary>
    public void BtnTip()
    {
        if (!isTipSending)
        {
            isTipSending = true;
            objBtnTipOverlay.SetActive(true);
            PokerGameplaySocketManager.instance.SendTip();
            StartCoroutine(TipDelay());
        }
    }

    IEnumerator TipDelay()
    {
        yield return new WaitForSeconds(2f);
        isTipSending = false;
        objBtnTipOverlay.SetActive(false);
    }

    /// <summary>
    /// Starts the mascot thanks animation unless one is running and shows the tip amount. If the
    /// tipper is the local player, the tip is taken off the balance for the table's blind currency
    /// and the balances are redrawn without animation. The deduction picks the list entry by
    /// position (0 silver, 1 gold, anything else 2), so the static currency list must be in that
    /// order.
    /// </summary>
    public void BtnTipSuccess(int playerSeat, bool isPlayer = false)
    {
        if (!isTipRun)
        {
            AnimateMascotTip();
        }

        CreateTipTextHover(StaticData.selectedTableData.tip_Value);

        if (isPlayer)
        {
            switch (StaticData.selectedTableData.blindCurrencyId)
            {
                case EnumData.CurrencyType.silver:
                    StaticData.listStaticCurrency[0].value -= StaticData.selectedTableData.tip_Value;
                    break;
                case EnumData.CurrencyType.gold:
                    StaticData.listStaticCurrency[1].value -= StaticData.selectedTableData.tip_Value;
                    break;
                default:
                    StaticData.listStaticCurrency[2].value -= StaticData.selectedTableData.tip_Value;
                    break;
            }
            SetGlobalChip();
        }
    }

    /// <summary>
    /// Same as the other overload, but the floating text also names the tipping player, looked up
    /// by id.
    /// </summary>
    public void BtnTipSuccess(int playerSeat, int playerID, bool isPlayer = false)
    {
        if (!isTipRun)
        {
            AnimateMascotTip();
        }

        string playerName = PokerGamePlaySystem.instance.GetPlayerNameById(playerID);
        CreateTipTextHover(StaticData.selectedTableData.tip_Value, playerName);

        if (isPlayer)
        {
            switch (StaticData.selectedTableData.blindCurrencyId)
            {
                case EnumData.CurrencyType.silver:
                    StaticData.listStaticCurrency[0].value -= StaticData.selectedTableData.tip_Value;
                    break;
                case EnumData.CurrencyType.gold:
                    StaticData.listStaticCurrency[1].value -= StaticData.selectedTableData.tip_Value;
                    break;
                default:
                    StaticData.listStaticCurrency[2].value -= StaticData.selectedTableData.tip_Value;
                    break;
            }
            SetGlobalChip();
        }
    }

    // Popup Action

    public void BtnAutoCallAll()
    {
        GlobalSystem.instance.playSoundTap();
        ClearGlowAutoAction();

        if (autoAction == EnumData.PokerAutoActionType.call_all)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
            objectGlowAutoAction[0].SetActive(false);
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.call_all;
            objectGlowAutoAction[0].SetActive(true);
        }

        ChangeAutoAction();
    }

    public void BtnAutoCheck()
    {
        GlobalSystem.instance.playSoundTap();
        ClearGlowAutoAction();

        if (autoAction == EnumData.PokerAutoActionType.check)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
            objectGlowAutoAction[1].SetActive(false);
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.check;
            objectGlowAutoAction[1].SetActive(true);
        }

        ChangeAutoAction();
    }

    public void BtnAutoCheckFold()
    {
        GlobalSystem.instance.playSoundTap();
        ClearGlowAutoAction();

        if (autoAction == EnumData.PokerAutoActionType.check_fold)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
            objectGlowAutoAction[2].SetActive(false);
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.check_fold;
            objectGlowAutoAction[2].SetActive(true);
        }

        ChangeAutoAction();
    }

    public void BtnAutoFold()
    {
        GlobalSystem.instance.playSoundTap();
        ClearGlowAutoAction();

        if (autoAction == EnumData.PokerAutoActionType.fold)
        {
            autoAction = EnumData.PokerAutoActionType.empty;
            objectGlowAutoAction[3].SetActive(false);
        }
        else
        {
            autoAction = EnumData.PokerAutoActionType.fold;
            objectGlowAutoAction[3].SetActive(true);
        }

        ChangeAutoAction();
    }

    public void ClearGlowAutoAction()
    {
        objectGlowAutoAction[0].SetActive(false);
        objectGlowAutoAction[1].SetActive(false);
        objectGlowAutoAction[2].SetActive(false);
        objectGlowAutoAction[3].SetActive(false);
    }

    /// <summary>
    /// Opens the raise panel with the slider at its left end and shows the amount the gameplay
    /// system gives for position 0.
    /// </summary>
    public void BtnManualRaise()
    {
        GlobalSystem.instance.playSoundTap();
        scrollRaise.value = 0;
        SetPopUpRaise(0);
        long newChips = PokerGamePlaySystem.instance.GetRaiseValue(0f);
        txtRaiseChip.text = newChips.ToString();
    }

    /// <summary>
    /// Each manual action records its action type on the socket manager before sending it.
    /// </summary>
    public void BtnManualCall()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.call);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.call);
    }

    public void BtnManualCheck()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.check);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.check);
    }

    public void BtnManualFold()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.fold);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.fold);
    }

    public void BtnManualAllin()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.all_in);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.all_in);
    }

    /// <summary>
    /// Sends a raise for the amount at the slider's current position. It then restores the backdrop
    /// alpha that SetPopUpRaise cleared, closes the popups and returns the slider to 0 for the next
    /// raise.
    /// </summary>
    public void BtnRaiseConfirm()
    {
        GlobalSystem.instance.playSoundTap();
        PokerGameplaySocketManager.instance.setActionType((int)EnumData.PokerPlayerActionType.raise);
        long newChips = PokerGamePlaySystem.instance.GetRaiseValue(scrollRaise.value);
        PokerGameplaySocketManager.instance.SendAction(EnumData.PokerPlayerActionType.raise, newChips);
        Color color = popUp.GetComponent<Image>().color;
        color.a = 1f;
        popUp.GetComponent<Image>().color = color;
        SetPopUpOverlay(true, false);
        SetPopUpDefaultCondition();
        scrollRaise.value = 0;
    }

    // Popup History

    public void BtnHistory()
    {
        GlobalSystem.instance.playSoundTap();
        SetPopUpHistory();
    }

    public void BtnHistoryClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }


    // Popup Shop
    public void BtnShop()
    {
        OpenShopPopUp(EnumData.CurrencyType.silver);
    }


    // Popup Setting

    public void BtnSetting()
    {
        SetPopUpSetting();
    }

    public void BtnSettingClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        SetPopUpDefaultCondition();
        SetPopUpOverlay(true, false);
    }

    /// <summary>
    /// Only regular games can stand up. Sit and go and tournament show a notice instead.
    /// </summary>
    public void BtnSettingStandUp()
    {
        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            SetConfirmStandUp();
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not stand up in sit and go mode");
        }
        else if (StaticData.gameType == EnumData.PokerType.tournament)
        {
            GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not stand up in tournament mode");
        }
    }

    /// <summary>
    /// Regular games may always ask to leave. Sit and go and tournament may ask only before their
    /// session has started. ChangeTable below follows the same rule.
    /// </summary>
    public void BtnSettingLobby()
    {
        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            SetConfirmLobby();
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            if (!PokerGameplaySocketManager.instance.isSitAndGoStart)
            {
                SetConfirmLobby();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not go to lobby during sit and go session");
            }
        }
        else if (StaticData.gameType == EnumData.PokerType.tournament)
        {
            if (!PokerGameplaySocketManager.instance.isTournamentStart)
            {
                SetConfirmLobby();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not go to lobby during tournament session");
            }
        }
    }

    public void BtnSettingChangeTable()
    {
        if (StaticData.gameType == EnumData.PokerType.regular)
        {
            SetConfirmChangeTable();
        }
        else if (StaticData.gameType == EnumData.PokerType.sit_n_go)
        {
            if (!PokerGameplaySocketManager.instance.isSitAndGoStart)
            {
                SetConfirmChangeTable();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not exit table during sit and go session");
            }
        }
        else if (StaticData.gameType == EnumData.PokerType.tournament)
        {
            if (!PokerGameplaySocketManager.instance.isTournamentStart)
            {
                SetConfirmChangeTable();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtn("Notice", "You can not exit table during tournament session");
            }
        }
    }

    public void BtnSettingHands()
    {
        SetPopUpHands();
    }

    /// <summary>
    /// Closing the hand ranking returns to the settings popup rather than to the table.
    /// </summary>
    public void BtnSettingHandClose()
    {
        GlobalSystem.instance.playSoundEndTap();
        popUpSetting.SetActive(true);
        popUpHands.SetActive(false);
    }


    /// <summary>
    /// Flips the mute toggle and passes its inverse to the sound utility, so an on toggle turns
    /// effects off. The label then reads "Off". Music below works the same way.
    /// </summary>
    public void BtnSettingSound()
    {
        soundTog.isOn = !soundTog.isOn;
        GlobalSystem.instance.soundUtilityScript.turnSFX(!soundTog.isOn);
        ToggleStringChanger(txtSound, soundTog.isOn);
    }


    public void BtnSettingMusic()
    {
        musicTog.isOn = !musicTog.isOn;
        GlobalSystem.instance.soundUtilityScript.turnBGM(!musicTog.isOn);
        ToggleStringChanger(txtMusic, musicTog.isOn);
    }

    public void BtnEmo()
    {
        GlobalSystem.instance.playSoundTap();
        SetPopUpEmotRectangle();
    }

    /// <summary>
    /// Tapping the backdrop closes all popups unless the promo popup is showing. That popup closes
    /// only through HidePopUpPromo.
    /// </summary>
    public void BtnOverlay()
    {
        if (!PopUpPromo.activeSelf)
        {
            SetPopUpDefaultCondition();
            SetPopUpOverlay(true, false);
        }

    }

    /// <summary>
    /// Loads saved settings first, then stores their inverse in the toggles because isOn means
    /// muted.
    /// </summary>
    private void SetToggleStatus()
    {
        GlobalSystem.instance.LoadLocalSettingData();

        soundTog.isOn = !StaticData.localSettingData.isSoundON;
        musicTog.isOn = !StaticData.localSettingData.isMusicON;
        ToggleStringChanger(txtSound, soundTog.isOn);
        ToggleStringChanger(txtMusic, musicTog.isOn);
    }

    void ToggleStringChanger(Text target, bool targetValue)
    {
        if (targetValue)
        {
            target.text = "Off";
        }
        else
        {
            target.text = "On";
        }
    }

    /// <summary>
    /// Clears the static reference so other scripts do not reach a destroyed table controller.
    /// </summary>
    void OnDestroy()
    {
        pokerInstance = null;
    }
}
