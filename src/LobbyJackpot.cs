/*
 * Fetches jackpot details from the server, parses them into per-currency jackpot values and card
 * combinations, stores the result in StaticData and rebuilds a horizontal list of jackpot prefabs.
 * CheckJackpot builds the request with a parser and a callback and hands it to CoreAPI's
 * coroutine. The parser turns the JSON text into a JackpotPopupDetailsAPIResponse, and the
 * callback hides the loading spinner and, on success, calls UpdateJackpotInfo. UpdateJackpotInfo
 * first destroys the prefabs left from the previous refresh, which are tracked in
 * listCreatedObject, and then creates new ones. Start only swaps the header sprite for the current
 * language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class JackpotPopupDetailsAPIResponse : APIResponse
{
    /// <summary>
    /// The parser fills this object's two lists, and the callback reads the response through this
    /// field.
    /// </summary>
    public JackpotData jackpotData = new JackpotData();

    public List<JackpotValueData> jackpotValueDataList = new List<JackpotValueData>();
    public List<JackpotCardData> jackpotCardDataList = new List<JackpotCardData>();
}

public class LobbyJackpot : MonoBehaviour 
{
    public Transform parentPrefabJackpot;
    public GameObject prefabJackpot;
    public ScrollRect scrollRect;

    [Header ("Multi Langugage")]
    public Text titleHeader;


    [Header("Header")]
    public Image header;
    public Sprite[] headerSprite;

    /// <summary>
    /// Every prefab instance made by UpdateJackpotInfo is kept here so ClearList can destroy it on
    /// the next refresh.
    /// </summary>
    List<GameObject> listCreatedObject = new List<GameObject>();

    void Start () 
    {
        TranslateText();
    }

    /// <summary>
    /// Builds one prefab for every pairing of currency value and card, with currencies in the outer
    /// loop. For example, 2 currencies and 3 cards give 6 prefabs: the three cards for the first
    /// currency come first. If either list is empty, no prefab is created, but the old ones are
    /// still cleared.
    /// </summary>
    private void UpdateJackpotInfo(JackpotData jackpotData)
    {
        Debug.Log("Update Jackpot");
        ClearList();

        int currencyJackpotListCount = jackpotData.jackpotValueDataList.Count;
        int jackpotListCount = jackpotData.jackpotCardDataList.Count;

        Debug.Log("Combination Card : " + jackpotListCount);

        for (int currencyIndex = 0; currencyIndex < currencyJackpotListCount; currencyIndex ++)
        {
            for (int jackpotIndex = 0; jackpotIndex < jackpotListCount; jackpotIndex++)
            {
                GameObject jackpotPrefab = Instantiate(prefabJackpot);
                // SetParent keeps the world transform by default, so the local position, rotation
                // and scale are reset afterwards to place the prefab at the parent's origin at
                // unit scale.
                jackpotPrefab.transform.SetParent(parentPrefabJackpot);
                jackpotPrefab.transform.localPosition = Vector3.zero;
                jackpotPrefab.transform.localEulerAngles = Vector3.zero;
                jackpotPrefab.transform.localScale = Vector3.one; 

                jackpotPrefab.GetComponent<JackpotPrefab>().Init(jackpotData.jackpotValueDataList[currencyIndex],jackpotData.jackpotCardDataList[jackpotIndex]);

                listCreatedObject.Add(jackpotPrefab);
            }
        }

    }

    #region Clear List

    /// <summary>
    /// Destroy only removes the objects at the end of the frame, but the list is emptied at once so
    /// it never holds stale references. The scroll view is then moved back to its left edge.
    /// </summary>
    private void ClearList()
    {
        int createdObjectCount = listCreatedObject.Count;

        for (int i = 0; i < createdObjectCount; i ++)
        {
            Destroy(listCreatedObject[i]);
        }
        listCreatedObject.Clear();
        scrollRect.horizontalNormalizedPosition = 0F;

    }

    #endregion


    /// <summary>
    /// Sends the request with no form fields. The spinner shown here is hidden in
    /// JackpotPopupDetailsCallback on both the error path and the success path.
    /// </summary>
    public void CheckJackpot()
    {

        APIRequest request = new APIRequest();
        request.apiName = "telvifenJackpotDetail.php";

        request.callback = (response) => {
            JackpotPopupDetailsCallback(response);
        };

        request.parser = (jsonText) =>
        {
            return JackpotPopupDetailsResponseParser(jsonText);
        };

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));

        GlobalSystem.instance.ShowLoadingRotation(true);
    }



    /// <summary>
    /// On error the message is only logged, and the existing prefabs and StaticData stay unchanged.
    /// The cast relies on JackpotPopupDetailsResponseParser having built this response type.
    /// </summary>
    void JackpotPopupDetailsCallback(APIResponse response)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            JackpotPopupDetailsAPIResponse _response = (JackpotPopupDetailsAPIResponse)response;

            //Set Data
            StaticData.jackpotData = _response.jackpotData;
            UpdateJackpotInfo(_response.jackpotData);
        }
    }

    /// <summary>
    /// Expects a root object with a "jackpot" array (coin_type_id, jackpot as a long) and a
    /// "jackpotCard" array in which every entry has an id, a name, win_type, ratio and a nested
    /// "card" array of card_id values. A missing top-level or "card" key throws from the dictionary
    /// indexer.
    /// </summary>
    private APIResponse JackpotPopupDetailsResponseParser(string jsonText)
    {
        Debug.Log ("Jackpot Detail" + jsonText);
		var rootData = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        JackpotPopupDetailsAPIResponse response = new JackpotPopupDetailsAPIResponse();

        var jackpotValues = rootData["jackpot"]as List<System.Object>;

        //create a loop
        int jackpotValuesListCount = jackpotValues.Count;


		for (int i = 0; i < jackpotValuesListCount; i++)
		{
			var jackpotValuesData = jackpotValues[i] as Dictionary<string, object>;
			//create information data 
			JackpotValueData info = new JackpotValueData();
			info.currencyId = APIUtility.GetInt(jackpotValuesData, "coin_type_id");
			info.jackpotValue = APIUtility.GetLong(jackpotValuesData, "jackpot");
			response.jackpotData.jackpotValueDataList.Add(info);

		}


        //get jackpotCard data
		var jackpotCards = rootData["jackpotCard"] as List<System.Object>;
        int jackpotCardsListCount = jackpotCards.Count;

        for (int i = 0; i < jackpotCardsListCount; i++)
        {
            var jackpotCardsData = jackpotCards[i] as Dictionary<string, object>;

            JackpotCardData jackpotCard = new JackpotCardData();
            jackpotCard.jackpotCardId = APIUtility.GetInt(jackpotCardsData, "jackpot_card_id");
            jackpotCard.jackpotCardName =  APIUtility.GetString(jackpotCardsData, "jackpot_card");

			//bonusType
			jackpotCard.jackpotBonusType = APIUtility.GetInt(jackpotCardsData, "win_type");
			//bonusValue
			jackpotCard.bonusConversionRatio = APIUtility.GetFloat(jackpotCardsData, "ratio");

            response.jackpotData.jackpotCardDataList.Add(jackpotCard);

            var jackpotCardsDetailData = jackpotCardsData["card"] as List<System.Object>;


            int jackpotCardDetailCount = jackpotCardsDetailData.Count;

            for (int j = 0; j < jackpotCardDetailCount; j++)
            {
				var detailCardsData = jackpotCardsDetailData[j] as Dictionary<string, object>;

                int cardID = 0;

                cardID = APIUtility.GetInt(detailCardsData, "card_id");

                // Index i matches the card added just above because the response starts with an
                // empty list. For example, the second card is appended at index 1, and its card
                // IDs then go to index 1.
                response.jackpotData.jackpotCardDataList[i].cardID.Add(cardID);
            }
        }
        return response;
    }

    #region Translate Text

    void TranslateText ()
    {
        LanguageManager.instance.AssetMultilanguageChanger (header,headerSprite,false);
    }

    #endregion
}
