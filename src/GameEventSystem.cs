/*
 * Loads the lobby's event list from the server each time this object is enabled and builds one
 * tile per event under parentEvent. Load_Event sends the player key and platform,
 * EventResponseParser turns the data array into EventData entries, and EventCallback stores them
 * in StaticData.listEventData before CreateEventTiles rebuilds the tiles; tapping a tile opens
 * that event's urlEvent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Parsed result holding the events in server order.
/// </summary>
class EventAPIResponse : APIResponse {
    public List<EventData> listEvent = new List<EventData>();

}

public class GameEventSystem : MonoBehaviour
{
    public GameObject prefabEvent;
    public Transform parentEvent;
    /// <summary>
    /// Tiles from the last build, kept so the next build can destroy them before adding new ones.
    /// </summary>
    private List<GameObject> listEventTile = new List<GameObject>();

    /// <summary>
    /// Refetches the list every time the object is enabled.
    /// </summary>
    void OnEnable() {
        Load_Event();
    }

    public void Load_Event() {
    
        // The platform is set to android here before it is sent, whatever its earlier value.
        StaticData.platformType = EnumData.PlatformType.android;

        APIRequest request = new APIRequest();
        request.apiName = "telvifenEvent.php";
      
        List<SecurityEncryptionData> securityEncryptionDatas = new List<SecurityEncryptionData>();
        // With encryption on, key and platform are each encrypted with their own IV and sent as
        // value and IV pairs; otherwise both are sent as plain text.
        if (NetworkConfig.IsUsingEncryption)
        {
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(StaticData.key.ToString()));
            securityEncryptionDatas.Add(SecurityEncryptionUtility.Encrypt(StaticData.platformType.ToString()));
            request.formData.AddField("key", securityEncryptionDatas[0].encrypted);
            request.formData.AddField("ivKey", securityEncryptionDatas[0].iv);
            request.formData.AddField("platformID", securityEncryptionDatas[1].encrypted);
            request.formData.AddField("ivPlatformID", securityEncryptionDatas[1].iv);
        }
        else
        {
            request.formData.AddField("key", StaticData.key);
            request.formData.AddField("platformID", StaticData.platformType.ToString());
        }
        securityEncryptionDatas.Clear();

        request.callback = EventCallback;
        request.parser = EventResponseParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public void EventCallback(APIResponse response) {
    
        // On error only a log is written; existing tiles and StaticData.listEventData stay as they
        // were.
        if (response.isError){
            Debug.Log(response.errorMessage);
       
        }else{
           
            EventAPIResponse castedResponse = (EventAPIResponse)response;
            
            Debug.Log(castedResponse.listEvent);
            StaticData.listEventData = castedResponse.listEvent;
            CreateEventTiles();
        }
    }

    // One tile an event; a tile's tap opens the event's content.
    void CreateEventTiles() {
        foreach (GameObject tile in listEventTile) {
            Destroy(tile);
        }
        listEventTile.Clear();

        for (int i = 0; i < StaticData.listEventData.Count; i++) {
            GameObject tile = Instantiate(prefabEvent);
            tile.transform.SetParent(parentEvent);
            tile.GetComponent<ButtonLobbyEvent>().Init(i, StaticData.listEventData[i], OpenEventContent);
            listEventTile.Add(tile);
        }
    }

    /// <summary>
    /// index is the tile's build position, matching the StaticData.listEventData entry the tile was
    /// built from.
    /// </summary>
    void OpenEventContent(int index) {
        LobbySystem.instance.openEventContent();
        Application.OpenURL(StaticData.listEventData[index].urlEvent);
    }

    public APIResponse EventResponseParser(string jsonText) {   
        EventAPIResponse response = new EventAPIResponse();
        
        Dictionary<string, object> jsonDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
        
        // Only the data array is read; a reply without it throws here.
        List<object> listEvent = jsonDict["data"] as List<object>;
        for (int i = 0; i < listEvent.Count; i++) {
            Dictionary<string, object> eventDict = listEvent[i] as Dictionary<string, object>;
            EventData eventData = new EventData();

            eventData.eventID = APIUtility.GetInt(eventDict, "eventId");
            eventData.urlEvent = APIUtility.GetString(eventDict, "urlEvent");
            eventData.urlImage = APIUtility.GetString(eventDict, "urlImage");
            eventData.urlThumbnail = APIUtility.GetString(eventDict, "urlThumbnail");
            
            response.listEvent.Add(eventData);   
        }
        return response ;
        
    }
   
}
