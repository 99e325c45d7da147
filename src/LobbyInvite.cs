/*
 * Runs an invite screen: on Start it asks the server for the player's referral code, parses the
 * JSON "code" field, stores it in StaticData and shows it, then applies language-specific sprites
 * and labels. Two toggles switch between a share panel and a history panel. The Facebook button
 * sends an app request if the player is already logged in; otherwise it logs in first, and
 * AuthCallback sends the same request. History rows are built from listInviteShow under parentList
 * and tracked so a rebuild can destroy the old rows first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
public class LobbyInvite : MonoBehaviour
{
    /// <summary>
    /// Holds the referral code, or the dash placeholder when the server returns an empty code;
    /// CopyReferralText checks for that same placeholder.
    /// </summary>
    public Text referralCodePlayer;

    public Toggle isShare;
    public Toggle isShareHistory;
    public GameObject contentShare;
    public GameObject contentShareHistory;
    public Transform parentList;
    public GameObject prefabListInvite;

    /// <summary>
    /// Source rows for CreateListTable; each entry becomes one instantiated prefab row.
    /// </summary>
    public List<InviteData> listInviteShow = new List<InviteData>();

    /// <summary>
    /// ListInvite components of the rows now under parentList, kept so ClearList can destroy them
    /// before a rebuild.
    /// </summary>
    private List<ListInvite> listCreatedObj = new List<ListInvite>();




    [Header("Multi Langugage")]
    public Text titleHeader;
    public Text toggleShareText;
    public Text toggleShareHistoryText;

    public Text inviteTitle;
    public Text btnShareText;
    public Text btnCopyText;

    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    [Header("Share")]
    public Image tabShare;
    public Sprite[] tabShareSprite;

    [Header("History")]
    public Image tabHistory;
    public Sprite[] tabHistorySprite;



    // Use this for initialization
    void Start()
    {
        GetReferralCode();
        TranslateText();
    }

    #region Change Content
    /// <summary>
    /// If neither toggle is on, both panels stay as they are but the tab sound still plays.
    /// SetSiblingIndex(1) moves the active tab to child position 1, which changes its draw order
    /// among its siblings.
    /// </summary>
    public void ChangeContent(){
         
        if(isShare.isOn){
            contentShare.SetActive(true);
            contentShareHistory.SetActive(false);		   
            isShare.transform.SetSiblingIndex(1);
        }else if(isShareHistory.isOn){
            contentShare.SetActive(false);
            contentShareHistory.SetActive(true);		   
            isShareHistory.transform.SetSiblingIndex(1);
        }
        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);
    }
    #endregion

    /// <summary>
    /// The parser turns the raw JSON into a ReferralCodeAPIResponse and the callback receives the
    /// APIResponse. The request runs as a coroutine on this MonoBehaviour, so it stops if this
    /// object is disabled or destroyed.
    /// </summary>
    private void GetReferralCode()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenGetReferralCode.php";

        request.callback = (response) =>
        {
            ReferralCodeCallback(response);
        };

        request.parser = (jsonText) =>
        {
            return ReferralCodeResponseParser(jsonText);
            
        };
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private void ReferralCodeCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            // The cast relies on the parser having built a ReferralCodeAPIResponse.
            ReferralCodeAPIResponse _response = (ReferralCodeAPIResponse)response;
            // An empty code becomes the placeholder in both StaticData and the label. A null code
            // does not equal string.Empty, so it takes the else branch.
            if (_response.referralCode == string.Empty)
            {
                StaticData.referralCode = "--------";
                referralCodePlayer.text = "--------";
            }
            else
            {
                StaticData.referralCode = _response.referralCode;
                referralCodePlayer.text = _response.referralCode;
            }

        }
    }

    private APIResponse ReferralCodeResponseParser(string jsonText)
    {
        UnityEngine.Debug.Log("Referral Code json: " + jsonText);
        ReferralCodeAPIResponse response = new ReferralCodeAPIResponse();

		// Only the "code" key of the top-level JSON object is read.
		Dictionary<string, object> rootData = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
		response.referralCode = APIUtility.GetString(rootData, "code");
        return response;
    }

    #region Clear List and Create List

    /// <summary>
    /// Destroys every tracked row, then empties the list, so a call on an empty list does nothing.
    /// </summary>
    private void ClearList()
    {
        int targetCount = listCreatedObj.Count;

        for (int i = 0; i < targetCount; i++)
        {
            Destroy(listCreatedObj[i].gameObject);
        }
        listCreatedObj.Clear();
    }

    /// <summary>
    /// ClearList runs first so rows from an earlier call don't pile up. After SetParent, the local
    /// position, rotation and scale are reset to zero, zero and one, so each row sits at the
    /// parent's origin whatever its world transform was.
    /// </summary>
    private void CreateListTable()
    {
        ClearList();


        int targetCount = listInviteShow.Count;
        for (int i = 0; i < targetCount; i++)
        {
            GameObject prefab = Instantiate(prefabListInvite);
            prefab.transform.SetParent(parentList);
            prefab.transform.localPosition = Vector3.zero;
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.transform.localScale = Vector3.one;
            prefab.GetComponent<ListInvite>().Init(listInviteShow[i]);


            listCreatedObj.Add(prefab.GetComponent<ListInvite>());
        }



    }

    #endregion


    #region FB Button

    /// <summary>
    /// If the player is not logged in, FBLoginSDK runs and AuthCallback sends the request once
    /// login succeeds.
    /// </summary>
    public void BtnFacebook()
    {
        if (FB.IsLoggedIn)
        {
            System.Uri link = new System.Uri("https://fb.me/YOUR_APP_LINK_ID");
            System.Uri photo = new System.Uri("http://assets.example/casino/image/logo/app_logo.png");

			// The fifth argument caps the recipients at 20; the data and title are empty.
			FB.AppRequest("Sup", null, null, null, 20, string.Empty, string.Empty, AppRequestCallback);
        }
        else
        {
            Debug.Log("facebook login but error");
            FBLoginSDK();
        }
       

    }

    #region FB.AppInvite

    /// <summary>
    /// The loading spinner shown here is hidden again at the top of AuthCallback.
    /// </summary>
    private void FBLoginSDK()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");

        FB.LogInWithReadPermissions(permissions, AuthCallback);

		GlobalSystem. instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// Three outcomes: an error shows the localized login-failed popup, a logged-in result sends
    /// the app request, and anything else, such as a cancelled login, shows the auth-failed popup.
    /// </summary>
    void AuthCallback(IResult result)
    {
			GlobalSystem. instance.ShowLoadingRotation(false);
        if (result.Error != null)
        {
            Debug.Log(result.Error);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("",
                 "invite_fb_login_failed", "btn_ok", null
                 );
        }
        else if(FB.IsLoggedIn)
        {

			System.Uri link = new System.Uri("https://fb.me/YOUR_APP_LINK_ID");
            System.Uri photo = new System.Uri("http://assets.example/casino/image/logo/app_logo.png");

			FB.AppRequest("Sup", null, null, null, 20, string.Empty, string.Empty, AppRequestCallback);
            
        }
        else
        {
            Debug.Log("facebook login but error");
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("",
                  "invite_fail_auth", "btn_ok", null);
        }

    }

    /// <summary>
    /// Only logs the result, checking cancel or error first, then a post id, then plain success.
    /// </summary>
    private void ShareCallback(IShareResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("ShareLink Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.PostId))
        {
            Debug.Log(result.PostId);
        }
        else
        {
            Debug.Log("ShareLink success!");
        }
    }

    /// <summary>
    /// Only logs the result, in the same order as ShareCallback but checking the raw result.
    /// </summary>
    void AppInviteCallback(IAppInviteResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Invite Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            Debug.Log(result.RawResult);
        }
        else
        {
            Debug.Log("Invite success!");
        }
    }

    void AppRequestCallback(IAppRequestResult result)
    {
        if (result.Cancelled || !string.IsNullOrEmpty(result.Error))
        {
            Debug.Log("Invite Error: " + result.Error);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // A non-empty raw result is shown to the player as-is in a popup.
            GlobalSystem.instance.SetPopupSingleBtn (string.Empty, result.RawResult, null);
            Debug.Log(result.RawResult);
        }
        else
        {
            Debug.Log("Invite success!");
        }
    }

    #endregion

    #endregion

    #region Copy Referral Text

    /// <summary>
    /// Returns silently when either the label or the stored code holds the placeholder; otherwise
    /// it copies the label text and shows a localized confirmation.
    /// </summary>
    public void CopyReferralText()
    {
        if (referralCodePlayer.text == "--------" || StaticData.referralCode == "--------")
        {
            return;
        }

        UniPasteBoard.SetClipBoardString(referralCodePlayer.text);
        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("",
                  "invite_copy_referral", "btn_ok", null
                  );
    }

    #endregion

    #region Translate Text

    /// <summary>
    /// Called once from Start. It swaps the header and tab sprites for the current language and
    /// localizes three labels.
    /// </summary>
    void TranslateText(){

        LanguageManager.instance.AssetMultilanguageChanger (header,headerSprite,false);

        LanguageManager.instance.AssetMultilanguageChanger (tabShare,tabShareSprite,false);
        LanguageManager.instance.AssetMultilanguageChanger (tabHistory,tabHistorySprite,false);

        LanguageManager.instance.SafeTranslateText (inviteTitle,"invite_title");
        LanguageManager.instance.SafeTranslateText (btnShareText,"btn_share");

        LanguageManager.instance.SafeTranslateText (btnCopyText,"btn_copy");
    }



    #endregion
}
