using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;
using System;


/// <summary>
/// Drives a lobby popup with four tabs (shop, convert, history and debug), each selected by a
/// toggle. ChangeContent shows the panel for each active toggle and fills it lazily: shop items are
/// built once from StaticData.listSKU, the convert panel is reset on each visit, history is fetched
/// from the server until a download succeeds, and debug lines come from ShopManager.
/// </summary>
public class LobbyShop : MonoBehaviour
{
    public Toggle isShop;
    public Toggle isConvert;
    public Toggle isHistory;

    /// <summary>
    /// Debug tab toggle. In production it is hidden at Start, and ChangeContent moves away from it
    /// if it is on.
    /// </summary>
    public Toggle isDebug; 

    public GameObject contentShop;
    public GameObject contentConvert;
    public GameObject contentHistory;
    public GameObject contentDebug;

    [Header("Shop")]
    public ScrollRect shopItemContainer;

    public Transform shopItemParent;

    public GameObject shopItemPrefab;

    /// <summary>
    /// Set by CreateListShop, so a return to the shop tab reuses the items already created instead
    /// of rebuilding them.
    /// </summary>
    bool isShopItemGenerated = false;

    [Header("Convert")]
    public Color colorActive;
    public Color colorInactive;

    public Toggle isSilver;
    public Toggle isGold;
    public Toggle isDiamond;

    public InputField inputChips;

    public Text leftResultText;
    public Text rightResultText;

    public Image inputImageChip;
    public Image leftImageChip;
    public Image rightImageChip;

    public Sprite silver;
    public Sprite gold;
    public Sprite diamond;
    
    /// <summary>
    /// Amount parsed from inputChips. ResetTextConvert and ConvertSuccess zero it, and ConvertChips
    /// opens the confirm popup only while it is above zero.
    /// </summary>
    double originValue;

    /// <summary>
    /// Multipliers from the chosen origin currency to the left and right target currencies.
    /// SetRatio fills them through GlobalUtility.CurrencyConverter, and inputChipOrigin applies
    /// them.
    /// </summary>
    float leftRatio;
    float rightRatio;

    /// <summary>
    /// Currency IDs sent to the convert API. The defaults match the silver case that
    /// ResetToggleConvert selects, and SetRatio overwrites them on every switch.
    /// </summary>
    EnumData.CurrencyType originChipID = EnumData.CurrencyType.silver;
    EnumData.CurrencyType leftConvertChipID = EnumData.CurrencyType.gold;
    EnumData.CurrencyType rightConvertChipID = EnumData.CurrencyType.diamond;
    
    /// <summary>
    /// Remembers which result button opened the confirm popup, because ConfirmConvert runs later as
    /// a callback with no arguments.
    /// </summary>
    bool isLeftConvertButton = false;
    bool isRightConvertButton = false;

    /// <summary>
    /// Shop item instances created by CreateListShop; ClearListShop destroys them and empties the
    /// list before a rebuild.
    /// </summary>
    List<GameObject> listCreateGameObj = new List<GameObject>();
    
    [Header("Convert")]
    public Text debugText;

    [Header("Transaction History")]
    public ScrollRect historyDataContainer;

    public Transform historyDataParent;

    public GameObject historyDataPrefab;

    /// <summary>
    /// History row instances; ClearHistoryDataList destroys them before each new list is generated.
    /// </summary>
    List<GameObject> listHistoryDataGameObj = new List<GameObject>();

    /// <summary>
    /// Reset after a purchase starts or a conversion succeeds, so the next visit to the history tab
    /// fetches again.
    /// </summary>
    bool isHistoryDataDownloaded = false;

    [Header("Multi Langugage")]
    public Text titleHeader;

    public Text toggleShopText;
    public Text toggleConvertText;
    public Text toggleHistorytText;

    public Text toggleSilverText;
    public Text toggleGoldText;
    public Text toggleDiamondText;

    public Text inputChipsHeader;

    public Text leftResultHeader;
    public Text rightResultHeader;

    public Text btnLeftOk;
    public Text btnRightOk;

    /// <summary>
    /// Localization keys for the result headers. SwitchConvertContent passes the two keys for the
    /// currencies that are not the selected origin.
    /// </summary>
    string silverKeyword = "convert_result_silver";
    string goldKeyword = "convert_result_gold";
    string diamondKeyword = "convert_result_diamond";    

    [Header("Header")]
    public Image header;

