/*
 * Drives one seat at the poker table, which shows either an empty-seat selector or an occupied
 * player panel. SetShowPlayer fills and places the panel from a PokerPlayerData, and later calls
 * update status, chips, bets, cards and gifts. Chip tweens run between the home positions that
 * Init records and the dealer's transforms, and ResetChip later hides the chips and returns them
 * home. A turn timer drains a fill image through repeated invokes until StopTimer cancels them.
 * Init must run before any chip animation, because the chips' home positions are only read there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EnumData;
using UnityEngine;
using UnityEngine.UI;


public class PokerPlayer : MonoBehaviour
	{
	public GameObject seatSelector;

	public GameObject player;
	public GameObject timeBackground;
	public GameObject foldCondition;
	public GameObject backgroundBet;
	public GameObject textHoverBet;
	public GameObject backgroundSidePot;

	public Image timeForeground;
	public Image profilePicture;
	public Image profileGlow;
	public Image iconGift;
	public Image iconEmo;
	public Image iconBadge;
	public Image iconBet;
	public Text txtName;
	public Text txtChip;
	public Text txtStatus;
	public Text txtBet;
	public Text txtSidePotPlayer;

	public GameObject parentCard;
	public GameObject firstCard;
	public GameObject secondCard;
	public Image firstCardCover;
	public Image secondCardCover;

	public GameObject playerChip;
	public GameObject playerSideChip;
	public GameObject dealerIcon;

	public Text pokerSitHere;

	/// <summary>
	/// Length in seconds of each chip move and of each half of the card flip; ResetChip waits this
	/// plus 0.5 seconds.
	/// </summary>
	private float timeLapse = 0.35f;

	/// <summary>
	/// Rises by the same step that Timer removes from the fill, so it ends near 1 (the fraction of
	/// the turn used), not a count of seconds.
	/// </summary>
	[HideInInspector] public float remainingTime;
	   
	private Action delegateAct;

	/// <summary>
	/// Last chip count shown, used by SetChip as the start value of its counting animation.
	/// </summary>
	private long currChip;
	private int seatID;
	/// <summary>
	/// Turn length in seconds set by SetTimer; Timer divides its tick by it.
	/// </summary>
	private float interval;
	/// <summary>
	/// World position of the chip object when Init ran; tweens return to it, and ResetChip snaps
	/// back to it.
	/// </summary>
	private Vector3 playerChipTransform;
	private Vector3 playerSideChipTransform;

	public PokerPlayerData playerData;

	public int SeatID
		{
		get
			{
			return seatID;
		}
		}

	/// <summary>
	/// Captures the chip home positions, so any layout change to the chips after this call is not
	/// picked up by the chip animations.
	/// </summary>
	public void Init(int index)
		{
		seatID = index;
		playerChipTransform = playerChip.transform.position;
		playerSideChipTransform = playerSideChip.transform.position;
		}


	/// <summary>
	/// Callback for CoreAPI.LoadImage; the picture stays hidden until a sprite arrives here.
	/// </summary>
	private void ImageLoader(Sprite sp)
		{
		profilePicture.sprite = sp;
		profilePicture.enabled = true;
		}

	public void SetHideAll()
		{
		seatSelector.SetActive(false);
		player.SetActive(false);
		}

	public void SetShowSeatSelector()
		{
		seatSelector.SetActive(true);
		player.SetActive(false);
		}

	/// <summary>
	/// Places the panel at the layout slot for the data's seat; seatPosition is 1-based, so seat 1
	/// reads listParentPlay[0].
	/// </summary>
	public void SetShowPlayer(PokerPlayerData data)
		{
		Debug.Log("Showing player " + data.playerID + ", " + data.playerName);
		PokerSystem instance = PokerSystem.pokerInstance;

		playerData = data;

		player.GetComponent<RectTransform>().anchoredPosition = instance.listParentPlay[playerData.seatPosition - 1].GetComponent<RectTransform>().anchoredPosition;
		player.GetComponent<RectTransform>().localEulerAngles = instance.listParentPlay[playerData.seatPosition - 1].GetComponent<RectTransform>().localEulerAngles;
		player.transform.localScale = Vector3.one;

		seatSelector.SetActive(false);
		player.SetActive(true);

		// The load runs as a coroutine, and the picture is disabled further down, so it appears
		// only when ImageLoader gets the sprite.
		StartCoroutine(CoreAPI.instance.LoadImage(playerData.playerURLProfilePicture, ImageLoader));

		// set badge achievement
		if(playerData.achievementId == 0) {
			iconBadge.enabled = false;
			} else {
			iconBadge.enabled = true;
			// Linear search for the first badge with a matching id; a keyword of "0" or no match
			// leaves the badge enabled with whatever sprite it already had.
			List<BadgeAchievementData> listSource = StaticData.badgeList;

			for(int i = 0; i < listSource.Count; i++) {
				if(listSource[i].id == playerData.achievementId) {
					if(listSource[i].keyword != "0") {
						iconBadge.sprite = BadgeManager.instance.LoadSprite(listSource[i].keyword);
						}
					break;
					}
				}
			}

		// Clears every per-seat visual so nothing left by a previous occupant of this seat stays
		// visible.
		timeBackground.SetActive(false);
		timeForeground.gameObject.SetActive(false);
		foldCondition.SetActive(false);
		profilePicture.enabled = false;
		iconGift.enabled = false;
		iconEmo.enabled = false;
		AssignChipSprite();
		textHoverBet.SetActive(false);
		txtBet.text = string.Empty;

		ShowBetAnimationActive(false);

		txtName.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + playerData.playerName);

		string chips = GlobalUtility.CurrencyFormater(playerData.playerChips);
		txtChip.text = GlobalUtility.ColorTextConverter(ColorTextType.white, string.Empty + chips);

		// Seeds currChip so the next SetChip animates from this amount, not from a stale value.
		currChip = playerData.playerChips;

		txtName.enabled = true;
		txtStatus.enabled = false;
		}

	public void ShowHandCard()
		{
		parentCard.SetActive(true);
		}

	public void HideHandCard()
		{
		parentCard.SetActive(false);
		}

	public void ShowDealerIcon()
		{
		dealerIcon.SetActive(true);
		}

	public void HideDealerIcon()
		{
		dealerIcon.SetActive(false);
		}

	public void SetCardCover(bool isCoverCard1, bool isCoverCard2)
		{
		firstCardCover.enabled = isCoverCard1;
		secondCardCover.enabled = isCoverCard2;
		}

	/// <summary>
	/// A null sprite hides that card instead of showing an empty image.
	/// </summary>
	public void SetCardSprite(Sprite cardOneSprite, Sprite cardTwoSprite)
		{
		if(cardOneSprite != null)
			{
			firstCard.GetComponent<Image>().sprite = cardOneSprite;
			firstCard.GetComponent<Image>().enabled = true;
			} else
			{
			firstCard.GetComponent<Image>().enabled = false;
			}
		if(cardTwoSprite != null)
			{
			secondCard.GetComponent<Image>().sprite = cardTwoSprite;
			secondCard.GetComponent<Image>().enabled = true;
			} else
			{
			secondCard.GetComponent<Image>().enabled = false;
			}

		}

	/// <summary>
	/// Flip effect: the card parent turns to 90 degrees (edge-on) over timeLapse, then back to 0;
	/// the coroutine swaps in the real faces at timeLapse, while the cards are edge-on. With 0.35
	/// the swap happens at 0.35 s and the flip ends at 0.7 s.
	/// </summary>
	public void AnimatePlayerCardSprite(Sprite backCardSprite, Sprite spriteOne, Sprite spriteTwo)
		{
		DOTween.Init();
		firstCard.GetComponent<Image>().sprite = backCardSprite;
		secondCard.GetComponent<Image>().sprite = backCardSprite;
		ShowHandCard();
		StartCoroutine(ChangeSpriteAndTransform(timeLapse, spriteOne, spriteTwo));

		Sequence addingChipSequence = DOTween.Sequence();
		addingChipSequence.Append(parentCard.gameObject.transform.DORotate(
			new Vector3(0, 90f, 0), timeLapse))
			.Append(parentCard.gameObject.transform.DORotate(
			new Vector3(0, 0, 0),
			timeLapse));
		}

	IEnumerator ChangeSpriteAndTransform(float timeLapse, Sprite firstCardSpriteLocal, Sprite secondCardSpriteLocal)
		{
		yield return new WaitForSeconds(timeLapse);
		firstCard.GetComponent<Image>().sprite = firstCardSpriteLocal;
		secondCard.GetComponent<Image>().sprite = secondCardSpriteLocal;
		}

	void AssignChipSprite()
		{
		// All three chip images take the sprite for the selected table's blind currency.
		GlobalSystem.instance.SpriteChipFormatter(playerChip.transform.GetComponent<Image>(), (int)StaticData.selectedTableData.blindCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter(playerSideChip.transform.GetComponent<Image>(), (int)StaticData.selectedTableData.blindCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter(iconBet, (int)StaticData.selectedTableData.blindCurrencyId);
		}

	/// <summary>
	/// Puts the chips on the dealer's transforms and tweens them back to their home positions. The
	/// side chip moves only when a side destination is given and the current side pot is nonzero.
	/// </summary>
	public void AnimateChipFromDealer(Transform destinationChips, Transform destinationSideChips)
		{
		if(destinationSideChips != null)
			{
			if(PokerSystem.pokerInstance.curSidePot != 0) {
				playerSideChip.SetActive(true);
				playerSideChip.transform.position = destinationSideChips.position;
				playerSideChip.transform.DOMove(playerSideChipTransform, timeLapse);
				}
				playerChip.SetActive(true);
				playerChip.transform.position = destinationChips.position;
				DOTween.Init();
				playerChip.transform.DOMove(playerChipTransform, timeLapse);
			// Each call starts its own ResetChip, so chips hide about 0.85 s after the latest move
			// (0.35 + 0.5).
			try { StartCoroutine("ResetChip"); }
			catch(Exception) { GlobalUtility.DebugLog("Exception"); }
			} else
			{
			playerChip.SetActive(true);
			playerChip.transform.position = destinationChips.position;
			DOTween.Init();
			playerChip.transform.DOMove(playerChipTransform, timeLapse);
			try { StartCoroutine("ResetChip"); }
			catch(Exception) { GlobalUtility.DebugLog("Exception"); }
			}
		}

	/// <summary>
	/// Tweens the chips from where they stand to the dealer; the side chip goes only with a side
	/// destination and a nonzero side pot.
	/// </summary>
	public void AnimateChipToDealer(Transform destinationChips, Transform destinationSideChips)
		{
		if(destinationSideChips != null) {
			if(PokerSystem.pokerInstance.curSidePot != 0) {
				playerSideChip.SetActive(true);
				playerSideChip.transform.DOMove(destinationSideChips.position, timeLapse);
				}
				playerChip.SetActive(true);
				DOTween.Init();
				playerChip.transform.DOMove(destinationChips.position, timeLapse);
			try
				{
				StartCoroutine("ResetChip");
				}
			catch(Exception)
				{
				GlobalUtility.DebugLog("Exception");
				}
			} else
			{
			playerChip.SetActive(true);
			DOTween.Init();
			playerChip.transform.DOMove(destinationChips.position, timeLapse);
			try
				{
				StartCoroutine("ResetChip");
				}
			catch(Exception)
				{
				GlobalUtility.DebugLog("Exception");
				}
			}
		}

	/// <summary>
	/// Waits 0.5 s past the 0.35 s tween, then hides both chips and puts them back at the positions
	/// Init recorded, ready for the next animation.
	/// </summary>
	IEnumerator ResetChip()
		{
		yield return new WaitForSeconds(timeLapse + 0.5f);
		playerChip.SetActive(false);
		playerSideChip.SetActive(false);
		playerChip.transform.position = playerChipTransform;
		playerSideChip.transform.position = playerSideChipTransform;
		}

	void ShowBetAnimationActive(bool isActive)
		{
		backgroundBet.SetActive(isActive);
		}

	/// <summary>
	/// The "-" prefix marks chips put in; ShowPlayerWinChipText uses "+" for chips won.
	/// </summary>
	public void ShowPlayerBetText(long value)
		{
		textHoverBet.GetComponent<Text>().text = "-" + GlobalUtility.CurrencyFormater(value);
		textHoverBet.SetActive(true);
		}

	public void ShowPlayerWinChipText(long value)
		{
		textHoverBet.GetComponent<Text>().text = "+" + GlobalUtility.CurrencyFormater(value);
		textHoverBet.SetActive(true);
		}

	/// <summary>
	/// Hides the fold overlay and shows name and status first, then each case adjusts them. waiting
	/// and empty hide the status, fold adds the overlay and hides the cards, and an unlisted type
	/// keeps the previous status text visible.
	/// </summary>
	public void SetStatus(PokerPlayerActionType actionType)
		{
		foldCondition.SetActive(false);
		txtName.enabled = true;
		txtStatus.enabled = true;

		switch(actionType)
			{
			case PokerPlayerActionType.waiting:
				txtName.enabled = true;
				txtStatus.enabled = false;
				break;

			case PokerPlayerActionType.check:
				txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.green, "Check");
				break;

			case PokerPlayerActionType.call:
				txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.green, "Call");
				break;

			case PokerPlayerActionType.all_in:
				txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.orange, "All in");
				break;

			case PokerPlayerActionType.raise:
				txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.blue, "Raise");
				break;

			case PokerPlayerActionType.fold:
				txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.red, "Fold");
				foldCondition.SetActive(true);
				HideHandCard();
				break;
			case PokerPlayerActionType.empty:
				txtStatus.enabled = false;
				txtName.enabled = true;
				break;

			default:
				break;
			}
		}

	public void turnProfileGlowOn()
		{
		profileGlow.enabled = true;
		}

	public void turnProfileGlowOff()
		{
		profileGlow.enabled = false;
		}

	/// <summary>
	/// Counts from the old to the new amount only while the panel is active; otherwise it writes
	/// formatted text at once without the white colour tag.
	/// </summary>
	public void SetChip(long chip)
		{
		if(player.activeSelf) {
			txtChip.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currChip, chip);
			} else {
			txtChip.text = string.Empty + GlobalUtility.CurrencyFormater(chip);
			}
		currChip = chip;
		}

	public void SetWaitForGameBegin()
		{
		foldCondition.SetActive(true);
		HideHandCard();
		txtStatus.enabled = true;
		txtStatus.text = GlobalUtility.ColorTextConverter(ColorTextType.gold, "Wait");
		}

	public void SetUIGameBegin()
		{
		foldCondition.SetActive(false);
		txtName.enabled = true;
		txtStatus.enabled = false;
		}

	public void SetGift(Sprite gift, bool isActive = true)
		{
		iconGift.sprite = gift;
		iconGift.enabled = isActive;
		}

	/// <summary>
	/// A bet of zero or less changes nothing, and the bet background stays as it was. The number
	/// counts up from 0 only when the panel is active and txtBet is enabled.
	/// </summary>
	public void SetBet(long bet)
		{
		if(bet > 0) {
			ShowBetAnimationActive(true);
			ShowPlayerBetText(bet);
			if(player.activeSelf && txtBet.enabled) {
				txtBet.gameObject.SetActive(true);
				txtBet.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(0, bet);
				}
			}
		}

	/// <summary>
	/// Writes the raw number without currency formatting, unlike SetBet.
	/// </summary>
	public void setPlayerBetText(long bet)
		{
		if(bet > 0) {
			backgroundBet.SetActive(true);
			txtBet.text = string.Empty + bet;
			}
		}

	public void HideBet()
		{
		ShowBetAnimationActive(false);
		}

	public void ShowSidePotBet(long sidePot)
		{
		Debug.Log("SHOW SIDE POT");
		this.backgroundSidePot.SetActive(true);
		this.txtSidePotPlayer.text = "Side Pot:\n" + sidePot;
		Debug.Log("SIDE POT: " + sidePot);
		}

	public void HideSidePotBet()
		{
		this.backgroundSidePot.SetActive(false);
		}

	/// <summary>
	/// Ticks about 30 times a second from 0.1 s. Each tick removes (1/30)/interval from the fill,
	/// so with interval 20 the step is 1/600 and a full bar empties in about 20 s. The warning
	/// sound fires at interval - 5, here 15 s.
	/// </summary>
	public void SetTimer(float waitingTime, Action act)
		{
		interval = waitingTime;
		remainingTime = 0;

		delegateAct = act;
		timeBackground.SetActive(true);
		timeForeground.gameObject.SetActive(true);
		SetStatus(PokerPlayerActionType.waiting);
		InvokeRepeating("Timer", 0.1f, 0.033333335f);
		Invoke("TimerSound", interval - 5);
		}

	/// <summary>
	/// CancelInvoke stops every pending invoke on this component, including the queued TimerSound
	/// and the repeating Timer; the fill goes back to 1 for the next turn.
	/// </summary>
	public void StopTimer()
		{
		CancelInvoke();
		GlobalSystem.instance.StopSFX();
		timeBackground.SetActive(false);
		timeForeground.gameObject.SetActive(false);
		timeForeground.fillAmount = 1;
		SetStatus(PokerPlayerActionType.waiting);
		}

	/// <summary>
	/// Reads the current fill, so the bar drains from whatever fillAmount SetTimer found; once it
	/// reaches 0 or less, StopTimer ends the repeat.
	/// </summary>
	void Timer()
		{
		float currTime = timeForeground.fillAmount;

		//fix the animation if we're still in between time (currTime) is more than 0.
		if(currTime > 0)
			{
			currTime -= 0.033333335f / interval;
			remainingTime += 0.033333335f / interval;

			timeForeground.fillAmount = currTime;
			}else
			{
			StopTimer();
			}
		}

	void TimerSound()
		{
		GlobalSystem.instance.playSoundClipType(EnumData.SfxType.timeUp);
		}


	/// <summary>
	/// Button Prefab seat
	/// </summary>
	public void BtnSelectSeat()
		{
		// Currency ids are 1-based, so id 1 reads listStaticCurrency[0]; the seat is taken only if
		// that balance covers the table's buy-in, otherwise the need-chips prompt appears.
		int currencyIndex = (int)StaticData.selectedTableData.blindCurrencyId - 1;
		PokerSystem instance = PokerSystem.pokerInstance;

		if(StaticData.listStaticCurrency[currencyIndex].value >= StaticData.selectedTableData.buy_In) {
			instance.SetSelectedSeat(seatID);
			} else {
			instance.SetConfirmNeedChips();
			}
		}

	public void BtnShowShortcut()
		{
		// Opens this player's profile only once the local player is seated; otherwise the tap does
		// nothing.
		if(PokerGamePlaySystem.instance.isSit) {
			GlobalSystem.instance.playSoundTap();
			StaticData.isEmotSelf = false;
			PokerSystem.pokerInstance.SetProfile(playerData);
			}
		}
	}
