/*
 * Runs the lobby profile popup. Each time it is enabled it fetches the player's profile from the
 * server, parses the JSON into regular stats, sit-n-go stats, chips, owned titles and history, and
 * writes them into UI texts and into shared StaticData fields. The edit panel lets the player pick
 * a preset, gallery or file picture, a title and a name and phone, then uploads them as one
 * multipart form. Every field in that form is encrypted with its own iv field when
 * NetworkConfig.IsUsingEncryption is set. A hide-status toggle updates the UI first and rolls it
 * back if the request fails. The camera's OnImagePicked event is subscribed in OnEnable and
 * removed in OnDisable, so picked images only arrive while the popup is active.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using CasinoMiniJSON;
using SA.Common.Pattern;
using System.Collections.Generic;

public class LobbyProfile : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, so it holds the most recently started instance and is still null during
	/// the first OnEnable, which Unity runs before Start.
	/// </summary>
	public static LobbyProfile instance;
	/// <summary>
	/// ChangeContent tests isRecord before isHistory, so if both toggles are on, the record content
	/// wins.
	/// </summary>
	public Toggle isRecord;
	public Toggle isHistory;
	public GameObject contentRecord;
	public GameObject contentHistory;

	[Header("Record")]
	public Text playerName;
	public Text playerID;
	public Image profileImage;
	public Image playerBadge;
	public Text playerTitle;
	public Text silverChips;
	public Text goldChips;
	public Text diamondChips;
	public Text highestWin;
	public Text totalGame;
	public Text winRatio;
	public Text bestCard;
	public GameObject btnBindFacebook;
	public GameObject btnBindGoogle;

	[Header("Sit n Go")]
	public Text goldWin;
	public Text silverWin;
	public Text bronzeWin;
	public Text entriesSitngo;
	public Text winRatioSitnGo;

	/// <summary>
	/// Holds the title the player picked in the edit panel. The upload methods treat a titleID of 0
	/// as "no new pick" and send StaticData.titleId instead.
	/// </summary>
	[HideInInspector]
	public PokerProfileCustomizeTitleData chosenTitle;

	[Header("Edit Profile")]
	public Image editImage;
	public Image lobbyProfileImage;
	public Image editBadge;
	public InputField editName;
	public InputField editPhone;
	public Text editTitle;
	public GameObject prefabListTitle;
	public Transform parentListTitle;
	public GameObject gameobjectParentTitle;
	public Text textHide;
	public Text textUnhide;
	public GameObject loadingEdit;

	[Header("Create Character")]
	public Text inputNameBind;
	public Image imageProfileBind;
	/// <summary>
	/// Stores the last response given to FacebookBindCallback.
	/// </summary>
	private LinkFacebookAPIResponse tempFacebookResponse;

	[Header("Multi Langugage")]
	// RECORD CONTENT 
	public Text titleHeader;
	public Text toggleRecordText;
	public Text toggleHistoryText;
	public Text btnEditProfile;
	public Text btnHideProfile;
	public Text btnUnhideProfile;
	// REGULAR
	public Text profileChips;
	public Text profileWinHistory;
	public Text highestWinRegular;
	public Text totalGamesRegular;
	public Text winRatioRegular;
	public Text bestCardRegular;
	// SNG
	public Text profileSitngoTitle;
	public Text profileSitngoEntries;
	public Text winRatioSNG;
	// Tournament
	public Text profileTournTitle;
	public Text profileTournEntries;
	public Text winRatioTourn;
	public Text bestCardTourn;
	// EDIT PROFILE
	public Text btnOkEditProfile;
	public Text EditBadgeTitle;
	public Text profilePlaceholderPhone;
	public Text btnOkSelectBadge;

	/// <summary>
	/// Its TitleList is replaced on every successful profile response, and GenerateListBadge builds
	/// one row per entry.
	/// </summary>
	public PokerProfileCustomizeAllListData customizeList;

	[Header ("Header")]
	public Image header;
	/// <summary>
	/// Each sprite array is handed to LanguageManager.AssetMultilanguageChanger in TranslateText,
	/// which picks the sprite to show.
	/// </summary>
	public Sprite[] headerSprite;
	[Header ("Record")]
	public Image tabRecord;
	public Sprite[] tabRecordSprite;
	[Header ("History")]
	public Image tabHistory;
	public Sprite[] tabHistorySprite;

	[Header("Profile Pic Presets")]
	public Sprite[] profileSprite;

	/// <summary>
	/// Keeps the title rows made by GenerateListBadge so the next call can destroy them first.
	/// Without it, rows would pile up each time the popup is opened.
	/// </summary>
	private List<GameObject> listCreateGameObj = new List<GameObject>();

	/// <summary>
	/// Runs only once, after the first OnEnable. Texts are therefore translated a single time, and
	/// later language changes are not applied here.
	/// </summary>
	void Start () {
		instance = this;
		TranslateText ();
	}

	/// <summary>
	/// Shows the loading spinner and starts a fresh profile request on every activation.
	/// PlayerProfileSystemCallback hides the spinner on both its error and success paths.
	/// </summary>
	void OnEnable(){
		GlobalSystem.instance.ShowLoadingRotation (true);
		GetProfileData ();

		// Pairs with the removal in OnDisable, so OnImageLoad is never attached twice across
		// repeated open and close cycles.
		UM_Camera camera = Singleton<UM_Camera>.Instance;
		camera.OnImagePicked += OnImageLoad;
	}	

	void OnDisable(){
		UM_Camera camera = Singleton<UM_Camera>.Instance;
		camera.OnImagePicked -= OnImageLoad;
	}

	/// <summary>
	/// Called by the two toggles. Moving the active tab to sibling index 1 changes its draw order
	/// among its siblings. The tab sound plays even when neither toggle is on.
	/// </summary>
	public void ChangeContent() {
		if (isRecord.isOn) {
			contentRecord.gameObject.SetActive (true);
			contentHistory.gameObject.SetActive (false);
			isRecord.transform.SetSiblingIndex (1);
		} else if (isHistory.isOn) {
			contentRecord.gameObject.SetActive (false);
			contentHistory.gameObject.SetActive (true);
			isHistory.transform.SetSiblingIndex (1);
		}

		GlobalSystem.instance.playSoundClipType (EnumData.SfxType.tab);
	}

	#region setRecord
	//record content (profile)
	public void GetProfileData(){
		if (string.IsNullOrEmpty (StaticData.apiSession)) 
		{
			DataUtility.LoadSessionID();
		}

		APIRequest request = new APIRequest ();
		request.apiName = "telvifenProfile.php";
		request.callback = PlayerProfileSystemCallback;
		request.parser = PlayerProfileSystemResponseParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Hides the spinner before branching so that a failed request does not leave it spinning. The
	/// cast assumes the response came from PlayerProfileSystemResponseParser.
	/// </summary>
	private void PlayerProfileSystemCallback(APIResponse response){
		GlobalSystem.instance.ShowLoadingRotation (false);
		if(response.isError){
			Debug.Log(response.errorMessage);
		} else {
			PlayerProfileSystemAPIResponse profileResponse = (PlayerProfileSystemAPIResponse)response;
			SetRecord (profileResponse.profileData);
			SetHistory (profileResponse.historyData);

			// The title list is stored both globally and in customizeList before GenerateListBadge
			// reads customizeList.TitleList.
			StaticData.ListTitle = profileResponse.titleDataList;
			customizeList.TitleList = StaticData.ListTitle;

			GenerateListBadge ();
		}
	}

	/// <summary>
	/// Expects the top-level keys statistic, coin and history, with playerInfo and sitngo inside
	/// statistic. A missing key makes a dictionary indexer throw. A value of the wrong type becomes
	/// null through the as cast, and indexing it then throws.
	/// </summary>
	private APIResponse PlayerProfileSystemResponseParser(string jsonText){
		Debug.Log ("PROFILE: " + jsonText);
		PlayerProfileSystemAPIResponse response = new PlayerProfileSystemAPIResponse ();
		Dictionary<string, object> jsonResult = Json.Deserialize (jsonText) as Dictionary<string,object>;

		Dictionary<string, object> statistic = jsonResult ["statistic"] as Dictionary<string, object>;

		/* REGULAR */
		PokerProfileData profileData = new PokerProfileData();
		Dictionary<string,object> playerInfo = statistic["playerInfo"] as Dictionary<string,object>;
		RegularData regularData = new RegularData(); 
		regularData.profileID = APIUtility.GetInt(playerInfo, "playerid");
		regularData.profileURLPhoto = APIUtility.GetString (playerInfo,"avatar");
		regularData.titleName = APIUtility.GetString (playerInfo, "title");
		regularData.badgeUrl = APIUtility.GetString (playerInfo, "titleLink");
		regularData.achievementId = APIUtility.GetInt (playerInfo, "achivement_id");
		regularData.profileName = APIUtility.GetString (playerInfo,"playerName");
		regularData.profileHighestWin = APIUtility.GetLong(playerInfo, "highestWin");
		regularData.profileTotalGames = APIUtility.GetInt(playerInfo, "totalGame");
		// The ratio is read as a float and cast to int, which truncates toward zero, so 66.7 is
		// shown as 66%.
		regularData.profileWinRatio = (int)APIUtility.GetFloat (playerInfo, "winRatio");
		regularData.profileBestCard = APIUtility.GetString (playerInfo,"bestCard");
		regularData.profileStatus = APIUtility.GetBool (playerInfo,"profileStatus");
		profileData.regularData = regularData;

		/* SIT N GO */
		Dictionary<string,object> sngData = statistic["sitngo"] as Dictionary<string,object>;
		SitnGoData sitngoData = new SitnGoData();
		sitngoData.entries = APIUtility.GetInt(sngData, "totalPlay");
		sitngoData.winRatio = (int)APIUtility.GetFloat (sngData, "winRatio");
		sitngoData.goldWinCount = APIUtility.GetInt(sngData, "firstWinner");
		sitngoData.silverWinCount = APIUtility.GetInt(sngData, "secondWinner");
		sitngoData.bronzeWinCount = APIUtility.GetInt(sngData, "thirdWinner");
		profileData.sitnGoData = sitngoData;

		/* CHIPS */
		List<object> coinData = jsonResult ["coin"] as List<object>;
		ChipsData chipsData = new ChipsData ();
		for (int i = 0, count = coinData.Count; i < count; i++) {
			Dictionary<string,object> eachCoinData = coinData [i] as Dictionary<string,object>;
			string coinType = APIUtility.GetString (eachCoinData, "coin_type_id");
			Debug.Log ("COIN TYPE: " + coinType);
			switch (coinType) {
			case "1":
				chipsData.silverChips = APIUtility.GetLong (eachCoinData, "coin_total");
				StaticData.listStaticCurrency [0].value = chipsData.silverChips;
				Debug.Log("SILVER COIN: " + chipsData.silverChips);
				break;
			case "2":
				chipsData.goldChips = APIUtility.GetLong (eachCoinData, "coin_total");
				StaticData.listStaticCurrency [1].value = chipsData.goldChips;
				Debug.Log("GOLD COIN: " + chipsData.goldChips);
				break;
			case "3":
				chipsData.diamondChips = APIUtility.GetLong (eachCoinData, "coin_total");
				StaticData.listStaticCurrency [2].value = chipsData.diamondChips;
				Debug.Log("DIAMOND COIN: " + chipsData.diamondChips);
				break;
			}
		}
		profileData.chipsData = chipsData;
		Debug.Log("SET CHIPS");

		/*multitytle*/
		List<object> titleListData = playerInfo ["titleList"] as List<object>;
		if (titleListData != null) {
			for (int i = 0, count = titleListData.Count; i < count; i++) {
				Dictionary<string,object> eachTitle = titleListData [i] as Dictionary<string,object>;
				PokerProfileCustomizeTitleData titleData = new PokerProfileCustomizeTitleData ();
				titleData.achievementId = APIUtility.GetInt (eachTitle, "achievement_id");
				titleData.titleID = APIUtility.GetInt (eachTitle, "titleId");
				titleData.titleName = APIUtility.GetString (eachTitle, "achievementTitle");
				titleData.titleImageUrl = APIUtility.GetString (eachTitle, "titlePath");
				titleData.inUsing = APIUtility.GetBool (eachTitle, "is_used");
				response.titleDataList.Add (titleData);
			}
		}

		response.profileData = profileData;

		/* HISTORY */
		PokerProfileHistoryData historyData = new PokerProfileHistoryData ();

		Dictionary<string, object> historyRegular = jsonResult ["history"] as Dictionary<string, object>;

		// Every game record is kept as the ToString form of whatever the JSON parser produced, so
		// numbers become their text form.
		List<object> eachGameRecord = historyRegular ["gameHistory"] as List<object>;
		for (int i = 0, count = eachGameRecord.Count; i < count; i++) {
			string strGameRecord = eachGameRecord [i].ToString ();
			historyData.GameRecords.Add (strGameRecord);
		}
		// Each emoticon entry becomes an id plus its use count. Entries are added in the order
		// they appear in the JSON array.
		List<object> emoticonData = historyRegular ["emoticonHistory"] as List<object>;
		for (int i = 0, count = emoticonData.Count; i < count; i++) {
			Dictionary<string, object> eachEmoticonData = emoticonData [i] as Dictionary<string,object>;
			PokerProfileHistoryEmoticonData emoticonHistory = new PokerProfileHistoryEmoticonData ();
			emoticonHistory.receivedEmoticonImageID = APIUtility.GetInt(eachEmoticonData, "emoticonId");
			emoticonHistory.emoticonUsedCounter = APIUtility.GetInt(eachEmoticonData, "count");
			historyData.EmoticonHistory.Add (emoticonHistory);
		}

		response.historyData = historyData;

		Dictionary<string,object> preferences = jsonResult["custom"] as Dictionary<string,object>;

		return response;
	}

	/// <summary>
	/// The regular stats and sit-n-go stats are written before the chips.
	/// </summary>
	private void SetRecord(PokerProfileData data){
		SetRecordRegular (data.regularData);
		SetRecordSng (data.sitnGoData);
		Debug.Log ("RECORD SILVER: " + data.chipsData.silverChips);
		Debug.Log ("RECORD GOLD: " + data.chipsData.goldChips);
		Debug.Log ("RECORD DIAMOND: " + data.chipsData.diamondChips);
		SetChips (data.chipsData);
	}

	/// <summary>
	/// The picture loads asynchronously, so the texts below are set before the image appears. An
	/// empty title shows the translated placeholder in editTitle instead of a title name.
	/// </summary>
	private void SetRecordRegular(RegularData data){
		SetProfilePicture (data.profileURLPhoto);
		SetBadge (data.achievementId);
		if (String.IsNullOrEmpty (data.titleName)) {
			LanguageManager.instance.SafeTranslateText (editTitle, "profile_placeholder_title");
		} else {
			SetTitle (data.titleName);
		}
		playerName.text = data.profileName;
		editName.text = data.profileName;
		// For example, a profileID of 12345 is shown as "ID : 12345".
		playerID.text = string.Format ("ID : {0}", data.profileID.ToString ());
		highestWin.text = GlobalUtility.CurrencyFormater(data.profileHighestWin);
		totalGame.text = data.profileTotalGames.ToString();
		winRatio.text = data.profileWinRatio.ToString()+"%";
		bestCard.text = data.profileBestCard.ToString();
		// Exactly one of textHide and textUnhide is left visible. hideStatus later reads
		// textHide.enabled to decide which way to toggle, so the two must stay in sync with
		// StaticData.isHideStatus.
		StaticData.isHideStatus = data.profileStatus;
		if (StaticData.isHideStatus == true) {
			textHide.enabled = false;
			textUnhide.enabled = true;
		} else {
			textHide.enabled = true;
			textUnhide.enabled = false;
		}

		// The Google bind button is hidden whenever it is active. The Facebook button is hidden
		// only once a facebookId is known.
		if (btnBindGoogle.activeInHierarchy == true) {
			btnBindGoogle.SetActive (false);
		}

		if (!String.IsNullOrEmpty (StaticData.facebookId) && btnBindFacebook.activeInHierarchy == true) {
			btnBindFacebook.SetActive (false);
		}
	}

	/// <summary>
	/// Copies the counts straight into the labels and appends a percent sign to the win ratio.
	/// </summary>
	private void SetRecordSng(SitnGoData data){
		goldWin.text = data.goldWinCount.ToString ();
		silverWin.text = data.silverWinCount.ToString ();
		bronzeWin.text = data.bronzeWinCount.ToString ();
		entriesSitngo.text = data.entries.ToString ();
		winRatioSitnGo.text = data.winRatio.ToString ()+"%";
	}

	private void SetRecordTournament(TournamentData data){
	}

	/// <summary>
	/// Reads values from StaticData.listStaticCurrency rather than from the data argument; the
	/// parser has already written the fresh totals there. Entries are matched by id rather than by
	/// position. Any value of zero or below shows "0", so -5 and 0 both display as "0".
	/// </summary>
	private void SetChips(ChipsData data){
		for (int i = 0, count = StaticData.listStaticCurrency.Count; i < count; i++) {
			if (StaticData.listStaticCurrency [i].id == 1) { //Silver
				silverChips.text = GlobalUtility.CurrencyDetailedFormater (StaticData.listStaticCurrency [i].value);
				if (StaticData.listStaticCurrency [i].value <= 0L) {
					silverChips.text = "0";
				}
			}
			if (StaticData.listStaticCurrency [i].id == 2) { //Gold
				goldChips.text = GlobalUtility.CurrencyDetailedFormater (StaticData.listStaticCurrency [i].value);
				if (StaticData.listStaticCurrency [i].value <= 0L) {
					goldChips.text = "0";
				}
			}
			if (StaticData.listStaticCurrency [i].id == 3) { //Diamound
				diamondChips.text = GlobalUtility.CurrencyDetailedFormater (StaticData.listStaticCurrency [i].value);
				if (StaticData.listStaticCurrency [i].value <= 0L) {
					diamondChips.text = "0";
				}
			}
		}
	}

	/// <summary>
	/// Loads the picture from the URL in a coroutine. InitProfilePicture then applies the resulting
	/// sprite to the record, edit and lobby images together.
	/// </summary>
	private void SetProfilePicture(string photoUrl){
		StartCoroutine (CoreAPI.instance.LoadImage(photoUrl,InitProfilePicture));
	}

	private void InitProfilePicture(Sprite sp){
		profileImage.sprite = sp;
		editImage.sprite = sp;
		lobbyProfileImage.sprite = sp;
	}

	/// <summary>
	/// A positive id enables both badge images and then searches StaticData.badgeList, stopping at
	/// the first match. A matching keyword of "0" leaves the images enabled with whatever sprite
	/// they already had, and so does finding no match. Zero or a negative id clears
	/// StaticData.playerBadge and hides both images.
	/// </summary>
	private void SetBadge(int achievementId){
		Debug.Log ("data.achievement id : " + achievementId);
		if (achievementId > 0) {

			if (!playerBadge.isActiveAndEnabled) {
				playerBadge.enabled = true;
			}

			if (!editBadge.isActiveAndEnabled) {
				editBadge.enabled = true;
			}

			List<BadgeAchievementData> badgeDataList = StaticData.badgeList;
			for (int i = 0, countBadge = badgeDataList.Count; i < countBadge; i++) {
				if (badgeDataList [i].id == achievementId) {
					Debug.Log ("Found achievement data");

					if (badgeDataList [i].keyword != "0") {
						Debug.Log ("get badge keyword");
						playerBadge.sprite = BadgeManager.instance.LoadSprite(badgeDataList[i].keyword);
						editBadge.sprite = BadgeManager.instance.LoadSprite(badgeDataList[i].keyword);
						LobbySystem.instance.badgeImage.sprite = BadgeManager.instance.LoadSprite (badgeDataList[i].keyword);
						Debug.Log ("keyword : " + badgeDataList [i].keyword);
					}
					break;
				}
			}

		} else {
			StaticData.playerBadge = null;
			playerBadge.enabled = false;
			editBadge.enabled = false;
		}
	}

	/// <summary>
	/// Writes only to the edit panel's title text; the record view has no title label updated here.
	/// </summary>
	private void SetTitle(string title){
		editTitle.text = title;
	}
	#endregion

	#region editprofile
	/// <summary>
	/// Throws away an unsaved picture choice by copying the current profile sprite back into the
	/// edit image.
	/// </summary>
	public void ResetEditProfileImage() {
		editImage.sprite = profileImage.sprite;
	}

	/// <summary>
	/// Sets only the edit preview. Nothing is sent until UploadDataToServer reads editImage.sprite.
	/// </summary>
	public void EditProfile(int x) {
		editImage.sprite = profileSprite [x];
	}

	/// <summary>
	/// Opens the gallery without showing loadingEdit. The result comes back through OnImageLoad,
	/// which is subscribed in OnEnable.
	/// </summary>
	public void BtnChangePopup(){
		Singleton<UM_Camera>.Instance.GetImageFromGallery();
	}

	/// <summary>
	/// Shows loadingEdit before opening the gallery. OnImageLoad hides it again on both the
	/// empty-result path and the success path.
	/// </summary>
	private void BrowseGalery(){
		loadingEdit.SetActive (true);
		Singleton<UM_Camera>.Instance.GetImageFromGallery();
	}

	/// <summary>
	/// Starts LoadSprite as a coroutine on this component to read the image file at the given path.
	/// </summary>
	private void LoadImageChar(string path){
		StartCoroutine(LoadSprite(path));
	}

	IEnumerator LoadSprite(string path) {
		loadingEdit.SetActive (true);

		profileImage.gameObject.SetActive (false);
		editImage.gameObject.SetActive (false);

		string filePath = "file://" + path;

		WWW www = new WWW (filePath);
		yield return www;

		Texture2D originalTexture = www.texture;

		Texture2D rgb24Texture = GlobalUtility.ChangeTextureFormat(originalTexture, TextureFormat.RGB24);

		Texture2D rescaledTexture;

		// Downscales while keeping the aspect ratio. For example, with a 512 by 512 limit, a 2048
		// by 1024 image gives a widthRatio of 0.25 and a heightRatio of 0.5. The smaller ratio,
		// 0.25, is applied to both sides, producing 512 by 256.
		if (rgb24Texture.width > StaticData.maxWidthResolution || rgb24Texture.height > StaticData.maxHeightResolution) {
			float widthRatio = (float)StaticData.maxWidthResolution / rgb24Texture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / rgb24Texture.height;

			// Using the smaller ratio makes both sides fit within the limit. When the ratios are
			// equal, the else branch runs and gives the same result.
			if (widthRatio < heightRatio) {
				rescaledTexture = GlobalUtility.ScaleTexture (rgb24Texture, (int)(rgb24Texture.width * widthRatio), (int)(rgb24Texture.height * widthRatio));
			} else {
				rescaledTexture = GlobalUtility.ScaleTexture (rgb24Texture, (int)(rgb24Texture.width * heightRatio), (int)(rgb24Texture.height * heightRatio));
			}
		} else {
			rescaledTexture = rgb24Texture;
		}

		Sprite sp = Sprite.Create(rescaledTexture, new Rect(0, 0, rescaledTexture.width, rescaledTexture.height), new Vector2(0.5f, 0.5f));

		loadingEdit.SetActive (false);
		profileImage.gameObject.SetActive (true);
		editImage.gameObject.SetActive (true);
		editImage.sprite = sp;
	}

	/// <summary>
	/// A null image, such as when nothing was picked, only hides the loader. Otherwise the image
	/// goes through the same RGB24 conversion and fit-within-limits scaling as LoadSprite, and only
	/// the edit preview changes.
	/// </summary>
	void OnImageLoad(UM_ImagePickResult result) {
		if (result.image == null) {
			loadingEdit.SetActive (false);
			return;
		}
		Texture2D rgb24Texture = GlobalUtility.ChangeTextureFormat(result.image, TextureFormat.RGB24);

		Texture2D rescaledTexture;

		// Same scaling rule as in LoadSprite: the smaller of the two ratios scales both sides, so
		// neither side exceeds its limit.
		if (rgb24Texture.width > StaticData.maxWidthResolution || rgb24Texture.height > StaticData.maxHeightResolution) {
			float widthRatio = (float)StaticData.maxWidthResolution / rgb24Texture.width;
			float heightRatio = (float)StaticData.maxHeightResolution / rgb24Texture.height;

			if (widthRatio < heightRatio) {
				rescaledTexture = GlobalUtility.ScaleTexture (rgb24Texture, (int)(rgb24Texture.width * widthRatio), (int)(rgb24Texture.height * widthRatio));
			} else {
				rescaledTexture = GlobalUtility.ScaleTexture (rgb24Texture, (int)(rgb24Texture.width * heightRatio), (int)(rgb24Texture.height * heightRatio));
			}
		} else {
			rescaledTexture = rgb24Texture;
		}

		Sprite sp = null;
		sp = Sprite.Create(rescaledTexture, new Rect(0, 0, rescaledTexture.width, rescaledTexture.height), new Vector2(0.5f, 0.5f));

		editImage.sprite = sp;
		loadingEdit.SetActive (false);
	}
		
	/// <summary>
	/// Rebuilds the title list from scratch each time, so calling it again shows no duplicate rows.
	/// </summary>
	public void GenerateListBadge(){
		Debug.Log ("Generate List Title");
		ClearListTitleAchievement ();
		int count = customizeList.TitleList.Count;
		for (int i = 0; i < count; i++) {
			GameObject item = Instantiate (prefabListTitle);
			// SetParent keeps the world position by default, so the local position, rotation and
			// scale are reset afterwards to place the row cleanly inside the list.
			item.transform.SetParent (parentListTitle);
			item.transform.localPosition = Vector3.zero;
			item.transform.localEulerAngles = Vector3.zero;
			item.transform.localScale = Vector3.one;

			// Each row gets its title data plus gameobjectParentTitle.
			item.GetComponent<ProfileCustomizeTitleList> ().Init (customizeList.TitleList[i], gameobjectParentTitle);
			Debug.Log ("achievement id to be generated : " + customizeList.TitleList [i].achievementId);
			listCreateGameObj.Add (item);
		}
	}

	/// <summary>
	/// Destroys the tracked rows and then empties the list, leaving it ready for the next
	/// GenerateListBadge.
	/// </summary>
	void ClearListTitleAchievement(){
		for (int i = 0, count = listCreateGameObj.Count; i < count; i++) {
			Destroy (listCreateGameObj [i]);
		}
		listCreateGameObj.Clear ();
	}

	/// <summary>
	/// Applies chosenTitle to the edit panel only: an empty titleName keeps the current text. If no
	/// badge matches, or the keyword is "0", editBadge is left unchanged. The choice reaches the
	/// server only through UploadDataToServer or FinalizeCharacter.
	/// </summary>
	public void SelectBadge(){
		if (!String.IsNullOrEmpty (chosenTitle.titleName)) {
			editTitle.text = chosenTitle.titleName;
		}
		List<BadgeAchievementData> badgeDataList = StaticData.badgeList;
		for (int i = 0, countBadge = badgeDataList.Count; i < countBadge; i++) {
			if (badgeDataList [i].id == chosenTitle.achievementId) {
				Debug.Log ("Found Achievement Data");
				if (badgeDataList [i].keyword != "0") {
					Debug.Log ("Get Badge Keyword");
					editBadge.sprite = BadgeManager.instance.LoadSprite (badgeDataList[i].keyword);
					editBadge.enabled = true;
				}
				break;
			}
		}
	}
	#endregion

	#region setHistory
	private void SetHistory(PokerProfileHistoryData data){
	}


	/* UploadAPI & FinalizeAPI */

	public void UploadDataToServer(){
		GlobalSystem.instance.ShowLoadingRotation (true);
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenUpdateAvatar.php";

		List<SecurityEncryptionData> encryptResult = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption){
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(editName.text));
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(editPhone.text));
			request.formData.AddField("nickName", encryptResult[0].encrypted);
			request.formData.AddField("ivNickName", encryptResult[0].iv);
			request.formData.AddField("userPhone", encryptResult[1].encrypted);
			request.formData.AddField("ivUserPhone", encryptResult[1].iv);
		} else {
			request.formData.AddField("nickName", editName.text);
			request.formData.AddField("userPhone", editPhone.text);
		}

		Debug.Log (chosenTitle.titleID.ToString());
		// A titleID of 0 means no title was picked in this session, so the currently stored
		// StaticData.titleId is sent instead.
		if (chosenTitle.titleID == 0) {
			Debug.Log ("no need update");
			if(NetworkConfig.IsUsingEncryption){
				encryptResult.Add(SecurityEncryptionUtility.Encrypt(StaticData.titleId.ToString()));
				request.formData.AddField("titleId", encryptResult[2].encrypted);
				request.formData.AddField("ivTitleId", encryptResult[2].iv);
			} else {
				request.formData.AddField ("titleId", StaticData.titleId);
			}
		} else {
			if(NetworkConfig.IsUsingEncryption){
				encryptResult.Add(SecurityEncryptionUtility.Encrypt(chosenTitle.titleID.ToString()));
				request.formData.AddField("titleId", encryptResult[2].encrypted);
				request.formData.AddField("ivTitleId", encryptResult[2].iv);
			} else {
				request.formData.AddField ("titleId", chosenTitle.titleID);
			}
			Debug.Log ("update title");
		}
			
		request.callback = UploadAPICallback;
		request.parser = UploadAPIParser;
		// The form already holds copies of the strings, so clearing the list does not change what
		// is sent.
		encryptResult.Clear ();
		// The current edit preview is converted to a texture and sent as JPG bytes under
		// fileImage.
		Texture2D editPlayerPicture = ImageUtility.GetTextureFromSprite(editImage.sprite);
		request.formData.AddBinaryData("fileImage", editPlayerPicture.EncodeToJPG(), "profile_picture", "text/plain");

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Mirrors UploadDataToServer for the bind flow. It takes the name from inputNameBind and the
	/// picture from imageProfileBind and sends no phone, so the title's encrypt result sits at
	/// index 1 instead of 2.
	/// </summary>
	private void FinalizeCharacter(){
		GlobalSystem.instance.ShowLoadingRotation (true);
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenUpdateAvatar.php";

		List<SecurityEncryptionData> encryptResult = new List<SecurityEncryptionData>();

		if(NetworkConfig.IsUsingEncryption){
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(inputNameBind.text));
			request.formData.AddField("nickName", encryptResult[0].encrypted);
			request.formData.AddField("ivNickName", encryptResult[0].iv);
		} else {
			request.formData.AddField("nickName", inputNameBind.text);
		}

		Debug.Log (chosenTitle.titleID.ToString());
		if (chosenTitle.titleID == 0) {
			Debug.Log ("no need update");
			if(NetworkConfig.IsUsingEncryption){
				encryptResult.Add(SecurityEncryptionUtility.Encrypt(StaticData.titleId.ToString()));
				request.formData.AddField("titleId", encryptResult[1].encrypted);
				request.formData.AddField("ivTitleId", encryptResult[1].iv);
			} else {
				request.formData.AddField ("titleId", StaticData.titleId);
			}
		} else {
			if(NetworkConfig.IsUsingEncryption){
				encryptResult.Add(SecurityEncryptionUtility.Encrypt(chosenTitle.titleID.ToString()));
				request.formData.AddField("titleId", encryptResult[1].encrypted);
				request.formData.AddField("ivTitleId", encryptResult[1].iv);
			} else {
				request.formData.AddField ("titleId", chosenTitle.titleID);
			}
			Debug.Log ("update title");
		}

		request.callback = UploadAPICallback;
		request.parser = UploadAPIParser;
		encryptResult.Clear ();
		Texture2D editPlayerPicture = ImageUtility.GetTextureFromSprite(imageProfileBind.sprite);
		request.formData.AddBinaryData("fileImage", editPlayerPicture.EncodeToJPG(), "profile_picture", "text/plain");

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// Reads a flat JSON object. UploadAPICallback treats a status of 1 as success and otherwise
	/// shows the message text.
	/// </summary>
	private APIResponse UploadAPIParser(string jsonText){
		EditProfileAPIResponse response = new EditProfileAPIResponse ();
		Dictionary<string, object> jsonResult = Json.Deserialize (jsonText) as Dictionary<string,object>;
		Debug.Log (jsonText);
		response.status = APIUtility.GetInt (jsonResult, "status");
		response.message = APIUtility.GetString(jsonResult, "message");
		response.nickName = APIUtility.GetString(jsonResult, "nickName");
		response.avatar = APIUtility.GetString(jsonResult, "avatar");
		response.titleName = APIUtility.GetString(jsonResult, "titleName");
		response.badgeUrl = APIUtility.GetString (jsonResult, "titlePath");
		response.titleId = APIUtility.GetInt (jsonResult, "titleId");
		response.achievementId = APIUtility.GetInt (jsonResult, "achivement_id");
		return response;
	}

	/// <summary>
	/// A transport error shows the localized upload-error popup. A non-1 status passes the server's
	/// message into the multi-language popup. On success it updates StaticData, the name label, the
	/// picture (reloaded from the returned avatar URL) and the badge, then saves.
	/// </summary>
	private void UploadAPICallback(APIResponse response){
		GlobalSystem.instance.ShowLoadingRotation (false);
		if (response.isError) {
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, "profile_error_upload", "btn_ok");
		} else {
			EditProfileAPIResponse editAPIResponse = (EditProfileAPIResponse)response;
			if (editAPIResponse.status == 1) {
				PokerProfileData data = new PokerProfileData ();
				StaticData.playerAvatar = editAPIResponse.avatar;
				StaticData.titleName = editAPIResponse.titleName;
				StaticData.achievementId = editAPIResponse.achievementId;
				playerName.text = editAPIResponse.nickName;
				StaticData.titleId = editAPIResponse.titleId;
				SetProfilePicture (StaticData.playerAvatar);
				SetBadge (editAPIResponse.achievementId);
				GlobalUtility.SaveData ();
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, editAPIResponse.message, "btn_ok");
			}
		}
	}
	#endregion

	#region hideStatus
	/// <summary>
	/// The question asked depends on the current state. Answering yes runs hideStatus, which
	/// performs the flip.
	/// </summary>
	public void ShowPopupHideStatus(){
		if (StaticData.isHideStatus == true) {
			GlobalSystem.instance.SetPopupConfirmMultiLanguage ("global_title_notice", "lobby_ask_unhide_status", hideStatus,null,"poker_btn_yes","poker_confirm_btn_no");
		} else if (StaticData.isHideStatus == false) {
			GlobalSystem.instance.SetPopupConfirmMultiLanguage ("global_title_notice", "lobby_ask_hide_status", hideStatus,null,"poker_btn_yes","poker_confirm_btn_no");
		}
	}

	/// <summary>
	/// Decides the new state from which label is visible, then updates the flag and both labels
	/// before the request goes out. HideStatusAPICallback undoes this if the request fails.
	/// </summary>
	public void hideStatus(){
		if (textHide.enabled == true) {
			StaticData.isHideStatus = true;
			textHide.enabled = false;
			textUnhide.enabled = true;
		} else {
			StaticData.isHideStatus = false;
			textHide.enabled = true;
			textUnhide.enabled = false;
		}
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenUpdateProfile.php";

		List<SecurityEncryptionData> encryptResult = new List<SecurityEncryptionData>();

		// The server receives 1 for hidden and 0 for visible.
		int tempHideStatus;
		if (StaticData.isHideStatus) {
			tempHideStatus = 1;
		} else {
			tempHideStatus = 0;
		}

		// The session id, member id and status are each encrypted separately, and each sends its
		// own iv field alongside.
		if(NetworkConfig.IsUsingEncryption){
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(StaticData.apiSession));
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			encryptResult.Add(SecurityEncryptionUtility.Encrypt(tempHideStatus.ToString()));
			request.formData.AddField("sessionId", encryptResult[0].encrypted);
			request.formData.AddField("memberId", encryptResult[1].encrypted);
			request.formData.AddField("profileStatus", encryptResult[2].encrypted);
			request.formData.AddField("ivSessionId", encryptResult[0].iv);
			request.formData.AddField("ivMemberId", encryptResult[1].iv);
			request.formData.AddField("ivProfileStatus", encryptResult[2].iv);
		} else {
			request.formData.AddField ("sessionId", StaticData.apiSession);
			request.formData.AddField ("memberId", StaticData.playerId);
			request.formData.AddField ("profileStatus", tempHideStatus.ToString());
		}
			
		request.callback = HideStatusAPICallback;
		request.parser = HideStatusAPIParser;
		encryptResult.Clear ();

		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// On error it inverts the flag and both labels, which restores the state from before
	/// hideStatus ran. On success it shows the notice that matches the new state.
	/// </summary>
	private void HideStatusAPICallback(APIResponse response){
		if(response.isError) {
			Debug.Log(response.errorMessage);
			StaticData.isHideStatus = !StaticData.isHideStatus;
			textHide.enabled = !textHide.enabled;
			textUnhide.enabled = !textUnhide.enabled;
		} else {
			if (StaticData.isHideStatus == true) {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("global_title_notice","lobby_hide_status", "btn_ok");
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage ("global_title_notice","lobby_unhide_status", "btn_ok");
			}
		}
		Debug.Log (StaticData.isHideStatus);
	}

	/// <summary>
	/// HideStatusAPICallback reads only isError and errorMessage from the response returned here.
	/// </summary>
	private APIResponse HideStatusAPIParser(string jsonText){
		HideStatusAPIResponse response = new HideStatusAPIResponse ();
		Dictionary<string, object> jsonResult = Json.Deserialize (jsonText) as Dictionary<string,object>;
		return response;
	}
	#endregion 

	#region bindingaccount
	/// <summary>
	/// The bind result arrives in FacebookBindCallback. The player then confirms the name through
	/// ConfirmFacebookBinding.
	/// </summary>
	public void BindFacebookAccount(){
		AccountManager.Instance.FacebookBind (FacebookBindCallback);
	}

	/// <summary>
	/// Fills the bind form with the Facebook name and loads the avatar straight into
	/// imageProfileBind. FinalizeCharacter later uploads both.
	/// </summary>
	private void FacebookBindCallback(LinkFacebookAPIResponse response){
		tempFacebookResponse = response;
		inputNameBind.text = response.playerName;
		StartCoroutine(CoreAPI.instance.LoadImage(response.playerAvatar,null,imageProfileBind));
	}

	public void ConfirmFacebookBinding() {
		// Accepts names of 4 to 12 characters: "abc" is rejected, "abcd" passes, and a
		// 13-character name is rejected.
		if (inputNameBind.text.Length > 3 && inputNameBind.text.Length < 13) {
			FinalizeCharacter ();
		} else { 
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (String.Empty, "login_create_btn_ok", "btn_ok");
		}
	}

	/// <summary>
	/// Hands the Google bind flow to AccountManager; no callback is passed from here.
	/// </summary>
	public void BindGoogleAccount(){
		AccountManager.Instance.GoogleBind ();
	}
	#endregion

	/// <summary>
	/// Swaps the localized header and tab sprites and translates every label that has a key. The
	/// edit title placeholder is translated in SetRecordRegular instead.
	/// </summary>
	private void TranslateText(){
		LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
		LanguageManager.instance.AssetMultilanguageChanger (tabRecord, tabRecordSprite, false);
		LanguageManager.instance.AssetMultilanguageChanger (tabHistory, tabHistorySprite, false);
		LanguageManager.instance.SafeTranslateText (btnEditProfile, "popup_btn_edit_profile");
		LanguageManager.instance.SafeTranslateText (btnHideProfile, "popup_btn_hide_profile");
		LanguageManager.instance.SafeTranslateText (btnUnhideProfile, "popup_btn_unhide_profile");
		LanguageManager.instance.SafeTranslateText (profileChips, "popup_profile_chips");
		LanguageManager.instance.SafeTranslateText (profileWinHistory, "popup_profile_win_history");
		LanguageManager.instance.SafeTranslateText (highestWinRegular, "highest_win");
		LanguageManager.instance.SafeTranslateText (totalGamesRegular, "total_games");
		LanguageManager.instance.SafeTranslateText (winRatioRegular, "win_ratio");
		LanguageManager.instance.SafeTranslateText (bestCardRegular, "best_card");
		LanguageManager.instance.SafeTranslateText (profileSitngoTitle, "popup_profile_sitngo_title");
		LanguageManager.instance.SafeTranslateText (profileSitngoEntries, "popup_profile_sitngo_entries");
		LanguageManager.instance.SafeTranslateText (winRatioSNG, "win_ratio");
		LanguageManager.instance.SafeTranslateText (profileTournTitle, "popup_profile_tourn_title");
		LanguageManager.instance.SafeTranslateText (profileTournEntries, "popup_profile_sitngo_entries");
		LanguageManager.instance.SafeTranslateText (winRatioTourn, "win_ratio");
		LanguageManager.instance.SafeTranslateText (bestCardTourn, "best_card");
		LanguageManager.instance.SafeTranslateText (btnOkEditProfile, "login_btn_ok_phone");
		LanguageManager.instance.SafeTranslateText (EditBadgeTitle, "popup_edit_badge_title");
		LanguageManager.instance.SafeTranslateText (btnOkSelectBadge, "btn_ok");
		LanguageManager.instance.SafeTranslateText (profilePlaceholderPhone, "profile_placeholder_phone");
	}
}
