/*
 * Displays one private table row: room number, blinds, buy-in, player count, and a lock icon for
 * password rooms. On click, it reports the table to a callback together with whether the player's
 * balance in the fee currency covers the buy-in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ListDiamondRegular : MonoBehaviour {

	public Text noRoom;

	public Text Blind;

	public Text buyIn;

	public Text noOfPlayer;

	public GameObject lockImage;

	bool isSuccess = false;

	PrivateGameTableData dataTable;

	Action<PrivateGameTableData, bool> action;

	public void Init(PrivateGameTableData data, Action<PrivateGameTableData, bool> act){
		dataTable = data;
		action = act;

		Debug.Log("Private Room : " + data.roomName);

		noRoom.text = data.roomID.ToString();

		string smallBlind = GlobalUtility.CurrencyFormater(data.blind_Small);
		string bigBlind = GlobalUtility.CurrencyFormater(data.blind_Big);
		string blindsAmount = string.Format("{0} / {1}", smallBlind, bigBlind);

		string buyInAmount = GlobalUtility.CurrencyFormater(data.buy_In);

		Blind.text = blindsAmount;
		buyIn.text = buyInAmount;
		noOfPlayer.text = string.Format("{0}/{1}", data.active_Player, data.max_Player);

		// The lock icon is only toggled when its current state differs from the password flag.
		if (data.isPassword) {
			if (!lockImage.activeInHierarchy) {
				lockImage.SetActive(true);
			}
		} else {
			if (lockImage.activeInHierarchy) {
				lockImage.SetActive(false);
			}
		}
	}

	public void btnSelf(){
		GlobalSystem.instance.playSoundTap();
		// Currency IDs start at 1 while the static currency list is zero-based, so fee currency 2
		// reads entry 1.
		int currencyIndex = (int)dataTable.feeCurrencyId - 1;
		// A balance equal to the buy-in counts as enough; a balance of 500 against a 500 buy-in
		// gives true.
		if(StaticData.listStaticCurrency[currencyIndex].value >= dataTable.buy_In){
			isSuccess = true;
		}else{
			isSuccess = false;
		}
		action(dataTable, isSuccess);
	}
}
