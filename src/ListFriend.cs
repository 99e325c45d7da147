/*
 * Fills a friend row and routes its buttons to the callbacks passed to Init: info gets the
 * friend's data, send chips gets the player id, and invite gets the id as a string. Inviting also
 * emits an "invite players" event on the lobby socket with the current player, the target and the
 * selected table's settings, then shows a confirmation popup. Gifting is disabled when the friend
 * is not ready for a gift.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ListFriend : MonoBehaviour
{
	/// <summary>
	/// Friend name
	/// </summary>
	public Text nicknameText;
	
	/// <summary>
	/// Friend action functions
	/// </summary>
	private Action<PlayerData> infoFunction;
	private Action<int> sendChipsFunction;
	private Action<string> inviteFriendsFunction;
	
	/// <summary>
	/// Friend data
	/// </summary>
	public PlayerData data;

	/// <summary>
	/// Friend avatar
	/// </summary>
	public Image playerImage;

	public Button btnSendChips;

	public GameObject overlay;

	[Header("Multi Langugage")]
	public Text btnInfoText;
	public Text btnSendChipsText;
	public Text btnInvite;


	
	public void Init(PlayerData friendData, Action<PlayerData> info, Action<int> sendChips, Action<string> inviteFriends)
	{
		infoFunction = info;
		sendChipsFunction = sendChips;
		inviteFriendsFunction = inviteFriends;
		data = friendData;

		// The avatar is loaded by a coroutine running on this object, and only when a picture URL
		// is present.
		if (!string.IsNullOrEmpty (data.playerURLProfilePicture)) {
			StartCoroutine (CoreAPI.instance.LoadImage (data.playerURLProfilePicture, null, playerImage));
		}
		
		// Names longer than 20 characters are cut to their first 20 characters plus "...", so a
		// 25-character name shows 20 characters and the dots.
		nicknameText.text = data.playerName.Length > 20 ? string.Format("{0}...", data.playerName.Substring(0,20)) : data.playerName; 

		// A readyForGift of 0 disables the send button and shows the overlay, the same as
		// DisableBtnSendChips. Nothing in this class re-enables them.
		if (data.readyForGift == 0 && btnSendChips != null) {
			btnSendChips.interactable = false;
			overlay.gameObject.SetActive (true);
		}

		if (btnInfoText != null) {
			LanguageManager.instance.SafeTranslateText (btnInfoText, "btn_info_leaderboard");
		}
		// The send-chips label is translated only when the send button itself is assigned.
		if (btnSendChips != null) {
			LanguageManager.instance.SafeTranslateText (btnSendChipsText, "btn_send_chips");
		}
		if (btnInvite != null) {
			LanguageManager.instance.SafeTranslateText (btnInvite, "btn_lobby_invite");
		}
	}

	public void BtnInfo(){
		infoFunction(data);
	}

	public void BtnSendChips(){
		sendChipsFunction(data.playerId);
	}

	public void BtnInvite(){
		inviteFriendsFunction(data.playerId.ToString());
		// The payload reads the selected table and the private room id from static data, so both
		// must be set before this button is used.
		int currencyId = (int)StaticData.selectedTableData.blindCurrencyId;
		Dictionary<string,string> objectDictionary = new Dictionary<string,string>();
		objectDictionary["playerId"] = StaticData.playerId.ToString();
		objectDictionary["playerName"] = StaticData.userName;
		objectDictionary["targetId"] = this.data.playerId.ToString();
		objectDictionary["socketUrl"] = StaticData.socketTarget;
		objectDictionary["zoneId"] = StaticData.selectedTableData.zoneID.ToString();
		objectDictionary["currencyId"] = currencyId.ToString();
		objectDictionary["tipValue"] = StaticData.selectedTableData.tip_Value.ToString();
		objectDictionary["roomId"] = StaticData.privateRoomID.ToString();
		objectDictionary["buyIn"] = StaticData.selectedTableData.buy_In.ToString();

		Debug.Log(StaticData.socketTarget);

		// The string dictionary is wrapped in a JSON object as the event payload.
		GlobalSystem.instance.socketManagerLobby.EmitEvent("invite players", new JSONObject(objectDictionary));
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("", "lobby_invite_succ", "btn_ok");
	}

	// Disable button send chips
	public void DisableBtnSendChips(){
		if (btnSendChips != null) {
			btnSendChips.interactable = false;
			overlay.gameObject.SetActive (true);
		}
	}
}
