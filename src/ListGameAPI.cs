/*
 * Requests the game zone list from the server and reduces it to the tables of the zone named
 * "Regular", plus the totalSilver, totalGold and totalDiamond counts. SendRequest stores the
 * caller's callback and sends the request through CoreAPI with TableSelectionResponseParser and
 * TableSelectionCallback attached. The parser builds a RegularTableSelectionAPIResponse. The
 * callback hands that response to the stored callback, or null when the response reports an error.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CasinoMiniJSON;
using System;

/// <summary>
/// Parsed result: the flattened table list of the Regular zone and three player counts taken from
/// the top level of the reply.
/// </summary>
public class RegularTableSelectionAPIResponse : APIResponse
{
    public int silverPlayers;
    public int goldPlayers;
    public int diamondPlayers;
    public List<GameTableData> listTable = new List<GameTableData>();

    public RegularTableSelectionAPIResponse()
    {

    }
}
public class ListGameAPI : MonoBehaviour {

    private static ListGameAPI instance;
    /// <summary>
    /// Replaced on every SendRequest, so a reply that arrives after a newer request goes to the
    /// newer callback.
    /// </summary>
    public Action<RegularTableSelectionAPIResponse> callback;

    public static ListGameAPI Instance
    {
        get{
            if (instance == null) {
                GameObject gameObject = new GameObject("API List Game");
                instance = gameObject.AddComponent<ListGameAPI> ();
            }
            return instance;
        }
    }

    public void SendRequest(Action<RegularTableSelectionAPIResponse> callback)
    {
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenOpenGame.php";

        this.callback = callback;
      
        request.callback = TableSelectionCallback;
        request.parser = TableSelectionResponseParser; 
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request)); 
    }

    public void TableSelectionCallback (APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        
        // On error the caller gets null, not an empty response.
        if (response.isError)
        {
            Debug.Log (response.errorMessage);
            callback(null);
        }
        else
        {
            RegularTableSelectionAPIResponse mResponse = (RegularTableSelectionAPIResponse)response;
            callback(mResponse);
        }
    }                 

    public APIResponse TableSelectionResponseParser (string jsonText)
    {
        Debug.Log ("Table Selection Json: "+jsonText);
        RegularTableSelectionAPIResponse response = new RegularTableSelectionAPIResponse ();

        var dict = Json.Deserialize(jsonText) as Dictionary<string, object>;
        // A missing "arrData" key throws. If its value is not an array, arrData is null and
        // reading Count throws.
        var arrData = dict["arrData"] as List<object>;
        for (int i = 0, iMax = arrData.Count; i < iMax; i++)
        {
            var zoneDetailDict = arrData[i] as Dictionary<string, object>;
            var zoneName = APIUtility.GetString(zoneDetailDict, "zoneName");
            // Only the first zone named exactly "Regular" is used, and the break after it skips
            // any later match. With no match, listTable stays empty.
            if (zoneName == "Regular")
            {
                // Tables sit two levels down: each entry of the zone's zoneDetail list carries its
                // own zoneDetail list of table records, and all of them are flattened into one
                // listTable in order.
                var zoneDetailList = zoneDetailDict["zoneDetail"] as List<object>;
                for (int j = 0, jMax = zoneDetailList.Count; j < jMax; j++)
                {
                    var detailTableDict = zoneDetailList[j] as Dictionary<string, object>;
                    var zoneDetails = detailTableDict["zoneDetail"] as List<object>;
                    for (int k = 0, kMax = zoneDetails.Count; k < kMax; k++)
                    {
                        var tableDict = zoneDetails[k] as Dictionary<string, object>;
                        GameTableData tableData = new GameTableData();

                        tableData.zoneID = APIUtility.GetInt(tableDict, "zoneId");
                        tableData.zoneName = APIUtility.GetString(tableDict, "zoneName");
                        // All three currency ids are read from the same currencyTypeId key, so the
                        // blind, fee and reward currencies are always equal here.
                        tableData.blindCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt(tableDict, "currencyTypeId");
                        tableData.feeCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt(tableDict, "currencyTypeId");
                        tableData.rewardCurrencyId = (EnumData.CurrencyType) APIUtility.GetInt(tableDict, "currencyTypeId");
                        // Blind, buy-in and tip amounts are read as long values, while the player
                        // count is read as an int.
                        tableData.blind_Small = APIUtility.GetLong(tableDict, "smallBlind");
                        tableData.blind_Big = APIUtility.GetLong(tableDict, "bigBlind");
                        tableData.buy_In = APIUtility.GetLong(tableDict, "buyin");
                        tableData.tip_Value = APIUtility.GetLong(tableDict, "tipValue");
                        tableData.tableSocketUrl = APIUtility.GetString(tableDict, "socket_url");
                        tableData.active_Player = APIUtility.GetInt(tableDict, "activePlayers");
                        
                        response.listTable.Add(tableData);
                    }
                }
                break;
            }
        }

        // The totals come from the top level of the reply and are read whether or not a Regular
        // zone was found.
        response.silverPlayers = APIUtility.GetInt(dict, "totalSilver");
        response.goldPlayers = APIUtility.GetInt(dict, "totalGold");
        response.diamondPlayers = APIUtility.GetInt(dict, "totalDiamond");
        return response;
    }
}
