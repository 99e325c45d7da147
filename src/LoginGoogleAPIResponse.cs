/*
 * Plain data holder derived from APIResponse for a Google login reply, keeping session, player,
 * title, member and linked account fields and a currency list.
 */
using System.Collections.Generic;
using UnityEngine;

internal class LoginGoogleAPIResponse : APIResponse
{   
    public string sessionId;
    public int playerId;
    public string playerAvatar;
    public string playerName;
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
    /// <summary>
    /// Initialised empty, so it is never null unless overwritten.
    /// </summary>
    public List<CurrencyData> listCurrency = new List<CurrencyData>();
}
