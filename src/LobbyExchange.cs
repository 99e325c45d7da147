/*
 * Shows a scrollable catalog of items from a web API, with tabs for popular, newest and all items,
 * plus a detail panel for a single item. Each tab handler highlights its tab sprite and sends a
 * request through CoreAPI. All three requests share one callback but use one of two parsers,
 * because the all-items reply wraps its list in an "items" object while the other two return a
 * bare array. Every reply carries its JSON Base64-encoded in a "data" field. The callback rebuilds
 * the rows from scratch, and each row receives ShowDetailPanel so that tapping it fills the detail
 * panel. DetailAction then opens the chosen item's URL.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LobbyExchange : MonoBehaviour
{
    public Transform alriLiaItemParent;
    public GameObject alriLiaItemPrefab;
    public ScrollRect alriLiaScrollView;
    public Text ticketsText;

    public GameObject detailPanel;
    public Text productName;
    public Image productImage;
    public Text productPrice;
    public Text productDescription;
    public Text ownTicket;

    private long ticketsAmount;
    /// <summary>
    /// Set by ShowDetailPanel and read by DetailAction, so it always refers to the item last opened
    /// in the detail panel; it is null until the first row is tapped.
    /// </summary>
    private AlriLiaItemData detailData;

    /// <summary>
    /// Holds the row instances currently under alriLiaItemParent. ClearList destroys them before
    /// each rebuild, so results from consecutive tabs replace each other instead of piling up.
    /// </summary>
    private List<GameObject> listAlriLiaItems = new List<GameObject>();

    public Sprite normalButton;
    public Sprite activeButton;
    public Image normalButtonImage;
    public Image popularButtonImage;

    [Header("Multi Language")]
    public Text exchangeContent;
    public Text btnWeb;
    public Text btnQR;
    public Text buttonNewest;
    public Text buttonPopular;
    public Text waitText;
    public Text buyButton;
    public Text backButtonText;
    public Text backButtonDetailText;
    public Text neededText;
    public Text yourCurrentTicketsText;

    [Header("Header")]
    public Image header;
    public Image subHeader;
    public Sprite[] headerSprite;
    public Sprite[] subHeaderSprite;

    void Start()
    {
        TranslateText();
    }

    void OnEnable()
    {
        // Runs each time the panel is enabled, so reopening it always reloads the popular list.
        GetPopularItems();
    }

    private void ClearList()
    {
        var count = listAlriLiaItems.Count;
        for (var i = 0; i < count; i++)
        {
            // Unity's Destroy takes effect after the current frame update, so the objects linger
            // briefly, but Clear below drops the references immediately.
            Destroy(listAlriLiaItems[i]);
        }
        listAlriLiaItems.Clear();
    }


    private void GetAllItems()
    {
        // The spinner is turned off at the end of GetAlriLiaItemsCallback on both the success path
        // and the error path.
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.fixUrl = "https://api.prizeshop.example/api/web/getAllItems";
        request.callback = GetAlriLiaItemsCallback;
        // All-items uses the parser that expects an object holding an "items" array; popular and
        // newest use GetAlriLiaItemsParser, which expects a bare array.
        request.parser = GetAllAlriLiaItemsParser;

        // The coroutine runs on this component, so deactivating this GameObject stops an in-flight
        // request and its callback never fires.
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private void GetPopularItems()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.fixUrl = "https://api.prizeshop.example/api/web/getPopularItems";
        request.callback = GetAlriLiaItemsCallback;
        request.parser = GetAlriLiaItemsParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private void GetNewestItems()
    {
        GlobalSystem.instance.ShowLoadingRotation(true);
        APIRequest request = new APIRequest();
        request.fixUrl = "https://api.prizeshop.example/api/web/getNewestItems";
        request.callback = GetAlriLiaItemsCallback;
        request.parser = GetAlriLiaItemsParser;

        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    private APIResponse GetAllAlriLiaItemsParser(string jsonText)
    {
        APIAlriLiaItemsResponse res = new APIAlriLiaItemsResponse();
        Dictionary<string, object> dic = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        // The "data" field is Base64 text, and decoding its bytes as UTF-8 yields the real JSON. A
        // value that isn't valid Base64 makes FromBase64String throw.
        string encrypted = APIUtility.GetString(dic, "data");
        byte[] data = System.Convert.FromBase64String(encrypted);
        string decrypted = System.Text.Encoding.UTF8.GetString(data);

        Dictionary<string, object> jsonData = CasinoMiniJSON.Json.Deserialize(decrypted) as Dictionary<string, object>;

        // Here the decoded JSON is an object, and its "items" key holds the item array.
        List<object> json = jsonData["items"] as List<object>;

        int count = json.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> dicItem = json[i] as Dictionary<string, object>;
            AlriLiaItemData itemData = new AlriLiaItemData();
            itemData.itemID = APIUtility.GetInt(dicItem, "itemId");
            itemData.itemCode = APIUtility.GetString(dicItem, "itemCode");
            itemData.itemName = APIUtility.GetString(dicItem, "itemName");
            itemData.itemCategory = APIUtility.GetString(dicItem, "itemCategory");
            itemData.catergoryID = APIUtility.GetInt(dicItem, "catergoryID");
            itemData.itemPrice = APIUtility.GetLong(dicItem, "itemPrice");
            itemData.itemDescription = APIUtility.GetString(dicItem, "itemDescription");
            itemData.itemStatus = APIUtility.GetInt(dicItem, "itemStatus");

            // Images arrive as a list of objects and only the first entry's imagePath is kept. For
            // an absent or empty list, null is passed to GetString.
            List<object> imageItems = dicItem["itemImages"] as List<object>;
            Dictionary<string, object> imgObj = imageItems != null && imageItems.Count > 0 ? imageItems[0] as Dictionary<string, object> : null;
            itemData.itemImages = APIUtility.GetString(imgObj, "imagePath");

            // An explicit itemUrl takes precedence. Otherwise a product link is built from the
            // category and item IDs: category 3 and item 42 give a path ending in 3/42. If either
            // ID is 0 or less, itemUrl keeps its default.
            string redirectUrl = APIUtility.GetString(dicItem, "itemUrl");
            if (!string.IsNullOrEmpty(redirectUrl))
            {
                itemData.itemUrl = redirectUrl;
            }
            else if (itemData.itemID > 0 && itemData.catergoryID > 0)
            {
                redirectUrl = string.Format("https://prizeshop.example/p/{0}/{1}", itemData.catergoryID, itemData.itemID);
                itemData.itemUrl = redirectUrl;
            }

            res.itemList.Add(itemData);
        }

        return res;
    }

    /// <summary>
    /// Decodes the reply the same way as GetAllAlriLiaItemsParser, but the decoded JSON is itself
    /// the item array, and itemImages is read as a plain string rather than a list of image
    /// objects.
    /// </summary>
    private APIResponse GetAlriLiaItemsParser(string jsonText)
    {
        APIAlriLiaItemsResponse res = new APIAlriLiaItemsResponse();
        Dictionary<string, object> dic = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;

        string encrypted = APIUtility.GetString(dic, "data");
        byte[] data = System.Convert.FromBase64String(encrypted);
        string decrypted = System.Text.Encoding.UTF8.GetString(data);

        Debug.Log("LBS" + decrypted);
        // If the decoded JSON is an object rather than an array, the cast gives null and the Count
        // read below throws.
        List<object> json = CasinoMiniJSON.Json.Deserialize(decrypted) as List<object>;

        int count = json.Count;
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> dicItem = json[i] as Dictionary<string, object>;
            AlriLiaItemData itemData = new AlriLiaItemData();
            itemData.itemID = APIUtility.GetInt(dicItem, "itemId");
            itemData.itemCode = APIUtility.GetString(dicItem, "itemCode");
            itemData.itemName = APIUtility.GetString(dicItem, "itemName");
            itemData.itemCategory = APIUtility.GetString(dicItem, "itemCategory");
            itemData.catergoryID = APIUtility.GetInt(dicItem, "catergoryID");
            itemData.itemPrice = APIUtility.GetLong(dicItem, "itemPrice");
            itemData.itemDescription = APIUtility.GetString(dicItem, "itemDescription");
            itemData.itemStatus = APIUtility.GetInt(dicItem, "itemStatus");
            itemData.itemImages = APIUtility.GetString(dicItem, "itemImages");
            string redirectUrl = APIUtility.GetString(dicItem, "itemUrl");
            if (!string.IsNullOrEmpty(redirectUrl))
            {
                itemData.itemUrl = redirectUrl;
            }
            else if (itemData.itemID > 0 && itemData.catergoryID > 0)
            {
                redirectUrl = string.Format("https://prizeshop.example/p/{0}/{1}", itemData.catergoryID, itemData.itemID);
                itemData.itemUrl = redirectUrl;
            }

            res.itemList.Add(itemData);
        }

        return res;
    }

    private void GetAlriLiaItemsCallback(APIResponse response)
    {
        // The cast happens before the error check, but res is only read on the success path.
        APIAlriLiaItemsResponse res = response as APIAlriLiaItemsResponse;

        if (response.isError)
        {
            Debug.Log(response.errorMessage);
        }
        else
        {
            // Old rows are removed before new ones are built, so switching tabs replaces the list
            // rather than appending to it.
            ClearList();
            StartCoroutine(DelayShowItem());

            // 1 is the top of ScrollRect's normalized range, so every new list starts scrolled to
            // its first row.
            alriLiaScrollView.verticalNormalizedPosition = 1;

            int count = res.itemList.Count;
            // waitText doubles as the empty-result message: it is hidden when items arrived and
            // shown when the list is empty.
            if (count > 0)
            {
                if (waitText.gameObject.activeInHierarchy)
                {
                    waitText.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!waitText.gameObject.activeInHierarchy)
                {
                    waitText.gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(alriLiaItemPrefab);
                // SetParent keeps the world position by default, so local position, rotation and
                // scale are reset afterwards to place the row correctly in the layout.
                go.transform.SetParent(alriLiaItemParent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                // Each row gets its data and ShowDetailPanel as its tap handler, which links the
                // list to the detail panel.
                go.GetComponent<AlriLiaItem>().Init(res.itemList[i], ShowDetailPanel);
                listAlriLiaItems.Add(go);
            }
        }
        GlobalSystem.instance.ShowLoadingRotation(false);
    }

    IEnumerator DelayShowItem()
    {
        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// The text fields are filled immediately and the image loads asynchronously; until
    /// BuildTexture runs, productImage keeps the previous item's sprite.
    /// </summary>
    public void ShowDetailPanel(AlriLiaItemData data)
    {
        detailData = data;
        productName.text = data.itemName;
        productPrice.text = GlobalUtility.CurrencyDetailedFormater(data.itemPrice);
        productDescription.text = data.itemDescription;
        detailPanel.gameObject.SetActive(true);
        // detailData is stored before the panel opens, so DetailAction opens the URL of the item
        // currently shown.
        StartCoroutine(CoreAPI.instance.LoadImage(detailData.itemImages, BuildTexture, null));
    }

    public void CloseDetailPanel()
    {
        detailPanel.gameObject.SetActive(false);
    }

    private void BuildTexture(Sprite sprite)
    {
        productImage.sprite = sprite;
    }

    public void DetailAction()
    {
        // itemUrl stays at its default when the feed gave no URL and either ID was 0 or less.
        Application.OpenURL(detailData.itemUrl);
    }

    /// <summary>
    /// true highlights the popular tab; false highlights the other tab, which both NewestButton and
    /// AllItemsButton use.
    /// </summary>
    private void SwitchActiveSpriteButton(bool isPopularActive)
    {
        if (isPopularActive)
        {
            popularButtonImage.sprite = activeButton;
            normalButtonImage.sprite = normalButton;
        }
        else
        {
            popularButtonImage.sprite = normalButton;
            normalButtonImage.sprite = activeButton;
        }
    }

    #region temporary
    private void GetTickets()
    {
    }

    private APIResponse GetTicketsParser(string jsonText)
    {
        GlobalUtility.DebugLog("GetTicketsParser" + jsonText);
        APIResponse res = new APIResponse();
        return res;
    }

    private void GetTicketsCallback(APIResponse response)
    {
        if (response.isError)
        {
            Debug.Log("GetTicketsCallback Error : " + response.errorMessage) ;
        }
    }
    #endregion

    public void NewestButton()
    {
        SwitchActiveSpriteButton(false);
        GetNewestItems();
    }

    public void PopularButton()
    {
        SwitchActiveSpriteButton(true);
        GetPopularItems();
    }

    public void AllItemsButton()
    {
        SwitchActiveSpriteButton(false);
        GetAllItems();
    }

    void TranslateText()
    {
        // Labels are translated once on Start, so a language change after that is not picked up
        // here.
        LanguageManager.instance.SafeTranslateText(buttonNewest, "lobby_promo_normal");
        LanguageManager.instance.SafeTranslateText(buttonPopular, "lobby_promo_event");
        LanguageManager.instance.SafeTranslateText(waitText, "lobby_promo_wait");
        LanguageManager.instance.SafeTranslateText(buyButton, "lobby_promo_buy_mg");
        LanguageManager.instance.SafeTranslateText(backButtonText, "lobby_promo_close");
        LanguageManager.instance.SafeTranslateText(backButtonDetailText, "lobby_promo_back");
        LanguageManager.instance.SafeTranslateText(yourCurrentTicketsText, "lobby_promo_curr_ticket");
        LanguageManager.instance.SafeTranslateText(neededText, "lobby_promo_needed");

    }
}
