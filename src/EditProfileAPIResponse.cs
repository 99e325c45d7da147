/*
 * Carries an edit-profile reply: a status code, a message and the player's resulting profile
 * details.
 */
using CasinoMiniJSON;
using UnityEngine;

class EditProfileAPIResponse : APIResponse
{
    public int status;
    public string message;
    public string nickName;
    public string avatar;
    public string titleName;
    public int titleId;
    public string badgeUrl;
    public int achievementId;
}
