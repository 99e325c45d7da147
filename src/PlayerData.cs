/*
 * Serializable player record: session, id, name, email, picture URL, currency balances, gift and
 * hide flags as ints, and online state.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public string sessionID;
	public int playerId;
	public string playerName;
	public string playerEmail;
	public string playerURLProfilePicture;
	public List<CurrencyData> playerCurrency = new List<CurrencyData>();
	public int readyForGift;
	public int isHide;
	public bool isOnline;
}
