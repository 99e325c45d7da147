/*
 * Drives the lobby screen for choosing a poker table in three modes picked by StaticData.gameType:
 * regular tables, Sit & Go and tournament. OnEnable starts the matching flow. Regular mode
 * requests the table list and channel list and joins a channel. The diamond tab also lists, sorts,
 * searches, creates and password-checks private rooms. Sit & Go mode parses zones into
 * StaticData.listTableSitAndGo and enters one after a balance check. Each join path writes the
 * chosen table into StaticData, switches the socket port outside staging, then polls the socket
 * connection before loading the "Poker" scene.
 */
using System.Collections;
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One MonoBehaviour that owns every list of spawned rows on this screen. Network results come back
/// through parser and callback delegates handed to CoreAPI, ListGameAPI and ListChannelAPI. Most
/// state the next scene needs goes into StaticData, not into this object.
/// </summary>
public class LobbyTableSelection : MonoBehaviour
{
    #region VARIABLES
    /// <summary>
    /// Static handle to the active screen; OnEnable sets it and OnDisable clears it, so it is null
    /// whenever the screen is disabled.
    /// </summary>
    public static LobbyTableSelection instance;
    /// <summary>
    /// Tables of every currency from the last ListTableCallback; each tab filters this by
    /// blindCurrencyId instead of requesting again.
    /// </summary>
    public List<GameTableData> listTableShow = new List<GameTableData>();
    public List<GameChannelData> listChannelShow = new List<GameChannelData>();
    public List<Sprite> listBanner = new List<Sprite>();

    /// <summary>
    /// Position in listTableDiamondShow of the zone picked in the blinds dropdown; CreateRoom
    /// checks it against that list's bounds before using it.
    /// </summary>
    private int chosenZoneIDIndex;

    /// <summary>
    /// Private rooms from the last telvifenGetRoomList response; SortPrivateRoomList reorders it in
    /// place and the diamond rows are rebuilt from it.
    /// </summary>
    public List<PrivateGameTableData> listPrivateTable = new List<PrivateGameTableData>();
    /// <summary>
    /// Source list for CreateListPrivateRoomAfterSearch, which spawns the same diamond rows from
    /// it.
    /// </summary>
    public List<PrivateGameTableData> listPrivateTableAfterSearch = new List<PrivateGameTableData>();
    /// <summary>
    /// Diamond-currency subset of listTableShow, in listTableShow order; the index that a blinds
    /// option row reports is an index into this list.
    /// </summary>
    public List<GameTableData> listTableDiamondShow = new List<GameTableData>();
    public PokerIngameConfirm confirm;
    public GameObject contentTableRegular, contentTableSitNGo, contentTableTournament, buttonRules;

    [Header("Regular Table")]
    public ScrollRect scrollRectTable;
    public Transform parentList;
    public Transform parentDiamondList;
    public GameObject prefabListRegular;
    public GameObject prefabListDiamondRegular;
    public GameObject listDiamondTable;
    public GameObject panelChannel;
    public Transform listChannelPrefabParent;
    public GameObject listChannelPrefab;
    public Text totalPlayer, countPlayer, totalPlayerDiamond, countplayerDiamond;

    public Sprite silverBG, goldBG, diamondBG;

    public Toggle togSilver, togGold, togDiamond;

    [Header("Private Room")]
    public InputField searchRoomIdInputField;

    public Text validatepasswordInputHeader;
    public InputField validatepasswordInput;
    public Text btnValidateText;

    public InputField passwordInput;
    public Dropdown blindInput;

    public Image coinBlindsImage;
    public Text blindsText;

    public Image coinBuyinImage;
    public Text buyinText;

    public GameObject panelBuyinOptions;
    public ScrollRect buyinOptionsScrollRect;
    public Transform blindListParent;
    public GameObject buyinOptionsPrefab;

    public Image banner, regularContentBG;

    #endregion

    #region REGULAR CHANNEL PARAMETER
    /// <summary>
    /// Currency of the active tab, set in InitToogleTableRegular; every list builder filters on it
    /// and ShowCount picks its counter with it.
    /// </summary>
    private EnumData.CurrencyType blindType;
    /// <summary>
    /// Row components spawned for regular tables; ClearList destroys these when StaticData.gameType
    /// is regular.
    /// </summary>
    private List<ListRegular> listCreatedTable = new List<ListRegular>();
    /// <summary>
    /// Private-room rows on the diamond tab; SearchPrivateRoom hides and shows these without
    /// rebuilding them.
    /// </summary>
    private List<ListDiamondRegular> listCreatedTableDiamond = new List<ListDiamondRegular>();
    private List<ListChannelRegular> listCreatedChannel = new List<ListChannelRegular>();
    /// <summary>
    /// Blinds option rows; ClearBlindsOptions destroys their objects but leaves the list itself for
    /// the caller to clear.
    /// </summary>
    private List<ListBuyinOptions> listBuyinOptions = new List<ListBuyinOptions>();

    /// <summary>
    /// Last sort column and direction; together they decide whether pressing the same column again
    /// flips the order.
    /// </summary>
    private EnumData.SortingType lastSortType;
    private EnumData.SortingOrder lastSortOrder;

    /// <summary>
    /// Table waiting for a decision: the Sit &amp; Go zone between selection and confirm, or a
    /// regular table when chips were short.
    /// </summary>
    private GameTableData tableDataTmp;
    /// <summary>
    /// Private room held while its password is checked; the verify request and its success callback
    /// both read it.
    /// </summary>
    private PrivateGameTableData privateTableDataTmp;

    /// <summary>
    /// True while a room-list request is in flight, so switching tabs again does not send a second
    /// one; the callback resets it on success and on error.
    /// </summary>
    private bool isTelvifenGetRoomListSent = false;

    /// <summary>
    /// Player totals from the table-list response; ShowCount shows each one doubled.
    /// </summary>
    private int silverPlayers = 0;
    private int goldPlayers = 0;
    private int diamondPlayers = 0;
    #endregion

    #region SIT n GO TABLE PARAMETER
    /// <summary>
    /// Spawned Sit &amp; Go rows; ClearList destroys them when StaticData.gameType is sit_n_go.
    /// </summary>
    [HideInInspector] public List<TableSitAndGo> listCreatedSitAndGo = new List<TableSitAndGo>();
    [Header("Sit & Go")] public GameObject popUp, popConfirm;
    public SitAndGoTableSelectionPopup popup;
    public GameObject prefabSitAndGo;
    public Transform parentSitAndGo;
    #endregion

    #region TOURNAMENT PARAMETER
    [HideInInspector] [Header("Tournament")] public List<TableTournament> listCreatedTournament = new List<TableTournament>();
    public GameObject prefabTournament;
    public Transform parentTournament;
    #endregion

    #region MULTILANGUAGE
    [Header("Multi Language")]
    public Text titleHeader;

    public Text txtInputPass;
    public Text txtBtnOkInputPass;

    public Text privateroomNoRoom;
    public Text privateroomBlind;
    public Text privateroomBuyin;
    public Text privateroomNoOfPlayer;
    public Text privateroomBtnCreateRoom;
    public Text privateroomBtnQuickPlay;
    public Text privateroomPlaceholderSearch;
    public Text privateroomBtnSearch;
    public Text privateroomBtnRefresh;

    public Text lobbySitngoDetail;
    public Text lobbySitngoCurrchip;

    public Text btnEnter;
    #endregion

    #region HEADERS
    [Header("Header")] public Image header;
    public Image headerChannel;
    /// <summary>
    /// Each array is a set of per-language sprites that LanguageManager.AssetMultilanguageChanger
    /// picks from for the matching header image.
    /// </summary>
    public Sprite[] headerChannelSprite, tableSelectionSprite, sitNGoSprite, tournamentSprite;
    #endregion