    /// <summary>
    /// Per-language sprite set that TranslateText hands to
    /// LanguageManager.AssetMultilanguageChanger together with the header image.
    /// </summary>
    public Sprite[] headerSprite;

    [Header("Shop")]
    public Image tabShop;

    public Sprite[] tabShopSprite;

    [Header("Convert")]
    public Image tabConvert;

    public Sprite[] tabConvertSprite;

    [Header("History")]
    public Image tabHistory;

    public Sprite[] tabHistorySprite;
    
    /// <summary>
    /// The order matters: ValidateShop may disable the shop toggle and DisableShopDebug hides the
    /// debug toggle before ChangeContent picks the first panel to show.
    /// </summary>
    void Start()
    {
        ValidateShop();
        DisableShopDebug();
        ChangeContent();
        TranslateText();
    }

    /// <summary>
    /// Closing goes through LobbySystem only in the three lobby scenes listed; in any other scene
    /// this method does nothing.
    /// </summary>
    public void ClosePopup()
    {
        if(SceneUtility.currentScene == "Lobby"
            || SceneUtility.currentScene == "Lobby AG"
            || SceneUtility.currentScene == "Lobby ET")
        {
            LobbySystem.instance.CloseAllPopupCondition();
        }
    }

    /// <summary>
    /// Toggle change handler, also called from Start. It sets each panel active to match its
    /// toggle, then runs the fill step for the first active toggle in the order shop, convert,
    /// history, debug, and plays the tab sound.
    /// </summary>
    public void ChangeContent()
    {
        if(NetworkConfig.runEnvironment == NetworkConfig.EnvironmentType.Production)
        {
            // In production the debug tab cannot stay selected. It switches to convert when the
            // shop is enabled and to shop otherwise, turns off debug and history, and calls itself
            // so the panels follow the new toggles. The outer call then carries on below with
            // those updated toggles, so the panel, fill and sound steps run once more.
            if(isDebug.isOn)
            {
                if(StaticData.isShopEnable)
                {
                    isShop.isOn = false;
                    isConvert.isOn = true;
                }
                else
                {
                    isShop.isOn = true;
                    isConvert.isOn = false;
                }
                
                isDebug.isOn = false;
                isHistory.isOn = false;

                ChangeContent();
            }
            else
            {
                contentDebug.SetActive(isDebug.isOn);
            }
        }
        else
        {
            contentDebug.SetActive(isDebug.isOn);
        }
        
        contentShop.SetActive(isShop.isOn);
        contentConvert.SetActive(isConvert.isOn);
        contentHistory.SetActive(isHistory.isOn);

        if (isShop.isOn)
        {
            if (!isShopItemGenerated)
            {
                CreateListShop();
            }
        }
        else if (isConvert.isOn)
        {
            // Each visit to the convert tab resets the origin to silver and clears the input and
            // results.
            ResetContentConvert();
        }
        else if (isHistory.isOn)
        {
            // Returns at once when history is already downloaded, so repeated visits keep the
            // existing rows.
            GetHistoryTransactionData();
        }
        else if(isDebug.isOn)
        {
            ShowDebug();
        }

        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);
    }

    /// <summary>
    /// Hides the debug toggle only in production, and only when it is currently active in the
    /// hierarchy.
    /// </summary>
    void DisableShopDebug()
    {
        if(NetworkConfig.runEnvironment == NetworkConfig.EnvironmentType.Production && isDebug.gameObject.activeInHierarchy)
        {
            isDebug.gameObject.SetActive(false);
        }
    }

    void ResetContentConvert()
    {
        ResetToggleConvert();
        SwitchConvertContent();
    }

    void ResetToggleConvert()
    {
        isSilver.isOn = true;
        isGold.isOn = false;
        isDiamond.isOn = false;
    }

    /// <summary>
    /// Called when an origin toggle changes. It highlights the selected label, points both result
    /// headers and chip images at the other two currencies in silver, gold, diamond order, and
    /// recomputes both ratios. For example, choosing gold puts silver on the left and diamond on
    /// the right. If no toggle is on, only the text reset runs.
    /// </summary>
    public void SwitchConvertContent()
    {
        if (isSilver.isOn)
        {
            ColorChanger(colorActive, colorInactive, colorInactive);

            ResultHeaderChanger(goldKeyword, diamondKeyword);

            ChipImageChanger(silver, gold, diamond);

            SetRatio(EnumData.CurrencyType.silver, EnumData.CurrencyType.gold, EnumData.CurrencyType.diamond);
        }
        else if (isGold.isOn)
        {
            ColorChanger(colorInactive, colorActive, colorInactive);

            ResultHeaderChanger(silverKeyword, diamondKeyword);

            ChipImageChanger(gold, silver, diamond);

            SetRatio(EnumData.CurrencyType.gold, EnumData.CurrencyType.silver, EnumData.CurrencyType.diamond);
        }
        else if (isDiamond.isOn)
        {
            ColorChanger(colorInactive, colorInactive, colorActive);

            ResultHeaderChanger(silverKeyword, goldKeyword);

            ChipImageChanger(diamond, silver, gold);

            SetRatio(EnumData.CurrencyType.diamond, EnumData.CurrencyType.silver, EnumData.CurrencyType.gold);
        }

        // Clears the old input and results because the ratios have just changed, and any shown
        // result would be stale.
        ResetTextConvert();
    }

    /// <summary>
    /// The parameters are colors for the three toggle labels, not currency values.
    /// </summary>
    void ColorChanger(Color silver, Color gold, Color diamond)
    {
        toggleSilverText.color = silver;
        toggleGoldText.color = gold;
        toggleDiamondText.color = diamond;
    }

    void ResultHeaderChanger(string leftKeyword, string rightKeyword)
    {
        LanguageManager.instance.SafeTranslateText(leftResultHeader, leftKeyword);

        LanguageManager.instance.SafeTranslateText(rightResultHeader, rightKeyword);
    }

    void ChipImageChanger(Sprite inputChip, Sprite leftChip, Sprite rightChip)
    {
        inputImageChip.sprite = inputChip;
        leftImageChip.sprite = leftChip;
        rightImageChip.sprite = rightChip;
    }

    /// <summary>
    /// Also zeroes originValue, so a conversion cannot be submitted with an amount typed for the
    /// previous origin.
    /// </summary>
    void ResetTextConvert()
    {
        inputChips.text = string.Empty;
        leftResultText.text = string.Empty;
        rightResultText.text = string.Empty;

        originValue = 0f;
    }
    
    /// <summary>
    /// Stores the three IDs for ConfirmConvert and derives both ratios. The enums are cast to int,
    /// so their numeric values are what reach the converter.
    /// </summary>
    void SetRatio(EnumData.CurrencyType originID, EnumData.CurrencyType leftChipID, EnumData.CurrencyType rightChipID)
    {
        Debug.Log("origin ID : " + originID + " left : " + leftChipID + " right : " + rightChipID);

        originChipID = originID;
        leftConvertChipID = leftChipID;
        rightConvertChipID = rightChipID;

        leftRatio = GlobalUtility.CurrencyConverter((int)originID, (int)leftChipID);
        rightRatio = GlobalUtility.CurrencyConverter((int)originID, (int)rightChipID);
    }

    /// <summary>
    /// Runs at Start. When the shop is enabled, it makes sure the IAP client is connected and asks
    /// ShopManager to refresh shop data unless the server has already updated it. When the shop is
    /// disabled, it makes the shop tab toggle non-interactive.
    /// </summary>
    void ValidateShop()
    {   
        Debug.Log("Shop Enable Initial: " + StaticData.initialData.isShopEnable);
        Debug.Log("Shop Enable : " + StaticData.isShopEnable);
        if(StaticData.isShopEnable)
        {
            Debug.Log("UM_InAppPurchaseManager isInited : " + UM_InAppPurchaseManager.Client.IsConnected);
            if(UM_InAppPurchaseManager.Client.IsConnected)
            {
                Debug.Log("SHOP Updated: " + StaticData.isShopUpdatedByServer);
                if (!StaticData.isShopUpdatedByServer)
                {
                    ShopManager.instance.UpdateShopData();
                }
            }
            else
            {
                // The connection is checked again straight after Connect. If it is not connected
                // yet, this call requests no shop data refresh.
                UM_InAppPurchaseManager.Client.Connect();

                if(UM_InAppPurchaseManager.Client.IsConnected)
                {
                    Debug.Log("SHOP Updated: " + StaticData.isShopUpdatedByServer);
                    if (!StaticData.isShopUpdatedByServer)
                    {
                        ShopManager.instance.UpdateShopData();
                    }
                }
            }

            
        }
        else
        {
            isShop.interactable = false;
        }
    }

    void ClearListShop()
    {
        int count = listCreateGameObj.Count;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Destroy(listCreateGameObj[i]);
            }

            listCreateGameObj.Clear();
        }

    }

    /// <summary>
    /// Rebuilds the shop items from StaticData.listSKU after scrolling the container back to its
    /// start. Only SKUs whose isDiscount equals 0 get an item.
    /// </summary>
    public void CreateListShop()
    {
        shopItemContainer.horizontalNormalizedPosition = 0f;

        ClearListShop();

        int countSKU = StaticData.listSKU.Count;

        for (int i = 0; i < countSKU; i++)
        {
            SKUData skuData = StaticData.listSKU[i];

            if (skuData.isDiscount == 0)
            {
                // Each item is reparented and has its local transform reset, so prefab offsets do
                // not carry into the layout under shopItemParent.
                GameObject shopItemObj = Instantiate(shopItemPrefab);

                shopItemObj.transform.SetParent(shopItemParent);
                shopItemObj.transform.localPosition = Vector3.zero;
                shopItemObj.transform.localEulerAngles = Vector3.zero;
                shopItemObj.transform.localScale = Vector3.one;

                // The button reports its SKU back to IAPCallback. The buy delay flag from
                // ShopManager is read once, when the item is created.
                shopItemObj.GetComponent<ButtonBuyChip>().Init(skuData, IAPCallback, ShopManager.instance.GetIsBuyDelay());

                shopItemObj.SetActive(true);

                listCreateGameObj.Add(shopItemObj);
            }
        }

        isShopItemGenerated = true;
    }

    /// <summary>
    /// Starts a purchase only when the shop is enabled, a session exists and no purchase is in
    /// progress. Setting StaticData.isBuyProcess here blocks further taps from starting another
    /// purchase.
    /// </summary>
    public void IAPCallback(SKUData data)
    {
        Debug.Log("IAPCallback");
        Debug.Log("Session ID : " + StaticData.apiSession);

        if (StaticData.isShopEnable && !string.IsNullOrEmpty(StaticData.apiSession) && !StaticData.isBuyProcess)
        {
            StaticData.isBuyProcess = true;

            GlobalSystem.instance.ShowLoadingRotation(true);

            StartCoroutine(DelayPurchase(data));

            // A purchase can change the history, so the next visit to the history tab fetches it
            // again.
            isHistoryDataDownloaded = false;
        }
    }

    /// <summary>
    /// Waits one second, with the loading indicator already showing, before handing the SKU to
    /// ShopManager.PurchaseItem.
    /// </summary>
    System.Collections.IEnumerator DelayPurchase(SKUData data) 
    {
        yield return new WaitForSeconds(1f);

        Debug.Log("INIT Purchase");

        ShopManager.instance.PurchaseItem(data);
    }

    /// <summary>
    /// Puts an overlay on every shop item for ten seconds. Both loops use the item count captured
    /// before the wait.
    /// </summary>
    System.Collections.IEnumerator SetOverlay()
    {
        int count = listCreateGameObj.Count;

        for (int i = 0; i < count; i++)
        {
            listCreateGameObj[i].GetComponent<ButtonBuyChip>().SetOverlay(true);
        }

        yield return new WaitForSeconds(10f);

        for (int i = 0; i < count; i++)
        {
            listCreateGameObj[i].GetComponent<ButtonBuyChip>().SetOverlay(false);
        }
    }

    /// <summary>
    /// Input handler that parses the typed amount and shows floor(amount × ratio) for each target,
    /// computed in float. Example: an amount of 250 with a left ratio of 0.01 gives floor(2.5) = 2
    /// on the left. A failed parse sets originValue to 0, so both results show N/A. Empty text
    /// leaves the previous results in place.
    /// </summary>
    public void inputChipOrigin()
    {
        if(!string.IsNullOrEmpty(inputChips.text))
        {
            double.TryParse(inputChips.text, out originValue);

            long leftResult = (long)Mathf.Floor((float)originValue * leftRatio);
            long rightResult = (long)Mathf.Floor((float)originValue * rightRatio);

            Debug.Log(leftResult + " : " + rightResult);

            SetTextResult(leftResultText, leftResult);
            SetTextResult(rightResultText, rightResult);
        }
        else
        {
            inputChips.text = string.Empty;
        }
    }
    
    /// <summary>
    /// Zero or negative results, including products that round down below one, show N/A instead of
    /// a formatted amount.
    /// </summary>
    void SetTextResult(Text text, long result)
    {
        if(result <= 0)
        {
            Debug.Log("N/A : " + result);

            text.text = "N/A";
        }
        else
        {
            text.text = GlobalUtility.CurrencyFormater(result);
        }
    }

    /// <summary>
    /// Called by the left or right OK button. It checks the balance of the selected origin currency
    /// before asking for confirmation; entries 0, 1 and 2 of listStaticCurrency are compared for
    /// silver, gold and diamond. Example: with a silver balance of 100, an input of 150 shows the
    /// not-enough popup. An input of 0 passes the balance checks but fails originValue &gt; 0, so
    /// nothing happens.
    /// </summary>
    public void ConvertChips(bool isLeftButtonChoosen)
    {
        Debug.Log("isLeftButton : " + isLeftButtonChoosen);

        // Math.Floor drops any fractional part of the input, so 12.7 becomes 12.
        long intConvertedValue = (long)Math.Floor(originValue);
        
        if (isSilver.isOn && StaticData.listStaticCurrency[0].value < intConvertedValue)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_convert_not_enough", "btn_ok");
        }
        else if (isGold.isOn && StaticData.listStaticCurrency[1].value < intConvertedValue)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_convert_not_enough", "btn_ok");
        }
        else if (isDiamond.isOn && StaticData.listStaticCurrency[2].value < intConvertedValue)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_convert_not_enough", "btn_ok");
        }
        else if (originValue > 0)
        {
            isLeftConvertButton = isLeftButtonChoosen;
            isRightConvertButton = !isLeftButtonChoosen;

            // ConfirmConvert runs only if the player chooses yes; no action is passed for no.
            GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "pokershop_ask_convert", ConfirmConvert, null, "poker_btn_yes", "poker_confirm_btn_no");
        }
    }

    /// <summary>
    /// Sends the floored amount from originChipID to the currency chosen by the stored button flag.
    /// If neither flag is set, convertTo stays 0.
    /// </summary>
    void ConfirmConvert()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        Debug.Log("Send API Convert To Server");

        long intConvertedValue = (long)Math.Floor(originValue);

        int convertTo = 0;

        if (isLeftConvertButton)
        {
            convertTo = (int)leftConvertChipID;
        }
        else if (isRightConvertButton)
        {
            convertTo = (int)rightConvertChipID;
        }

        // In the Poker scene the request goes through the socket emit; every other scene uses the
        // server request. Both report back through ConvertChipCallback.
        if(SceneUtility.currentScene == "Poker")
        {
            ConvertChipAPI.Instance.EmitGetChipToSocket((int)originChipID, convertTo, intConvertedValue, ConvertChipCallback);
        }
        else
        {
            ConvertChipAPI.Instance.SendRequestToServer((int)originChipID, convertTo, intConvertedValue, ConvertChipCallback);
        }
    }

    /// <summary>
    /// Hides the loading indicator before either outcome, then shows the success or failure popup.
    /// </summary>
    void ConvertChipCallback(bool isError, string errorMessage)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (!isError)
        {
            ConvertSuccess();
        }
        else
        {
            Debug.Log("Convert Chip Fail");
            ConvertFail(errorMessage);
        }        
    }

    /// <summary>
    /// Clears the input and results, refreshes the player's coin display, and resets the history
    /// flag so the next history visit fetches again.
    /// </summary>
    void ConvertSuccess()
    {
        inputChips.text = string.Empty;
        leftResultText.text = string.Empty;
        rightResultText.text = string.Empty;

        originValue = 0f;

        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_convert_succ", "btn_ok");

        GlobalSystem.instance.refreshPlayerCoin();

        isHistoryDataDownloaded = false;
    }

    void ConvertFail(string error)
    {
        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_convert_fail", "btn_ok", null, error);
    }

    /// <summary>
    /// Rebuilds debugText from ShopManager's debug list, one entry per line, each followed by a
    /// newline.
    /// </summary>
    void ShowDebug()
    {
        List<string> listDebug = ShopManager.instance.GetDebugList();
        
        int listCount = listDebug.Count;

        debugText.text = string.Empty;

        for(int i=0;i<listCount;i++)
        {
            string strDebug = listDebug[i] + "\n";

            debugText.text += strDebug;
        }
    }
    
    void ClearHistoryDataList() 
    {
        int count = listHistoryDataGameObj.Count;

        for (int i = 0; i < count; i++)
        {
            Destroy(listHistoryDataGameObj[i]);
        }

        listHistoryDataGameObj.Clear();
    }

    /// <summary>
    /// Replaces all history rows with one row per entry, passing each row its entry index, then
    /// scrolls to the top. An empty list leaves the container empty.
    /// </summary>
    void GenerateListHistoryData(List<ShopHistoryData> data)
    {
        ClearHistoryDataList();

        int listCount = data.Count;

        if(listCount > 0)
        {
            for(int i=0;i<listCount;i++)
            {
                GameObject historyDataList = Instantiate(historyDataPrefab);

                historyDataList.transform.SetParent(historyDataParent);
                historyDataList.transform.localPosition = Vector3.zero;
                historyDataList.transform.localEulerAngles = Vector3.zero;
                historyDataList.transform.localScale = Vector3.one;

                historyDataList.GetComponent<HistoryDataList>().Init(data[i], i);

                listHistoryDataGameObj.Add(historyDataList);
            }

            
        }

        historyDataContainer.verticalNormalizedPosition = 1f;
    }

    /// <summary>
    /// Posts the player ID to the history endpoint, encrypted with its IV when
    /// NetworkConfig.IsUsingEncryption is set. The parser and callback are attached before the
    /// coroutine starts.
    /// </summary>
    void GetHistoryTransactionData()
    {
        if (isHistoryDataDownloaded)
            return;

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest apiRequest = new APIRequest();

        apiRequest.apiName = "telvifenBuyChipHistory.php";

        List<SecurityEncryptionData> listEncryptedData = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            listEncryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));            

            apiRequest.formData.AddField("memberId", listEncryptedData[0].encrypted);
            apiRequest.formData.AddField("ivMemberId", listEncryptedData[0].iv);
        }
        else
        {
            apiRequest.formData.AddField("memberId", StaticData.playerId);
        }

        apiRequest.callback = GetHistoryTransactionDataCallback;
        apiRequest.parser = GetHistoryTransactionDataParser;

        listEncryptedData.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(apiRequest));
    }

    /// <summary>
    /// Builds ShopHistoryData entries from the "detail" array of the JSON body. convertFrom and
    /// convertTo are read as ints and cast to EnumData.CurrencyType.
    /// </summary>
    APIResponse GetHistoryTransactionDataParser(string jsonText)
    {
        Debug.Log("History Data : " + jsonText);

        GetShopHistoryDataAPIResponse response = new GetShopHistoryDataAPIResponse();

        Dictionary<string, object> data = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        List<object> listDetail = data["detail"] as List<object>;

        int countDetail = listDetail.Count;

        for (int i = 0; i < countDetail; i++)
        {
            Dictionary<string, object> detailData = listDetail[i] as Dictionary<string, object>;

            ShopHistoryData shopHistoryData = new ShopHistoryData();

            shopHistoryData.transactionType = APIUtility.GetInt(detailData, "transactionType");
            shopHistoryData.transactionDate = APIUtility.GetDateTime(detailData, "transactionDate");
            shopHistoryData.buyAmount = APIUtility.GetLong(detailData, "buyAmount");
            shopHistoryData.convertFrom = (EnumData.CurrencyType)APIUtility.GetInt(detailData, "convertFrom");
            shopHistoryData.convertTo = (EnumData.CurrencyType)APIUtility.GetInt(detailData, "convertTo");
            shopHistoryData.convertAmount = APIUtility.GetLong(detailData, "convertAmount");
            shopHistoryData.convertResult = APIUtility.GetLong(detailData, "convertResult");
            
            response.listShopHistoryData.Add(shopHistoryData);
        }

        return response;
    }

    /// <summary>
    /// On error it only logs the message and leaves isHistoryDataDownloaded false, so the next
    /// visit retries. On success it marks the data as downloaded and builds the rows.
    /// </summary>
    void GetHistoryTransactionDataCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        GetShopHistoryDataAPIResponse responseData = response as GetShopHistoryDataAPIResponse;

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            isHistoryDataDownloaded = true;

            GenerateListHistoryData(responseData.listShopHistoryData);
        }
    }    

    /// <summary>
    /// Swaps the header and tab images for the current language and translates the fixed labels.
    /// The result headers are set in SwitchConvertContent instead.
    /// </summary>
    void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite);

        LanguageManager.instance.AssetMultilanguageChanger(tabShop, tabShopSprite);

        LanguageManager.instance.AssetMultilanguageChanger(tabConvert, tabConvertSprite);

        LanguageManager.instance.AssetMultilanguageChanger(tabHistory, tabHistorySprite);

        LanguageManager.instance.SafeTranslateText(inputChipsHeader, "convert_input_header");

        LanguageManager.instance.SafeTranslateText(btnLeftOk, "btn_ok");

        LanguageManager.instance.SafeTranslateText(btnRightOk, "btn_ok");
    }
}
