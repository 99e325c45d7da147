/*
 * Loads the online friends for the invite popup in two steps. UpdateFriendList shows a spinner,
 * switches the lobby socket's port and, two seconds later, asks the lobby socket to check
 * StaticData.listFriend. The socket's reply goes unchanged to a server API, and
 * InviteFriendResponseParser turns that API's JSON into PlayerData entries. InviteFriendCallback
 * rebuilds the rows from entries that are online with a positive id, or shows a translated notice
 * when none qualify. BtnClose closes the lobby socket and hides the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CasinoMiniJSON;

/// <summary>
/// Result type built by InviteFriendResponseParser; InviteFriendCallback casts the response to it.
/// </summary>
public class InviteAPIResponse : APIResponse
{
    public List<PlayerData> dataInviteList = new List<PlayerData>();
}

public class PokerInviteFriend : MonoBehaviour
{
    private const string jsonName = "DummyJson.json";

    public GameObject popupInvite;

    /// <summary>
    /// Raw text of the last socket reply, sent as the API's data field.
    /// </summary>
    private string dataOnlineFriends;

    [Header("Prefab")]
    public GameObject inviteFriendPrefab;
    public Transform inviteFriendParent;
    public ScrollRect inviteFriendContainer;

    [Header("Multilanguage")]
    public Text noFriendsOnlineText;
    public Image Header;
    public Sprite[] spriteHeader;
    
    private string socketUrlToGame;

    /// <summary>
    /// Set once at least one row is created during a rebuild.
    /// </summary>
    private bool haveFriendsOnline = false;

    private InviteAPIResponse inviteList = new InviteAPIResponse();
    /// <summary>
    /// Rows now shown; each successful response clears and refills them.
    /// </summary>
    List<ListFriend> inviteListObj = new List<ListFriend>();

    private void Start()
    {
    }

    private void Update()
    {
       
    }

    public void UpdateFriendList()
    {
        // The coroutine starts with a 2 s wait, so its emit happens after the port change and the
        // header sprite swap below.
        StartCoroutine("DelayCallSocketLobby");
        GlobalSystem.instance.ShowLoadingRotation(true);
        GlobalSystem.instance.ChangePortLobby("ws://203.0.113.10:9020/socket.io/?EIO=4&transport=websocket");
        // Switches the header image to the sprite for the current language.
        LanguageManager.instance.AssetMultilanguageChanger(Header, spriteHeader, false);
    }

    IEnumerator DelayCallSocketLobby()
    {
        yield return new WaitForSeconds(2f);
        EmitEventInvite();
    }

    private void EmitEventInvite()
    {
        // Without a lobby socket nothing is emitted and the spinner stays on.
        if (GlobalSystem.instance.socketManagerLobby != null)
        {
            GlobalSystem.instance.ShowLoadingRotation(false);
            // The reply handler is registered before the emit so that the answer is caught.
            GlobalSystem.instance.socketManagerLobby.RegisterEvent("check online players success", CheckOnlinePlayers);
            Dictionary<string, string> emitData = new Dictionary<string, string>();
            // The whole StaticData.listFriend string goes into a single playerId field.
            emitData["playerId"] = StaticData.listFriend;
            GlobalSystem.instance.socketManagerLobby.EmitEvent("check online players", new JSONObject(emitData));

            Debug.Log(StaticData.listFriend);
        }
    }

    void CheckOnlinePlayers(SocketIO.SocketIOEvent e)
    {
        Debug.Log("AYAM GORENG CIANJUR: " + e.data.ToString());

        dataOnlineFriends = e.data.ToString();

        var req = new APIRequest();
        req.apiName = "telvifenGetInviteListData.php";

        List<SecurityEncryptionData> listEnc = new List<SecurityEncryptionData>();

        // In encrypted mode each value is sent with its IV, listEnc[0] holding the session and
        // listEnc[1] the data. Plain mode sends only sessionId and data.
        if (NetworkConfig.IsUsingEncryption)
        {
            listEnc.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));
            listEnc.Add(SecurityEncryptionUtility.Encrypt(dataOnlineFriends));

            req.formData.AddField("sessionId", listEnc[0].encrypted);
            req.formData.AddField("ivSessionId", listEnc[0].iv);
            req.formData.AddField("data", listEnc[1].encrypted);
            req.formData.AddField("ivData", listEnc[1].iv);
        }
        else
        {
            req.formData.AddField("sessionId", StaticData.apiSession);
            req.formData.AddField("data", dataOnlineFriends);
        }

        listEnc.Clear();

        req.callback = InviteFriendCallback;
        // The parser's InviteAPIResponse is what InviteFriendCallback casts the response to.
        req.parser = InviteFriendResponseParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(req));
    }

    public void InviteFriendCallback(APIResponse response)
    {
        // An error is only logged, and the rows already shown stay.
        if (response.isError)
        {
            Debug.Log(response.isError);
        }
        else
        {
            InviteAPIResponse responseParsed = (InviteAPIResponse)response;

            inviteList = responseParsed;

            CreateListInviteFriend(inviteList.dataInviteList, inviteListObj, inviteFriendParent, inviteFriendContainer);
        }
    }

    public APIResponse InviteFriendResponseParser(string jsonText)
    {
        Debug.Log("INVITE: " + jsonText);

        InviteAPIResponse iList = new InviteAPIResponse();

        Dictionary<string, object> rootContainer =
            Json.Deserialize(jsonText) as Dictionary<string, object>;

        // Expects a top-level "data" array. Each element is read through APIUtility with the keys
        // playerId, playerName, playerAvatar and isOnline.
        List<object> playerList = rootContainer["data"] as List<object>;

        int count = playerList.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> f = playerList[i] as Dictionary<string, object>;
            PlayerData player = new PlayerData();
            player.playerId = APIUtility.GetInt(f, "playerId");
            player.playerName = APIUtility.GetString(f, "playerName");
            player.playerURLProfilePicture = APIUtility.GetString(f, "playerAvatar");
			player.isOnline = APIUtility.GetBool(f, "isOnline");

			iList.dataInviteList.Add(player);
        }

        return iList;
    }

    private void CreateListInviteFriend(List<PlayerData> listData, List<ListFriend> listFriendObj, Transform parentList, ScrollRect container)
    {
        int count;

        ClearList(listFriendObj);
        haveFriendsOnline = false;

        // Example: entries (id 0, online), (id 5, offline) and (id 7, online) give one row, for id
        // 7, and hide the notice.
        count = listData.Count;
        for (int a = 0; a < count; a++)
        {
            //if id = 0 then it's a template for user not register as friend yet
            if (listData[a].playerId > 0 && listData[a].isOnline == true)
            {
                if (!haveFriendsOnline)
                {
                    haveFriendsOnline = true;
                    if (noFriendsOnlineText.gameObject.activeInHierarchy)
                    {
                        noFriendsOnlineText.gameObject.SetActive(false);
                    }
                }
                GameObject _gameObjectInvite = Instantiate(inviteFriendPrefab);
                _gameObjectInvite.transform.SetParent(parentList);
                _gameObjectInvite.transform.localPosition = Vector3.zero;
                _gameObjectInvite.transform.localEulerAngles = Vector3.zero;
                _gameObjectInvite.transform.localScale = Vector3.one;
                // Only the invite handler is given; the two other handlers are null.
                _gameObjectInvite.GetComponent<ListFriend>().Init(listData[a], null, null, BtnInvite);
                listFriendObj.Add(_gameObjectInvite.GetComponent<ListFriend>());
            }
        }
        // A value of 1 scrolls the list back to the top.
        container.verticalNormalizedPosition = 1f;

        if (!haveFriendsOnline)
        {
            // The notice is switched on and translated only when it is not already active.
            if (!noFriendsOnlineText.gameObject.activeInHierarchy)
            {
                noFriendsOnlineText.gameObject.SetActive(true);
                LanguageManager.instance.SafeTranslateText(noFriendsOnlineText, "poker_invite_offline");
            }

        }
    }

    private void ClearList(List<ListFriend> list)
    {
        int count = list.Count;

        for (int a = 0; a < count; a++)
            Destroy(list[a].gameObject);
        list.Clear();
    }

    public void BtnClose()
    {
        // The socket is closed only when it is connected; the popup is hidden either way.
        if (GlobalSystem.instance.socketManagerLobby.IsConnected)
        {
            GlobalSystem.instance.socketManagerLobby.Close();
            Debug.Log("Close cok!!!!!!!");
        }

        popupInvite.SetActive(false);   
    }

    public void BtnInvite(string playerIdTarget)
    {
        Debug.Log("Yang dituju = " + playerIdTarget);
    }
}
