/*
 * Login result: session, user id, in-game name and currency balances.
 */
using System.Collections.Generic;

public class LoginAPIResponse : APIResponse
{
	public string sessionId;
	public int userId;
	public string inGameName;
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