    #region COMING SOON HEADER
    [Header("Coming Soon")] public Image comingSoon;
    public Sprite[] comingSoonSprite;
    #endregion

    #region TABS SPRITES
    [Header("Silver")] public Image silverTab;
    public Sprite[] silverTabSprite;

    [Header("Gold")] public Image goldTab;
    public Sprite[] goldTabSprite;

    [Header("Diamond")] public Image diamondTab;
    public Sprite[] diamondTabSprite;
    #endregion

    #region MAIN
    /// <summary>
    /// Runs each time the screen is shown, so the lists are rebuilt on every visit. Regular mode
    /// sends the async table request and then builds rows at once from whatever listTableShow
    /// already holds; ListTableCallback rebuilds them when the response arrives. Tournament mode
    /// only swaps headers and makes no request.
    /// </summary>
    private void OnEnable()
    {
        instance = this;

        TranslateText();

        switch (StaticData.gameType)
        {
            case EnumData.PokerType.regular:
                {
                    Debug.Log("Setup Regular");

                    contentTableRegular.SetActive(true);
                    contentTableSitNGo.SetActive(false);
                    contentTableTournament.SetActive(false);

                    LanguageManager.instance.AssetMultilanguageChanger(header, tableSelectionSprite);
                    LanguageManager.instance.AssetMultilanguageChanger(headerChannel, headerChannelSprite);

                    buttonRules.SetActive(false);

                    GetGameTableList();

                    InitToogleTableRegular();
                }
                break;
            case EnumData.PokerType.sit_n_go:
                {
                    Debug.Log("Setup Sit & Go");

                    contentTableRegular.SetActive(false);
                    contentTableSitNGo.SetActive(true);
                    contentTableTournament.SetActive(false);

                    LanguageManager.instance.AssetMultilanguageChanger(header, sitNGoSprite);

                    buttonRules.SetActive(true);

                    // The Sit & Go parser appends to this static list, so it is emptied here on
                    // entry to keep zones from an earlier visit from doubling up.
                    StaticData.listTableSitAndGo.Clear();
                    StaticData.reconnectIsExist = 0;

                    RetrieveListChannelSitNGo();
                }
                break;
            case EnumData.PokerType.tournament:
                {
                    Debug.Log("Setup Tournament");

                    buttonRules.SetActive(false);

                    contentTableRegular.SetActive(false);
                    contentTableSitNGo.SetActive(false);
                    contentTableTournament.SetActive(true);

                    LanguageManager.instance.AssetMultilanguageChanger(comingSoon, comingSoonSprite);
                    LanguageManager.instance.AssetMultilanguageChanger(header, tournamentSprite);
                }
                break;
        }
    }

    /// <summary>
    /// Resets the backend root path and closes any open confirm popups before this screen is
    /// hidden.
    /// </summary>
    private void OnDisable()
    {
        instance = null;

        // Puts CoreAPI requests made after this screen closes back on this fixed backend path.
        NetworkConfig.backendRoot = "/casino/api/";

        BtnClosePop();
    }
    #endregion REGULAR TABLE IMPLEMENTATION

    #region SIT N GO TABLE IMPLEMENTATION

