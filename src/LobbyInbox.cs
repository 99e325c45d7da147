/*
 * Runs a lobby mailbox popup with an inbox tab and a write-mail tab, backed by four server calls:
 * list mail, act on a mail (read, delete, delete all), claim a mail reward and send mail. Each
 * call follows the same path: show the loading spinner and build an APIRequest whose form fields
 * are either plain or encrypted with a per-field iv. A parser then turns the JSON reply into one
 * of the response classes declared here, and a callback updates the UI. The fetched list lives in
 * StaticData.listMail and drives both the ListMail rows and the lobby's inbox notification dot.
 * Reading a mail and claiming its reward share readMailData and readMailIndex, which stay set
 * between those calls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

#region MailAPIResponse
public class MailAPIResponse : APIResponse 
{
		public List<MailData> listMail = new List<MailData> ();
}
#endregion

#region ActionMailAPIResponse
public class ActionMailAPIResponse : APIResponse 
{
		public int status;
		public string message;
}
#endregion

#region SendMailAPIResponse
public class SendMailAPIResponse : APIResponse 
{
		public int status;
		public string message;
}
#endregion

#region ClaimRewardAPIResponse
/// <summary>
/// currencyType picks both the currency name shown in the popup and the
/// StaticData.listStaticCurrency slot (currencyType - 1). coinTotal is the new balance written to
/// that slot, not an amount to add.
/// </summary>
public class ClaimRewardAPIResponse : APIResponse 
{
		public long chipRewards;
		public int currencyType;
		public string message;
		public long coinTotal;
}
#endregion

public class LobbyInbox : MonoBehaviour 
{
		public Toggle isInbox;
		public Toggle isWriteMail;
		public GameObject contentInbox;
		public GameObject contentWriteMail;

		#region prefab inbox & mail popup
		/// <summary>
		/// Remembers which action SendActionMail sent so ActionMailCallback can choose what to do
		/// next. It is reset to none after a successful reply.
		/// </summary>
		private EnumData.MailActionType mailActionType;
		/// <summary>
		/// Mail opened last. It is kept after opening only when it carries a reward, so
		/// HideClaimButton can mark it claimed once the claim succeeds.
		/// </summary>
		private MailData readMailData;
		/// <summary>
		/// Position of that mail's row in listCreatedMail. It lines up because rows are created in
		/// the same order as StaticData.listMail.
		/// </summary>
		private int readMailIndex = 0;
		private MailData deleteMailData;
		private List<ListMail> listCreatedMail = new List<ListMail> ();
		
		[Header ("Inbox")]
		public ScrollRect scrollRectInbox;
		public GameObject mailPrefab;
		public Transform mailPrefabParent;
		public GameObject btnDeleteAllMail;

		[Header ("Send Mail")]
		public InputField inputNickname;
		public InputField inputMessage;

		[Header ("Read Mail")]
		public GameObject secondPopupOverlay;
		public GameObject popupReadMail;
		#endregion

		[Header ("Multi Langugage")]
		public Text titleHeader;
		public Text toggleInbox;
		public Text toggleWriteMail;
		public Text placeholderNickname;
		public Text placeholderMessage;
		public Text btnSendText;
		public Text btnDeleteAll;

		#region common
		[Header ("Header")]
		public Image header;
		public Sprite[] headerSprite;
		
		[Header ("Inbox")]
		public Image tabInbox;
		public Sprite[] tabInboxSprite;
		
		[Header ("Write Mail")]
		public Image tabWriteMail;
		public Sprite[] tabWriteMailSprite;
		#endregion

	#region mail from leaderboard
	/// <summary>
	/// When true, switching to the inbox tab refetches the list; GetListMail clears it again.
	/// </summary>
	public bool SendFromLeaderboard
	{
		get;
		set;
	}
	#endregion

		private void Start ()
		{
				TranslateText ();
		}
		
		#region change menu content
	public void ChangeContent()
	{
		if(isInbox.isOn)
		{
			contentInbox.SetActive(true);
			contentWriteMail.SetActive(false);

			if(SendFromLeaderboard)
			{
				GetListMail();
			}
			
			// Moving the chosen toggle to sibling index 1 changes its draw order among its
			// siblings.
			isInbox.transform.SetSiblingIndex(1);
		}
		else if(isWriteMail.isOn)
		{
			contentInbox.SetActive(false);
			contentWriteMail.SetActive(true);
			isWriteMail.transform.SetSiblingIndex(1);
		}

		GlobalSystem.instance.playSoundClipType(EnumData.SfxType.tab);
	}
	#endregion

		#region inbox list
		/// <summary>
		/// Destroy all Mail list
		/// </summary>
		public void ClearListMail ()
		{
				// Unity removes destroyed objects at the end of the frame, so the list is cleared
				// right away to keep no stale rows.
				for (int count = listCreatedMail.Count, j = 0; count > j; j++) {
						Destroy (listCreatedMail [j].gameObject);
				}
				listCreatedMail.Clear ();
		}
		
		/// <summary>
		/// Create mail list with server value
		/// </summary>
		public void CreateMail ()
		{
				// Rows are rebuilt from scratch on each call. The delete-all button is shown only
				// when at least one mail exists.
				ClearListMail ();

				int numberOfMail = StaticData.listMail.Count;
				GameObject instance = null;
				if (numberOfMail > 0) {

						if (!btnDeleteAllMail.activeInHierarchy)
						{
								btnDeleteAllMail.SetActive(true);
						}

						for (int x = 0; x < numberOfMail; x++) {
								instance = GameObject.Instantiate (mailPrefab);
								instance.transform.SetParent (mailPrefabParent);
								// SetParent keeps the world position by default, so local
								// position, rotation and scale are reset to put the row at the
								// parent's origin with unit scale.
								instance.transform.localPosition = Vector3.zero;
								instance.transform.localEulerAngles = Vector3.zero;
								instance.transform.localScale = Vector3.one;
								// The index x and the ReadMail and DeleteMail callbacks are passed
								// in so a row can report which mail was pressed.
								instance.GetComponent<ListMail> ().Init (x, StaticData.listMail [x], ReadMail, DeleteMail);
								listCreatedMail.Add (instance.GetComponent<ListMail> ());
						}
				} else {
						if (btnDeleteAllMail.activeInHierarchy)
						{
								btnDeleteAllMail.SetActive(false);
						}
				}
				// A value of 1 scrolls the inbox back to the top.
				scrollRectInbox.verticalNormalizedPosition = 1;
		}
		#endregion
		
		#region read mail
		private void ReadMail (MailData data, int index)
		{
				Debug.Log ("Read Mail. isAlreadyRead : " + data.isAlreadyRead);
				readMailData = data;
				readMailIndex = index;
		
				// An unread mail first tells the server it is read, and OpenMail runs from
				// ActionMailCallback once the reply arrives. An already read mail opens at once
				// with no request.
				if (!readMailData.isAlreadyRead) {
						SendActionMail (EnumData.MailActionType.read, data);
				} else {
						OpenMail ();
				}
		}
		
		/// <summary>
		/// Show the Mail content
		/// </summary>
		private void OpenMail ()
		{
				Debug.Log ("Open Mail");
				// Marked read locally before the row refresh, so the row's notification drops
				// without a refetch.
				readMailData.isAlreadyRead = true;
				listCreatedMail [readMailIndex].UpdateNotification (readMailData);
				popupReadMail.GetComponent<LobbyReadMail> ().Init (readMailData, ReplyMail, ClaimMailReward);
				LobbySystem.instance.OpenReadMail ();
		
				// A mail without a reward needs no later claim, so the reference is dropped here.
				// A reward mail keeps it for HideClaimButton.
				if (readMailData.rewardType == EnumData.MailRewardType.noReward) {
						readMailData = null;
				}

				// Scans every mail's read flag to set the lobby notification dot. Unlike
				// MailCallback, unclaimed referral rewards do not count here.
				bool allRead = true;
				for (int i = 0; i < StaticData.listMail.Count; i++)
				{
						if (!StaticData.listMail[i].isAlreadyRead)
						{
							allRead = false;
						}
				}

				if (!allRead)
				{
						if (LobbySystem.instance != null)
						{
								LobbySystem.instance.inboxNotification.enabled = true;
						}
				}
				else
				{
						if (LobbySystem.instance != null)
						{
								LobbySystem.instance.inboxNotification.enabled = false;
						}						
				}
		}
		#endregion
		
		#region deleteMail
		private void DeleteMail (MailData data)
		{
				Debug.Log ("Delete Mail");
				// Held until the confirmation popup answers; ConfirmDelete sends it and then
				// clears it.
				deleteMailData = data;
				GlobalSystem.instance.SetPopupConfirmMultiLanguage (string.Empty, "confirm_delete_mail", ConfirmDelete, null, "poker_btn_yes", "poker_confirm_btn_no");
		}
		
		private void ConfirmDelete ()
		{
				Debug.Log ("Delete Confirmed");
				SendActionMail (EnumData.MailActionType.delete, deleteMailData);
				deleteMailData = null;
		}
		#endregion

		/// <summary>
		/// Get the Sender name and going to Write Mail tab with sender name is on the input
		/// </summary>
		/// <param name="name">Sender name</param>
		private void ReplyMail (string name)
		{
				// Switches to the write tab with the sender's name prefilled as recipient, then
				// shows the inbox popup.
				isInbox.isOn = false;
				isWriteMail.isOn = true;
				inputNickname.text = name;
				LobbySystem.instance.ShowPopupInbox ();
		}

		/// <summary>
		/// Get the Mail Id then request Claim Reward
		/// </summary>
		/// <param name="mailID">Mail Identifier.</param>
		private void ClaimMailReward (int mailID)
		{
				ClaimReward (mailID);
		}

		#region batch function
		/// <summary>
		/// Show confirmation popup 
		/// </summary>
		public void DeleteAllMail ()
		{
				GlobalSystem.instance.SetPopupConfirmMultiLanguage (string.Empty, "confirm_delete_mail_all", ConfirmDeleteAll, null, "poker_btn_yes", "poker_confirm_btn_no");
		}
		/// <summary>
		/// Sends the action mail.
		/// </summary>
		private void ConfirmDeleteAll ()
		{
				// deleteAll targets no single mail, so null is passed and SendActionMail fills in
				// a blank MailData.
				SendActionMail (EnumData.MailActionType.deleteAll, null);
		}
		#endregion

		#region apicall

		#region getMail
		/// <summary>
		/// Get the player mail list
		/// </summary>
		public void GetListMail ()
		{
				if (SendFromLeaderboard)
				{
					SendFromLeaderboard = false;
				}

				Debug.Log ("Get List Mail");
				GlobalSystem.instance.ShowLoadingRotation (true);
				APIRequest apiRequest = new APIRequest ();
				apiRequest.apiName = "telvifenMail.php";
				apiRequest.callback = MailCallback;
				apiRequest.parser = MailResponseParser;
				StartCoroutine (CoreAPI.instance.SendRequestToServer (apiRequest));
		}
	
		private void MailCallback (APIResponse response)
		{
				if (response.isError == true) {
						Debug.Log (response.errorMessage);
						GlobalSystem.instance.ShowLoadingRotation (false);
						return;
				} else {
						MailAPIResponse resultData = (MailAPIResponse)response;
						StaticData.listMail = resultData.listMail;
						// Counts mails that need attention. Each unread mail adds one and each
						// unclaimed referral reward adds one more, so a mail that is both counts
						// twice; only count > 0 matters. Example: one unread mail plus one read
						// mail with an unclaimed referral reward give count 2 and turn the dot on.
						int count = 0;
						for (int i = 0; i < StaticData.listMail.Count; i++) {
								MailData data = StaticData.listMail [i];
								if (!data.isAlreadyRead) {
										count++;
								}
								//check if referral reward not claimed
								if(data.rewardType == EnumData.MailRewardType.referralReward && !data.isClaimed)
								{
									count++;
								}
						}
						
						if (count > 0) {
								StaticData.statusMail = true;
								if(LobbySystem.instance != null)
								{
										LobbySystem.instance.inboxNotification.enabled = true;
								}
						} else {
								StaticData.statusMail = false;
								if(LobbySystem.instance != null)
								{
										LobbySystem.instance.inboxNotification.enabled = false;
								}
						}
	
						// Rows are rebuilt after StaticData.listMail is replaced, so their indexes
						// match the new list.
						CreateMail ();
						GlobalSystem.instance.ShowLoadingRotation (false);
				}
		}
	/// <summary>
	/// Api call mail response.
	/// </summary>
	/// <returns>The response parser.</returns>
	/// <param name="jsonText">Response.</param>
	private APIResponse MailResponseParser (string jsonText)
	{
		Debug.Log ("email data : " + jsonText);
		MailAPIResponse response = new MailAPIResponse ();
		Dictionary<string, object> rootObj;
		List<object> mailList;

		int mailCount;

		rootObj = CasinoMiniJSON.Json.Deserialize (jsonText) as Dictionary<string, object>;

		// Expects a top-level "mail" array. Each element becomes one MailData, in the same order.
		mailList = rootObj ["mail"] as List<object>;
		mailCount = mailList.Count;
		Debug.Log ("Mail Count: " + mailCount);
		for (int x = 0; x < mailCount; x++) {
			Dictionary<string, object> mailObj;
			MailData mailData;

			mailObj = mailList [x] as Dictionary<string, object>;

			mailData = new MailData ();

			#region mailProperty
			mailData.mailID = APIUtility.GetInt (mailObj, "mailId");
			mailData.mailSender = APIUtility.GetString (mailObj, "sender");
            				// An empty or missing sender is shown as "System".
            				if (string.IsNullOrEmpty(mailData.mailSender)) {
                    				mailData.mailSender = "System";
            				}
			mailData.mailTitle = APIUtility.GetString (mailObj, "mailTitle");
			mailData.mailContent = APIUtility.GetString (mailObj, "mailBody");
			mailData.isAlreadyRead = APIUtility.GetBool (mailObj, "isRead");
            mailData.rewardType = (EnumData.MailRewardType)APIUtility.GetInt (mailObj, "rewardType");
			mailData.isClaimed = APIUtility.GetBool (mailObj, "isClaimed");
            				string mailTime = APIUtility.GetString (mailObj, "sendTime");
            				// sendTime must match this exact pattern: four-digit year, two-digit
            				// month and day, a space, then 24-hour time with seconds. Anything
            				// else makes ParseExact throw a FormatException. The parsed time is
            				// stored as a string formatted with the current culture.
            				string format = "yyyy'-'MM'-'dd' 'HH':'mm':'ss";
            				mailData.mailDateReceived = DateTime.ParseExact (mailTime, format, null).ToString ();
			response.listMail.Add (mailData);
			#endregion
		}

		return response;
	}
	#endregion

	#region delete & read
	/// <summary>
	/// Read Mail / Delete Mail / Delete All Mail
	/// </summary>
	/// <param name="action">Action.</param>
	/// <param name="data">Data.</param>
	private void SendActionMail (EnumData.MailActionType action, MailData data)
	{
		// Stored before the request so the reply can be routed. Only one action should be in
		// flight at a time, because a second call overwrites it.
		this.mailActionType = action;
		// The enum's integer value is what the server receives as typeId.
		int actionCode = (int)action;
		Debug.Log ("Action Code : " + actionCode);
		if (null == data) {
			data = new MailData ();
		}
		GlobalSystem.instance.ShowLoadingRotation (true);
		APIRequest apiRequest = new APIRequest ();
		apiRequest.apiName = "telvifenActionMail.php";
		List<SecurityEncryptionData> dataList = new List<SecurityEncryptionData>();
		// In encrypted mode each value is encrypted on its own and sent with a matching iv field:
		// playerId with ivPlayerId, mailId with ivMailId, typeId with ivTypeId.
		if(NetworkConfig.IsUsingEncryption)
		{
			dataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			dataList.Add(SecurityEncryptionUtility.Encrypt(data.mailID.ToString()));
			dataList.Add(SecurityEncryptionUtility.Encrypt(actionCode.ToString()));

			apiRequest.formData.AddField ("playerId", dataList[0].encrypted);
			apiRequest.formData.AddField ("mailId", dataList[1].encrypted);
			apiRequest.formData.AddField ("typeId", dataList[2].encrypted);

			apiRequest.formData.AddField("ivPlayerId", dataList[0].iv);
			apiRequest.formData.AddField("ivMailId", dataList[1].iv);
			apiRequest.formData.AddField("ivTypeId", dataList[2].iv);
		}
		else
		{
			apiRequest.formData.AddField ("playerId", StaticData.playerId);
			apiRequest.formData.AddField ("mailId", data.mailID);
			apiRequest.formData.AddField ("typeId", actionCode);
		}
		apiRequest.callback = ActionMailCallback;
		apiRequest.parser = ActionMailResponseParser;
		// The values were already added to the form as strings, so clearing the list here does not
		// change the request.
		dataList.Clear();
		StartCoroutine (CoreAPI.instance.SendRequestToServer (apiRequest));
	}
	
	private void ActionMailCallback (APIResponse response)
	{
		// The spinner is hidden before the error check so it closes on both paths.
		GlobalSystem.instance.ShowLoadingRotation (false);
		if (response.isError == true) {
			Debug.Log (response.errorMessage);
			return;
		} else {
			ActionMailAPIResponse resultData = (ActionMailAPIResponse)response;

			// read goes on into OpenMail with the stored readMailData. delete and deleteAll
			// refetch the whole list instead of editing rows locally.
			switch (this.mailActionType) {
			case EnumData.MailActionType.none:
				break;
			case EnumData.MailActionType.read:
				OpenMail ();
				break;
			case EnumData.MailActionType.delete:
				GetListMail ();
				break;
			case EnumData.MailActionType.deleteAll:
				GetListMail ();
				break;
			}

			// Reset only on success. On error the previous type stays until the next
			// SendActionMail overwrites it.
			this.mailActionType = EnumData.MailActionType.none;
		}
	}

	public APIResponse ActionMailResponseParser (string jsonText)
	{
		ActionMailAPIResponse response = new ActionMailAPIResponse ();
		Dictionary<string, object> rootObj;

		rootObj = CasinoMiniJSON.Json.Deserialize (jsonText) as Dictionary<string, object>;

		response.status = APIUtility.GetInt (rootObj, "status");
		response.message = APIUtility.GetString (rootObj, "message");
		return response;
	}
	#endregion

	#region claimreward

	/// <summary>
	/// Only the mail id is sent here, while the other action calls also send playerId.
	/// </summary>
	private void ClaimReward (int mailID)
	{
		Debug.Log ("Claim Reward for Mail ID : " + mailID);
		GlobalSystem.instance.ShowLoadingRotation (true);
		
		APIRequest apiRequest = new APIRequest ();
		apiRequest.apiName = "telvifenMailClaimed.php";
		if (NetworkConfig.IsUsingEncryption) 
		{
			List<SecurityEncryptionData> dataList = new List<SecurityEncryptionData> ();
			dataList.Add(SecurityEncryptionUtility.Encrypt(mailID.ToString()));

			apiRequest.formData.AddField ("mailId", dataList[0].encrypted);
			apiRequest.formData.AddField ("ivMailId", dataList[0].iv);
			dataList.Clear ();
		}
		else
		{	
			apiRequest.formData.AddField ("mailId", mailID);
		}
		apiRequest.callback = ClaimRewardCallback;
		apiRequest.parser = ClaimRewardResponseParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (apiRequest));
	}
	
	public void ClaimRewardCallback (APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation (false);
		if (response.isError == true) {
			Debug.Log (response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, response.errorMessage, "btn_ok", null);
			return;
		} else {
			ClaimRewardAPIResponse resultData = (ClaimRewardAPIResponse)response;
			// An empty message means the popup shows the reward amount and a currency name.
			// Example: currencyType 2 with rewards 500 shows "500" and the "pokershop_gold" text,
			// and any type outside 1 to 3 leaves the name empty. A non-empty message is passed to
			// the popup in place of the success key.
			if (string.IsNullOrEmpty (resultData.message)) {
				string currencyName = string.Empty;
				switch (resultData.currencyType) {
				case 1 : //silver
					currencyName = LanguageManager.instance.SafeGetTranslationString ("pokershop_silver");
					break;
				case 2: //gold
					currencyName = LanguageManager.instance.SafeGetTranslationString ("pokershop_gold");
					break;
				case 3: //diamond
					currencyName = LanguageManager.instance.SafeGetTranslationString ("pokershop_diamond");
					break;
				}
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, "mail_claim_succ", string.Empty, null, new string[] {
					resultData.chipRewards.ToString (),
					currencyName
				});
			} else {
				GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, resultData.message, string.Empty, null, new string[]{ });
			}
			// The balance update and the hidden claim button happen in both message cases.
			UpdateChip (resultData.currencyType, resultData.coinTotal);
			HideClaimButton ();
		}
	}

	private void HideClaimButton ()
	{
		popupReadMail.GetComponent<LobbyReadMail> ().HideClaimButton ();
		// Needs readMailData still set from OpenMail, which keeps it only for reward mails.
		readMailData.isClaimed = true;
		listCreatedMail [readMailIndex].UpdateNotification (readMailData);
		readMailData = null;
	}

	private void UpdateChip (int chipType, long total)
	{
		Debug.Log ("ChipType : " + chipType + " total : " + total);
		// currencyType is 1-based: type 1 writes index 0 and type 3 writes index 2. total replaces
		// the stored value, then the HUD redraws the chips.
		StaticData.listStaticCurrency [chipType - 1].value = total;
		HUDSystem.instance.SetChips ();
	}

	public APIResponse ClaimRewardResponseParser (string jsonText)
	{
		ClaimRewardAPIResponse response = new ClaimRewardAPIResponse ();
		Dictionary<string, object> rootObj;
		rootObj = CasinoMiniJSON.Json.Deserialize (jsonText) as Dictionary<string, object>;
		
		response.chipRewards = APIUtility.GetLong (rootObj, "rewards");
		response.message = APIUtility.GetString (rootObj, "message");
		response.currencyType = APIUtility.GetInt (rootObj, "coinTypeId");
		response.coinTotal = APIUtility.GetLong (rootObj, "coinTotal");
		return response;
	}
	#endregion

	#region sendmail
	/// <summary>
	/// Get the both Sender name and Message content from Write Mail tab and get request send mail
	/// </summary>
	public void SendMail ()
	{
		GlobalSystem.instance.ShowLoadingRotation (true);
		APIRequest apiRequest = new APIRequest ();
		apiRequest.apiName = "telvifenSendMail.php";
		if (NetworkConfig.IsUsingEncryption) {
			List<SecurityEncryptionData> dataList = new List<SecurityEncryptionData> ();
			dataList.Add (SecurityEncryptionUtility.Encrypt (StaticData.playerId.ToString ()));
			// Message and recipient are read straight from the input fields at send time.
			dataList.Add (SecurityEncryptionUtility.Encrypt (inputMessage.text));
			dataList.Add (SecurityEncryptionUtility.Encrypt (inputNickname.text));
			
			apiRequest.formData.AddField ("playerId", dataList [0].encrypted);
			apiRequest.formData.AddField ("mailBody", dataList [1].encrypted);
			apiRequest.formData.AddField ("recipient", dataList [2].encrypted);
			apiRequest.formData.AddField ("ivPlayerId", dataList [0].iv);
			apiRequest.formData.AddField ("ivMailBody", dataList [1].iv);
			apiRequest.formData.AddField ("ivRecipient", dataList [2].iv);
			dataList.Clear ();
		} else {
			apiRequest.formData.AddField ("playerId", StaticData.playerId);
			apiRequest.formData.AddField ("mailBody", inputMessage.text);
			apiRequest.formData.AddField ("recipient", inputNickname.text);
		}
		apiRequest.callback = SendMailCallback;
		apiRequest.parser = SendMailResponseParser;
		StartCoroutine (CoreAPI.instance.SendRequestToServer (apiRequest));
	}
	
	public void SendMailCallback (APIResponse response)
	{
		GlobalSystem.instance.ShowLoadingRotation (false);
		if (response.isError == true) {
			Debug.Log (response.errorMessage);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, response.errorMessage, "btn_ok", null);
			return;
		} else {
			SendMailAPIResponse resultData = (SendMailAPIResponse)response;
			// Status 9 ends with no popup and leaves both inputs as typed.
			if (resultData.status == 9) {
				return;
			}
			// For any other status the server message is shown, and SendMailSuccessRefresh is
			// passed as the popup callback to clear both inputs.
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage (string.Empty, resultData.message, string.Empty, SendMailSuccessRefresh);
		}
	}

	public APIResponse SendMailResponseParser (string jsonText)
	{
		SendMailAPIResponse response = new SendMailAPIResponse ();
		Dictionary<string, object> rootObj;
		rootObj = CasinoMiniJSON.Json.Deserialize (jsonText) as Dictionary<string, object>;

		response.status = APIUtility.GetInt (rootObj, "status");
		response.message = APIUtility.GetString (rootObj, "message");
		return response;
	}
	#endregion
	#endregion

	private void SendMailSuccessRefresh ()
	{
		inputNickname.text = string.Empty;
		inputMessage.text = string.Empty;
	}
	
	private void TranslateText ()
	{
		// Header and tab images switch to the current language's sprites, and the texts are set
		// from translation keys.
		LanguageManager.instance.AssetMultilanguageChanger (header, headerSprite, false);
		LanguageManager.instance.AssetMultilanguageChanger (tabInbox, tabInboxSprite, false);
		LanguageManager.instance.AssetMultilanguageChanger (tabWriteMail, tabWriteMailSprite, false);
		LanguageManager.instance.SafeTranslateText (placeholderMessage, "mailleaderboard_placeholder_mail");
		LanguageManager.instance.SafeTranslateText (placeholderNickname, "mailleaderboard_placeholder_nick");
		LanguageManager.instance.SafeTranslateText (btnSendText, "btn_send_mail");
		LanguageManager.instance.SafeTranslateText (btnDeleteAll, "mail_btn_delete_mail");
	}
}
