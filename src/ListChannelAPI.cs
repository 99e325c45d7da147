/*
 * Fetches the channel list for one chosen table zone and hands it to a callback the caller
 * supplies. SendRequest stores the callback and the table, then sends the zone id through CoreAPI
 * as a coroutine on this component, with ChannelSelectionResponseParser and
 * ChannelSelectionCallback attached to the request. The parser turns the JSON reply into
 * GameChannelData entries, each linked back to the stored table. The callback then passes that
 * list on, or null on error. Both stored fields are shared across the instance, so a later
 * SendRequest replaces the callback and table that an earlier reply will see.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CasinoMiniJSON;
using System;

public class ListChannelAPI : MonoBehaviour {

    /// <summary>
    /// Created lazily by the Instance getter, which the first time it is read makes a GameObject
    /// named "API List Channel" with this component attached.
    /// </summary>
    private static ListChannelAPI instance;
    /// <summary>
    /// Set by SendRequest and copied into every parsed channel's gameTableData, so the parser
    /// depends on SendRequest having run first.
    /// </summary>
    private GameTableData chosenTableData;
    public Action<List<GameChannelData>> callback;

    public static ListChannelAPI Instance
    {
        get{
            if (instance == null) {
                GameObject gameObject = new GameObject("API List Channel");
                instance = gameObject.AddComponent<ListChannelAPI> ();
            }
            return instance;
        }
    }

    public void SendRequest(GameTableData tableData, Action<List<GameChannelData>> callback)
    {
        // The spinner shown here is hidden again in ChannelSelectionCallback, on both the error
        // and the success path.
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenOpenChannel.php";

        this.callback = callback;
        chosenTableData = tableData;
        request.formData.AddField("zoneId", tableData.zoneID);
        // Reset to 0 on every channel request, before the request is sent.
        StaticData.reconnectIsExist = 0;
      
        request.callback = ChannelSelectionCallback;
        request.parser = ChannelSelectionResponseParser; 
        // The coroutine runs on this component, so destroying or deactivating its GameObject stops
        // the request.
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request)); 
    }

    public void ChannelSelectionCallback (APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);

        if (response.isError)
        {
            Debug.Log (response.errorMessage);
            // On error, callers receive null rather than an empty list and must check for it.
            callback(null);
        }
        else
        {
            // The cast relies on the response being the RegularChannelSelectionAPIResponse built
            // by ChannelSelectionResponseParser.
            RegularChannelSelectionAPIResponse mResponse = (RegularChannelSelectionAPIResponse)response;

            callback(mResponse.listChannel);
        }
        
    }                 

    public APIResponse ChannelSelectionResponseParser (string jsonText)
    {
        Debug.Log ("Channel Selection Json: "+jsonText);
        RegularChannelSelectionAPIResponse response = new RegularChannelSelectionAPIResponse ();

        var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
        // A missing "channel_data" key throws. A value that is not a JSON array leaves arrData
        // null, so reading Count throws. An empty array yields an empty list.
        var arrData = dict["channel_data"] as List<object>;
        for (int i = 0, iMax = arrData.Count; i < iMax; i++)
        {
            var zoneDetailDict = arrData[i] as Dictionary<string, object>;
            GameChannelData channelData = new GameChannelData();
 
            channelData.zoneId = APIUtility.GetInt(zoneDetailDict, "zoneId");
            channelData.channelStatus = APIUtility.GetInt(zoneDetailDict, "channel_status");
            channelData.channelID = APIUtility.GetInt(zoneDetailDict, "channel");
            // The display name is derived from the id, so channel 3 becomes "Channel 3".
            channelData.channelName = "Channel " + channelData.channelID.ToString();
            channelData.currentNumber = APIUtility.GetInt(zoneDetailDict, "current_number");
            channelData.thresholdNumber = APIUtility.GetInt(zoneDetailDict, "threshold_number");
            channelData.socketUrl = APIUtility.GetString(zoneDetailDict, "socket_url");
            channelData.gameTableData = chosenTableData;

            response.listChannel.Add(channelData);
        }

        return response;
    }

    /// <summary>
    /// Builds ten fixed channels with ids 1 to 10, currentNumber equal to the id and
    /// thresholdNumber 10. It leaves zoneId, status, socket URL and table unset and passes the list
    /// to the callback stored by the last SendRequest, so that callback must already be set.
    /// </summary>
    public void DummyData()
    {
        Debug.Log("Get Dummy Data for Channel");

        List<GameChannelData> data = new List<GameChannelData>();

        GameChannelData dummy = new GameChannelData();
        dummy.channelID = 1;
        dummy.channelName = "Channel 1";
        dummy.currentNumber = 1;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 2;
        dummy.channelName = "Channel 2";
        dummy.currentNumber = 2;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 3;
        dummy.channelName = "Channel 3";
        dummy.currentNumber = 3;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 4;
        dummy.channelName = "Channel 4";
        dummy.currentNumber = 4;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 5;
        dummy.channelName = "Channel 5";
        dummy.currentNumber = 5;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 6;
        dummy.channelName = "Channel 6";
        dummy.currentNumber = 6;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 7;
        dummy.channelName = "Channel 7";
        dummy.currentNumber = 7;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 8;
        dummy.channelName = "Channel 8";
        dummy.currentNumber = 8;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 9;
        dummy.channelName = "Channel 9";
        dummy.currentNumber = 9;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        dummy = new GameChannelData();
        dummy.channelID = 10;
        dummy.channelName = "Channel 10";
        dummy.currentNumber = 10;
        dummy.thresholdNumber = 10;

        data.Add(dummy);

        callback(data);
    }

}
