/*
 * Two plain data holders for login-style replies, each with status, message, session, player,
 * title and member fields plus a currency list. They share most fields, but only the second has
 * isNewPlayer, and its avatar and badge fields are named differently.
 */
using System.Collections.Generic;

class PhoneSMSVerificationAPIResponse : APIResponse
{
	public int status;
	public string message;
	public string sessionId;
	public int playerId;
	public string playerName;
	public string avatarUrl;
	public string badgeUrl;
	public string titleName;
	public int titleId;
	public int achievementId;
	public int memberId;
	public string memberEmail;
	public string memberMobile;
	public string facebookId;
	public string googleId;

	/// <summary>
	/// Starts as an empty list rather than null, so it can be iterated even when nothing fills it.
	/// </summary>
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}

class PhoneLoginAPIResponse : APIResponse
{
	public int status;
	public string message;
	public string sessionId;
	public int playerId;
	public string playerName;
	public string playerAvatar;
	public string playerBadge;
	public string titleName;
	public int titleId;
	public int achievementId;
	public int memberId;
	public string memberEmail;
	public string memberMobile;
	public string facebookId;
	public string googleId;
	public int isNewPlayer;

	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
