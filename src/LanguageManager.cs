/*
 * Loads translated strings, together with font, size and colour per keyword, from the language API
 * or from a cached JSON file under persistentDataPath. Only the selected language's entries are
 * kept, in a static dictionary keyed by keyword. Init picks the language from PlayerPrefs,
 * defaulting to English, and then requests the server JSON. The parser writes the raw text to disk
 * and records its version, and the callback swaps the parsed entries in, marks the manager
 * initialised and invokes the caller's action. If the request fails, the cached file is used when
 * one exists. ChangeLanguage re-parses the cached text for the new language and reloads the scene.
 * Each lookup has a Safe variant that catches a missing keyword and returns a default, and a plain
 * variant that throws KeyNotFoundException.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using CasinoMiniJSON;
using System;

public class LanguageManager : MonoBehaviour
{
	#region VARIABLES
	public static LanguageManager instance;
	/// <summary>
	/// Static, so it is shared by every LanguageManager. It is replaced wholesale after each
	/// successful parse, never merged.
	/// </summary>
	private static Dictionary<string, LanguageDictionaryData> languageData = new Dictionary<string, LanguageDictionaryData>();
	private const string localLanguageDirectory = "lang_data";
	private const string jsonName = "lang_data.json";

	/// <summary>
	/// Raw JSON from the last download or file read. RefreshLanguageData and
	/// GetLocalLanguageVersion re-parse it without touching disk or network.
	/// </summary>
	private string localJsonText;
	private string jsonPath;
	private string jsonDirectory;
	/// <summary>
	/// Becomes true only after the dictionary has been filled. Once it is true, Init does nothing.
	/// </summary>
	private bool isInit = false;
	/// <summary>
	/// Nothing in this class sets this to false, so Init always takes the server path.
	/// </summary>
	private bool isForceUpdate = true;
	/// <summary>
	/// Zero means the version is not known yet. It is then filled lazily from the "languageDataVer"
	/// PlayerPrefs key.
	/// </summary>
	private int localJsonVer;
	private static Dictionary<string, int> rx;

	/// <summary>
	/// A 1-based language id, used minus one as the index into each keyword's "detail" list and
	/// into sprite arrays. Zero means it has not been read from PlayerPrefs yet.
	/// </summary>
	private int choosenLanguage;

	private System.Action callback;
	#endregion
	#region MONOBEHAVIOUR CALLBACK
	void Start()
	{
		// A later LanguageManager leaves instance unchanged, but unlike HUDSystem it is not
		// destroyed.
		if (instance == null)
		{
			instance = this;
		}
	}
	#endregion
	#region MAIN
	/// <summary>
	/// Until loading finishes, isInit stays false. A second call in that time therefore overwrites
	/// the stored callback and sends another request.
	/// </summary>
	public void Init(System.Action delegateAction)
	{
		if (!isInit) {
			jsonDirectory = Path.Combine (Application.persistentDataPath, localLanguageDirectory);
			if (!Directory.Exists (jsonDirectory)) {
				// The directory is created up front, because the parser's StreamWriter cannot
				// create missing folders.
				Directory.CreateDirectory (jsonDirectory);
			}
			jsonPath = Path.Combine (jsonDirectory, jsonName);

			callback = delegateAction;

			GlobalUtility.DebugLog (jsonPath);

			//check player pref
			if (choosenLanguage == 0) {
				// GetInt returns 0 for a missing key, so 0 means no choice was ever saved. English
				// is then picked and saved.
				int pref = PlayerPrefs.GetInt ("choosenLanguage");
				if (pref == 0) {
					choosenLanguage = (int)EnumData.LanguageType.English;
					GlobalUtility.DebugLog ("set player pref choosen language");
					PlayerPrefs.SetInt ("choosenLanguage", choosenLanguage);
				} else {
					choosenLanguage = pref;
				}
			}
			GlobalUtility.DebugLog (string.Format ("Choosen language : {0}", choosenLanguage));

			//check force update
			if (isForceUpdate) {
				GlobalUtility.DebugLog ("Force Update");
				GetLangJson ();
			} else {
				GlobalUtility.DebugLog ("Validate Update");
				//check if file exist
				bool isFileExist = File.Exists (jsonPath);
				if (isFileExist) {
					GlobalUtility.DebugLog ("File Exist");
					ValidateVersion ();
				} else {
					GlobalUtility.DebugLog ("File Not Exist");
					GetLangJson ();
				}
			}
		}
	}


	/// <summary>
	/// An older local version triggers a download, and an equal or newer one uses the file. For
	/// example, local 3 against server 4 downloads, while 4 against 4 reads the cached file.
	/// </summary>
	private void ValidateVersion()
	{
		//check version
		int serverVer = StaticData.initialData.languageVer;
		if (localJsonVer == 0)
			localJsonVer= PlayerPrefs.GetInt ("languageDataVer");
		GlobalUtility.DebugLog (string.Format ("Local Version : {0}", localJsonVer));
		GlobalUtility.DebugLog (string.Format ("Server Version : {0}", serverVer));
		if (localJsonVer < serverVer) {
			//use from server
			GlobalUtility.DebugLog ("Use data from server");
			GetLangJson ();
		} else {
			//use local file
			GlobalUtility.DebugLog ("Use Local Data");
			GetLocalJson ();
		}
	}
	#region SERVER
	void GetLangJson()
	{
		GlobalUtility.DebugLog ("Get lang JSON from Server - Call API");
		APIRequest request = new APIRequest ();
		request.apiName = "telvifenMultiLanguage.php";
		request.callback = this.GetLangJsonCallback;
		request.parser = this.GetLangJsonParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (request));
	}

	/// <summary>
	/// The raw text is written to jsonPath and its version saved before any entry is read. Each
	/// keyword keeps only detail[choosenLanguage - 1], so with language 2 it takes detail[1]. A
	/// duplicate keyword makes Dictionary.Add throw ArgumentException.
	/// </summary>
	APIResponse GetLangJsonParser(string jsonText)
	{
		GlobalUtility.DebugLog (jsonText);
		localJsonText = jsonText;

		GetLangJsonAPIResponse response = new GetLangJsonAPIResponse ();
		Dictionary<string, object> dictionary = Json.Deserialize (jsonText) as Dictionary<string, object>;

		//set local var and local file for local use
		int version = APIUtility.GetInt (dictionary, "version");
		using (StreamWriter outputFile = new StreamWriter (jsonPath)) {
			GlobalUtility.DebugLog ("Write File");
			outputFile.Write (jsonText);
		}
		GlobalUtility.DebugLog ("set player pref language version");
		PlayerPrefs.SetInt ("languageDataVer", version);
		response.languageVersion = version;

		List<object> languages = dictionary ["language"] as List<object>;
		int count = languages.Count;
		for (int i = 0; i < count; i++) {
			Dictionary<string, object> languageTemp = languages [i] as Dictionary<string, object>;
			LanguageDictionaryData tempData = new LanguageDictionaryData ();
			tempData.keyword = APIUtility.GetString (languageTemp, "keyword");
			List<object> detail = languageTemp ["detail"] as List<object>;
			// Every "detail" list must be ordered by language id and hold at least choosenLanguage
			// items.
			int indexChoosen = choosenLanguage - 1;
			Dictionary<string, object> detailTemp = detail [indexChoosen] as Dictionary<string, object>;
			tempData.languageID = APIUtility.GetInt (detailTemp, "id");
			tempData.language = (EnumData.LanguageType)APIUtility.GetInt (detailTemp, "id");
			tempData.translation = APIUtility.GetString (detailTemp, "translation");
			tempData.fontNameText = APIUtility.GetString (detailTemp, "font");
			tempData.fontSize = APIUtility.GetInt (detailTemp, "size");
			tempData.fontColorHex = APIUtility.GetString (detailTemp, "color");

			response.languageData.Add (tempData.keyword, tempData);
		}

		return response;
	}
	/// <summary>
	/// On error it falls back to the cached file if one exists. Otherwise it invokes the callback
	/// with isInit still false and the dictionary unchanged. On success the parser's dictionary
	/// becomes the live one.
	/// </summary>
	void GetLangJsonCallback(APIResponse response)
	{
		//if got error, use the saved pack if there is one
		if (response.isError == true)
		{
			GlobalUtility.DebugLog (response.errorMessage);
			if (File.Exists (jsonPath))
				GetLocalJson ();
			else
				callback ();
		}
		else
		{
			GlobalUtility.DebugLog ("API Success");
			//if not have error
			GetLangJsonAPIResponse GetLangJsonResponse = (GetLangJsonAPIResponse)response;

			//clear previous data
			languageData.Clear ();

			languageData = GetLangJsonResponse.languageData;

			localJsonVer = GetLangJsonResponse.languageVersion;

			GlobalUtility.DebugLog (string.Format ("Lang Data Count : {0}", languageData.Count));
			isInit = true;
			GlobalUtility.DebugLog (string.Format ("isInit : {0}", isInit));
			callback ();
		}
	}
	#endregion
	#region LOCAL FILE	
	/// <summary>
	/// Reads the cached file and aligns the stored version with the file's own version. For
	/// example, if PlayerPrefs holds 5 and the file says 4, both become 4. It then rebuilds the
	/// entries, swaps them in, sets isInit and invokes the callback.
	/// </summary>
	void GetLocalJson()
	{
		using (StreamReader jsonFile = new StreamReader (jsonPath)) {
			GlobalUtility.DebugLog ("Read File");
			localJsonText = jsonFile.ReadToEnd ();
		}
		GlobalUtility.DebugLog (localJsonText);

		Dictionary<string, object> dictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;
		Dictionary<string, LanguageDictionaryData> tempLanguageData = new Dictionary<string, LanguageDictionaryData>();
		int version = APIUtility.GetInt (dictionary, "version");
		if (version != localJsonVer) {
			GlobalUtility.DebugLog ("set player pref language version");
			PlayerPrefs.SetInt ("languageDataVer", version);
			localJsonVer = version;
		}
		List<object> languages = dictionary ["language"] as List<object>;
		int count = languages.Count;
		for (int i = 0; i < count; i++) {
			Dictionary<string, object> languageTemp = languages [i] as Dictionary<string, object>;
			LanguageDictionaryData tempData = new LanguageDictionaryData ();
			tempData.keyword = APIUtility.GetString (languageTemp, "keyword");
			List<object> detail = languageTemp ["detail"] as List<object>;
			int indexChoosen = choosenLanguage - 1;
			Dictionary<string, object> detailTemp = detail [indexChoosen] as Dictionary<string, object>;
			tempData.languageID = APIUtility.GetInt (detailTemp, "id");
			tempData.language = (EnumData.LanguageType)APIUtility.GetInt (detailTemp, "id");
			tempData.translation = APIUtility.GetString (detailTemp, "translation");
			tempData.fontNameText = APIUtility.GetString (detailTemp, "font");
			tempData.fontSize = APIUtility.GetInt (detailTemp, "size");
			tempData.fontColorHex = APIUtility.GetString (detailTemp, "color");

			tempLanguageData.Add (tempData.keyword, tempData);
		}
		//clear previous data
		languageData.Clear ();
		languageData = tempLanguageData;

		GlobalUtility.DebugLog (string.Format ("Lang Data Count : {0}", languageData.Count));
		isInit = true;
		GlobalUtility.DebugLog (string.Format ("isInit : {0}", isInit));
		callback ();
	}
	#endregion
	#endregion
	#region TOOLS
	/// <summary>
	/// Does nothing when the id is unchanged. Otherwise it saves the choice and rebuilds the
	/// dictionary.
	/// </summary>
	public void ChangeLanguage(int languageID)
	{
		GlobalUtility.DebugLog (string.Format ("isInit : {0}", isInit));
		if (choosenLanguage != languageID) {
			choosenLanguage = languageID;
			GlobalUtility.DebugLog ("set player pref choosen language");
			PlayerPrefs.SetInt ("choosenLanguage", choosenLanguage);


			RefreshLanguageData ();
		}
	}

	void RefreshLanguageData()
	{
		GlobalUtility.DebugLog ("Refresh Dictionary");
		// The dictionary is emptied right away, so any lookup before the rebuild finishes finds no
		// keywords.
		languageData.Clear ();
		GlobalUtility.DebugLog ("IS INIT: " + isInit);
		if (isInit) {
			// The file is read only when no JSON text is in memory, for example after the cached
			// data was loaded in an earlier session.
			if (string.IsNullOrEmpty (localJsonText)) {
				using (StreamReader jsonFile = new StreamReader (jsonPath)) {
					GlobalUtility.DebugLog ("Read File Local");
					localJsonText = jsonFile.ReadToEnd ();
				}
			}
			Dictionary<string, object> dictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;
			GlobalUtility.DebugLog (localJsonText);
			Dictionary<string, LanguageDictionaryData> tempLanguageData = new Dictionary<string, LanguageDictionaryData> ();

			List<object> languages = dictionary ["language"] as List<object>;
			int count = languages.Count;
			for (int i = 0; i < count; i++) {
				Dictionary<string, object> languageTemp = languages [i] as Dictionary<string, object>;
				LanguageDictionaryData tempData = new LanguageDictionaryData ();
				tempData.keyword = APIUtility.GetString (languageTemp, "keyword");
				List<object> detail = languageTemp ["detail"] as List<object>;
				int indexChoosen = choosenLanguage - 1;
				Dictionary<string, object> detailTemp = detail [indexChoosen] as Dictionary<string, object>;
				tempData.languageID = APIUtility.GetInt (detailTemp, "id");
				tempData.language = (EnumData.LanguageType)APIUtility.GetInt (detailTemp, "id");
				tempData.translation = APIUtility.GetString (detailTemp, "translation");
				tempData.fontNameText = APIUtility.GetString (detailTemp, "font");
				tempData.fontSize = APIUtility.GetInt (detailTemp, "size");
				tempData.fontColorHex = APIUtility.GetString (detailTemp, "color");


				tempLanguageData.Add (tempData.keyword, tempData);
			}
			//clear previous data
			languageData.Clear ();
			languageData = tempLanguageData;

			GlobalUtility.DebugLog (string.Format ("Lang Data Count : {0}", languageData.Count));

			//refresh the screen
			ReloadScene ();
		} else {
			//gagal refresh, ga ada data, harus panggil ulang json
			Init (ReloadScene);
		}
	}
	#region LANGUAGE LIBRARY TOOLS
	/// <summary>
	/// Font and colour are resolved on the stored entry itself, so later lookups of the same
	/// keyword skip the parsing. A missing keyword returns a new, empty LanguageDictionaryData.
	/// </summary>
	public LanguageDictionaryData SafeGetLanguageData(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		try{
			tempData = languageData[keyword];
			GlobalUtility.DebugLog (tempData.fontName.ToString());
			CheckFontType (tempData);
			GlobalUtility.DebugLog (tempData.fontColor.ToString());
			CheckFontColor (tempData);
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog("keyword not exist");
		}
		return tempData;
	}
	/// <summary>
	/// Throws KeyNotFoundException when the keyword is absent.
	/// </summary>
	public LanguageDictionaryData GetLanguageData(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		tempData = languageData[keyword];
		GlobalUtility.DebugLog (tempData.fontName.ToString());
		CheckFontType (tempData);
		GlobalUtility.DebugLog (tempData.fontColor.ToString());
		CheckFontColor (tempData);
		return tempData;
	}

	/// <summary>
	/// Returns string.Empty when the keyword is absent.
	/// </summary>
	public string SafeGetTranslationString(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		string value = string.Empty;
		try{
			tempData = languageData[keyword];
			value = tempData.translation;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog("keyword not exist");
		}
		return value;
	}
	public string GetTranslationString(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		tempData = languageData[keyword];
		string value = tempData.translation;
		return value;
	}

	public EnumData.FontTextType SafeGetFont(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		// On a missing keyword this returns the same FontTextType value that CheckFontType treats
		// as not yet resolved.
		EnumData.FontTextType fontType = EnumData.FontTextType.cambria;
		try{
			tempData = languageData[keyword];
			CheckFontType (tempData);
			fontType = tempData.fontName;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog("keyword not exist");
		}
		return fontType;
	}
	public EnumData.FontTextType GetFont(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		tempData = languageData[keyword];
		CheckFontType (tempData);
		EnumData.FontTextType fontType = tempData.fontName;
		return fontType;
	}
	/// <summary>
	/// Runs only while fontName still holds the enum's first-listed value, then maps fontNameText
	/// by exact, case-sensitive match. Unmatched text leaves fontName unchanged, so the match is
	/// retried on every call.
	/// </summary>
	private void CheckFontType(LanguageDictionaryData data)
	{
		if (data.fontName == EnumData.FontTextType.cambria) {
			switch (data.fontNameText) {
			case "cambria":
				data.fontName = EnumData.FontTextType.cambria;
				break;
			case "cambriab":
				data.fontName = EnumData.FontTextType.cambriab;
				break;
			case "cambriai":
				data.fontName = EnumData.FontTextType.cambriai;
				break;
			case "cambriaz":
				data.fontName = EnumData.FontTextType.cambriaz;
				break;
			case "ebrima":
				data.fontName = EnumData.FontTextType.ebrima;
				break;
			case "ebrimabd":
				data.fontName = EnumData.FontTextType.ebrimabd;
				break;
			case "fradm":
				data.fontName = EnumData.FontTextType.fradm;
				break;
			case "georgia":
				data.fontName = EnumData.FontTextType.georgia;
				break;
			case "georgiab":
				data.fontName = EnumData.FontTextType.georgiab;
				break;
			case "MYRIADPRO-REGULAR":
				data.fontName = EnumData.FontTextType.myriadProRegular;
				break;
			case "MYRIADPRO-SEMIBOLD":
				data.fontName = EnumData.FontTextType.myriadProSemiBold;
				break;
			case "MYRIADPRO-BOLD":
				data.fontName = EnumData.FontTextType.myriadProBold;
				break;
			case "MYRIADPRO-ITALIC":
				data.fontName = EnumData.FontTextType.myriadProBoldItalic;
				break;
			case "Roboto-Medium":
				data.fontName = EnumData.FontTextType.robotoMedium;
				break;
			case "Roboto-Black":
				data.fontName = EnumData.FontTextType.robotoBlack;
				break;
			}
		}
	}

	public int SafeGetFontSize(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		// Returns 0 when the keyword is absent.
		int size = 0;
		try{
			tempData = languageData[keyword];
			size = tempData.fontSize;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog("keyword not exist");
		}
		return size;
	}
	public int GetFontSize(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		tempData = languageData[keyword];
		int size = tempData.fontSize;
		return size;
	}

	public Color SafeGetFontColor(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		// new Color() is (0, 0, 0, 0), which equals Color.clear, for a missing keyword.
		Color color = new Color ();
		try{
			tempData = languageData[keyword];
			CheckFontColor (tempData);
			color = tempData.fontColor;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog("keyword not exist");
		}
		return color;
	}
	public Color GetFontColor(string keyword)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		tempData = languageData[keyword];
		CheckFontColor (tempData);
		Color color = tempData.fontColor;
		return color;
	}
	/// <summary>
	/// Parses the hex string only while the colour still equals Color.clear, which is the unset
	/// value. For example, "#FF0000" becomes opaque red and is then kept.
	/// </summary>
	private void CheckFontColor(LanguageDictionaryData data)
	{
		if (data.fontColor == Color.clear) {
			ColorUtility.TryParseHtmlString (data.fontColorHex, out data.fontColor);
		}
	}
	#endregion
	/// <summary>
	/// Falls back first to PlayerPrefs and then to the loaded JSON text, saving what it finds. When
	/// nothing is loaded it starts Init with a scene reload and returns 0 for now.
	/// </summary>
	public int GetLocalLanguageVersion()
	{
		if (localJsonVer == 0) {
			localJsonVer = PlayerPrefs.GetInt ("languageDataVer");
			if (localJsonVer == 0) {
				if (isInit) {
					Dictionary<string, object> dictionary = Json.Deserialize (localJsonText) as Dictionary<string, object>;
					localJsonVer = APIUtility.GetInt (dictionary, "version");
					GlobalUtility.DebugLog ("set player pref language version");
					PlayerPrefs.SetInt ("languageDataVer", localJsonVer);
				} else {
					Init (ReloadScene);
				}
			}
		}
		return localJsonVer;
	}
	public int GetLanguageLibraryCount()
	{
		return languageData.Count;
	}

	public int GetChoosenLanguage()
	{
		return choosenLanguage;
	}

	void ReloadScene()
	{
		// Reloads the currently loaded scene by its build index.
		Application.LoadLevel (Application.loadedLevel);
	}
	#endregion
	#region TEXT MULTILANGUAGE CHANGER
	/// <summary>
	/// Test the specified text and keyword. text will be changed when keyword exist in LanguageDictionaryData
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="keyword">Keyword.</param>
	public void SafeTranslateText(Text text, string keyword)
	{
		// On success best-fit is turned off, so the entry's fontSize applies. On a missing keyword
		// the key itself is shown with best-fit on.
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		try{
			tempData = languageData[keyword];
			text.text = tempData.translation;
			CheckFontType (tempData);
			FontManagerUtility.instance.ChangeTextFont (text, tempData.fontName);
			text.fontSize = tempData.fontSize;
			CheckFontColor (tempData);
			text.color = tempData.fontColor;
			text.resizeTextForBestFit = false;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog(string.Format("keyword not exist : {0}", keyword));
			text.text = keyword;
			text.resizeTextForBestFit = true;
		}
	}

	/// <summary>
	/// Translates the text. error will come when keyword not exist in LanguageDictionaryData.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="keyword">Keyword.</param>
	public void TranslateText(Text text, string keyword)
	{
		GlobalUtility.DebugLog (string.Format ("keyword : {0}", keyword));
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		// Unlike the Safe variant, this leaves resizeTextForBestFit as it was.
		tempData = languageData[keyword];
		text.text = tempData.translation;
		CheckFontType (tempData);
		FontManagerUtility.instance.ChangeTextFont (text, tempData.fontName);
		text.fontSize = tempData.fontSize;
		CheckFontColor (tempData);
		text.color = tempData.fontColor;
	}

	/// <summary>
	/// Translates formatted text like string.format as paremeter. exm text "Welcome {0}". can just put the parameter in an array.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="keyword">Keyword.</param>
	/// <param name="content">param string[] {"name1", "name2"}.</param>
	public void SafeTranslateFormattedText(Text text, string keyword, params string[] content)
	{
		LanguageDictionaryData tempData = new LanguageDictionaryData ();
		try{
			tempData = languageData[keyword];
			try{
				// string.Format throws FormatException when a placeholder index exceeds the
				// arguments. For example, "Welcome {0} {1}" with one name falls back to the
				// unformatted translation.
				text.text = string.Format (tempData.translation, content);
			}catch(FormatException){
				GlobalUtility.DebugLog ("Missing variable argument for string format");
				text.text = tempData.translation;
			}
			CheckFontType (tempData);
			FontManagerUtility.instance.ChangeTextFont (text, tempData.fontName);
			text.fontSize = tempData.fontSize;
			CheckFontColor (tempData);
			text.color = tempData.fontColor;
			text.resizeTextForBestFit = false;
		}catch(KeyNotFoundException){
			GlobalUtility.DebugLog(string.Format("keyword not exist : {0}", keyword));
			text.text = keyword;
			text.resizeTextForBestFit = true;
		}
	}
	#endregion
	#region CUSTOM TOOLS
	/// <summary>
	/// Assets the multilanguage changer.
	/// </summary>
	/// <param name="image">Image.</param>
	/// <param name="sprites">Sprites.</param>
	/// <param name="isIcon">If set to <c>true</c> then image will be set to native size after changing sprite.</param>
	public void AssetMultilanguageChanger(Image image, Sprite[] sprites, bool isIcon = false)
	{
		if (image.preserveAspect == false)
			image.preserveAspect = true;

		// Sprites must be ordered by language id, so language 2 shows sprites[1]. The array needs
		// at least choosenLanguage items.
		image.sprite = sprites [choosenLanguage-1];
		if (isIcon == true)
			image.SetNativeSize ();
	}
	#endregion
	#region OTHER TOOLS
	public string ChipStringTranslator(EnumData.CurrencyType chipType)
	{
		// Any other currency keeps "unknown type". A known currency whose keyword is missing
		// yields an empty string.
		string chipType_string = "unknown type";
		switch (chipType) {
		case EnumData.CurrencyType.silver:
			chipType_string = SafeGetTranslationString ("convert_result_silver");
			break;
		case EnumData.CurrencyType.gold:
			chipType_string = SafeGetTranslationString ("convert_result_gold");
			break;
		case EnumData.CurrencyType.diamond:
			chipType_string = SafeGetTranslationString ("convert_result_diamond");
			break;
		}
		return chipType_string;
	}
	#endregion
}
