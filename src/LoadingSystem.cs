using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LoadingSystem : MonoBehaviour
{
    #region Public Variables

    public static LoadingSystem Instance;

    public Transform foreground;
    public GameObject popupVersion;
    public Text txtProgress;
    public Text versionDetailText;
    public long versionID;
    #endregion

    #region Private Variables
    private int progress;
    private int apiDoneCounter;
    private int totalInitialApi = 1;
    private bool isFirstTimeInstall;
    private Image Imagetemp;
    private Dictionary<string, LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData>();
    #endregion

    #region Unity Scripts

    private void Start()
    {
        Instance = this;
        LanguageDataLoading();
        foreground.localScale = new Vector3(0, 1, 1);

        txtProgress.text = string.Empty + progress + "/100";
        GetInitialDefaultData();

        if (Application.isMobilePlatform)
        {
            AppsFlyer.setImeiData(SystemInfo.deviceUniqueIdentifier);
#if UNITY_ANDROID
            AndroidJavaClass actUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject mActivity = actUnity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject objResolver = mActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            string sID = secure.CallStatic<string>("getString", objResolver, "android_id");
            AppsFlyer.setAndroidIdData(sID);
#endif
        }
        InvokeRepeating("CheckFacebookAvailability", 0.1f, 0.5f);
    }

    private void CheckFacebookAvailability()
    {
        if (Facebook.Unity.FB.IsInitialized)
        {
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!GlobalSystem.instance.isLoading)
            {
                if (popupVersion.activeSelf)
                {
                    GlobalSystem.instance.SetPopupConfirmExitGame();
                }
            }
        }
    }

    private void CheckVersion()
    {
        ShowPopupVersion();
    }

    #endregion

    #region Public Function

    public void UpdateProgress(int addValue)
    {
        if (progress < 100)
        {
            progress += addValue;
            if (progress > 100)
            {
                progress = 100;
            }

            txtProgress.text = string.Empty + progress + "/100";

            float localScaleX = (progress / 100.0f) * 0.9796466f;
            foreground.localScale = new Vector3(localScaleX, 0.7238258f, 1.004605f);
        }
    }

    public void Btn_UpdateVersion()
    {
        if (StaticData.platformType == EnumData.PlatformType.android)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dralarix.bigwinspoker");
        }
        else if (StaticData.platformType == EnumData.PlatformType.ios)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dralarix.bigwinspoker");
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.dralarix.bigwinspoker");
        }
    }

    private void ShowPopupVersion()
    {
        popupVersion.SetActive(true);
    }

    private void ClosePopupVersion()
    {
        popupVersion.SetActive(false);
    }

    public void PopupYes()
    {
        ClosePopupVersion();
        InvokeRepeating("AdvanceProgress", 1f, 0.05f);
    }

    private void AdvanceProgress()
    {
        UpdateProgress(1);
    }

    #endregion

    #region Business Logic Function

    #region - General -

    public void RedirectToStore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dralarix.bigwinspoker");
        Application.Quit();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    #endregion

    #region - Initial Data API -

    public void GetInitialDefaultData()
    {
        APIRequest apiRequest = new APIRequest();
        apiRequest.apiName = "telvifenInitial.php";

        List<SecurityEncryptionData> encList = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            encList.Add(SecurityEncryptionUtility.Encrypt(versionID.ToString()));

            apiRequest.formData.AddField("appVersion", encList[0].encrypted);
            apiRequest.formData.AddField("ivAppVersion", encList[0].iv);
        }
        else
        {
            apiRequest.formData.AddField("appVersion", (int)versionID);
        }

        apiRequest.callback = InitialDataCallback;
        apiRequest.parser = InitialDataResponseParser;

        encList.Clear();
        StartCoroutine(CoreAPI.instance.SendRequestToServer(apiRequest));
    }

    int retryCount;

    LanguageDictionaryData tempTitle;
    LanguageDictionaryData tempContent;

    public void InitialDataCallback(APIResponse response)
    {
        if (response.isError)
        {
            GlobalUtility.DebugLog(response.errorMessage);
            if (retryCount == 3)
            {
                tempTitle = languageData["global_title_notice"];
                tempContent = languageData["global_weak_connect"];
                GlobalSystem.instance.SetPopupSingleBtn(tempTitle.translation, tempContent.translation, ExitGame);
            }
            else
            {
                retryCount++;
                GetInitialDefaultData();
            }
        }
        else
        {
            InitialDataResponse initialDataResponse = (InitialDataResponse)response;
            if (initialDataResponse.initialData.isMaintenance)
            {
                tempContent = languageData["global_maintenance"];
                GlobalSystem.instance.SetPopupSingleBtn(string.Empty, tempContent.translation, ExitGame);
                return;
            }

            if (versionID >= initialDataResponse.initialData.applicationVer)
            {
                GlobalSystem.instance.versionId = versionID;

                StaticData.initialData = initialDataResponse.initialData;
                StaticData.isShopEnable = initialDataResponse.initialData.isShopEnable;
                StaticData.chipBagValue = initialDataResponse.chipBagValue;
                StaticData.chipBagType = initialDataResponse.chipBagType;
                StaticData.badgeList = initialDataResponse.listBadge;
                StaticData.listTopEmot = initialDataResponse.topEmot;
                StaticData.listTopItem = initialDataResponse.topItem;
                StaticData.listTopGift = initialDataResponse.topItem;
                StaticData.listEmotItem = initialDataResponse.allEmotItem;
                StaticData.isShowExchangeRewards = initialDataResponse.isShowExchangeRewards;
                StaticData.isShowMGM = initialDataResponse.isShowMGM;

                LanguageManager.instance.Init(GoToLobby);
            }
            else
            {
                tempTitle = languageData["global_title_notice"];
                tempContent = languageData["loading_update_version"];
                GlobalSystem.instance.SetPopupSingleBtn(tempTitle.translation, tempContent.translation, RedirectToStore);
            }
        }
    }

    public void GoToLobby()
    {
        int randVal = Random.Range(90, 95);
        UpdateProgress(randVal);
        SceneUtility.ChangeScene("Lobby");

    }

    private void InitialAPIDone()
    {
        apiDoneCounter++;
        if (apiDoneCounter >= totalInitialApi)
        {
            GetEmoticonData();
        }
    }

    public APIResponse InitialDataResponseParser(string jsonText)
    {
        GlobalUtility.DebugLog("Initial Data " + jsonText);
        InitialDataResponse response = new InitialDataResponse();

        Dictionary<string, object> apidata = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        InitialData initialData = new InitialData();

        initialData.urlPromo = APIUtility.GetString(apidata, "urlPromo");
        initialData.urlEula = APIUtility.GetString(apidata, "urlEULA");
        initialData.urlRating = APIUtility.GetString(apidata, "urlRating");
        initialData.adminId = APIUtility.GetString(apidata, "adminEmailId");

        initialData.isShopEnable = APIUtility.GetBool(apidata, "isShopEnable");

        initialData.isMaintenance = APIUtility.GetBool(apidata, "isMaintenance");

        initialData.platformIdVer = APIUtility.GetString(apidata, "appVer");
        initialData.apiLanguageVer = APIUtility.GetString(apidata, "apiVer");
        initialData.languageVer = APIUtility.GetInt(apidata, "langVersion");
        initialData.chipBagRatio = APIUtility.GetFloat(apidata, "chipBagRatio");

        initialData.applicationVer = APIUtility.GetLong(apidata, "versionId");

        //TEASER
        initialData.urlTeaser = APIUtility.GetString(apidata, "video_url");
        initialData.urlBanner = APIUtility.GetString(apidata, "image_url");
        initialData.teaserContentType = APIUtility.GetInt(apidata, "contentType");

        response.chipBagValue = APIUtility.GetLong(apidata, "pouchValue");
        response.isShowExchangeRewards = APIUtility.GetBool(apidata, "buttonER");
        response.isShowMGM = APIUtility.GetBool(apidata, "buttonMG");

        response.chipBagType = (EnumData.CurrencyType)APIUtility.GetInt(apidata, "coinTypePouch");

        List<object> titleObject = (List<object>)apidata["title"];

        int titleObjectLen = titleObject.Count;
        for (int i = 0; i < titleObjectLen; i++)
        {
            Dictionary<string, object> titleobj = titleObject[i] as Dictionary<string, object>;

            StaticData.urlBadgeList.Add(APIUtility.GetString(titleobj, "titlePath"));
        }

        List<object> resultObject = (List<object>)apidata["result"];

        int resultObjectLen = resultObject.Count;
        for (int i = 0; i < resultObjectLen; i++)
        {
            Dictionary<string, object> result = resultObject[i] as Dictionary<string, object>;

            BadgeAchievementData badge = new BadgeAchievementData();
            badge.id = APIUtility.GetInt(result, "achievement_id");
            badge.keyword = APIUtility.GetString(result, "achievement_keyword");

            response.listBadge.Add(badge);
        }


        List<object> langObject = (List<object>)apidata["langList"];

        int langObjectLen = langObject.Count;
        for (int i = 0; i < langObjectLen; i++)
        {
            Dictionary<string, object> lang = langObject[i] as Dictionary<string, object>;

            LanguageData ld = new LanguageData();

            ld.id = APIUtility.GetInt(lang, "langId");
            ld.name = APIUtility.GetString(lang, "langName");

            initialData.listLanguage.Add(ld);
        }

        List<object> currencyObject = (List<object>)apidata["currencyList"];

        int currencyObjectLen = currencyObject.Count;
        for (int i = 0; i < currencyObjectLen; i++)
        {
            Dictionary<string, object> cur = currencyObject[i] as Dictionary<string, object>;

            CurrencyData cd = new CurrencyData();

            cd.id = APIUtility.GetInt(cur, "currencyId");
            cd.name = APIUtility.GetString(cur, "currencyName");

            initialData.listCurrency.Add(cd);
        }

        List<object> ratioObject = (List<object>)apidata["currencyRatio"];

        int ratioObjectLen = ratioObject.Count;
        for (int i = 0; i < ratioObjectLen; i++)
        {
            Dictionary<string, object> ratioItem = ratioObject[i] as Dictionary<string, object>;

            RatioData ratio = new RatioData();

            ratio.fromCurrencyId = APIUtility.GetInt(ratioItem, "originCurId");
            ratio.toCurrencyId = APIUtility.GetInt(ratioItem, "resultCurId");
            ratio.ratio = APIUtility.GetFloat(ratioItem, "ratio");

            initialData.listRatio.Add(ratio);
        }

        List<object> iconObject = (List<object>)apidata["rankIcon"];

        int iconObjectLen = iconObject.Count;
        for (int i = 0; i < iconObjectLen; i++)
        {
            Dictionary<string, object> icon = iconObject[i] as Dictionary<string, object>;

            RankIconData rankIcon = new RankIconData();

            rankIcon.id = APIUtility.GetInt(icon, "rank");
            rankIcon.name = APIUtility.GetString(icon, "rankIcon");

            initialData.listRankIcon.Add(rankIcon);
        }

        Dictionary<string, object> lobbyObject = apidata["lobby"] as Dictionary<string, object>;

        StaticData.socketLobby = APIUtility.GetString(lobbyObject, "socketUrl");

        List<object> skuObject = (List<object>)apidata["sku"];

        int skuObjectLen = skuObject.Count;
        for (int i = 0; i < skuObjectLen; i++)
        {
            Dictionary<string, object> sku = skuObject[i] as Dictionary<string, object>;

            SKUData data = new SKUData();

            data.skuID = APIUtility.GetString(sku, "skuId");
            data.skuNumber = APIUtility.GetString(sku, "skuNumber");
            data.skuName = APIUtility.GetString(sku, "chipName");
            data.skuCurrencyID = APIUtility.GetInt(sku, "currencyId");
            data.skuValue = APIUtility.GetString(sku, "chipValue");
            data.skuChipStackID = APIUtility.GetInt(sku, "chipStack");
            data.skuPrice = APIUtility.GetLong(sku, "price");
            data.isDiscount = APIUtility.GetInt(sku, "isDiscount");

            initialData.listSKU.Add(data);
        }

        #region - Emoticon & Gift -

        Dictionary<string, object> emotItem = apidata["emotList"] as Dictionary<string, object>;
        Dictionary<string, object> giftItem = apidata["giftList"] as Dictionary<string, object>;

        List<object> topEmotObject = (List<object>)emotItem["emotTop"];
        EmotGiftAPI.Instance.AppendEmoticonsData(topEmotObject, response.topEmot, EnumData.EmotType.Emot);

        List<object> allEmotObject = (List<object>)emotItem["emotAll"];
        EmotGiftAPI.Instance.AppendEmoticonsData(allEmotObject, response.allEmotItem, EnumData.EmotType.Emot);

        List<object> topGiftObject = (List<object>)giftItem["giftTop"];
        EmotGiftAPI.Instance.AppendEmoticonsData(topGiftObject, response.topItem, EnumData.EmotType.Gift);

        List<object> allGiftObject = (List<object>)giftItem["giftAll"];
        EmotGiftAPI.Instance.AppendEmoticonsData(allGiftObject, response.allEmotItem, EnumData.EmotType.Gift);

        #endregion

        response.initialData = initialData;

        return response;
    }

    #endregion

    #region - Emoticon & Gift Data API -

    private void GetEmoticonData()
    {
        EmotGiftAPI.Instance.SendRequest(EmoticonCallback);
    }

    private void EmoticonCallback(bool isError)
    {
        if (isError)
        {
            GlobalSystem.instance.SetPopupSingleBtn(languageData["global_title_notice"].translation, languageData["global_weak_connect"].translation, GetEmoticonData);
        }
        else
        {
            UpdateProgress(34);
            AccountManager.Instance.CheckSession();
        }
    }


    #endregion

    #region - Language -

    private void LanguageDataLoading()
    {
        int defaultLanguage = PlayerPrefs.GetInt("choosenLanguage");

        if(defaultLanguage == 0)
            defaultLanguage = (int)EnumData.LanguageType.English;

        switch ((EnumData.LanguageType)defaultLanguage)
        {
            case EnumData.LanguageType.English:
                languageData.Add("global_weak_connect", new LanguageDictionaryData() {
                    translation = "There is a problem connecting to the server. Please make sure your internet connection is alright!",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_maintenance", new LanguageDictionaryData() {
                    translation = "The server is under maintenance, please try again after a while!",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_title_notice", new LanguageDictionaryData() {
                    translation = "Notice",
                    fontName = EnumData.FontTextType.robotoBlack,
                    fontSize = 84,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("loading_update_version", new LanguageDictionaryData() {
                    translation = "Please update to the newest version.",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56 ,
                    fontColor = new Color(255, 255, 255)
                });

                break;

            case EnumData.LanguageType.Indonesia:
                languageData.Add("global_weak_connect", new LanguageDictionaryData()
                {
                    translation = "Ada masalah saat terhubung ke server . Pastikan koneksi internet kamu lancar!",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_maintenance", new LanguageDictionaryData()
                {
                    translation = "Server sedang maintenance , coba beberapa saat lagi!",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_title_notice", new LanguageDictionaryData()
                {
                    translation = "Pemberitahuan",
                    fontName = EnumData.FontTextType.robotoBlack,
                    fontSize = 84,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("loading_update_version", new LanguageDictionaryData()
                {
                    translation = "Silahkan Perbarui ke versi terbaru.",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56 ,
                    fontColor = new Color(255, 255, 255)
                });

                break;

            case EnumData.LanguageType.Chi:
                languageData.Add("global_weak_connect", new LanguageDictionaryData()
                {
                    translation = "连接到服务器有问题。请确保您的网络连接是正常的！",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_maintenance", new LanguageDictionaryData()
                {
                    translation = "T服务器正在维护中，请稍后重试！",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_title_notice", new LanguageDictionaryData()
                {
                    translation = "注意",
                    fontName = EnumData.FontTextType.robotoBlack,
                    fontSize = 84,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("loading_update_version", new LanguageDictionaryData()
                {
                    translation = "请升级到最新版本。",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                break;

            case EnumData.LanguageType.Jap:
                languageData.Add("global_weak_connect", new LanguageDictionaryData()
                {
                    translation = "连接到服务器有问题。请确保您的网络连接是正常的！",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_maintenance", new LanguageDictionaryData()
                {
                    translation = "服务器正在维护中，请稍后重试！",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("global_title_notice", new LanguageDictionaryData()
                {
                    translation = "注意",
                    fontName = EnumData.FontTextType.robotoBlack,
                    fontSize = 84,
                    fontColor = new Color(255, 255, 255)
                });

                languageData.Add("loading_update_version", new LanguageDictionaryData()
                {
                    translation = "请升级到最新版本。",
                    fontName = EnumData.FontTextType.robotoMedium,
                    fontSize = 56,
                    fontColor = new Color(255, 255, 255)
                });

                break;
        }
    }

    #endregion

    #endregion


}
