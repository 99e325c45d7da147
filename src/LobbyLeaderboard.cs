/// <summary>
/// Lobby leaderboard.
/// </summary>
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds four ranking lists, but LeaderboardResponseParser fills only richestList.
/// </summary>
public class LeaderboardAPIResponse : APIResponse
{
    public List<LeaderboardData> richestList = new List<LeaderboardData>();
    public List<LeaderboardData> biggestWinList = new List<LeaderboardData>();
    public List<LeaderboardData> longestPlayTimeList = new List<LeaderboardData>();
    public List<LeaderboardData> biggestTotalWinList = new List<LeaderboardData>();
}

public class LobbyLeaderboard : MonoBehaviour 
{
	/// <summary>
	/// When this is on, the callback builds the richest rows and ChangeContent shows their panel.
	/// </summary>
	public Toggle isRichest;
    public GameObject contentRichest;


    /// <summary>
    /// Set after the first successful response. From then on CallLeaderboardList returns at once,
    /// so the data is fetched only once for this component.
    /// </summary>
    private bool isDataDownloaded;
    /// <summary>
    /// Keeps the richest rows from being rebuilt when the data is already shown.
    /// </summary>
    private bool isRichestListGenerated;

	private EnumData.LeaderboardType leaderType;

    [Header("Prefabs")]
    public GameObject listLeaderboardPrefabs;
    public Transform richestListParent;
    public ScrollRect richestListContainer;

    [Header("Info")]
    public GameObject popupInfo;
    [Header("Info")]
    public GameObject popupInbox;

    private LeaderboardAPIResponse leaderboardList = new LeaderboardAPIResponse();

    /// <summary>
    /// Row components for each category, kept so ClearList can destroy the old rows before new ones
    /// are made.
    /// </summary>
    private List<ListLeaderboard> richestListObj = new List<ListLeaderboard>();
    private List<ListLeaderboard> biggestWinListObj = new List<ListLeaderboard>();
    private List<ListLeaderboard> longestPlayTimeListObj = new List<ListLeaderboard>();
    private List<ListLeaderboard> biggestTotalWinListObj = new List<ListLeaderboard>();

    [Header("Multi Langugage")]
	public Text titleHeader;
    public Text toggleRichest;

    [Header("Header")]
	public Image header;
	public Sprite[] headerSprite;

    [Header("Richest")]
	public Image tabRichest;
	public Sprite[] tabRichestSprite;


	void Start () 
	{
        TranslateText();
    }