    #region MAIN
    /// <summary>
    /// Asks telvifenOpenGameSitNGo.php for the Sit &amp; Go zones open to this player. The spinner
    /// stays up until channelSitNGoCallBack takes it down on success.
    /// </summary>
    public void RetrieveListChannelSitNGo()
    {
        GlobalSystem.instance.ShowLoadingRotation();
        APIRequest qData = new APIRequest();

        Debug.Log("CONNECTED TO: " + NetworkConfig.backendRoot);

        qData.apiName = "telvifenOpenGameSitNGo.php";
        qData.formData.AddField("memberId", StaticData.playerId);
        qData.callback = channelSitNGoCallBack;
        qData.parser = channelSitNGoResponseParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(qData));
    }

    /// <summary>
    /// On error it shows the weak-connection popup whose button returns to the lobby. On success it
    /// builds the rows from StaticData.listTableSitAndGo, which the parser has already filled; the
    /// cast expects the parser's channelSitNGo result.
    /// </summary>
    public void channelSitNGoCallBack(APIResponse response)
    {
        
        if (response.isError == true)
        {
            Debug.Log("ERROR: " + response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,"global_weak_connect",string.Empty,GlobalSystem.instance.backToLobby);
            return;
        }

        SitAndGoTableSelectionSystem.channelSitNGo myRes = (SitAndGoTableSelectionSystem.channelSitNGo)response;
        GlobalSystem.instance.ShowLoadingRotation(false);
        CreateSitAndGo();
    }

    /// <summary>
    /// Turns each "arrData" entry into a GameTableData. The indexer on "arrData" throws if that key
    /// is missing, so the response must carry it. Every zone is appended to
    /// StaticData.listTableSitAndGo as well as to the response, then the HUD chip display is
    /// refreshed.
    /// </summary>
    public APIResponse channelSitNGoResponseParser(string jsonText)
    {
        SitAndGoTableSelectionSystem.channelSitNGo myRes = new SitAndGoTableSelectionSystem.channelSitNGo();

        Debug.Log("SIT N GO: " + jsonText);

        Dictionary<string, object> dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
        EnumData.CurrencyType tempType = EnumData.CurrencyType.silver;
        List<System.Object> arrData = dict["arrData"] as List<System.Object>;
        int dataCount = arrData.Count;
        for (int i = 0; i < dataCount; i++)
        {
            GameTableData tableData = new GameTableData();
            Dictionary<string, object> dataDict = arrData[i] as Dictionary<string, object>;

            tableData.zoneID = APIUtility.GetInt(dataDict, "zone_id");
            // The server's coin type id is cast straight into CurrencyType and used for the blind,
            // fee and reward currencies below.
            tempType = (EnumData.CurrencyType)APIUtility.GetInt(dataDict, "coin_type_id");
            tableData.tableSocketUrl = APIUtility.GetString(dataDict, "socket_url");
            tableData.tip_Value = APIUtility.GetLong(dataDict, "tip_value");
            tableData.zoneName = APIUtility.GetString(dataDict, "zone_name");
            tableData.max_Coin = APIUtility.GetLong(dataDict, "max_coin");
            tableData.max_Player = APIUtility.GetInt(dataDict, "max_player");
            tableData.blind_Big = APIUtility.GetInt(dataDict, "big_blind");
            tableData.blind_Small = APIUtility.GetInt(dataDict, "small_blind");
            tableData.fee_join = APIUtility.GetLong(dataDict, "fees");
            tableData.buy_In = APIUtility.GetLong(dataDict, "buyin");

            tableData.listRewards.Clear();
            // Service fee is a tenth of the join fee, truncated to a whole number; with fees 1000
            // it is 100, so joining needs 1100 in ShowPopupTableConfirm.
            tableData.fee_service = (long)(0.1 * tableData.fee_join);
            // The three prize lines are 45%, 25% and 15% of seven join fees, each truncated. With
            // fees 1000 they are 3150, 1750 and 1050, stored as already formatted strings.
            long nominalReward = (long)(tableData.fee_join * 7 * 0.45);
            tableData.listRewards.Add("" + GlobalUtility.CurrencyFormater(nominalReward));
            nominalReward = (long)(tableData.fee_join * 7 * 0.25);
            tableData.listRewards.Add("" + GlobalUtility.CurrencyFormater(nominalReward));
            nominalReward = (long)(tableData.fee_join * 7 * 0.15);
            tableData.listRewards.Add("" + GlobalUtility.CurrencyFormater(nominalReward));

            tableData.blindCurrencyId = tempType;
            tableData.feeCurrencyId = tempType;
            tableData.rewardCurrencyId = tempType;

            StaticData.listTableSitAndGo.Add(tableData);

            myRes.data.Add(tableData);
        }
        HUDSystem.instance.SetChips();
        return myRes;
    }

    /// <summary>
    /// Rebuilds the Sit &amp; Go rows from StaticData.listTableSitAndGo, one row per zone, each
    /// reporting its selection to SelectedSitAndGo.
    /// </summary>
    private void CreateSitAndGo()
    {
        // Cancels any pending Invoke on this component, such as a goToPoker queued by
        // changeTableDelay, before the list is rebuilt.
        CancelInvoke();
        // clear the list first
        ClearList();
        
        int tableAmount = StaticData.listTableSitAndGo.Count;
        GameObject obj = null;

        for (int i = 0; i < tableAmount; i++)
        {
            obj = Instantiate(prefabSitAndGo);
            obj.transform.SetParent(parentSitAndGo);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<TableSitAndGo>().Init(StaticData.listTableSitAndGo[i], SelectedSitAndGo);
            listCreatedSitAndGo.Add(obj.GetComponent<TableSitAndGo>());
        }
    }

    private void SelectedSitAndGo(GameTableData data)
    {
        tableDataTmp = data;
        ShowPopupTableConfirm();
    }

    /// <summary>
    /// Looks up the player's balance in the zone's currency: silver, gold and diamond are slots 0,
    /// 1 and 2 of StaticData.listStaticCurrency. The confirm popup opens only if that balance
    /// covers fee plus service fee. Any other currency leaves the balance at 0, so the check then
    /// fails unless the fees add up to 0 or less.
    /// </summary>
    public void ShowPopupTableConfirm()
    {
        long blindValue = 0;
        // check blind zone currency

        switch (tableDataTmp.blindCurrencyId)
        {
            case EnumData.CurrencyType.silver:
                blindValue = StaticData.listStaticCurrency[0].value;
                break;

            case EnumData.CurrencyType.gold:
                blindValue = StaticData.listStaticCurrency[1].value;
                break;

            case EnumData.CurrencyType.diamond:
                blindValue = StaticData.listStaticCurrency[2].value;
                break;
        }
        Debug.Log("value: " + blindValue);

        // Ties pass: with fee_join 1000 and fee_service 100, a balance of exactly 1100 opens the
        // confirm popup.
        if (blindValue >= tableDataTmp.fee_join + tableDataTmp.fee_service)
        {
            popup.ShowTableConfirm(tableDataTmp, ConfirmSelected);
        }
        else
        {
            GlobalSystem.instance.SetPopupConfirm("Whoops", "Insufficient coins. Go to shop?", GoToShop);
        }
    }

    /// <summary>
    /// Stores what the Poker scene needs for Sit &amp; Go: the zone id, the game type and the
    /// buy-in. Outside staging it also moves the socket to the zone's URL, then waits for the
    /// connection.
    /// </summary>
    private void ConfirmSelected()
    {
        Debug.LogFormat("ENTER THIS TABLE {0}",tableDataTmp.zoneID);

        StaticData.zoneIdSNG = tableDataTmp.zoneID;
        StaticData.gameType = EnumData.PokerType.sit_n_go;
        // selectedTableData may be null on the first Sit & Go entry, so a blank one is made before
        // buy_In is copied into it.
        if (StaticData.selectedTableData == null)
        {
            StaticData.selectedTableData = new GameTableData();
        }
        StaticData.selectedTableData.buy_In = tableDataTmp.buy_In;

        if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
        {
            Debug.Log("Going to Change Port to " + tableDataTmp.tableSocketUrl);
            GlobalSystem.instance.ChangePort("" + tableDataTmp.tableSocketUrl);
        }
        StartCoroutine(changeTableDelay());
        
    }

    public void GoToShop()
    {
       LobbySystem.instance.ShowPopupShop();
    }

    /// <summary>
    /// Called by name through Invoke in changeTableDelay, so renaming it breaks that call.
    /// </summary>
    public void goToPoker()
    {

        GlobalSystem.instance.ShowLoadingRotation(false);
        SceneUtility.ChangeScene("Poker");
    }

    /// <summary>
    /// Checks the socket once a second. Each retry starts a new coroutine with waited increased by
    /// 1, so the check runs with waited 0 to 10, about eleven seconds in all. After that it shows
    /// the weak-connection popup. Once connected it waits one more second through Invoke before
    /// changing scene.
    /// </summary>
    private IEnumerator changeTableDelay(int waited = 0)
    {
        GlobalSystem.instance.ShowLoadingRotation();
        yield return new WaitForSeconds(1);
        if (SocketManager.instance.IsConnected == true)
        {
            Invoke("goToPoker", 1f);
        }
        else if (waited < 10)
        {
            StartCoroutine(changeTableDelay(waited + 1));
        }
        else
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_weak_connect", string.Empty, GlobalSystem.instance.backToLobby);
        }
    }
    #endregion
    #endregion

    #region REGULAR TABLE IMPLEMENTATION

    #region GENERAL
    /// <summary>
    /// Applies the checked currency toggle, trying silver, then gold, then diamond. If none is on,
    /// blindType keeps its previous value. Diamond swaps in the private-room list and fetches
    /// rooms; the other currencies hide it and rebuild the table rows from listTableShow.
    /// </summary>
    public void InitToogleTableRegular()
    {
        panelChannel.SetActive(false);

        if (togSilver.isOn)
        {
            blindType = EnumData.CurrencyType.silver;
            // listBanner must hold at least three sprites, in silver, gold, diamond order.
            banner.sprite = listBanner[0];
            regularContentBG.sprite = silverBG;
            totalPlayer.gameObject.SetActive(true);
            listDiamondTable.SetActive(false);
        }
        else if (togGold.isOn)
        {
            blindType = EnumData.CurrencyType.gold;
            banner.sprite = listBanner[1];
            regularContentBG.sprite = goldBG;
            totalPlayer.gameObject.SetActive(true);
            listDiamondTable.SetActive(false);
        }
        else if (togDiamond.isOn)
        {
            blindType = EnumData.CurrencyType.diamond;
            banner.sprite = listBanner[2];
            regularContentBG.sprite = diamondBG;
            totalPlayer.gameObject.SetActive(false);
            listDiamondTable.SetActive(true);
        }

        // Recorded in StaticData so other code can read which currency tab was last opened.
        StaticData.clickedCurrency = blindType;

        if (blindType != EnumData.CurrencyType.diamond)
        {
            CreateListTable();
        }
        else
        {
            ValidateTelvifenGetRoomList();
        }
    }

    /// <summary>
    /// Clear prefab list of Tables
    /// </summary>
    private void ClearList()
    {
        // Which lists get destroyed depends on StaticData.gameType, not on the active tab. Regular
        // mode clears both the regular rows and the diamond private-room rows; tournament clears
        // nothing. Unity's Destroy takes effect at the end of the frame, but the tracking lists
        // are emptied right away.
        int total = 0;
        int totalDiamond = 0;
        // clear the list first
        switch (StaticData.gameType)
        {
            case EnumData.PokerType.regular:
                total = listCreatedTable.Count;
                totalDiamond = listCreatedTableDiamond.Count;
                for (int i = 0; i < total; i++)
                {
                    Destroy(listCreatedTable[i].gameObject);
                }
                for (int i = 0; i < totalDiamond; i++)
                {
                    Destroy(listCreatedTableDiamond[i].gameObject);
                }
                listCreatedTable.Clear();
                listCreatedTableDiamond.Clear();
                break;

            case EnumData.PokerType.sit_n_go:
                total = listCreatedSitAndGo.Count;

                for (int i = 0; i < total; i++)
                {
                    Destroy(listCreatedSitAndGo[i].gameObject);
                }
                listCreatedSitAndGo.Clear();
                break;

            case EnumData.PokerType.tournament:
                {

                }
                break;
        }
       
    }
    #endregion

    #region TABLE LIST
    /// <summary>
    /// Shows the player count for the current tab and, on silver or gold, rebuilds one row per
    /// table of that currency; on diamond it only refreshes the count. Rows call ExecuteTable with
    /// whether the player can afford the table.
    /// </summary>
    public void CreateListTable()
    {
        // clear the list first (not on the diamond tab, whose room list this does not rebuild)
        if (blindType != EnumData.CurrencyType.diamond)
        {
            ClearList();
        }
        int listCount = listTableShow.Count;
        ShowCount();
        if (blindType != EnumData.CurrencyType.diamond)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (listTableShow[i].blindCurrencyId == blindType)
                {
                    GameObject obj = Instantiate(prefabListRegular);
                    obj.transform.SetParent(parentList);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<ListRegular>().Init(listTableShow[i], ExecuteTable);
                    listCreatedTable.Add(obj.GetComponent<ListRegular>());
                }
            }
        }

        // Scrolls the table strip back to its left edge after a rebuild.
        scrollRectTable.horizontalNormalizedPosition = 0f;
    }

    /// <summary>
    /// isSuccess comes from the row. On success the table is marked public and its channel list is
    /// requested; on failure the table is kept and the buy-chips prompt is shown.
    /// </summary>
    public void ExecuteTable(GameTableData data, bool isSuccess)
    {
        if (isSuccess)
        {
            StaticData.isPrivateRoom = false;
            OpenChannelPanel(data);
        }
        else
        {
            tableDataTmp = data;
            SetConfirmNotEnoughChip();
        }
    }

    /// <summary>
    /// Same socket polling as changeTableDelay, about eleven one-second checks, but it loads the
    /// Poker scene as soon as the socket reports connected.
    /// </summary>
    private IEnumerator ExecuteTableDelay(int waited = 0)
    {
        GlobalSystem.instance.ShowLoadingRotation();
        yield return new WaitForSeconds(1);
        if (SocketManager.instance.IsConnected == true)
        {
            SceneUtility.ChangeScene("Poker");
        }
        else if (waited < 10)
        {
            StartCoroutine(ExecuteTableDelay(waited + 1));
        }
        else
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "global_weak_connect", string.Empty, GlobalSystem.instance.backToLobby);
        }
    }

    /// <summary>
    /// Writes the counter of the current tab as twice the stored figure; for example silverPlayers
    /// 15 shows "30". Diamond uses its own text field, separate from silver and gold.
    /// </summary>
    private void ShowCount()
    {
        switch (blindType)
        {
            case EnumData.CurrencyType.silver:
                countPlayer.text = string.Format("{0}", silverPlayers * 2);
                break;

            case EnumData.CurrencyType.gold:
                countPlayer.text = string.Format("{0}", goldPlayers * 2);
                break;

            case EnumData.CurrencyType.diamond:
                countplayerDiamond.text = string.Format("{0}", diamondPlayers * 2);
                break;
        }
    }

    /// <summary>
    /// Marks a popup as open and opens the buy-chips confirm with localized keys; yes opens the
    /// shop, no closes the second-layer popups.
    /// </summary>
    private void SetConfirmNotEnoughChip()
    {
        StaticData.popupState = EnumData.PopupState.on;
        LobbySystem.instance.OpenConfirmNotEnoughChips();
        confirm.InitMultiLanguage("global_title_notice",
                     "poker_ask_buy_chip",
                     "tableselect_btn_buy", "poker_confirm_btn_no",
                     ConfirmtoBuy, LobbySystem.instance.CloseAllSecondLayerPopupCondition);
    }

    private void ConfirmtoBuy()
    {
        LobbySystem.instance.ShowPopupShop();
    }

    /// <summary>
    /// Opens the channel flow for tableDataTmp, the table last refused for lack of chips.
    /// </summary>
    private void ConfirmToBeSpectator()
    {
        OpenChannelPanel(tableDataTmp);
    }

    /// <summary>
    /// Hides both Sit &amp; Go confirm popups and marks no popup as open; OnDisable also calls
    /// this, so leaving the screen closes them.
    /// </summary>
    public void BtnClosePop()
    {
        popConfirm.SetActive(false);
        popup.BtnTableConfirmClose();
        StaticData.popupState = EnumData.PopupState.off;
    }

    #region TELVIFEN GET TABLE LIST
    public void GetGameTableList()
    {
        ListGameAPI.Instance.SendRequest(ListTableCallback);
    }

    /// <summary>
    /// A null result means the request failed; the lists and counters then stay as they were and
    /// only a log line is written. Otherwise the tables and player totals are replaced and the rows
    /// rebuilt.
    /// </summary>
    public void ListTableCallback(RegularTableSelectionAPIResponse listData)
    {
        if (listData == null)
        {
            Debug.Log("Error getting data");
        }
        else
        {
            listTableShow = listData.listTable;
            silverPlayers = listData.silverPlayers;
            goldPlayers = listData.goldPlayers;
            diamondPlayers = listData.diamondPlayers;
            CreateListTable();
        }
    }
    #endregion
    #endregion

    #region CHANNEL LIST
    public void OpenChannelPanel(GameTableData data)
    {
        GetChannelList(data);
    }

    public void BtnCloseChannelPanel()
    {
        panelChannel.SetActive(false);
    }

    public void GetChannelList(GameTableData data)
    {
        ListChannelAPI.Instance.SendRequest(data, ListChannelCallback);
    }

    /// <summary>
    /// Joins the first channel returned and does not show the channel panel. An empty list shows a
    /// "tables are full" notice, and a null list is only logged.
    /// </summary>
    public void ListChannelCallback(List<GameChannelData> channelListData)
    {
        if (channelListData == null)
        {
            Debug.Log("Error getting Channel data");
        }
        else
        {
            listChannelShow = channelListData;

            if (listChannelShow.Count > 0)
            {
                ExecuteChannel(listChannelShow[0]);
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtn("Notice", "These set of tables are currently full, please try another table or wait a moment!", null);
            }
        }
    }

    /// <summary>
    /// Spawns one row per channel in listChannelShow, each joining its channel through
    /// ExecuteChannel.
    /// </summary>
    public void CreateListChannel()
    {
        // clear the list first
        ClearChannelList();
        int listCount = listChannelShow.Count;

        for (int i = 0; i < listCount; i++)
        {
            GameObject obj = Instantiate(listChannelPrefab);
            obj.transform.SetParent(listChannelPrefabParent);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<ListChannelRegular>().Init(listChannelShow[i], ExecuteChannel);
            listCreatedChannel.Add(obj.GetComponent<ListChannelRegular>());
        }

        // Resets the vertical position of scrollRectTable, the table scroll view, rather than a
        // channel-specific one.
        scrollRectTable.verticalNormalizedPosition = 0f;
    }

    private void ClearChannelList()
    {
        int totalChannel = listCreatedChannel.Count;
        for (int i = 0; i < totalChannel; i++)
        {
            Destroy(listCreatedChannel[i].gameObject);
        }

        listCreatedChannel.Clear();
    }

    /// <summary>
    /// The channel's gameTableData object itself becomes StaticData.selectedTableData, so the
    /// channel id is written onto that shared object. privateRoomID 0 and gameType regular mark a
    /// public table. The reconnect URL is stored before the port switch and the connection wait.
    /// </summary>
    public void ExecuteChannel(GameChannelData data)
    {
        StaticData.selectedTableData = data.gameTableData;
        StaticData.selectedTableData.channelID = data.channelID;
        StaticData.privateRoomID = 0;
        StaticData.gameType = EnumData.PokerType.regular;
        StaticData.reconnectGameUrl = data.socketUrl;

        if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
        {
            Debug.Log("Going to Change Port to " + data.socketUrl);
            StaticData.socketTarget = data.socketUrl;
            GlobalSystem.instance.ChangePort(data.socketUrl);
        }

        StartCoroutine(ExecuteTableDelay());
    }
    #endregion

    #region DIAMOND - BLINDS CUSTOM DROPDOWN IMPLEMENTATION

    /// <summary>
    /// Rebuilds the diamond blinds picker from listTableShow. Each matching table goes into
    /// listTableDiamondShow and gets an option row carrying its position there, so a picked row's
    /// index lines up with CreateRoom's lookup. The first match becomes the shown choice; with no
    /// match chosenZoneIDIndex is left as it was.
    /// </summary>
    private void GenerateBlindCustomDropdown()
    {
        listTableDiamondShow.Clear();
        ClearBlindsOptions();
        // Must come after ClearBlindsOptions, which destroys the row objects but leaves their
        // references in this list.
        listBuyinOptions.Clear();

        int listCount = listTableShow.Count;
        int listDiamondCount = 0;
        for (int i = 0; i < listCount; i++)
        {
            if (listTableShow[i].blindCurrencyId == blindType)
            {
                listTableDiamondShow.Add(listTableShow[i]);
                Debug.Log(listTableShow[i].zoneName);

                if (listDiamondCount == 0)
                {
                    SetBlindsData(listDiamondCount, listTableShow[i]);
                }

                GameObject obj = Instantiate(buyinOptionsPrefab);
                obj.transform.SetParent(blindListParent);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.GetComponent<ListBuyinOptions>().Init(listDiamondCount, listTableShow[i], ExecuteBlindsOptions);
                listBuyinOptions.Add(obj.GetComponent<ListBuyinOptions>());

                listDiamondCount += 1;
            }
        }

    }

    private void ClearBlindsOptions()
    {
        int totalOptions = listBuyinOptions.Count;
        for (int i = 0; i < totalOptions; i++)
        {
            Destroy(listBuyinOptions[i].gameObject);
        }
    }
    
    /// <summary>
    /// Records the picked index for CreateRoom and shows that zone's formatted blinds as "small /
    /// big" and its buy-in.
    /// </summary>
    private void SetBlindsData(int index, GameTableData data)
    {
        chosenZoneIDIndex = index;

        Debug.Log("Set Zone : " + data.zoneID);
        string tempStringBlindSmall = GlobalUtility.CurrencyFormater(data.blind_Small);
        string tempStringBlindBig = GlobalUtility.CurrencyFormater(data.blind_Big);
        string tempStringBlind = string.Format("{0} / {1}", tempStringBlindSmall, tempStringBlindBig);
        string tempStringBuy = GlobalUtility.CurrencyFormater(data.buy_In);        
        // Chip sprites are indexed by currency value minus one, so a currency value of n uses
        // chipSprite[n-1] and the value must be at least 1.
        int imageCoinIndex = (int)data.blindCurrencyId - 1;
        Sprite tempSpriteCoin = GlobalSystem.instance.chipSprite[imageCoinIndex];
        SetBlindsButtonText(tempStringBlind, tempStringBuy, tempSpriteCoin);
    }

    /// <summary>
    /// Picking an option row applies its zone and closes the options panel again.
    /// </summary>
    private void ExecuteBlindsOptions(int index, GameTableData data)
    {
        SetBlindsData(index, data);
        ToggleBlindsOption();
    }
    
    private void SetBlindsButtonText(string blinds, string buyin, Sprite chipImage)
    {
        blindsText.text = blinds;
        buyinText.text = buyin;
        coinBlindsImage.sprite = chipImage;
        coinBuyinImage.sprite = chipImage;
    }

    /// <summary>
    /// Opening the panel resets the options scroll to the top, since 1 is the top of a vertical
    /// ScrollRect.
    /// </summary>
    public void ToggleBlindsOption()
    {
        if (panelBuyinOptions.activeInHierarchy)
        {
            panelBuyinOptions.SetActive(false);
        }
        else
        {
            buyinOptionsScrollRect.verticalNormalizedPosition = 1f;
            panelBuyinOptions.SetActive(true);
        }
    }
    #endregion

    #region DIAMOND - DROPDOWN IMPLEMENTATION
    /// <summary>
    /// Fills listTableDiamondShow the same way GenerateBlindCustomDropdown does but feeds the
    /// standard Dropdown instead of the custom option rows.
    /// </summary>
    private void GetDiamondZoneList()
    {
        listTableDiamondShow.Clear();

        int listCount = listTableShow.Count;
        for (int i = 0; i < listCount; i++)
        {
            if (listTableShow[i].blindCurrencyId == blindType)
            {
                listTableDiamondShow.Add(listTableShow[i]);
                Debug.Log(listTableShow[i].zoneName);
            }
        }

        CreateBlindOptionsDropdown();
    }

    /// <summary>
    /// Replaces the Dropdown options with raw, unformatted "small / big" numbers, one per diamond
    /// zone, each using chip sprite slot 2.
    /// </summary>
    private void CreateBlindOptionsDropdown()
    {
        //Clear options
        blindInput.options.Clear();

        var newOptions = new List<Dropdown.OptionData>();
        int listCount = listTableDiamondShow.Count;

        for (int i = 0; i < listCount; i++)
        {
            var newOption = new Dropdown.OptionData();

            newOption.text = string.Format("{0} / {1}", listTableDiamondShow[i].blind_Small.ToString(), listTableDiamondShow[i].blind_Big.ToString());

            Debug.Log("Add option : " + newOption.text);
            newOption.image = GlobalSystem.instance.chipSprite[2];
            newOptions.Add(newOption);
        }

        blindInput.options = newOptions;
    }

    /// <summary>
    /// Logs the zone behind a Dropdown index; an index outside listTableDiamondShow throws.
    /// </summary>
    public void DebugChangeValue(int value)
    {
        int chosenZoneID = listTableDiamondShow[value].zoneID;
        string chosenZoneName = listTableDiamondShow[value].zoneName;
        Debug.Log("Choosen Blind : " + value);
        Debug.Log("Choosen Zone : " + chosenZoneID + " " + chosenZoneName);
    }
    #endregion

    #region DIAMOND - CREATE ROOM IMPLEMENTATION
    /// <summary>
    /// An index outside listTableDiamondShow, for example when no diamond zone exists, shows the
    /// choose-buy-in notice. Otherwise the diamond balance in currency slot 2 must be at least the
    /// zone's buy-in, equal counts, before the create request is sent; if not, the buy-chips prompt
    /// is shown.
    /// </summary>
    public void CreateRoom()
    {
        if (chosenZoneIDIndex < 0 || chosenZoneIDIndex >= listTableDiamondShow.Count)
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "lobby_private_ask_buyin", "btn_ok");
        }
        else
        {
            Debug.Log("Compare : " + StaticData.listStaticCurrency[2].value + " : " + listTableDiamondShow[chosenZoneIDIndex].buy_In);
            if (StaticData.listStaticCurrency[2].value >= listTableDiamondShow[chosenZoneIDIndex].buy_In)
            {
                TelvifenCreateRoom();
            }
            else
            {
                SetConfirmNotEnoughChip();
            }
        }
    }

    /// <summary>
    /// Sends telvifenCreateRoom.php with the zone id, a room name and the typed password. With
    /// encryption on, each value is encrypted on its own and sent together with its own iv field;
    /// with it off, the values go as plain fields.
    /// </summary>
    private void TelvifenCreateRoom()
    {
        GlobalSystem.instance.ShowLoadingRotation();

        APIRequest qData = new APIRequest();

        // In a regular C# string "\\" is one backslash, so the name sent is the user name followed
        // by a backslash and "'s Room".
        string roomName = string.Format("{0}\\'s Room",StaticData.userName);

        Debug.Log("roomName : " + roomName);

        int zoneID = listTableDiamondShow[chosenZoneIDIndex].zoneID;

        string roomPassword = passwordInput.text;

        // Turns a null password into an empty string so an empty value is still sent and
        // encrypted.
        if (string.IsNullOrEmpty(roomPassword))
        {
            roomPassword = string.Empty;
        }

        List<SecurityEncryptionData> listEncryptedResult = new List<SecurityEncryptionData>();

        if(NetworkConfig.IsUsingEncryption)
        {
            listEncryptedResult.Add(SecurityEncryptionUtility.Encrypt(zoneID.ToString()));
            listEncryptedResult.Add(SecurityEncryptionUtility.Encrypt(roomName));
            listEncryptedResult.Add(SecurityEncryptionUtility.Encrypt(roomPassword));

            qData.formData.AddField("zoneId", listEncryptedResult[0].encrypted);
            qData.formData.AddField("roomName", listEncryptedResult[1].encrypted);
            qData.formData.AddField("roomPassword", listEncryptedResult[2].encrypted);
            qData.formData.AddField("ivZoneId", listEncryptedResult[0].iv);
            qData.formData.AddField("ivRoomName", listEncryptedResult[1].iv);
            qData.formData.AddField("ivRoomPassword", listEncryptedResult[2].iv);
        }
        else
        {
            qData.formData.AddField("zoneId", zoneID);
            qData.formData.AddField("roomName", roomName);
            qData.formData.AddField("roomPassword", roomPassword);
        }

        qData.apiName = "telvifenCreateRoom.php";

        qData.callback = TelvifenCreateRoomCallback;
        qData.parser = TelvifenCreateRoomParser;

        // The encrypted strings have already been added to the form, so emptying this list does
        // not affect the request.
        listEncryptedResult.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(qData));
    }

    #region PARSER AND CALLBACK
    /// <summary>
    /// This response uses camelCase keys, while the room list uses snake_case ones. The single
    /// coinTypeId value sets all three currency fields.
    /// </summary>
    private APIResponse TelvifenCreateRoomParser(string jsonText)
    {
        Debug.Log("Create Room Result : " + jsonText);

        TelvifenCreateRoomResponse myRes = new TelvifenCreateRoomResponse();
        Dictionary<string, object> dict = Json.Deserialize(jsonText) as Dictionary<string, object>;

        PrivateGameTableData data = new PrivateGameTableData();
        data.gameID = APIUtility.GetInt(dict, "gameId");
        data.zoneID = APIUtility.GetInt(dict, "zoneId");
        data.roomID = APIUtility.GetInt(dict, "roomId");
        data.roomMasterID = APIUtility.GetInt(dict, "room_master");
        data.channelID = APIUtility.GetInt(dict, "channel");
        data.roomName = APIUtility.GetString(dict, "roomName");
        data.blindCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dict, "coinTypeId");
        data.feeCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dict, "coinTypeId");
        data.rewardCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dict, "coinTypeId");
        data.blind_Small = APIUtility.GetLong(dict, "smallBlind");
        data.blind_Big = APIUtility.GetLong(dict, "bigBlind");
        data.buy_In = APIUtility.GetLong(dict, "buyIn");
        data.tip_Value = APIUtility.GetLong(dict, "tipValue");
        data.tableSocketUrl = APIUtility.GetString(dict, "socketUrl");

        myRes.privateGameTableData = data;
        myRes.gameStatus = APIUtility.GetInt(dict, "gameStatus");
        myRes.botStatus = APIUtility.GetInt(dict, "botStatus");

        return myRes;
    }

    /// <summary>
    /// A failed request shows the create-room failure popup. A success joins the new room only when
    /// the response holds a socket URL; without one nothing further happens.
    /// </summary>
    private void TelvifenCreateRoomCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        Debug.Log("TelvifenCreateRoomCallback");

        if (response.isError == true)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,"lobby_fail_create_room","btn_ok");
        }
        else
        {
            TelvifenCreateRoomResponse myRes = (TelvifenCreateRoomResponse)response;

            if (!string.IsNullOrEmpty(myRes.privateGameTableData.tableSocketUrl))
            {
                ConnectPrivateGame(myRes.privateGameTableData);
            }
        }
    }
    #endregion
    #endregion

    #region DIAMOND - ROOM LIST IMPLEMENTATION
    /// <summary>
    /// Refreshes the diamond counter and requests the room list unless a request is still pending.
    /// </summary>
    public void ValidateTelvifenGetRoomList()
    {
        ShowCount();
        if (!isTelvifenGetRoomListSent)
        {
            TelvifenGetRoomList();
        }
    }

    private void TelvifenGetRoomList()
    {
        isTelvifenGetRoomListSent = true;

        Debug.Log("Send TelvifenGetRoomList");

        GlobalSystem.instance.ShowLoadingRotation();

        APIRequest qData = new APIRequest();
        qData.apiName = "telvifenGetRoomList.php";

        qData.callback = TelvifenGetRoomListCallback;
        qData.parser = TelvifenGetRoomListParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(qData));
    }

    #region PARSER AND CALLBACK
    /// <summary>
    /// Reads rooms from the "data" array; that key must be present, as the indexer throws
    /// otherwise. Each entry's single coin_type_id sets the blind, fee and reward currencies.
    /// </summary>
    private APIResponse TelvifenGetRoomListParser(string jsonText)
    {
        Debug.Log("Diamond Room List : " + jsonText);

        TelvifenGetRoomListResponse myRes = new TelvifenGetRoomListResponse();
        Dictionary<string, object> dict = Json.Deserialize(jsonText) as Dictionary<string, object>;

        List<System.Object> arrData = dict["data"] as List<System.Object>;
        int dataCount = arrData.Count;
        for (int i = 0; i < dataCount; i++)
        {
            Dictionary<string, object> dataDict = arrData[i] as Dictionary<string, object>;
            PrivateGameTableData data = new PrivateGameTableData();
            
            data.gameID = APIUtility.GetInt(dataDict, "game_id");
            data.zoneID = APIUtility.GetInt(dataDict, "zone_id");
            data.roomID = APIUtility.GetInt(dataDict, "room_id");
            data.roomMasterID = APIUtility.GetInt(dataDict, "room_master");
            data.channelID = APIUtility.GetInt(dataDict, "channel");
            data.roomName = APIUtility.GetString(dataDict, "room_name");
            data.isPassword = APIUtility.GetBool(dataDict, "isPassword");
            data.blindCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dataDict, "coin_type_id");
            data.feeCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dataDict, "coin_type_id");
            data.rewardCurrencyId = (EnumData.CurrencyType)APIUtility.GetInt(dataDict, "coin_type_id");
            data.blind_Small = APIUtility.GetLong(dataDict, "small_blind");
            data.blind_Big = APIUtility.GetLong(dataDict, "big_blind");
            data.buy_In = APIUtility.GetLong(dataDict, "buyin");
            data.tip_Value = APIUtility.GetLong(dataDict, "tip_value");
            data.active_Player = APIUtility.GetInt(dataDict, "total_player");
            data.max_Player = APIUtility.GetInt(dataDict, "max_player");
            data.tableSocketUrl = APIUtility.GetString(dataDict, "socket_url");

            myRes.listPrivateTable.Add(data);
        }

        return myRes;
    }

    /// <summary>
    /// The in-flight flag is reset before the error check so a later tab switch can retry. On
    /// success it replaces the room list, rebuilds the blinds picker from listTableShow and then
    /// respawns the room rows.
    /// </summary>
    private void TelvifenGetRoomListCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        Debug.Log("TelvifenGetRoomListCallback");
        isTelvifenGetRoomListSent = false;

        if (response.isError == true)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            TelvifenGetRoomListResponse myRes = (TelvifenGetRoomListResponse)response;

            listPrivateTable = myRes.listPrivateTable;

            GenerateBlindCustomDropdown();

            CreateListPrivateRoom();

        }
    }
    #endregion

    /// <summary>
    /// ClearList with gameType regular also destroys the regular table rows. Rooms are then spawned
    /// only while the diamond tab is active, filtered to diamond currency, each reporting to
    /// ExecutePrivateRoomTable.
    /// </summary>
    private void CreateListPrivateRoom()
    {
        // clear the list first
        ClearList();

        int listCount = listPrivateTable.Count;
        if (blindType == EnumData.CurrencyType.diamond)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (listPrivateTable[i].blindCurrencyId == blindType)
                {
                    GameObject obj = Instantiate(prefabListDiamondRegular);
                    obj.transform.SetParent(parentDiamondList);
                    obj.transform.localPosition = Vector3.zero;
                    // Sets world rotation, unlike localEulerAngles in the other row builders.
                    obj.transform.eulerAngles = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<ListDiamondRegular>().Init(listPrivateTable[i], ExecutePrivateRoomTable);
                    listCreatedTableDiamond.Add(obj.GetComponent<ListDiamondRegular>());
                }
            }
        }
    }

    private void CreateListPrivateRoomAfterSearch()
    {
        // clear the list first
        ClearList();

        int listCount = listPrivateTableAfterSearch.Count;
        if (blindType == EnumData.CurrencyType.diamond)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (listPrivateTableAfterSearch[i].blindCurrencyId == blindType)
                {
                    GameObject obj = Instantiate(prefabListDiamondRegular);
                    obj.transform.SetParent(parentDiamondList);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.eulerAngles = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<ListDiamondRegular>().Init(listPrivateTableAfterSearch[i], ExecutePrivateRoomTable);
                    listCreatedTableDiamond.Add(obj.GetComponent<ListDiamondRegular>());
                }
            }
        }

    }

    /// <summary>
    /// Password rooms are held in privateTableDataTmp and go through the password dialog first;
    /// open rooms are joined at once. A row that reports failure shows the buy-chips prompt.
    /// </summary>
    private void ExecutePrivateRoomTable(PrivateGameTableData data, bool isSuccess)
    {
        if (isSuccess)
        {
            if (data.isPassword)
            {
                privateTableDataTmp = data;
                CheckPassword();
            }
            else
            {
                ConnectPrivateGame(data);
            }
        }
        else
        {
            privateTableDataTmp = data;
            SetConfirmNotEnoughChip();
        }
    }

    /// <summary>
    /// Same hand-off as ExecuteChannel, but isPrivateRoom is true and privateRoomID is the room's
    /// id.
    /// </summary>
    private void ConnectPrivateGame(PrivateGameTableData data)
    {
        StaticData.selectedTableData = data;
        StaticData.isPrivateRoom = true;
        StaticData.selectedTableData.channelID = data.channelID;
        StaticData.gameType = EnumData.PokerType.regular;
        StaticData.reconnectGameUrl = data.tableSocketUrl;
        StaticData.privateRoomID = data.roomID;

        Debug.Log("Room ID : " + StaticData.privateRoomID);

        if (NetworkConfig.runEnvironment != NetworkConfig.EnvironmentType.Staging)
        {
            Debug.Log("Going to Change Port to " + data.tableSocketUrl);
            StaticData.socketTarget = data.tableSocketUrl;
            GlobalSystem.instance.ChangePort(data.tableSocketUrl);
        }

        StartCoroutine(ExecuteTableDelay());
    }
    #endregion


    #region DIAMOND - INPUT PASSWORD

    /// <summary>
    /// Localizes the password dialog's header and button before LobbySystem opens it.
    /// </summary>
    private void CheckPassword()
    {
        LanguageManager.instance.SafeTranslateText(validatepasswordInputHeader, "lobby_private_input_pwd");
        LanguageManager.instance.SafeTranslateText(btnValidateText, "btn_ok");
        LobbySystem.instance.OpenValidatePassword();        
    }

    /// <summary>
    /// Sends the typed password for the room held in privateTableDataTmp, with null turned into an
    /// empty string.
    /// </summary>
    public void ValidatePassword()
    {
        string userPassword = validatepasswordInput.text;
        if (string.IsNullOrEmpty(userPassword))
        {
            userPassword = string.Empty;
        }
        TelvifenVerifyRoomPassword(userPassword);
    }

    /// <summary>
    /// Same encrypt-or-plain field scheme as TelvifenCreateRoom, with room id and password each
    /// getting its own iv.
    /// </summary>
    private void TelvifenVerifyRoomPassword(string password)
    {
        GlobalSystem.instance.ShowLoadingRotation();
        APIRequest qData = new APIRequest();

        List<SecurityEncryptionData> listEncryptedResult = new List<SecurityEncryptionData>();

        if(NetworkConfig.IsUsingEncryption)
        {
            listEncryptedResult.Add(SecurityEncryptionUtility.Encrypt(privateTableDataTmp.roomID.ToString()));
            listEncryptedResult.Add(SecurityEncryptionUtility.Encrypt(password));

            qData.formData.AddField("roomId", listEncryptedResult[0].encrypted);
            qData.formData.AddField("password", listEncryptedResult[1].encrypted);
            qData.formData.AddField("ivRoomId",listEncryptedResult[0].iv);
            qData.formData.AddField("ivPassword",listEncryptedResult[1].iv);
        }
        else
        {
            qData.formData.AddField("roomId", privateTableDataTmp.roomID);
            qData.formData.AddField("password", password);

        }


        qData.apiName = "telvifenVerifyRoomPassword.php";

        qData.callback = TelvifenVerifyRoomPasswordCallback;
        qData.parser = TelvifenVerifyRoomPasswordParser;

        listEncryptedResult.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(qData));
    }

    #region PARSER AND CALLBACK
    /// <summary>
    /// Reads nothing from the body; the callback relies only on the response's error flag.
    /// </summary>
    private APIResponse TelvifenVerifyRoomPasswordParser(string jsonText)
    {
        APIResponse myRes = new APIResponse();

        return myRes;
    }

    /// <summary>
    /// An error shows the wrong-password popup; anything else joins privateTableDataTmp, the room
    /// whose password was sent.
    /// </summary>
    private void TelvifenVerifyRoomPasswordCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError == true)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty,"lobby_private_wrong_pwd","btn_ok");
        }
        else
        {
            ConnectPrivateGame(privateTableDataTmp);
        }
    }
    #endregion
    #endregion

    #region QUICK PLAY - DIAMOND IMPLEMENTATION
    /// <summary>
    /// Hides the private-room list and spawns the diamond tables as regular rows, so selection goes
    /// through ExecuteTable and the channel flow.
    /// </summary>
    public void QuickPlay()
    {
        if (listDiamondTable.activeInHierarchy)
        {
            listDiamondTable.SetActive(false);
        }

        ShowCount();

        CreateListDiamond();
    }

    /// <summary>
    /// Shares CreateListTable's prefab, parent and scroll reset, but builds rows only on the
    /// diamond tab.
    /// </summary>
    private void CreateListDiamond()
    {
        // clear the list first
        ClearList();

        int listCount = listTableShow.Count;
        if (blindType == EnumData.CurrencyType.diamond)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (listTableShow[i].blindCurrencyId == blindType)
                {
                    GameObject obj = Instantiate(prefabListRegular);
                    obj.transform.SetParent(parentList);
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localEulerAngles = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                    obj.GetComponent<ListRegular>().Init(listTableShow[i], ExecuteTable);
                    listCreatedTable.Add(obj.GetComponent<ListRegular>());
                }
            }
        }

        scrollRectTable.horizontalNormalizedPosition = 0f;

    }
    #endregion

    #region SORT AND SEARCH DIAMOND
    /// <summary>
    /// The int comes from the UI and is cast to SortingType. Pressing the column already in use
    /// flips the direction; a new column starts ascending. Descending swaps the lambda's
    /// parameters. After ResetPrivateRoomList, room ids 3, 1, 2 sort to 3, 2, 1 on a roomId press
    /// and to 1, 2, 3 on the next. Unknown values return without rebuilding.
    /// </summary>
    public void SortPrivateRoomList(int sortType)
    {
        EnumData.SortingType mySort = (EnumData.SortingType)sortType;

        switch (mySort)
        {
            case EnumData.SortingType.roomId:
                if (lastSortType == mySort)
                {
                    if (lastSortOrder == EnumData.SortingOrder.ascending)
                    {
                        lastSortOrder = EnumData.SortingOrder.descending;
                        // List.Sort is not stable, so rooms with equal keys may change places
                        // between sorts.
                        listPrivateTable.Sort((y, x) => x.roomID.CompareTo(y.roomID));
                    }
                    else
                    {
                        lastSortOrder = EnumData.SortingOrder.ascending;
                        listPrivateTable.Sort((x, y) => x.roomID.CompareTo(y.roomID));
                    }
                }
                else
                {
                    lastSortType = mySort;
                    lastSortOrder = EnumData.SortingOrder.ascending;
                    listPrivateTable.Sort((x, y) => x.roomID.CompareTo(y.roomID));
                }

                break;
            case EnumData.SortingType.blindValue:
                if (lastSortType == mySort)
                {
                    if (lastSortOrder == EnumData.SortingOrder.ascending)
                    {
                        lastSortOrder = EnumData.SortingOrder.descending;
                        listPrivateTable.Sort((y, x) => x.blind_Big.CompareTo(y.blind_Big));
                    }
                    else
                    {
                        lastSortOrder = EnumData.SortingOrder.ascending;
                        listPrivateTable.Sort((x, y) => x.blind_Big.CompareTo(y.blind_Big));
                    }
                }
                else
                {
                    lastSortType = mySort;
                    lastSortOrder = EnumData.SortingOrder.ascending;
                    listPrivateTable.Sort((x, y) => x.blind_Big.CompareTo(y.blind_Big));
                }

                break;
            case EnumData.SortingType.buyInValue:
                if (lastSortType == mySort)
                {
                    if (lastSortOrder == EnumData.SortingOrder.ascending)
                    {
                        lastSortOrder = EnumData.SortingOrder.descending;
                        listPrivateTable.Sort((y, x) => x.buy_In.CompareTo(y.buy_In));
                    }
                    else
                    {
                        lastSortOrder = EnumData.SortingOrder.ascending;
                        listPrivateTable.Sort((x, y) => x.buy_In.CompareTo(y.buy_In));
                    }
                }
                else
                {
                    lastSortType = mySort;
                    lastSortOrder = EnumData.SortingOrder.ascending;
                    listPrivateTable.Sort((x, y) => x.buy_In.CompareTo(y.buy_In));
                }

                break;
            case EnumData.SortingType.playercount:
                if (lastSortType == mySort)
                {
                    if (lastSortOrder == EnumData.SortingOrder.ascending)
                    {
                        lastSortOrder = EnumData.SortingOrder.descending;
                        listPrivateTable.Sort((y, x) => x.active_Player.CompareTo(y.active_Player));
                    }
                    else
                    {
                        lastSortOrder = EnumData.SortingOrder.ascending;
                        listPrivateTable.Sort((x, y) => x.active_Player.CompareTo(y.active_Player));
                    }
                }
                else
                {
                    lastSortType = mySort;
                    lastSortOrder = EnumData.SortingOrder.ascending;
                    listPrivateTable.Sort((x, y) => x.active_Player.CompareTo(y.active_Player));
                }
                break;
            default:
                return;
        }

        // Respawning the rows also makes rows that a search had hidden visible again.
        CreateListPrivateRoom();
    }


    /// <summary>
    /// Sets the sort back to room id ascending in the data only; the rows shown stay as they are
    /// until a rebuild.
    /// </summary>
    public void ResetPrivateRoomList()
    {
        lastSortType = EnumData.SortingType.roomId;
        lastSortOrder = EnumData.SortingOrder.ascending;
        listPrivateTable.Sort((x, y) => x.roomID.CompareTo(y.roomID));
    }

    /// <summary>
    /// Shows every row first, so a new search never builds on the previous one; an empty box ends
    /// the search with all rows visible. Otherwise it hides rows whose room-number text lacks the
    /// keyword as a case-sensitive substring, so "12" keeps "112" and "1203".
    /// </summary>
    public void SearchPrivateRoom()
    {
        ResetSearchPrivateRoom();

        int totalTable = listCreatedTableDiamond.Count;
        string keyword = string.Empty;

        if (!string.IsNullOrEmpty(searchRoomIdInputField.text))
        {
            keyword = searchRoomIdInputField.text;
        }
        else
        {
            return;
        }

        for (int i = 0; i < totalTable; i++)
        {
            if (!listCreatedTableDiamond[i].noRoom.text.Contains(keyword))
            {
                listCreatedTableDiamond[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Makes every spawned diamond room row visible again without touching the data lists.
    /// </summary>
    public void ResetSearchPrivateRoom()
    {
        int totalTable = listCreatedTableDiamond.Count;

        for (int i = 0; i < totalTable; i++)
        {
            listCreatedTableDiamond[i].gameObject.SetActive(true);
        }
    }
    #endregion

    #region MULTI-LANGUAGE
    /// <summary>
    /// Applies localized text to every static label on the screen; OnEnable runs it each time
    /// before content is set up.
    /// </summary>
    public void TranslateText()
    {
        LanguageManager.instance.SafeTranslateText(txtInputPass, "lobby_private_input_pwd");
        LanguageManager.instance.SafeTranslateText(txtBtnOkInputPass, "btn_ok");

        LanguageManager.instance.SafeTranslateText(totalPlayer, "tableselect_number_player");
        LanguageManager.instance.SafeTranslateText(totalPlayerDiamond, "tableselect_number_player_diamond");

        LanguageManager.instance.SafeTranslateText(privateroomNoRoom, "privateroom_no_room");
        LanguageManager.instance.SafeTranslateText(privateroomBlind, "privateroom_blind");
        LanguageManager.instance.SafeTranslateText(privateroomBuyin, "privateroom_buyin");
        LanguageManager.instance.SafeTranslateText(privateroomNoOfPlayer, "privateroom_no_of_player");
        LanguageManager.instance.SafeTranslateText(privateroomBtnCreateRoom, "privateroom_btn_create_room");
        LanguageManager.instance.SafeTranslateText(privateroomBtnQuickPlay, "privateroom_btn_quick_play");
        LanguageManager.instance.SafeTranslateText(privateroomPlaceholderSearch, "privateroom_placeholder_search");
        LanguageManager.instance.SafeTranslateText(privateroomBtnSearch, "privateroom_btn_search");
        LanguageManager.instance.SafeTranslateText(privateroomBtnRefresh, "privateroom_btn_refresh");

        LanguageManager.instance.SafeTranslateText(lobbySitngoDetail, "lobby_sitngo_detail");
        LanguageManager.instance.SafeTranslateText(lobbySitngoCurrchip, "lobby_sitngo_currchip");

        LanguageManager.instance.SafeTranslateText(btnEnter, "btn_enter");
    }
    #endregion
    #endregion
}
