/*
 * Shows the player's profile panel and can fetch profile details from the server. Start fills id
 * and name from StaticData, puts fixed text in the other fields and builds an ordinal rank string.
 * getInfo sends the request, encrypting the email field when NetworkConfig requires it; the parser
 * maps the reply into a ProfileAPIResponse, and the callback copies only id and name back into
 * StaticData.
 */
using UnityEngine;
using UnityEngine.UI;
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine.SceneManagement; 

/// <summary>
/// Only userId and inGameName are copied onward by ProfileCallback.
/// </summary>
internal class ProfileAPIResponse : APIResponse
{
    public int userId;
    public string inGameName;
    public string userCode;
    public string userBestCard;
    public float highestWin;
    public int gamePlayed;
    public int userWinRatio;
    public int userRank;
} 
public class UserProfileDetailSystem : MonoBehaviour {

    public Text id;
    public Text nick;
    public Text highest;
    public Text total;
    public Text ratio;
    public Text rank;
    public Text bestCard;
    public Text code;
    private string specificID;
    private string rankConverter;

    void Start()
    {
        id.text = StaticData.playerId.ToString();
        nick.text = StaticData.userName;
        total.text = ("total games : 32567");
        ratio.text = ("ratio %");
        bestCard.text = ("STRAIGHT FLUSH.. UNO");
        code.text = ("3AB6JL9");
        highest.text = ("M");
        // rankResult is fixed at 0, so the branches below yield "0th"; 1, 2 and 3 would give
        // "1st", "2nd" and "3rd", any other value the "th" suffix.
        float rankResult = 0f;
        if (rankResult == 1.0f)
        {
            rankConverter = rankResult + "st";
        }
        else if (rankResult == 2)
        {
            rankConverter = rankResult + "nd";
        }
        else if (rankResult == 3)
        {
            rankConverter = rankResult + "rd";
        }
        else
        {
            rankConverter = rankResult + "th";
        }
        rank.text = rankConverter;
    }
    public void close_popup()
    {
        Debug.Log("Close This POP Up");
    }

    public void getInfo()
    {
        APIRequest req = new APIRequest();
        req.apiName = "################################";

        var listEncryption = new List<SecurityEncryptionData>();

        // With encryption on, the encrypted value is sent as email and its IV as ivEmail;
        // otherwise the value goes unencrypted under email alone.
        if (NetworkConfig.IsUsingEncryption)
        {
            listEncryption.Add(SecurityEncryptionUtility.Encrypt(""));

            req.formData.AddField("email", listEncryption[0].encrypted);
            req.formData.AddField("ivEmail", listEncryption[0].iv);
        }
        else
        {
            req.formData.AddField("email", "");
        }

        // response's callbacks
        req.callback = ProfileCallback;
        req.parser = ProfileResponseParser;

        // empty list
        listEncryption.Clear();

        // The form already holds the encrypted strings, so clearing the list beforehand does not
        // change what is sent.
        StartCoroutine(CoreAPI.instance.SendRequestToServer(req));
    }

    public void ProfileCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            // ProfileResponseParser returns a ProfileAPIResponse, which is the type this cast
            // expects.
            ProfileAPIResponse resp = ((ProfileAPIResponse)response);

            //mainly for gameplay
            StaticData.playerId = resp.userId;
            // Overwrites the same StaticData id and name that Start displays; both are logged from
            // the response and from StaticData to compare.
            StaticData.userName = resp.inGameName;
            Debug.Log("Resp - memberID [" + resp.userId + "] Name: " + resp.inGameName);
            Debug.Log("Stat - memberID [" + StaticData.playerId + "] Name: " + StaticData.userName);
        }
    }
    public APIResponse ProfileResponseParser(string jsonText)
    {
        ProfileAPIResponse resp = new ProfileAPIResponse();

        // playerName and playerId feed the two fields the callback uses; the remaining fields come
        // from further keys of the same top-level object.
        var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
        resp.inGameName = APIUtility.GetString(dict, "playerName");
        resp.userId = APIUtility.GetInt(dict, "playerId");
        resp.userBestCard = APIUtility.GetString(dict, "######################");
        resp.userCode = APIUtility.GetString(dict, "######################");
        resp.highestWin = APIUtility.GetFloat(dict, "######################");
        resp.gamePlayed = APIUtility.GetInt(dict, "######################");
        resp.userWinRatio = APIUtility.GetInt(dict, "######################");
        resp.userRank = APIUtility.GetInt(dict, "######################");
        return resp;
    } 
}