    #region Change Content
    /// <summary>
    /// Shows the richest content only when its toggle is on. The tab sound plays in every case.
    /// </summary>
    public void ChangeContent(){

        if(isRichest.isOn){
            contentRichest.SetActive(true);
        }
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);

    }
    #endregion


    #region Show Player Info

    /// <summary>
    /// Passed to every row as its click callback. It opens the info popup through LobbySystem and
    /// then fills it with that row's data.
    /// </summary>
    private void ShowInfo(LeaderboardData data)
    {
        LobbySystem.instance.OpenInfo();

        popupInfo.GetComponent<LobbyInfo>().Init(data);
    }

	/// <summary>
	/// Given to every row as its mail callback. It closes the other popups, opens the inbox, marks
	/// the mail as coming from the leaderboard, puts the ranked player's name in as recipient and
	/// switches to write mode.
	/// </summary>
	private void MailRank(string name){
		LobbySystem.instance.CloseAllPopupCondition();
		LobbySystem.instance.ShowPopupInbox();
		popupInbox.GetComponent<LobbyInbox>().SendFromLeaderboard = true;
		popupInbox.GetComponent<LobbyInbox>().inputNickname.text = name;
		popupInbox.GetComponent<LobbyInbox>().isWriteMail.isOn = true;
	}

    #endregion

    #region Create List leaderboard

    /// <summary>
    /// Clears the old rows first, then makes one row per data entry in list order. Each row's local
    /// transform is reset after SetParent, which keeps world values by default. Finally it scrolls
    /// to the top, where a normalized value of 1 means top. An empty list still resets the scroll
    /// position.
    /// </summary>
    private void CreateListleaderboard(List<LeaderboardData> listData, List<ListLeaderboard> listObj, Transform parentList, ScrollRect container)
    {
        ClearList(listObj);

        int listDataCount = listData.Count;

        Debug.Log("COunt : " + listDataCount);

        for (int i = 0; i < listDataCount; i++)
        {
            GameObject listLeaderboard = Instantiate(listLeaderboardPrefabs);
            listLeaderboard.transform.SetParent(parentList);
            listLeaderboard.transform.localPosition = Vector3.zero;
            listLeaderboard.transform.localEulerAngles = Vector3.zero;
            listLeaderboard.transform.localScale = Vector3.one;

            listLeaderboard.GetComponent<ListLeaderboard>().Init(listData[i], ShowInfo,MailRank);

            listObj.Add(listLeaderboard.GetComponent<ListLeaderboard>());
        }

        container.verticalNormalizedPosition = 1F;
    }

    #endregion

    #region Clear List

    /// <summary>
    /// Destroys each row's GameObject and empties the list. Destroy takes effect at the end of the
    /// frame.
    /// </summary>
    private void ClearList(List<ListLeaderboard> list)
    {
        int targetCount = list.Count;
        for (int i = 0; i < targetCount; i++)
        {
            Destroy(list[i].gameObject);
        }
        list.Clear();
    }

    #endregion

    #region Call CallLeaderboardList

    /// <summary>
    /// Sends the player id. When NetworkConfig.IsUsingEncryption is set, the id is sent as
    /// ciphertext with its IV in a separate field; otherwise it is sent as plain text. The spinner
    /// shown here is hidden in LeaderboardCallback.
    /// </summary>
    public void CallLeaderboardList()
    {
        if (isDataDownloaded)
        { 
            return;
        }

        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.apiName = "telvifenLeaderBoard.php";

        List<SecurityEncryptionData> securityEncryptionDatas = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            request.formData.AddField("playerId", securityEncryptionDatas[0].encrypted);
            request.formData.AddField("ivPlayerId", securityEncryptionDatas[0].iv);
        }
        else
        {
            request.formData.AddField("playerId", StaticData.playerId);
        }

        // The encrypted strings have already been added to the form, so clearing the list does not
        // change the request.
        securityEncryptionDatas.Clear();

        request.callback = (response) => {
            LeaderboardCallback(response);
        };

        request.parser = (jsonText) =>
        {
            return LeaderboardResponseParser(jsonText);
        };

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));


    }

    /// <summary>
    /// On error it only logs, and isDataDownloaded stays false so a later call tries again. On
    /// success it stores the response and builds the richest rows once, but only if the richest
    /// toggle is on at that moment.
    /// </summary>
    private void LeaderboardCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            LeaderboardAPIResponse _response = (LeaderboardAPIResponse)response;

            leaderboardList = _response;
            isDataDownloaded = true;

            if (isRichest.isOn)
            {
                Debug.Log("Richest");

                if (!isRichestListGenerated)
                {
                    CreateListleaderboard(leaderboardList.richestList, richestListObj, richestListParent, richestListContainer);
                    isRichestListGenerated = true;
                }
            }

        }
    }

    /// <summary>
    /// Reads only the "richest" array; a missing key throws from the dictionary indexer. Each entry
    /// is converted by DataParser with the richest type.
    /// </summary>
    private APIResponse LeaderboardResponseParser(string jsonText)
    {
        Debug.Log(jsonText);
        LeaderboardAPIResponse response = new LeaderboardAPIResponse();

        var rootData = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;


		var datas = rootData["richest"] as List<System.Object>;
		int datasListCount = datas.Count;
        
        for (int i = 0; i < datasListCount; i++)
        {
			var dataLeaderboard = datas[i] as Dictionary<string, object>;
			LeaderboardData informationData = new LeaderboardData();
			informationData = DataParser(dataLeaderboard, EnumData.LeaderboardType.richest);

			response.richestList.Add(informationData);
        }

        return response;
    }

    /// <summary>
    /// Fills the player fields shared by all rankings, then the switch adds the fields for each
    /// type. Only the richest case reads anything more: the silver currency, highestWin and chip.
    /// </summary>
    private LeaderboardData DataParser(Dictionary<string, object> source, EnumData.LeaderboardType type)
    {
        LeaderboardData info = new LeaderboardData();
        info.rankingType = EnumData.LeaderboardType.richest;

        info.ranking = APIUtility.GetInt(source, "ranking");
        info.dataPokerPlayer.playerID = APIUtility.GetInt(source, "playerid");
        info.dataPokerPlayer.playerURLProfilePicture = APIUtility.GetString(source, "avatar");
        
         info.dataPokerPlayer.titleName = APIUtility.GetString(source, "title");
        
         info.dataPokerPlayer.playerName = APIUtility.GetString(source, "playerName");
		info.dataPokerPlayer.profileTotalGames = APIUtility.GetInt(source, "totalGame");
		// Mathf.RoundToInt rounds halves to the even number: 62.5 becomes 62, while 62.6 becomes
		// 63.
		info.dataPokerPlayer.profileWinRatio = Mathf.RoundToInt(APIUtility.GetFloat(source, "winRatio"));
        info.dataPokerPlayer.profileBestCard = APIUtility.GetString(source, "bestCard");
        info.dataPokerPlayer.isHideStatus = APIUtility.GetBool(source, "profileStatus");	
        info.dataPokerPlayer.achievementId = APIUtility.GetInt(source, "achievementId");


        switch (type)
        {
            case EnumData.LeaderboardType.richest:
                info.rankCurrencyId = EnumData.CurrencyType.silver;
                info.dataPokerPlayer.profileHighestWin = APIUtility.GetLong(source, "highestWin");
                info.richestChip = APIUtility.GetLong(source, "chip");
                break;

            case EnumData.LeaderboardType.biggestWin:
                break;

            case EnumData.LeaderboardType.playTime:
                break;
            case EnumData.LeaderboardType.totalWin:
                break;
        }
        return info;
    }

    #endregion

    #region Translate Text

    /// <summary>
    /// Swaps the header and richest-tab sprites to match the current language.
    /// </summary>
    void TranslateText ()
    {
        LanguageManager.instance.AssetMultilanguageChanger (header,headerSprite,false);
		LanguageManager.instance.AssetMultilanguageChanger (tabRichest,tabRichestSprite,false);
    }

    #endregion 
}
