/*
 * Drives the lobby achievement panel. It downloads the achievement list, splits it by titleId into
 * title and chip entries, stores both in StaticData, and builds one row per entry for whichever
 * tab's toggle is on. Title rows call ShowDetail, which opens a popup, and chip rows call
 * ShowDetailChip, which fills a side reward panel; both lead to ClaimRewards, which sends a claim
 * only for entries in the cleared state. A successful claim updates the stored currency and shows
 * a popup whose button runs refreshList, which resets the cache flags and downloads again. Until
 * then, isDataDownloaded, isTitleGenerated and isChipsGenerated let tab switches reuse the rows
 * already built.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CasinoMiniJSON;

internal class ClaimAchievementAPIResponse : APIResponse
{
    public int status;
    public string message;
    public int reward;
    public string title;
    public string urlBadge;
    public int coinType;
    public int achievementId;
    public List<CurrencyData> listCurrency = new List<CurrencyData>();
}

internal class LobbyAchievementAPIResponse : APIResponse
{
    public List<AchievementData> achievementDataList = new List<AchievementData>();
}

/// <summary>
/// Result of GetAllAchievementParser. The badge list holds entries with a positive titleId and the
/// coin list holds all others.
/// </summary>
internal class AchievementAPIResponse : APIResponse{
	public List<AchievementData> listAchievementBadgeData = new List<AchievementData>();
	public List<AchievementData> listAchievementCoinData = new List<AchievementData>();
}

/// <summary>
/// Result of ClaimRewardParser. ClaimRewardCallback casts the response to this type, so the parser
/// must return it.
/// </summary>
internal class ClaimRewardAchievementAPIResponse : APIResponse{
	public int status;
	public string message;
	public int reward;
	public string title;
	public string urlBadge;
	public int coinType;
	public int achievementId;
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}

public class LobbyAchievement : MonoBehaviour {

    public Toggle isTitle, isChips;
    public GameObject contentTitleAchievement, contentChipsAchievement, popupDetail, overlayDetail;

    /// <summary>
    /// Set by GetAllAchievementParser once the list has been parsed. While true, GetAllAchievement
    /// returns at once; only refreshList clears it.
    /// </summary>
    bool isDataDownloaded;
    /// <summary>
    /// True once title rows are built. CreateTitle then only resets the scroll position until
    /// refreshList clears the flag.
    /// </summary>
    bool isTitleGenerated;
    /// <summary>
    /// Chip-tab counterpart of isTitleGenerated, checked by CreateChips.
    /// </summary>
    bool isChipsGenerated;

    [Header("Prefabs")]
    public ScrollRect titleScrollRect;
    public Transform titleAchievementsParent;
    public GameObject titleAchievementPrefab;
    /// <summary>
    /// Rows this component instantiated for the title tab, kept so that ClearList can destroy them
    /// before a rebuild.
    /// </summary>
    List<GameObject> listCreatedObjectTitle = new List<GameObject>();
    public ScrollRect chipsScrollRect;
    public Transform chipsAchievementsParent;
    public GameObject chipsAchievementPrefab;
    List<GameObject> listCreatedObjectChips = new List<GameObject>();

    [Header("Panel Rewards Chip")]
    public Text rewardChips;
    public Image chipImage;
    public Sprite silver, gold, diamond;
    public Button buttonClaim;
    public Image buttonImage, buttonImageClaim;
    public Sprite progressButtonSprite, claimableButtonSprite, claimedButtonSprite;
    public Text buttonText, buttonTextClaim;
    /// <summary>
    /// Entry shown in the chip reward panel, used by PanelRewardClaim. It is set by ShowDetailChip
    /// and nulled by RefreshPanelReward.
    /// </summary>
    AchievementData tempChipsAchievementData;

    [Header("Multi Langugage")]
    public Text titleHeader;
    public Text toggleTitle;
    public Text toggleChips;
    public Text rewardChipsTitle;

    [Header("Header")]
    public Image header;
    /// <summary>
    /// Per-language sprite sets that TranslateText passes to LanguageManager along with the Image
    /// to change.
    /// </summary>
    public Sprite[] headerSprite;
    [Header("Title and Chips")]
    public Image tabTitle;
    public Sprite[] tabTitleSprite;
    [Header("Chips")]
    public Image tabChips;
    public Sprite[] tabChipsSprite;

    List<GameObject> listAchievementTitle = new List<GameObject>();

    void Start()
    {
        TranslateText();
    }

    /// <summary>
    /// Runs when a tab toggle changes. The title toggle is checked first, so it wins if both report
    /// on. SetSiblingIndex(1) moves the active toggle to the second slot among its siblings.
    /// </summary>
    public void ChangeContent()
    {
        if (isTitle.isOn)
        {
            contentTitleAchievement.SetActive(true);
            contentChipsAchievement.SetActive(false);
            CreateTitle();

            isTitle.transform.SetSiblingIndex(1);
        }
        else if (isChips.isOn)
        {
            
            contentTitleAchievement.SetActive(false);
            contentChipsAchievement.SetActive(true);
            // Clears the chip reward panel before the chip rows are shown, so an entry selected
            // earlier is not still displayed.
            RefreshPanelReward();
            
            CreateChips();

            isChips.transform.SetSiblingIndex(1);
        }

        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);
    }

    /// <summary>
    /// Resets the chip reward panel to empty. Only the first active button is hidden because
    /// SetPanelRewardButton leaves at most one of the two buttons on.
    /// </summary>
    void RefreshPanelReward()
    {
        tempChipsAchievementData = null;

        if (buttonImage.gameObject.activeInHierarchy)
        {
            buttonImage.gameObject.SetActive(false);
        }
        else if (buttonImageClaim.gameObject.activeInHierarchy)
        {
            buttonImageClaim.gameObject.SetActive(false);
        }

        if (chipImage.enabled)
        {
            chipImage.enabled = false;
        }

        rewardChips.text = string.Empty;
    }

    public void ShowDetail(AchievementData data)
    {
        overlayDetail.SetActive(true);
        popupDetail.SetActive(true);
        // The popup receives ClaimRewards as its callback, so claims made from the detail view
        // pass the same state check as claims from the side panel.
        popupDetail.GetComponent<LobbyAchievementDetail>().Init(data, ClaimRewards);
    }

    public void ShowDetailChip(AchievementData data)
    {
        tempChipsAchievementData = data;
        // The progress button is shown first. SetPanelRewardButton then swaps to the claim button
        // if the entry is cleared.
        buttonImage.gameObject.SetActive(true);

        SetPanelRewardChips(data.chipReward);
        SetChipImage(data.chipType);
        SetPanelRewardButton(data.achievementStatusState,data.currentProgress, data.maxProgress, data.isTimed);
        
    }

    void SetPanelRewardChips(int chips)
    {
        rewardChips.text = chips.ToString();
    }

    void SetChipImage(EnumData.CurrencyType chipType)
    {
        if (!chipImage.enabled)
        {
            chipImage.enabled = true;
        }
        // A currency type other than these three leaves the sprite from the previous selection.
        switch (chipType)
        {
            case EnumData.CurrencyType.silver:
                chipImage.sprite = silver;
                break;
            case EnumData.CurrencyType.gold:
                chipImage.sprite = gold;
                break;
            case EnumData.CurrencyType.diamond:
                chipImage.sprite = diamond;
                break;
        }
    }

    /// <summary>
    /// Picks the panel button from the entry state. Cleared shows an animated, clickable claim
    /// button. Unclear shows a disabled progress readout. Clearedandclaimed shows a disabled
    /// claimed label. Any other state leaves both buttons as they were.
    /// </summary>
    void SetPanelRewardButton(EnumData.AchievementStatusState status, int progress, int goal, bool isTimed)
    {
        switch (status)
        {
            case EnumData.AchievementStatusState.cleared:
                LanguageManager.instance.SafeTranslateText(buttonTextClaim, "btn_claim");
                buttonImage.gameObject.SetActive(false);
                buttonImageClaim.gameObject.SetActive(true);
                buttonClaim.interactable = true;
                buttonImageClaim.GetComponent<SingleSpritesheetAnimation>().Init();
                break;
            case EnumData.AchievementStatusState.unclear:
                string convertedProgress = GlobalUtility.CurrencyFormater(progress);
                string convertedGoal = GlobalUtility.CurrencyFormater(goal);
                // Timed entries add " secs" to both numbers, giving "<progress> secs / <goal>
                // secs"; other entries read "<progress> / <goal>". Both numbers go through
                // CurrencyFormater first.
                if (isTimed)
                {
                    buttonText.text = string.Format("{0} secs / {1} secs", convertedProgress.ToString(), convertedGoal.ToString());
                }
                else
                {
                    buttonText.text = string.Format("{0} / {1}", convertedProgress, convertedGoal);
                }
                buttonImage.sprite = progressButtonSprite;
                buttonImage.gameObject.SetActive(true);
                buttonImageClaim.gameObject.SetActive(false);
                buttonClaim.interactable = false;
                break;
            case EnumData.AchievementStatusState.clearedandclaimed:
                LanguageManager.instance.SafeTranslateText(buttonText, "btn_panel_rewards_claimed");
                buttonImage.sprite = claimedButtonSprite;
                buttonImage.gameObject.SetActive(true);
                buttonImageClaim.gameObject.SetActive(false);
                buttonClaim.interactable = false;
                break;
        }
    }

    /// <summary>
    /// Bound to the panel's claim button. Only positive ids pass this check, and ClaimRewards also
    /// requires the cleared state.
    /// </summary>
    public void PanelRewardClaim()
    {
        if (tempChipsAchievementData.achievementID > 0)
        {
            ClaimRewards(tempChipsAchievementData);
        }
    }

    /// <summary>
    /// Shared claim entry point for the popup and the side panel. Any state other than cleared only
    /// logs; the server request is sent only from here.
    /// </summary>
    public void ClaimRewards(AchievementData data)
    {
        Debug.Log("Try Claim Rewards Achievement ID : " + data.achievementID);
        if (data.achievementStatusState == EnumData.AchievementStatusState.cleared)
        {
            Debug.Log("Prepare to Claim");
            ClaimRewardAPI(data.achievementID);
        }
        else
        {
            Debug.Log("Please try to complete the requirement first or maybe you have already claimed it!");
        }
    }

    /// <summary>
    /// Destroys only the rows of the tab whose toggle is on, checking the title toggle first; the
    /// other tab's rows stay in place. CreateTitle and CreateChips call this before rebuilding.
    /// </summary>
    void ClearList()
    {
        Debug.Log("isTitle : " + isTitle.isOn);
        Debug.Log("isChips : " + isChips.isOn);

        if (isTitle.isOn)
        {
            Debug.Log("Clear List Title");
            // Destroy is deferred to the end of the frame, so the list is cleared separately once
            // the objects are queued.
            for (int count = listCreatedObjectTitle.Count, j = 0; j < count; j++)
            {
                Destroy(listCreatedObjectTitle[j]);
            }

            listCreatedObjectTitle.Clear();
        }
        else if (isChips.isOn)
        {
            Debug.Log("Clear List Chips");
            for (int count = listCreatedObjectChips.Count, j = 0; j < count; j++)
            {
                Destroy(listCreatedObjectChips[j]);
            }
            listCreatedObjectChips.Clear();
        }
        
    }

    void CreateTitle()
    {
        // Already built rows are reused; the scroll is still moved to the top, where a vertical
        // normalized position of 1 is the top.
        if(isTitleGenerated)
        {
            Debug.Log("Skip Generate Title");
            titleScrollRect.verticalNormalizedPosition = 1;
            return;
        }

        Debug.Log("Generate Title");

        ClearList();

        titleScrollRect.verticalNormalizedPosition = 1;

        // Rows are built from whatever StaticData holds at the time. GetAllAchievementCallback
        // fills it and then calls this method again.
        int length = StaticData.listAchievementDataTitle.Count;
        Debug.Log("Title Count : " + length);
        Debug.Log(Application.loadedLevelName);
        for (int i = 0; i < length; i++)
        {
            GameObject go = Instantiate(titleAchievementPrefab);
            // SetParent keeps the world transform by default, so the local position, rotation and
            // scale are reset afterwards to fit the row into the layout parent.
            go.transform.SetParent(titleAchievementsParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Each row gets its data and ShowDetail as its click handler.
            go.GetComponent<ListAchievementTitle>().Init(StaticData.listAchievementDataTitle[i], ShowDetail);

            listCreatedObjectTitle.Add(go);
        }
        isTitleGenerated = true;
    }

    void CreateChips()
    {
        if (isChipsGenerated)
        {
            Debug.Log("Skip Generate Chips");
            chipsScrollRect.verticalNormalizedPosition = 1;
            return;
        }

        Debug.Log("Generate Chips");

        ClearList();

        chipsScrollRect.verticalNormalizedPosition = 1;
        int length = StaticData.listAchievementDataCoins.Count;
        for (int i = 0; i < length; i++)
        {
            GameObject go = Instantiate(chipsAchievementPrefab);
            go.transform.SetParent(chipsAchievementsParent);
            go.transform.localPosition = Vector3.zero;
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            // Chip rows use ShowDetailChip, which fills the side panel instead of opening a popup.
            go.GetComponent<ListAchievementCoins>().Init(StaticData.listAchievementDataCoins[i], ShowDetailChip);

            listCreatedObjectChips.Add(go);
        }
        isChipsGenerated = true;
    }

	/// <summary>
	/// Fetches the full achievement list unless it was already parsed. The loading spinner stays on
	/// until the callback hides it on either path.
	/// </summary>
	public void GetAllAchievement(){

        if (isDataDownloaded)
        {
            return;
        }

		GlobalSystem.instance.ShowLoadingRotation( true);

		APIRequest request = new APIRequest();

		request.apiName = "telvifenGameAchievementList.php";

		// CoreAPI runs the parser on the response text and hands the result, or an error response,
		// to the callback.
		request.callback = GetAllAchievementCallback;
		request.parser = GetAllAchievementParser;

		StartCoroutine(CoreAPI.instance.SendRequestToServer (request));

	}

	void GetAllAchievementCallback(APIResponse response){
		if(response.isError){
            // On error, only the spinner is hidden; the StaticData lists and existing rows are
            // left as they were.
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.ShowLoadingRotation( false);
		} else{

			AchievementAPIResponse achievementResponse = (AchievementAPIResponse) response;

            // Replaces both StaticData lists. Existing rows keep their old data objects until a
            // rebuild.
            StaticData.listAchievementDataTitle = achievementResponse.listAchievementBadgeData;
            StaticData.listAchievementDataCoins = achievementResponse.listAchievementCoinData;

            int titleLength = StaticData.listAchievementDataTitle.Count;
            int coinLength = StaticData.listAchievementDataCoins.Count;

            // Counts claimable (cleared) entries across both lists to drive the lobby notification
            // badge. For example, 2 cleared titles and 0 cleared chips give a count of 2, so the
            // badge is enabled; a count of 0 disables it.
            int clearedCount = 0;
            for (int i = 0; i < StaticData.listAchievementDataTitle.Count; i++)
            {
                AchievementData data = StaticData.listAchievementDataTitle[i];
                if (data.achievementStatusState == EnumData.AchievementStatusState.cleared)
                {
                    clearedCount++;
                }
            }

            for (int i = 0; i < StaticData.listAchievementDataCoins.Count; i++)
            {
                AchievementData data = StaticData.listAchievementDataCoins[i];
                if (data.achievementStatusState == EnumData.AchievementStatusState.cleared)
                {
                    clearedCount++;
                }
            }

            if (clearedCount > 0)
            {
                if (!LobbySystem.instance.achievementBtnNotification.enabled)
                {
                    LobbySystem.instance.achievementBtnNotification.enabled = true;
                }
            }
            else if (clearedCount == 0)
            {
                if (LobbySystem.instance.achievementBtnNotification.enabled)
                {
                    LobbySystem.instance.achievementBtnNotification.enabled = false;
                }
            }
            

            // Builds rows only for the tab that is on. The generated flags make this a no-op when
            // rows already exist, so after refreshList these calls rebuild.
            if (isTitle.isOn)
            {
                CreateTitle();
            }
            else if (isChips.isOn)
            {
                CreateChips();
            }

            GlobalSystem.instance.ShowLoadingRotation( false);
		}
	}

	/// <summary>
	/// Expects a top-level "list" array. Each item becomes one AchievementData, routed by its
	/// titleId.
	/// </summary>
	APIResponse GetAllAchievementParser(string jsonText){
        Debug.Log(jsonText);
		AchievementAPIResponse response = new AchievementAPIResponse();

		var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

		List<object> listAchievement = deserialized["list"] as List<object>;
		for (int i = 0, j = listAchievement.Count; i < j; i++) {

			Dictionary<string, object> dataAchievement = listAchievement[i] as Dictionary<string, object>;

			AchievementData data = new AchievementData();
            int titleId = APIUtility.GetInt(dataAchievement, "titleId");

			data.achievementID = APIUtility.GetInt(dataAchievement, "achievementId");
			data.achievementDescription = APIUtility.GetString(dataAchievement, "achievementName");
            data.chipReward = APIUtility.GetInt(dataAchievement, "achievementReward");

            int chipID = APIUtility.GetInt(dataAchievement, "coinTypeId");
            // Maps coinTypeId 1, 2 and 3 to silver, gold and diamond. Any other value leaves
            // chipType at its default.
            if (chipID == 1)
            {
                data.chipType = EnumData.CurrencyType.silver;
            }
            else if (chipID == 2)
            {
                data.chipType = EnumData.CurrencyType.gold;
            }
            else if (chipID == 3)
            {
                data.chipType = EnumData.CurrencyType.diamond;
            }
            
            // The integer is cast straight to the enum, so the server's status numbers must match
            // the enum's numeric values.
            data.achievementStatusState = (EnumData.AchievementStatusState)APIUtility.GetInt(dataAchievement, "achievementStatus");
            data.currentProgress = APIUtility.GetInt(dataAchievement, "memberAchievementCount");
            data.maxProgress = APIUtility.GetInt(dataAchievement, "achievementValue");

            data.achievementTitle = APIUtility.GetString(dataAchievement, "titleString");
            data.isTimed = APIUtility.GetBool(dataAchievement, "isTimed");

            // A positive titleId sends the entry to the title tab; zero or a negative value sends
            // it to the chips tab.
            if (titleId > 0)
            {
                data.hasTitle = true;
                response.listAchievementBadgeData.Add(data);
            }
            else
            {
                data.hasTitle = false;
                response.listAchievementCoinData.Add(data);
            }

		}

        // Set here, before the callback runs, so a later GetAllAchievement call returns early even
        // if the callback then takes the error path.
        isDataDownloaded = true;
		return response;
	}

    /// <summary>
    /// Sends a claim for one achievement. The member and achievement ids go as form fields, either
    /// encrypted with their IVs or as plain values, depending on NetworkConfig.IsUsingEncryption.
    /// </summary>
    void ClaimRewardAPI(int achievementID)
    {
        GlobalSystem.instance.ShowLoadingRotation( true);

        APIRequest request = new APIRequest();

        request.apiName = "telvifenClaimAchievement.php";

        List<SecurityEncryptionData> encData = new List<SecurityEncryptionData>();
        if (NetworkConfig.IsUsingEncryption)
        {
            // The order of the Add calls sets the indexes: 0 is the member id and 1 is the
            // achievement id. The four fields below rely on that pairing.
            encData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            encData.Add(SecurityEncryptionUtility.Encrypt(achievementID.ToString()));
            request.formData.AddField("memberId", encData[0].encrypted);
            request.formData.AddField("achievementId", encData[1].encrypted);
            request.formData.AddField("ivMemberId", encData[0].iv);
            request.formData.AddField("ivAchievementId", encData[1].iv);
        }
        else
        {
            request.formData.AddField("memberId", StaticData.playerId);
            request.formData.AddField("achievementId", achievementID);
        }
        encData.Clear();

        request.callback = ClaimRewardCallback;
        request.parser = ClaimRewardParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

    }

    /// <summary>
    /// On success, the stored currency list is replaced and the HUD chip display is refreshed. The
    /// success popup's button then runs refreshList to reload the states.
    /// </summary>
    void ClaimRewardCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.ShowLoadingRotation( false);
        }
        else
        {
            GlobalSystem.instance.ShowLoadingRotation( false);

            ClaimRewardAchievementAPIResponse claimResponse = (ClaimRewardAchievementAPIResponse)response;

            StaticData.listStaticCurrency = claimResponse.listCurrency;
            HUDSystem.instance.SetChips();
            
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "api_claim_reward_success", string.Empty , refreshList);
        }
    }

    /// <summary>
    /// Reads status and message, a "data" object with the reward details, and a top-level "chip"
    /// array. ClaimRewardCallback reads only listCurrency from the result.
    /// </summary>
    APIResponse ClaimRewardParser(string jsonText)
    {
        ClaimRewardAchievementAPIResponse response = new ClaimRewardAchievementAPIResponse();

        var deserialized = Json.Deserialize(jsonText) as Dictionary<string, object>;

        int status = APIUtility.GetInt(deserialized, "status");
        response.status = status;
        string message = APIUtility.GetString(deserialized, "message");
        response.message = message;

        Dictionary<string, object> data = deserialized["data"] as Dictionary<string, object>;
        int reward = APIUtility.GetInt(data, "rewards");
        response.reward = reward;

        string title = APIUtility.GetString(data, "title");
        response.title = title;

        int coinType = APIUtility.GetInt(data, "coin_type");
        response.coinType = coinType;

        int achievementId = APIUtility.GetInt(data, "achievement_id");
        response.achievementId = achievementId;

        List<object> chipList = deserialized["chip"] as List<object>;
        List<CurrencyData> listCurrency = GlobalUtility.ParseCurrencyData(chipList);

        response.listCurrency = listCurrency;

        return response;
    }

    /// <summary>
    /// Runs from the claim success popup. It clears all three flags so the next download and the
    /// next tab display rebuild from scratch.
    /// </summary>
    void refreshList()
    {
        isDataDownloaded = false;
        isTitleGenerated = false;
        isChipsGenerated = false;
        // Closes the detail popup through LobbySystem if it is open, so it does not show the claim
        // state from before the claim.
        if (popupDetail.activeInHierarchy)
        {
            LobbySystem.instance.CloseAllSecondLayerPopupCondition();
        }

        if (isChips.isOn)
        {
            RefreshPanelReward();
        }
        // The download's callback rebuilds the active tab's rows, because the generated flags were
        // just reset.
        GetAllAchievement();
    }
    
    /// <summary>
    /// Called once from Start. It picks the header and tab sprites for the current language and
    /// translates the reward panel title.
    /// </summary>
    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(tabChips, tabChipsSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(tabTitle, tabTitleSprite, false);

        LanguageManager.instance.SafeTranslateText(rewardChipsTitle, "panel_rewards_title");
    }
}
