/*
 * Drives one seat's display at the poker table. Init binds a PokerPlayerData, starts the avatar
 * load, resolves the badge and puts the seat into the waiting, folded look. After that the table
 * code switches between SetWaitForGameBegin and SetUIGameBegin, shows bets and side pots, and runs
 * a turn timer. The timer drains timeForeground's fill with InvokeRepeating ticks and calls the
 * supplied action when the fill is empty. Chip tweens share the stored home positions with the
 * ResetChip coroutine, which hides the chips and puts them back after each animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class PokerIngamePlayerFrame : MonoBehaviour
{
	public GameObject playerChip, playerSideChip;
	public GameObject textHover;
	public GameObject frameBetSidePot;
	public Text frameBetSidePotText;
	public GameObject foldCondition;
    public Image foldCard1;
    public Image foldCard2;
	public GameObject timeBackground;
	public Image timeForeground;
	public Image profilePicture;
    public Text txtName;
    public Image iconPlayerEmo;
    public Image iconGift;
    public Image iconBadge;
    public GameObject frameBet;
    public Image iconBet;
    public Text txtBet;

	[HideInInspector]
	public Vector3 playerChipTransform, playerSideChipTransform;

	/// <summary>
	/// Length in seconds of every chip DOMove. ResetChip waits this plus 0.5 s, which is 0.85 s
	/// with the default.
	/// </summary>
	private float timeLapse = 0.35f;
	private PokerPlayerData playerData;
    /// <summary>
    /// Action run once, when the timer fill runs out.
    /// </summary>
    private System.Action delegateAct;
	/// <summary>
	/// Timer length in seconds. It scales the fill step of each tick and sets when the warning
	/// sound plays.
	/// </summary>
	private float interval;
    /// <summary>
    /// Name kept from Init so that SetUIGameBegin can put it back after the waiting text has
    /// replaced txtName.
    /// </summary>
    private string tempName;

    //init frame with param
	public void Init (PokerPlayerData data) 
	{
		playerData = data;
        tempName = playerData.playerName;

        // The avatar loads only when its URL is non-empty. ImageLoader switches the image on when
        // the sprite arrives, so a player without a URL keeps the image as the scene left it.
        if (!string.IsNullOrEmpty(playerData.playerURLProfilePicture))
            StartCoroutine(CoreAPI.instance.LoadImage(playerData.playerURLProfilePicture, ImageLoader));

        Debug.Log("badge : " + playerData.playerURLIconBadge);
        // Badge id 0 means no badge. Any other id switches the icon on and finds the entry by
        // linear search in StaticData.badgeList. If no entry matches, or the match's keyword is
        // "0", the icon stays enabled with whatever sprite it already had.
        if (playerData.achievementId == 0)
        {
            iconBadge.enabled = false;
        }
        else
        {
            iconBadge.enabled = true;
            
            List<BadgeAchievementData> badgeList = StaticData.badgeList;
            int count = badgeList.Count;
            for (int a = 0; a < count; a++)
            {
                if(badgeList[a].id == playerData.achievementId)
                {
                    Debug.Log("Found achievement data");
                    if (badgeList[a].keyword != "0")
                    {
                        Debug.Log("get badge keyword");
                        iconBadge.sprite = BadgeManager.instance.LoadSprite(badgeList[a].keyword);
                        Debug.Log("keyword : " + badgeList[a].keyword);
                    }
                    break;
                }
            }
        }

        // Every newly initialised seat starts waiting: the translated wait text replaces the name,
        // the fold overlay is on and the bet frame is hidden.
        SetWaitForGameBegin();

        AssignChipSprite();

        // Positions are read after the chip sprites are set. They are the resting spots that
        // ResetChip returns the chips to after AnimateChipToDealer.
        playerChipTransform = playerChip.transform.position;
        playerSideChipTransform = playerSideChip.transform.position;
    }

    //set player image profile
    void ImageLoader(Sprite sp)
    {
        profilePicture.sprite = sp;
        profilePicture.enabled = true;
    }

    //set badge player
    void BadgeLoader(Sprite sp)
    {
        iconBadge.sprite = sp;
        iconBadge.enabled = true;
    }

    //set bet for pot
    public void setSidePotBet(long sidePotBet)
    {
        // The side pot shows the raw number without currency formatting, unlike the bet hover
        // text.
        frameBetSidePotText.text = "Side Pot:\n" + sidePotBet.ToString();
        frameBetSidePot.SetActive(true);
    }

    public void hideSidePotBet()
    {
        frameBetSidePot.SetActive(false);
    }

    //set state wait for match before
    public void SetWaitForGameBegin()
    {
        LanguageManager.instance.SafeTranslateText(txtName, "poker_wait");

        SetPlayerFold(true);
    }

    //set state ready for match/in match
    public void SetUIGameBegin()
    {
        txtName.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + tempName);

        SetPlayerFold(false);
    }

    public void HideBet()
    {
        txtBet.text = string.Empty;
        frameBet.SetActive(false);
    }

    /// <summary>
    /// Bets of zero or less change nothing and leave the frame as it was. A positive bet shows the
    /// frame, writes "-" plus the amount into the hover text and, when txtBet is enabled, counts
    /// the bet text up from 0 to the bet.
    /// </summary>
    public void SetBetValue(long bet)
    {
        if (bet > 0)
        {
            frameBet.SetActive(true);

            ShowPlayerBetText(bet);
            if (txtBet.enabled)
            {
                txtBet.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(0, bet);
            }
        }
    }

	/// <summary>
	/// Both fold card images follow the overlay. The bet frame is hidden either way, so passing
	/// false also clears any bet that is shown.
	/// </summary>
	public void SetPlayerFold(bool isActive)
	{
		foldCondition.SetActive(isActive);
        foldCard1.enabled = isActive;
        foldCard2.enabled = isActive;
        frameBet.SetActive(false);
    }

    public void SetPlayerCardFold(bool isFoldCard1, bool isFoldCard2)
    {
        foldCard1.enabled = isFoldCard1;
        foldCard2.enabled = isFoldCard2;
    }

    //set gift icon
	public void SetGift(Sprite newGift, bool isActive = true)
    {
        iconGift.sprite = newGift;
		iconGift.enabled = isActive;
    }

    //set badge icon
	public void SetBadge(Sprite badge, bool isActive = true)
	{
        iconBadge.sprite = badge;
		iconBadge.enabled = isActive;
	}

	public void OpenProfilePlayer()
	{
		// Marks the profile as opened from the table, so PokerIngameProfile.SetListEmo builds its
		// list from emoticon items instead of top gifts.
		StaticData.isEmotSelf = true;
		PokerSystem.pokerInstance.SetProfile(playerData);
	}

    /// <summary>
    /// The fill is not reset here; it starts where StopTimer left it, which is 1 after any earlier
    /// stop. Ticks begin 0.1 s later and repeat every 1/30 s. The warning sound is set for 5 s
    /// before the end: with a 15 s interval it plays at 10 s.
    /// </summary>
    public void SetTimer(float waitingTime, System.Action act)
    {
        interval = waitingTime;
        delegateAct = act;
        timeBackground.SetActive(true);
        timeForeground.gameObject.SetActive(true);
        InvokeRepeating("Timer", 0.1f, 0.033333335f);
        Invoke("TimerSound", interval - 5f);
    }

    public void StopTimer()
	{
		// CancelInvoke with no arguments cancels every Invoke and InvokeRepeating on this
		// component, so the Timer ticks and a pending TimerSound stop together.
		CancelInvoke ();
        GlobalSystem.instance.StopSFX();
        timeBackground.SetActive(false);
		timeForeground.gameObject.SetActive(false);
		// Refilling here lets the next SetTimer start from full.
		timeForeground.fillAmount = 1f;
	}

	//Fill amount for timer
	void Timer ()
    {
		float temp = timeForeground.fillAmount;
        if (temp > 0f)
        {
			// Each tick removes (1/30)/interval, so the fill reaches zero after about interval
			// seconds. For example, interval 15 gives a step near 0.00222 and about 450 ticks.
			temp -= 0.033333335f / interval;
			timeForeground.fillAmount = temp;
        }
        else
        {
            // The stop runs before the callback, so the timer is already hidden and refilled when
            // delegateAct runs, and the callback can start a new timer.
            StopTimer();
            Debug.Log("the cibaiiiii :" + timeForeground.fillAmount);
			Debug.Log("TIME'S UP");
			delegateAct.Invoke ();
		}
	}

    private void TimerSound()
    {
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.timeUp);
    }

	void ShowPlayerBetText(long value)
    {
		textHover.GetComponent<Text>().text = "-"+GlobalUtility.CurrencyFormater(value);
		textHover.SetActive(true);
	}

    public void ShowPlayerWinChipText(long value)
    {
        textHover.GetComponent<Text>().text = "+"+GlobalUtility.CurrencyFormater(value);
        textHover.SetActive(true);
    }

	//get chip image
	void AssignChipSprite ()
    {
        // All three chip images get the chip sprite for the selected table's blind currency.
        GlobalSystem.instance.SpriteChipFormatter(iconBet, (int)StaticData.selectedTableData.blindCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter (playerChip.transform.GetComponent<Image> (), (int)StaticData.selectedTableData.blindCurrencyId);
		GlobalSystem.instance.SpriteChipFormatter (playerSideChip.transform.GetComponent<Image> (), (int)StaticData.selectedTableData.blindCurrencyId);
	}

    //chip animation from dealer
    public void AnimateChipFromDealer(Transform destinationChips, Transform destinationSideChips)
    {
        // The side chip moves only when a side destination is given and the current side pot is
        // non-zero; the main chip always moves. Each branch records the chip's current spot as
        // home, jumps the chip to the destination and tweens it back home over timeLapse.
        if (destinationSideChips != null)
        {
            if (PokerSystem.pokerInstance.curSidePot != 0)
            {
                playerSideChipTransform = playerSideChip.transform.position; playerSideChip.SetActive(true);
                playerSideChip.transform.position = destinationSideChips.position;
                this.playerSideChip.transform.DOMove(playerSideChipTransform, timeLapse);
            }

            playerChipTransform = playerChip.transform.position;
            playerChip.SetActive(true);
            playerChip.transform.position = destinationChips.position;
            DOTween.Init();
            this.playerChip.transform.DOMove(playerChipTransform, timeLapse);

            try
            {
                StartCoroutine("ResetChip");
            }
            catch (System.Exception)
            {
                Debug.Log("Exception");
            }

        }
        else
        {

            playerChipTransform = playerChip.transform.position;
            playerChip.SetActive(true);
            playerChip.transform.position = destinationChips.position;
            DOTween.Init();
            this.playerChip.transform.DOMove(playerChipTransform, timeLapse);

            try
            {
                StartCoroutine("ResetChip");
            }
            catch (System.Exception)
            {
                Debug.Log("Exception");
            }

        }
    }
    //chip animation to dealer
    public void AnimateChipToDealer(Transform destinationChips, Transform destinationSideChips)
    {
        // Chips move from where they are to the destinations. ResetChip then returns them to the
        // home positions recorded earlier, not to positions taken here.
        if (destinationSideChips != null)
        {
            if (PokerSystem.pokerInstance.curSidePot != 0)
            {
                playerSideChip.SetActive(true);
                playerSideChip.transform.DOMove(destinationSideChips.position, timeLapse);
            }

            playerChip.SetActive(true);
            DOTween.Init();
            this.playerChip.transform.DOMove(destinationChips.position, timeLapse);

            try
            {
                StartCoroutine("ResetChip");
            }
            catch (System.Exception)
            {
                Debug.Log("Exception");
            }
        }
        else
        {
            playerChip.SetActive(true);
            DOTween.Init();
            this.playerChip.transform.DOMove(destinationChips.position, timeLapse);

            try
            {
                StartCoroutine("ResetChip");
            }
            catch (System.Exception)
            {
                Debug.Log("Exception");
            }
        }
    }

	//Chip animation Reset
	IEnumerator ResetChip()
	{
		// Waits for the tween plus 0.5 s, then hides both chips and snaps them home. The side chip
		// is reset even if it did not move.
		yield return new WaitForSeconds (timeLapse + 0.5f);
		playerChip.SetActive (false);
		playerSideChip.SetActive (false);
		playerChip.transform.position = playerChipTransform;
		playerSideChip.transform.position = playerSideChipTransform;
	}
}
