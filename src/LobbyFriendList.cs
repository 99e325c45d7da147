/*
 * Loads the player's Facebook friends, matches them to game accounts through a server endpoint,
 * and shows them as rows from which chips can be sent. CallFriendList acts only for Facebook
 * logins. With an active session it queries /me/friends; otherwise it logs in first, and
 * AuthCallback runs the same query. ParseInfoCallBack stores the raw Graph reply in friendListJson
 * and posts it with the session ID, encrypted when NetworkConfig requires it, and RecallFriendList
 * repeats that post from the stored JSON. FriendListCallback keeps the parsed friends, publishes
 * their IDs to StaticData and rebuilds the rows. SendChips posts a gift, and its callback disables
 * the button on the recipient's row.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;
using Facebook.Unity;

/// <summary>
/// Parsed result of the friends-data endpoint, holding one PlayerData per element of its "data"
/// array.
/// </summary>
public class FriendListAPIResponse : APIResponse
{
    public List<PlayerData> dataFriendList = new List<PlayerData>();
}

/// <summary>
/// status and message are copied from the send-chips reply, but SendChipsCallback decides success
/// only from isError.
/// </summary>
public class SendChipsAPIResponse : APIResponse
{
    public int status;
    public string message;
}

public class LobbyFriendList : MonoBehaviour
{
    public GameObject contentFriendList;

    private bool isDataDownloaded = false;
    private bool isFriendListGenerated = false;

    /// <summary>
    /// Raw Graph /me/friends reply, captured in ParseInfoCallBack and resent verbatim by
    /// RecallFriendList; it is empty before the first successful query.
    /// </summary>
    private string friendListJson;

    [Header("Prefabs")]
    public GameObject friendListPrefab;
    public Transform friendListParent;
    public ScrollRect friendListContainer;

    [Header("Info")]
    public GameObject popupInfo;

    [Header("Multi Langugage")]
    public Text titleHeader;
    public Text noFriendsOnlineText;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    [Header("Invite")]
    public Image invite;
    public Sprite[] inviteSprite;

    /// <summary>
    /// ID of the friend whose gift request is in flight, reset to 0 after the reply. Only one value
    /// is held, so a second SendChips before the first reply overwrites it.
    /// </summary>
    private int tempFriendId;

    private FriendListAPIResponse friendList = new FriendListAPIResponse();

    /// <summary>
    /// Live row components, built in the order of the friend data after entries with non-positive
    /// IDs are skipped.
    /// </summary>
    private List<ListFriend> friendListObj = new List<ListFriend>();

    void Start()
    {
        TranslateText();
    }

    public void ChangeContent()
    {
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);
    }

    private void ShowInfo(PlayerData data)
    {
        // The popup is opened through LobbySystem first and only then initialised with the
        // friend's data.
        LobbySystem.instance.OpenFriendInfo();
        popupInfo.GetComponent<LobbyFriendInfo>().Init(data);
    }

    public void FriendDetail(PlayerData data)
    {
    }

    private void CreateFriendList(List<PlayerData> listData, List<ListFriend> listObj, Transform parentList, ScrollRect container)
    {
        ClearList(listObj);
        int count = listData.Count;
        Debug.Log("Count : " + count);
        for (int i = 0; i < count; i++)
        {
            // Entries with a playerId of 0 or less get no row, so the row count can fall below
            // listData.Count.
            if (listData[i].playerId > 0)
            {
                GameObject go = Instantiate(friendListPrefab);
                go.transform.SetParent(parentList);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // Each row gets ShowInfo as its info handler, SendChips as its gift handler and
                // null for the fourth handler.
                go.GetComponent<ListFriend>().Init(listData[i], ShowInfo, SendChips, null);
                listObj.Add(go.GetComponent<ListFriend>());
            }
        }

        container.verticalNormalizedPosition = 1f;
        // The empty message depends on rows built, not entries received, so a list holding only
        // non-positive IDs still shows it. The message is translated each time it is switched on.
        if (listObj.Count == 0)
        {
            if (!noFriendsOnlineText.gameObject.activeInHierarchy)
            {
                noFriendsOnlineText.gameObject.SetActive(true);
                LanguageManager.instance.SafeTranslateText(noFriendsOnlineText, "lobby_friend_empty");
            }
        }
        else
        {
            if (noFriendsOnlineText.gameObject.activeInHierarchy)
            {
                noFriendsOnlineText.gameObject.SetActive(false);
            }
        }

    }

    private void ClearList(List<ListFriend> list)
    {
        int friendCount = list.Count;
        for (int i = 0; i < friendCount; i++)
        {
            // The list holds components, so their GameObjects are destroyed to remove each whole
            // row.
            Destroy(list[i].gameObject);
        }
        list.Clear();
    }

    public void CallFriendList()
    {
        // Non-Facebook logins get no request and no spinner.
        if (StaticData.loginType != EnumData.LoginType.facebook)
            return;
        GlobalSystem.instance.ShowLoadingRotation(true);
        if (FB.IsLoggedIn)
        {
            FB.API("/me/friends", HttpMethod.GET, ParseInfoCallBack);
        }
        else
        {
            Debug.Log("facebook login but error");
            FBLoginSDK();
        }

    }

    /// <summary>
    /// Resends the stored friendListJson without asking Facebook again, so it only carries friends
    /// after ParseInfoCallBack has succeeded. Unlike that path it doesn't turn the spinner on,
    /// although FriendListCallback still turns it off.
    /// </summary>
    public void RecallFriendList()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenGetFbFriendsData.php";

        List<SecurityEncryptionData> dataEncrypt = new List<SecurityEncryptionData>();

        // With encryption, each value travels with its own IV in a matching iv-prefixed field;
        // without it, the same sessionId and data field names carry plain text.
        if (NetworkConfig.IsUsingEncryption)
        {
            dataEncrypt.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));
            dataEncrypt.Add(SecurityEncryptionUtility.Encrypt(friendListJson));

            request.formData.AddField("sessionId", dataEncrypt[0].encrypted);
            request.formData.AddField("ivSessionId", dataEncrypt[0].iv);
            request.formData.AddField("data", dataEncrypt[1].encrypted);
            request.formData.AddField("ivData", dataEncrypt[1].iv);
        }
        else
        {
            request.formData.AddField("sessionId", StaticData.apiSession);
            request.formData.AddField("data", friendListJson);
        }
        // Clearing only empties the local list; the encrypted strings have already been copied
        // into formData.
        dataEncrypt.Clear();
        request.callback = FriendListCallback;
        request.parser = FriendListResponseParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    void FriendListCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            FriendListAPIResponse res = (FriendListAPIResponse)response;
            friendList = res;
            // The IDs are comma-joined: friends 12 and 57 give "12,57". IDs of 0 or less are
            // included even though they get no row.
            StaticData.listFriend = string.Join(",", res.dataFriendList.ConvertAll(x => x.playerId.ToString()));
            isDataDownloaded = true;
            CreateFriendList(friendList.dataFriendList, friendListObj, friendListParent, friendListContainer);
            isFriendListGenerated = true;
        }
    }

    private APIResponse FriendListResponseParser(string jsonText)
    {
        Debug.Log(jsonText);
        FriendListAPIResponse res = new FriendListAPIResponse();
        Dictionary<string, object> dic = Json.Deserialize(jsonText) as Dictionary<string, object>;

        // The reply must be an object with a "data" array, and each element becomes a PlayerData
        // through DataParser.
        List<object> json = dic["data"] as List<object>;
        int friendCount = json.Count;
        for (int i = 0; i < friendCount; i++)
        {
            Dictionary<string, object> dicData = json[i] as Dictionary<string, object>;
            PlayerData item = new PlayerData();
            item = DataParser(dicData);

            res.dataFriendList.Add(item);
        }

        return res;
    }

    private PlayerData DataParser(Dictionary<string, object> source)
    {
        PlayerData item = new PlayerData();
        item.playerId = APIUtility.GetInt(source, "playerId");
        item.playerName = APIUtility.GetString(source, "playerName");
        item.playerURLProfilePicture = APIUtility.GetString(source, "playerAvatar");
        // okSend and profileStatus are stored as the integers the server sends.
        item.readyForGift = APIUtility.GetInt(source, "okSend");
        item.isHide = APIUtility.GetInt(source, "profileStatus");
        // playerCoin is a list of currencyID/chip pairs, each turned into one CurrencyData. The
        // dictionary indexer throws if the key is absent.
        List<object> playerCoin = source["playerCoin"] as List<object>;
        int coinCount = playerCoin.Count;
        for (int i = 0; i < coinCount; i++)
        {
            Dictionary<string, object> currency = playerCoin[i] as Dictionary<string, object>;
            CurrencyData curr = new CurrencyData();

            curr.id = APIUtility.GetInt(currency, "currencyID");
            curr.value = APIUtility.GetLong(currency, "chip");

            item.playerCurrency.Add(curr);
        }

        return item;
    }

    public void SendChips(int friendId)
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        // Remembered so the callback knows which row's send button to disable.
        tempFriendId = friendId;
        APIRequest request = new APIRequest();
        request.apiName = "telvifenSendChips.php";

        List<SecurityEncryptionData> dataEncrypt = new List<SecurityEncryptionData>();

        Debug.Log("Sending gift to ID " + friendId);
        if (NetworkConfig.IsUsingEncryption)
        {
            dataEncrypt.Add(SecurityEncryptionUtility.Encrypt(friendId.ToString()));
            request.formData.AddField("receiverId", dataEncrypt[0].encrypted);
            request.formData.AddField("ivReceiverId", dataEncrypt[0].iv);

        }
        else
        {
            // Without encryption, the integer overload of AddField sends the ID.
            request.formData.AddField("receiverId", friendId);
        }

        dataEncrypt.Clear();
        request.callback = SendChipsCallback;
        request.parser = SendChipsResponseParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    void SendChipsCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "lobby_friend_chip_fail", "btn_ok");
            // Cleared on failure as well, so a stale ID never matches a later reply.
            tempFriendId = 0;
        }
        else
        {
            SendChipsAPIResponse res = (SendChipsAPIResponse)response;
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_succ", "lobby_friend_chip_sent", "btn_ok");
            // Rows are matched by playerId, so only the recipient's button is disabled, including
            // every row that shares that ID.
            for (int i = 0; i < friendListObj.Count; i++)
            {
                if (friendListObj[i].data.playerId == tempFriendId)
                {
                    friendListObj[i].DisableBtnSendChips();
                }
            }
            tempFriendId = 0;
        }
    }

    private APIResponse SendChipsResponseParser(string jsonText)
    {
        Debug.Log(jsonText);
        SendChipsAPIResponse res = new SendChipsAPIResponse();
        Dictionary<string, object> dic = Json.Deserialize(jsonText) as Dictionary<string, object>;

        res.status = APIUtility.GetInt(dic, "status");
        res.message = APIUtility.GetString(dic, "message");
        return res;
    }

    private void FBLoginSDK()
    {
        // user_friends is the permission the /me/friends query relies on.
        var perms = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(perms, AuthCallback);
        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    private void AuthCallback(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        // Any login error shows a generic failure popup. On success the friends query runs
        // directly, without checking FB.IsLoggedIn again.
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fb_login_failed", "btn_ok");
        }
        else
        {
            FB.API("/me/friends", HttpMethod.GET, ParseInfoCallBack);
        }
    }

    private void ParseInfoCallBack(IResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        string errorText = string.Empty;
        // Cleared before the result is checked, so a failed query leaves no stale list for
        // RecallFriendList to resend.
        friendListJson = string.Empty;
        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);
            friendListJson = result.RawResult;
            // The spinner was turned off above and is turned back on for the server call;
            // FriendListCallback turns it off again.
            GlobalSystem.instance.ShowLoadingRotation(true);
            APIRequest request = new APIRequest();
            // This builds the same request as RecallFriendList, but from the JSON just received.
            request.apiName = "telvifenGetFbFriendsData.php";

            List<SecurityEncryptionData> dataEncrypt = new List<SecurityEncryptionData>();

            if (NetworkConfig.IsUsingEncryption)
            {
                dataEncrypt.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));
                dataEncrypt.Add(SecurityEncryptionUtility.Encrypt(friendListJson));

                request.formData.AddField("sessionId", dataEncrypt[0].encrypted);
                request.formData.AddField("ivSessionId", dataEncrypt[0].iv);
                request.formData.AddField("data", dataEncrypt[1].encrypted);
                request.formData.AddField("ivData", dataEncrypt[1].iv);
            }
            else
            {
                request.formData.AddField("sessionId", StaticData.apiSession);
                request.formData.AddField("data", friendListJson);
            }
            dataEncrypt.Clear();
            request.callback = FriendListCallback;
            request.parser = FriendListResponseParser;

            StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
        }
        else
        {
            errorText = result.Error.ToString();
            // The raw Facebook error text is passed where the other popups pass a translation key.
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, errorText, "btn_ok");
        }
    }

    void TranslateText()
    {
        // The header and invite images are swapped for the current language's sprite from their
        // arrays, once on Start.
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(invite, inviteSprite, false);
    }
}
