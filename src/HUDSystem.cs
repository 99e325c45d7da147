/*
 * Runs the in-game HUD as a single shared instance: the three currency balances, the network
 * signal icon, the back and settings buttons, and timed sprite-sheet animations on the currency
 * and shop buttons. The first HUDSystem to run Start registers itself, then fills the balance
 * texts, schedules the animations, shows the last stored signal level and starts a ping coroutine.
 * Later copies destroy their own GameObject. Balances are read from StaticData by currency id into
 * working fields, and a second set of fields remembers what is on screen so that a refresh can
 * animate from the old value to the new one. Each ping result is mapped to a signal level from 0
 * to 2, which both picks the icon sprite and is saved in StaticData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HUDSystem : MonoBehaviour {

    /// <summary>
    /// Set by the first HUDSystem whose Start runs; it stays set, so any later HUDSystem removes
    /// itself.
    /// </summary>
    public static HUDSystem instance;
    
    // for animation 
    public SingleSpritesheetAnimation ssAnimSilver;
    public SingleSpritesheetAnimation ssAnimGold;
    public SingleSpritesheetAnimation ssAnimDiamond;
    public SingleSpritesheetAnimation ssAnimIngameShop;

    // pointer to the text object
    public Text silver;
    public Text gold;
    public Text diamond;

    // pointer to the button object
    public GameObject btnSilver;
    public GameObject btnGold;
    public GameObject btnDiamond;
    public GameObject btnIngameShop;

    // glow objects of the currency buttons
    public GameObject glowDiamond;
    public GameObject glowGold;
    public GameObject glowSilver;

    // button 
    public Image imageBackBtn;
    public Sprite spBackPressed;
    public Sprite spBackHighlighted;
    public Image imageSettingBtn;
    public Sprite spSettingPressed;
    public Sprite spSettingHighlighted;

    // signal
    public Image imageSignal;
    /// <summary>
    /// Indexed directly by signal level: 0 is used for failed or slow pings, 1 for medium and 2 for
    /// fast. Any level outside 0..2 throws IndexOutOfRangeException in UpdateSignal.
    /// </summary>
    public Sprite[] spritesSignal = new Sprite[3];

    // update chip logic 
    long silverLong;
    long goldLong;
    long diamondLong;
    long currSilver;
    long currGold;
    long currDiamond;

    // retry count 
    private int pingTimeOutCount = 0;

    // Yield for ping connection
    IEnumerator pingCoroutine;

	// Use this for initialization
	public void Start () {
        if (instance == null) {
            instance = this;
            // The stored signal status is shown before the first ping returns, so the icon carries
            // over from the previous HUD instead of starting blank.
            SetChips();
            AnimateChips();
            UpdateSignal(StaticData.signalStatus);

            // CoreAPI.instance must already exist here, because PingConnection is called on it
            // directly.
            pingCoroutine = CoreAPI.instance.PingConnection(PingConnectionCallback);
            StartCoroutine(pingCoroutine);

        } else {
            Destroy(gameObject);
        }
	}
	
    public void btn_Setting() {
        SceneUtility.ChangeScene("Setting");
    }

    public void btn_Back() {
        SceneUtility.BackToPreviousScene();
    }

    public void btn_Silver() {
        StaticData.clickedCurrency = EnumData.CurrencyType.silver;
        // Prepending "" to the enum stores its member name, for example "silver", under the
        // "chip_type" key. The same pattern is repeated for gold and diamond below.
        PlayerPrefs.SetString("chip_type", "" + EnumData.CurrencyType.silver);
        ChangeToShopBig();
    }
    public void btn_Gold() {
        StaticData.clickedCurrency = EnumData.CurrencyType.gold;
        PlayerPrefs.SetString("chip_type", "" + EnumData.CurrencyType.gold);
        ChangeToShopBig();
    }
    public void btn_Diamond() {
        StaticData.clickedCurrency = EnumData.CurrencyType.diamond;
        PlayerPrefs.SetString("chip_type", "" + EnumData.CurrencyType.diamond);
        ChangeToShopBig();
    }

    /// <summary>
    /// Needs GlobalSystem.instance and LobbySystem.instance, so these buttons only work in a scene
    /// that has a lobby.
    /// </summary>
    void ChangeToShopBig() {
        GlobalSystem.instance.playSoundTap();
        LobbySystem.instance.ShowPopupShop();
    }

    /// <summary>
    /// Scans the whole list, mapping id 1 to silver, 2 to gold and 3 to diamond. An id that is
    /// absent leaves the old value in place, and with duplicate ids the last entry wins. SaveData
    /// runs on every call.
    /// </summary>
    void GetChipValue() {
        for (int i = 0, l = StaticData.listStaticCurrency.Count; i < l; i++) {
            if(StaticData.listStaticCurrency[i].id == 1) {
                silverLong = StaticData.listStaticCurrency[i].value;
            }
            if(StaticData.listStaticCurrency[i].id == 2) {
                goldLong = StaticData.listStaticCurrency[i].value;
            }
            if(StaticData.listStaticCurrency[i].id == 3) {
                diamondLong = StaticData.listStaticCurrency[i].value;
            }
        }
        GlobalUtility.SaveData();
    }

    public void SetChips() {
        GetChipValue();

        // Only the silver text is checked for null and active state, so gold and diamond must be
        // assigned whenever silver is. If this branch is skipped, curr* keep older values, and the
        // next animation starts from them.
        if (silver != null && silver.gameObject.activeSelf) {
            silver.text = "" + GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(silverLong));
            gold.text = "" + GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(goldLong));
            diamond.text = "" + GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + GlobalUtility.CurrencyFormater(diamondLong));

            // Recording what is now displayed means a later SetGlobalChipAnimation counts up from
            // these numbers and not from zero.
            currSilver = silverLong;
            currGold = goldLong;
            currDiamond = diamondLong;
        } else {
            Debug.Log("no Currency Attached.");
        }
    }

    /// <summary>
    /// Animates each text from the shown value to the fresh one, then stores the fresh value as
    /// shown. For example, with 1000 shown and 1500 read, it calls AnimateText(1000, 1500) and
    /// currSilver becomes 1500. Each text needs a TextMoneyAnimation component.
    /// </summary>
    public void SetGlobalChipAnimation()
    {
        GetChipValue();
        if(silver.gameObject.activeSelf)
        {
            silver.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currSilver, silverLong);
            gold.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currGold, goldLong);
            diamond.gameObject.GetComponent<TextMoneyAnimation>().AnimateText(currDiamond, diamondLong);
            currSilver = silverLong;
            currGold = goldLong;
            currDiamond = diamondLong;
        }
    }

    public void SetGlowAnimation(bool state) {
        glowDiamond.SetActive(state);
    }

    /// <summary>
    /// A chipType of 1, 2 or 3 lights exactly one glow and turns off the other two. Any other value
    /// leaves all three glows as they are.
    /// </summary>
    public void SetChipGlowAnimation(bool state, int chipType){
        if (chipType == 1) {
            glowSilver.SetActive(true);
            glowGold.SetActive(false);
            glowDiamond.SetActive(false);
        } else if (chipType == 2) {
            glowSilver.SetActive(false);
            glowGold.SetActive(true);
            glowDiamond.SetActive(false);
        } else if (chipType == 3) {
            glowSilver.SetActive(false);
            glowGold.SetActive(false);
            glowDiamond.SetActive(true);
        }
    }

    //Fungsi ini untuk hidden glow animation utk currency buttons
    public void HideGlowAnimation() {
        glowSilver.SetActive(false);
        glowGold.SetActive(false);
        glowDiamond.SetActive(false);
    }

    public void UpdateSignal(int signalLevel) {
        // Saving the level in StaticData lets the next HUD's Start show the same icon.
        StaticData.signalStatus = signalLevel;
        imageSignal.sprite = spritesSignal[signalLevel];
    }

    /// <summary>
    /// Needs Start to have run first, so that pingCoroutine is set. A fresh enumerator is created
    /// because a stopped one cannot be resumed from the beginning.
    /// </summary>
    public void RestartPingCoroutine()
    {
        StopCoroutine(pingCoroutine);
        pingCoroutine = CoreAPI.instance.PingConnection(PingConnectionCallback);
        StartCoroutine(pingCoroutine);
    }

	/// <summary>
	/// A negative ping means failure. Otherwise, 0–300 ms gives level 2, 301–900 ms gives level 1,
	/// and anything above 900 ms gives level 0. For example, 450 ms shows level 1. On failures the
	/// counter goes 0→1→2, and the third consecutive failure resets it to 0 and logs.
	/// </summary>
	public void PingConnectionCallback(int ping) {
		if (ping == -1 || ping < 0) {
			UpdateSignal (0);
            if (pingTimeOutCount == 2) {
                pingTimeOutCount = 0;
                Debug.Log("PANGGIL SINGLE POP UP DI HUD SYSTEM");
            } else {
                pingTimeOutCount++;
            }
        } else if (ping < 301) {
            pingTimeOutCount = 0;
			UpdateSignal (2);//GREEN
		} else if (ping < 901) {
            pingTimeOutCount = 0;
			UpdateSignal (1);//YELLOW
		} else {
            pingTimeOutCount = 0;
			UpdateSignal (0);//RED
		}
	}
    
    public void backPressed() {
        imageBackBtn.sprite = spBackPressed;
    }

    public void backHighlighted() {
        imageBackBtn.sprite = spBackHighlighted;
    }

    public void settingPressed() {
    }

    public void settingHighlighted() {
    }

    /// <summary>
    /// The three currency animations are one-shot calls, staggered at 1, 2 and 3 seconds, and are
    /// gated only on ssAnimSilver being assigned. The shop animation repeats every 5 seconds after
    /// a 1 second delay. Invoke looks methods up by name, so renaming the methods below breaks
    /// these calls without a compile error.
    /// </summary>
    void AnimateChips()
    {
        if (ssAnimSilver != null)
        {
            Invoke("AnimateSilver", 1f);
            Invoke("AnimateGold", 2f);
            Invoke("AnimateDiamond", 3f);
        }

        if (ssAnimIngameShop != null)
        {
            InvokeRepeating("AnimateIngameShop", 1f, 5f);
        }
    }

    void AnimateSilver()
    {
        // The button's active state is checked when the invoke fires, not when it was scheduled.
        // The same check is made in the three methods below.
        if (btnSilver.activeSelf)
        {
            ssAnimSilver.Init();
        }
    }

    void AnimateGold()
    {
        if (btnGold.activeSelf)
        {
            ssAnimGold.Init();
        }
    }

    void AnimateDiamond()
    {
        if (btnDiamond.activeSelf)
        {
            ssAnimDiamond.Init();
        }
    }

    void AnimateIngameShop()
    {
        if (btnIngameShop.activeSelf)
        {
            ssAnimIngameShop.Init();
        }
    }
}
