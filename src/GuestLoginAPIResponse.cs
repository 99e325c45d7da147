/*
 * Result of a guest login: session and user ids, profile display fields and the player's currency
 * balances, on top of the base API response.
 */
using System.Collections.Generic;

public class GuestLoginAPIResponse : APIResponse
{
	public string sessionId;
	public int userId;
	public string inGameName;
	public string avatarUrl;
	public string badgeUrl;
	public string titleName;
	public int titleId;
	public int achievementId;
	public List<CurrencyData> listCurrency;
}
