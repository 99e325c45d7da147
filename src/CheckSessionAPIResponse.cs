/*
 * Plain data holder derived from APIResponse for a session check reply, keeping status, message,
 * session, player, title, member and linked account fields, plus a currency list.
 */
using System.Collections.Generic;
using UnityEngine;

internal class CheckSessionAPIResponse : APIResponse
{   
    public int status;
    public string message;
    public string sessionId;
    public int playerId;
    public string nickName;
    public string avatarUrl;
    public string badgeUrl;
    public string titleName;
    public int titleId;
    public bool hasCreatedCharacter;
    public int achievementId;   
    public int memberId;
    public string memberEmail;
    public string memberMobile;
    public string facebookId;
    public string googleId;
    /// <summary>
    /// Starts as an empty list, so it is never null before being assigned.
    /// </summary>
    public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
