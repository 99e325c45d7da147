using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using Facebook.Unity;
using CasinoMiniJSON;

public class CreateCharacterSystem : MonoBehaviour {

    public GameObject loadingIcon;
    public GameObject textReferalCode;
    public Image profilePicture;
    public InputField fieldNickname;
	public InputField fieldReferralCode;
    Texture2D finalTexture;
    public LobbyReward rewardPopUpScript;
	public GameObject overlay;
	Texture2D texture;
    string log = string.Empty;

    bool isDefaultImage = true;
	// Use this for initialization
	void Start () {
        if (!string.IsNullOrEmpty(StaticData.facebookId)
            && StaticData.loginType == EnumData.LoginType.facebook)
        {
            if (FB.IsLoggedIn)
                GetFacebookProfile();
        }
		else if (!string.IsNullOrEmpty(StaticData.googleId) && StaticData.loginType == EnumData.LoginType.google_plus)
		{
			GetGooglePlusProfile();
		}
		else if (!string.IsNullOrEmpty(StaticData.playerAvatar))
		{
			Debug.Log("avatar load-create " + StaticData.playerAvatar);
            StartCoroutine(CoreAPI.instance.LoadImage(StaticData.playerAvatar, null, profilePicture));
		}

        if(StaticData.loginType == EnumData.LoginType.guest)
        {           
            fieldReferralCode.gameObject.SetActive(false);
            textReferalCode.SetActive(false);
        }

        UM_Camera.Instance.OnImagePicked += onImageLoad;


	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape) && !GlobalSystem.instance.isLoading)
		{
			
			if (StaticData.popupState == EnumData.PopupState.on)
			{
				StaticData.popupState = EnumData.PopupState.off;
                GlobalSystem.instance.CloseAllPopup();
			}
			else
			{
				StaticData.popupState = EnumData.PopupState.on;
                GlobalSystem.instance.SetPopupConfirmExitGame();
			}
		}
	}

    void OnDestroy()
    {
        UM_Camera.Instance.OnImagePicked -= onImageLoad;
    }

    void onImageLoad(UM_ImagePickResult result)
    {
        Texture2D tempTexture = result.image;
        GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "login_chng_img", "btn_ok");

        loadingIcon.SetActive(true);
        profilePicture.gameObject.SetActive(false);
        texture = tempTexture;

		Texture2D formatTexture = GlobalUtility.ChangeTextureFormat(texture, TextureFormat.RGB24);
		if (formatTexture.width > StaticData.maxWidthResolution || formatTexture.height > StaticData.maxHeightResolution)
		{
			float widthRatio = (float)StaticData.maxWidthResolution / (float)formatTexture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / (float)formatTexture.height;
			Texture2D rescaledtexture;
			if (widthRatio < heightRatio)
			{
				rescaledtexture = GlobalUtility.ScaleTexture(formatTexture, (int)(formatTexture.width * widthRatio), (int)(formatTexture.height * widthRatio));
			}
			else
			{
				rescaledtexture = GlobalUtility.ScaleTexture(formatTexture, (int)(formatTexture.width * heightRatio), (int)(formatTexture.height * heightRatio));
			}
			finalTexture = rescaledtexture;
		}
		else
		{
			finalTexture = formatTexture;
		}

		Sprite sp = Sprite.Create (finalTexture, new Rect (0, 0, finalTexture.width, finalTexture.height), new Vector2 (0.5f, 0.5f));

		loadingIcon.SetActive(false);
        profilePicture.gameObject.SetActive(true);
		profilePicture.sprite = sp;
        isDefaultImage = false;


    }

    public void LoadImageChar(string path)
    {
        StartCoroutine(LoadSprite(path));
    }

	IEnumerator LoadSprite(string path)
	{
        loadingIcon.SetActive(true);
        profilePicture.gameObject.SetActive(false);
		string filePath = "file://" + path;
		WWW www = new WWW(filePath);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			loadingIcon.SetActive(false);
			profilePicture.gameObject.SetActive(true);
			yield break;
		}
		Texture2D originalTexture = www.texture;
		Texture2D rgb24Texture = GlobalUtility.ChangeTextureFormat(originalTexture, TextureFormat.RGB24);
		if (rgb24Texture.width > StaticData.maxWidthResolution || rgb24Texture.height > StaticData.maxHeightResolution)
		{
			float widthRatio = (float)StaticData.maxWidthResolution / (float)rgb24Texture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / (float)rgb24Texture.height;
			Texture2D rescaledTexture;
			if (widthRatio < heightRatio)
			{
				rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * widthRatio), (int)(rgb24Texture.height * widthRatio));
			}
			else
			{
				rescaledTexture = GlobalUtility.ScaleTexture(rgb24Texture, (int)(rgb24Texture.width * heightRatio), (int)(rgb24Texture.height * heightRatio));
			}
			finalTexture = rescaledTexture;
		}
		else
		{
			finalTexture = rgb24Texture;
		}
		Sprite sp = Sprite.Create(finalTexture, new Rect(0, 0, finalTexture.width, finalTexture.height), new Vector2(0.5f, 0.5f));
        
        loadingIcon.SetActive(false);
        profilePicture.gameObject.SetActive(true);
		profilePicture.sprite = sp;
        isDefaultImage = false;
	}

    void UploadDataToServer()
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenUpdateAvatar.php";
        List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();

        request.parser = UploadAPIParser;
        request.callback = UploadAPICallback;
        if (!string.IsNullOrEmpty(fieldNickname.text))
        {

            if (NetworkConfig.IsUsingEncryption)
            {
                encryptedData.Add(SecurityEncryptionUtility.Encrypt(fieldNickname.text.ToString()));
                request.formData.AddField("nickName", encryptedData[0].encrypted);
                request.formData.AddField("ivNickName", encryptedData[0].iv);

            }
            else
            {
                request.formData.AddField("nickName", fieldNickname.text);
            }
        }
        GlobalSystem.instance.ShowLoadingRotation(true);
        if (!isDefaultImage)
        {
            Texture2D texture = ImageUtility.GetTextureFromSprite(profilePicture.sprite);
            request.formData.AddBinaryData("fileImage", texture.EncodeToJPG(), "profile_picture", "text/plain");
        }

        if (!string.IsNullOrEmpty(fieldReferralCode.text))
        {

            if (NetworkConfig.IsUsingEncryption)
            {
                encryptedData.Add(SecurityEncryptionUtility.Encrypt(fieldReferralCode.text.ToString()));
                request.formData.AddField("referralCode", encryptedData[1].encrypted);
                request.formData.AddField("ivReferralCode", encryptedData[1].iv);
            }
            else
            {
                request.formData.AddField("referralCode", fieldReferralCode.text);
            }
        }

        encryptedData.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    APIResponse UploadAPIParser(string jsonText)
    {
        CreateCharacterAPIResponse apiResponse = new CreateCharacterAPIResponse();
        Dictionary<string, object> jsonNode = Json.Deserialize(jsonText) as Dictionary<string, object>;
        Debug.Log("Create Character: " + jsonText);
        apiResponse.status = APIUtility.GetInt(jsonNode, "status");
        apiResponse.message = APIUtility.GetString(jsonNode, "message");
		apiResponse.nickName = APIUtility.GetString(jsonNode, "nickName");
		apiResponse.avatar = APIUtility.GetString(jsonNode, "avatar");
		apiResponse.rewards = APIUtility.GetLong(jsonNode, "rewards");
        if (apiResponse.rewards > 0){
			apiResponse.rewardStringValue = GlobalUtility.CurrencyFormater(apiResponse.rewards);
            apiResponse.stackSize = 2;
            apiResponse.currType = EnumData.CurrencyType.silver;
        }

		return apiResponse;
    }

	void UploadAPICallback(APIResponse response)
	{
        GlobalSystem.instance.ShowLoadingRotation(false);
		if (response.isError)
        {
		    	Debug.Log("ERROR UPLOADING FILE-" + response.errorMessage);
				GlobalSystem.instance.SetPopupSingleBtn("", "login_error_upload", null);
		}
		else
		{
            CreateCharacterAPIResponse delegatedResponse = (CreateCharacterAPIResponse)response;
            if (delegatedResponse.status == 1)
            {
                StaticData.userName = delegatedResponse.nickName;
                StaticData.playerAvatar = delegatedResponse.avatar;
                GlobalUtility.SaveData();
                StaticData.isCreateCharacterSuccess = true;

                if (Application.isMobilePlatform)
                {
                    GlobalSystem.instance.RegisterDeviceToGCM();
                }

                GlobalSystem.instance.TrackAPI("Create Character", "Success Create Character", "Create Character");

				var fbCreateCharacter = new Dictionary<string, object> ();
				fbCreateCharacter["fb_content_id"] = "character_creation";
				fbCreateCharacter["fb_description"] = "Character creation was successful!";
				fbCreateCharacter["fb_success"] = "1";
				GlobalSystem.instance.TrackEventsViaFacebook("Create Character",null, fbCreateCharacter);

				if(Application.isMobilePlatform) { 
				System.Collections.Generic.Dictionary<string, string> AfValues = new System.Collections.Generic.Dictionary<string, string>();
                AfValues.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_create_character", AfValues);
				}

                StaticData.isFirstTime = false;
                
                if(delegatedResponse.rewardStringValue != null ||delegatedResponse.rewardStringValue == string.Empty)
                {
                    GlobalSystem.instance.TrackAPI("Member Get Member", "Friend Referral Success", "Friend Referral");

					var fbMemberGetMember = new Dictionary<string, object> ();
					fbMemberGetMember["fb_content_id"] = "member_get_member";
					fbMemberGetMember["fb_description"] = "Friend referral was successful!";
					fbMemberGetMember["fb_success"] = "1";
					GlobalSystem.instance.TrackEventsViaFacebook("Member Get Member",null, fbMemberGetMember);

					if (Application.isMobilePlatform) { 

					System.Collections.Generic.Dictionary<string, string> AfValues = new System.Collections.Generic.Dictionary<string, string>();
                    AfValues.Add("af_success", "1");
                    AppsFlyer.trackRichEvent("af_member_get_member", AfValues);
					}

					overlay.SetActive(true);

					UpdatePCU();
                }
                else
                    UpdatePCU();
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", delegatedResponse.message, "btn_ok");
            }

            
		}
	}

    IEnumerator setReferralCodeReward(string value,int stackSize,EnumData.CurrencyType coinType)
    {
        RewardDailyLoginData rewardData = new RewardDailyLoginData();
        rewardData.rewardStringValue = value;
        rewardData.stackSize = stackSize;
        rewardData.currType = coinType;
        rewardPopUpScript.Init(rewardData);

		yield return new WaitForSeconds (3.5f);

        UpdatePCU();
    }

    public void UpdatePCU()
    {
        
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenUpdatePCU.php";
        request.parser = UpdatePCUResponseParser;
        request.callback = UpdatePCUCallback;
        List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
            request.formData.AddField("memberId", encryptedData[0].encrypted);
            request.formData.AddField("ivMemberId", encryptedData[0].iv);
        }
        else
        {
            request.formData.AddField("memberId", StaticData.playerId);
        }
        encryptedData.Clear();

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public APIResponse UpdatePCUResponseParser(string jsonText)
    {
        UpdatePCUAPIResponse apiResponse = new UpdatePCUAPIResponse();
        Dictionary<string, object> jsonNode = Json.Deserialize(jsonText) as Dictionary<string, object>;
        apiResponse.status = APIUtility.GetInt(jsonNode, "status");
        apiResponse.message = APIUtility.GetString(jsonNode, "message");

        return apiResponse;
    }

    private void UpdatePCUCallback(APIResponse response)
    {
        
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (response.isError)
        {
            Debug.Log("Error: " + response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, response.errorMessage, "btn_ok", UpdatePCU);
        }
        else
        {
            UpdatePCUAPIResponse delegatedResponse = (UpdatePCUAPIResponse)response;
            Debug.Log("back to lobby");
            SceneUtility.ChangeScene("Lobby");
        }
    }


    public void Btn_Upload()
    {
        UM_Camera.instance.GetImageFromGallery();
    }

    public void BrowseGalery()
	{
        Debug.Log("Open Android Galery Here");

		#if UNITY_ANDROID
        string callbackObjectName = this.gameObject.name;
        string callbackMethodName = "LoadImageChar";
        object[] parameter = new object[2];
		parameter [0] = callbackObjectName;
		parameter [1] = callbackMethodName;
		AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("OpenGallery", parameter);
		#endif

	}

    public void Btn_OK()
    {
        if (fieldNickname.text.Length < 4)
        {
            Debug.Log("Nickname must be 3 or more character");
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "login_create_btn_ok", "btn_ok");
        }
        else
        {
            Debug.Log("nickname and referral is ok");
            if(fieldReferralCode.text.Length > 0)
            {
                if (fieldReferralCode.text.Length == 8)
                {
					UploadDataToServer ();
                }
                else
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops", "login_referral_code_fail", "btn_ok");
                    fieldReferralCode.text = "";
                }
            }
            else
            {
                UploadDataToServer();
            }
        }
    }

    void GetFacebookProfile()
    {
        FB.API("/me?fields=first_name", HttpMethod.GET, DisplayNameCallBack);
        FB.API("/me/picture?type=square&height=128&width=128", HttpMethod.GET, DisplayProfilePicCallBack);
        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    void DisplayNameCallBack(IResult result)
    {
        string nameString = string.Empty;
        if (string.IsNullOrEmpty(result.Error))
        {
            Debug.Log(result.RawResult);
            System.Collections.Generic.IDictionary<string, object> profile = result.ResultDictionary;
            nameString = profile["first_name"].ToString();
            fieldNickname.text = nameString;
        }
        else
        {
            nameString = result.Error.ToString();
            Debug.Log(nameString);
            GlobalSystem.instance.SetPopupSingleBtn("", nameString, null);
        }
    }

    void DisplayProfilePicCallBack(IGraphResult result)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (result.Texture != null)
        {
            isDefaultImage = false;
            profilePicture.sprite = Sprite.Create(result.Texture, new Rect(0, 0, 128, 128), new Vector2());
        }
        else
        {
            string errorMessage = string.Empty;
            errorMessage = result.Error.ToString();
            Debug.Log(errorMessage);
            GlobalSystem.instance.SetPopupSingleBtn("", errorMessage, null);
        }
    }

	void GetGooglePlusProfile()
	{
		fieldNickname.text = GooglePlayManager.Instance.player.name;
		string playerPhotoUrl = GooglePlayManager.Instance.player.iconImageUrl;
		StartCoroutine(CoreAPI.instance.LoadImage(playerPhotoUrl, null, profilePicture));
        isDefaultImage = false;
	}

    void CheckReferralMember(string memberName)
    {
        APIRequest request = new APIRequest();
        request.apiName = "telvifenPostReferralCode.php";
        request.parser = MemberGetMemberAPIParser;
        request.callback = MemberGetMemberAPICallback;
        List<SecurityEncryptionData> encryptedData = new List<SecurityEncryptionData>();

        if (NetworkConfig.IsUsingEncryption)
        {
            encryptedData.Add(SecurityEncryptionUtility.Encrypt(memberName.ToString()));
            request.formData.AddField("referralCode", encryptedData[0].encrypted);
            request.formData.AddField("ivReferralCode", encryptedData[0].iv);
        }
        else
        {
            request.formData.AddField("referralCode", memberName);
        }
        encryptedData.Clear();

        GlobalSystem.instance.ShowLoadingRotation(true);

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));


    }

    APIResponse MemberGetMemberAPIParser(string jsonText)
    {
        MemberGetMemberAPIResponse apiResponse = new MemberGetMemberAPIResponse();
        Dictionary<string, object> jsonNode = Json.Deserialize(jsonText) as Dictionary<string, object>;
        Debug.Log(jsonText);
        apiResponse.status = APIUtility.GetInt(jsonNode, "status");
        apiResponse.message = APIUtility.GetString(jsonNode, "message");
        Dictionary<string, object> resultNode = jsonNode["result"] as Dictionary<string, object>;
        apiResponse.childName = APIUtility.GetString(resultNode, "childName");
        apiResponse.referralCode = APIUtility.GetString(resultNode, "referralCode");
        apiResponse.rewards = APIUtility.GetLong(resultNode, "rewards");
        apiResponse.rewardStringValue = GlobalUtility.CurrencyFormater(apiResponse.rewards);
        apiResponse.stackSize = 2;
        apiResponse.currType = EnumData.CurrencyType.silver;
        return apiResponse;
    }

    void MemberGetMemberAPICallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (response.isError)
        {
            Debug.Log("ERROR UPLOADING CODE-" + response.errorMessage);
            fieldReferralCode.text = "";
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "createchar_invalid_referral", "btn_ok");
        }
        else
        {
            MemberGetMemberAPIResponse delegatedResponse = (MemberGetMemberAPIResponse)response;
            if (delegatedResponse.status == 1)
            {                
                GlobalSystem.instance.TrackAPI("Member Get Member", "Friend Referral Success", "Friend Referral");

				var fbMemberGetMember = new Dictionary<string, object> ();
				fbMemberGetMember["fb_content_id"] = "member_get_member";
				fbMemberGetMember["fb_description"] = "Friend referral was successful!";
				fbMemberGetMember["fb_success"] = "1";
				GlobalSystem.instance.TrackEventsViaFacebook("Member Get Member",null, fbMemberGetMember);

				if (Application.isMobilePlatform) {

				System.Collections.Generic.Dictionary<string, string> AfValues = new System.Collections.Generic.Dictionary<string, string>();
                AfValues.Add("af_success", "1");
                AppsFlyer.trackRichEvent("af_member_get_member", AfValues);
				}
					overlay.SetActive(true);
					Invoke ("UploadDataToServer", 3f);
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", delegatedResponse.message, "btn_ok");
            }
        }
    }
}
