/*
 * Requests profile data and turns the JSON reply into a ProfileResponse. SimpleProfile hands
 * CoreAPI a parser and a callback; the parser runs on the raw text first, and the callback then
 * gets its result, logging the message when isError is set. Each arrData element becomes a
 * ProfileData built from its zoneDetail list.
 */
using UnityEngine;
using CasinoMiniJSON;
using System.Collections.Generic;

public class ProfileResponse : APIResponse
{
    /// <summary>
    /// Set by the parser to the data of the last arrData element; stays null when arrData is empty.
    /// </summary>
    public ProfileData profileData;
}
public class ProfileSystem : MonoBehaviour {

    //send
    public void SimpleProfile()
    {
        APIRequest req = new APIRequest();
        req.apiName = "apalah.php";
        // response's callbacks
        req.callback = ProfileCallback;
        req.parser = ProfileResponseParser;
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
            ProfileResponse resp = ((ProfileResponse)response);
            
        }
    }
    public APIResponse ProfileResponseParser(string jsonText)
    {
        ProfileResponse resp = new ProfileResponse();

        // The reply must be a JSON object whose arrData elements each hold a zoneDetail array; a
        // missing key throws when indexed.
        var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
        var arrData = dict["arrData"] as List<object>;
        var counter = arrData.Count;
        for (int i = 0; i < counter; i++)
        {
            var rows = arrData[i] as Dictionary<string, object>;
            ProfileData itemData = new ProfileData();

            var detailHistory = rows["zoneDetail"] as List<object>;
            var counterHistory = detailHistory.Count;
            for (int j = 0; j < counterHistory; j++)
            {
                var data = detailHistory[j] as Dictionary<string, object>;
                HistoryData subData = new HistoryData();

				subData.id = APIUtility.GetInt(data, "playerId");
                subData.nickname = APIUtility.GetString(data, "nickname");
                subData.date = APIUtility.GetString(data, "date");

                itemData.listHistory.Add(subData);
            }
            // The same zoneDetail list is read a second time, so each entry yields a
            // CollectibleData as well as a HistoryData, both taking playerId as their id.
            var detailCollect = rows["zoneDetail"] as List<object>;
            var counterCollect = detailCollect.Count;
            for (int j = 0; j < counterCollect; j++)
            {
                var data = detailCollect[j] as Dictionary<string, object>;
                CollectibleData subData = new CollectibleData();
                
                subData.id = APIUtility.GetInt(data, "playerId");
                subData.name = APIUtility.GetString(data, "name");
				subData.value = APIUtility.GetLong(data, "value");

                itemData.listCollectible.Add(subData);
            }
            // Reassigned on every pass, so with three arrData elements only the third ProfileData
            // is kept.
            resp.profileData = itemData;
        }
        return resp;
    }
}
