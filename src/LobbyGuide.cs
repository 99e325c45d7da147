/*
 * Fetches a guide banner from the server and fills a main image plus four guide buttons with
 * downloaded pictures and their link targets. Start sends the request through CoreAPI. The parser
 * turns the reply into one main URL and two parallel four-item lists, and the callback stores them
 * and starts one download coroutine per image. Index i in guideImageUrl, redirectUrl and
 * guideDetailsButtonBG refers to the same button, so the three lists must stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LobbyGuide : MonoBehaviour
{
	public Image mainImage;
	public List<string> guideImageUrl = new List<string>();
	public List<string> redirectUrl = new List<string>();
	public List<Button> guideDetailsButtonBG = new List<Button>();
	public List<GameObject> guideDetailsButtonBGOverlay = new List<GameObject>();
	public Text guideDetailsHeader;
	public Text guideDetailsContent;
	public Sprite defaultEmptyImage;

	public GameObject loadingMainImage, loadingDetailsImage;

	public string guideMainImageUrl;

	[Header("MultiLanguage")]
	public Text buttonText1;
	public Text buttonText2;
	public Text buttonText3;
	public Text buttonText4;
	public Text buttonText5;
	
	void Start ()
	{
		GetGuideImage();
	}
	
	/// <summary>
	/// Button 0 opens its link when one is set and otherwise falls back to the details panel with
	/// the "guide_topup" text. Any other index only opens its link, so an empty link makes the
	/// press do nothing. i must be a valid index into redirectUrl, which holds four entries after
	/// the server reply.
	/// </summary>
	public void OpenGuide(int i)
	{
		int guideImageUrlCount = this.guideImageUrl.Count;
		switch (i)
		{
		case 0 :
			if (!string.IsNullOrEmpty(redirectUrl[0]))
			{
				Application.OpenURL(redirectUrl[0]);
				break;
			}
			LobbySystem.instance.OpenGuideDetails();
			LanguageManager.instance.SafeTranslateText(guideDetailsContent, "guide_topup");
			loadingDetailsImage.SetActive(false);
			break;
		default :
			if (!string.IsNullOrEmpty(redirectUrl[i]))
			{
				Application.OpenURL(redirectUrl[i]);
			}
			break;
		}
	}

	/// <summary>
	/// Waits for the download, then wraps the whole texture in a sprite with a centred pivot and
	/// hides the main loading indicator.
	/// </summary>
	private IEnumerator LoadGuideMainImage()
	{
		WWW www = new WWW(guideMainImageUrl);
		yield return www;
		Texture2D texture = www.texture;
		// The texture is taken before Dispose, since the WWW object can no longer be read after it
		// is disposed.
		www.Dispose();
		Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		this.mainImage.sprite = sp;
		loadingMainImage.SetActive(false);
	}

	private IEnumerator LoadGuideDetails(int x)
	{
		WWW www = new WWW(guideImageUrl[x]);
		yield return www;
		Texture2D texture = www.texture;
		www.Dispose();
		Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		this.guideDetailsButtonBG[x].image.sprite = sp;
		this.guideDetailsButtonBGOverlay[x].SetActive(false);
		// Buttons other than 0 are made non-interactable when they have no link, because OpenGuide
		// would do nothing for them. Button 0 stays clickable since it falls back to the details
		// panel.
		if ((x != 0) && (string.IsNullOrEmpty(redirectUrl[x])))
		{
			this.guideDetailsButtonBG[x].interactable = false;
		}
		else
		{
			this.guideDetailsButtonBG[x].interactable = true;
		}
	}

	/// <summary>
	/// The main download starts only when a URL arrived. The loop is fixed at four, matching the
	/// four entries the parser adds, and needs at least four items in guideDetailsButtonBG. An
	/// entry with an empty URL or a null button is skipped and keeps its current look.
	/// </summary>
	public void LoadImages()
	{
		Debug.Log("Call Load");
		if (!string.IsNullOrEmpty(guideMainImageUrl))
		{
			StartCoroutine(LoadGuideMainImage());
		}
		for (int i = 0; i < 4; i++)
		{
			if ((!string.IsNullOrEmpty(this.guideImageUrl[i])) && (null != this.guideDetailsButtonBG[i]))
			{
				StartCoroutine(LoadGuideDetails(i));
			}
		}
	}

	#region GetBannerImage
	/// <summary>
	/// Get Guide Image.
	/// </summary>
	public void GetGuideImage()
	{
		APIRequest apiRequest = new APIRequest();
		apiRequest.apiName = "telvifenGetActiveBanner.php";
		apiRequest.callback = GetGuideImageCallBack;
		apiRequest.parser = GetGuideImageParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(apiRequest));
	}

	/// <summary>
	/// The callback of Get Guide Image.
	/// </summary>
	/// <param name="response">Response.</param>
	public void GetGuideImageCallBack(APIResponse response)
	{
		if (response.isError == true)
		{
			GlobalUtility.DebugLog(response.errorMessage);
			return;
		}
		else
		{
			// The lists are replaced by the parser's lists, not merged, so each reply fully resets
			// the four buttons.
			GetGuideImageAPIResponse responseData = (GetGuideImageAPIResponse) response;
			this.guideMainImageUrl = responseData.mainImageUrl;
			this.guideImageUrl = responseData.listButtonUrl;
			this.redirectUrl = responseData.listRedirectUrl;
			LoadImages();
		}
	}

	/// <summary>
	/// The response parser of Get Guide Image.
	/// </summary>
	/// <returns>The response parser.</returns>
	/// <param name="jsonText">Json text.</param>
	public APIResponse GetGuideImageParser(string jsonText)
	{
		GlobalUtility.DebugLog("Get Banner: " + jsonText);
		GetGuideImageAPIResponse response = new GetGuideImageAPIResponse();
		
		Dictionary<string, object> rootObj;
		List<object> dataObjList;
		Dictionary<string, object> dataObj;
		string buttonUrl1;
		string buttonUrl2;
		string buttonUrl3;
		string buttonUrl4;
		string redirectUrl1;
		string redirectUrl2;
		string redirectUrl3;
		string redirectUrl4;
		
		rootObj = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

		dataObjList = rootObj["data"] as List<object>;
		dataObj = dataObjList[0] as Dictionary<string, object>;

		#region bannerProperty
		response.mainImageUrl = APIUtility.GetString(dataObj, "master_image");
        buttonUrl1 = APIUtility.GetString(dataObj, "image_1");
        buttonUrl2 = APIUtility.GetString(dataObj, "image_2");
        buttonUrl3 = APIUtility.GetString(dataObj, "image_3");
        buttonUrl4 = APIUtility.GetString(dataObj, "image_4");
        // The order of the Adds sets the button index: image_1 becomes index 0 and image_4 index
        // 3. The redirect list below follows the same order.
        response.listButtonUrl.Add(buttonUrl1);
        response.listButtonUrl.Add(buttonUrl2);
        response.listButtonUrl.Add(buttonUrl3);
        response.listButtonUrl.Add(buttonUrl4);

		redirectUrl1 = APIUtility.GetString(dataObj, "image_1_url");
		redirectUrl2 = APIUtility.GetString(dataObj, "image_2_url");
		redirectUrl3 = APIUtility.GetString(dataObj, "image_3_url");
		redirectUrl4 = APIUtility.GetString(dataObj, "image_4_url");
		response.listRedirectUrl.Add(redirectUrl1);
		response.listRedirectUrl.Add(redirectUrl2);
		response.listRedirectUrl.Add(redirectUrl3);
		response.listRedirectUrl.Add(redirectUrl4);

		#endregion

		return response;
	}
	#endregion

	private void TranslateText()
	{
		LanguageManager.instance.SafeTranslateText(buttonText1, "btn_guide_popup_one");
		LanguageManager.instance.SafeTranslateText(buttonText2, "btn_guide_popup_two");
		LanguageManager.instance.SafeTranslateText(buttonText3, "btn_guide_popup_three");
		LanguageManager.instance.SafeTranslateText(buttonText4, "btn_guide_popup_four");
		LanguageManager.instance.SafeTranslateText(buttonText5, "btn_guide_popup_five");
	}
}
