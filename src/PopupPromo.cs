/*
 * Shows a promo popup listing discounted shop items. RespawnPopUpPromo checks that the shop is
 * enabled and the in-app purchase client is connected, refreshes shop data, and rebuilds the list
 * from StaticData.listSKU, keeping only SKUs whose discount flag matches the requested pack. Each
 * item's buy button routes to IAPCallback, which blocks overlapping purchases through
 * StaticData.isBuyProcess, shows a loading spinner and starts the purchase one second later.
 * Instantiated items are tracked so they can be destroyed on the next rebuild.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class PopupPromo : MonoBehaviour
{
    public GameObject contentShop, overlay;

    public GameObject popupPromoDiscount;
    [Header("Shop")]
    public ScrollRect shopItemContainer;
    public Transform shopItemParent;
    public GameObject shopItemPrefab;
    /// <summary>
    /// Holds every item instantiated by CreateListShop; ClearListShop destroys them before each
    /// rebuild.
    /// </summary>
    private List<GameObject> listCreateGameObj = new List<GameObject>();
    private bool isShopItemGenerated;

    [Header("Multi Langugage")]
    public Image header;
    public Sprite[] headerSprite;
    
    void Start()
    {
        TranslateText();
    }

    /// <summary>
    /// Only hides the popup; the item objects stay until the next rebuild.
    /// </summary>
    public void ClosePopup()
    {
        overlay.SetActive(false);
        popupPromoDiscount.SetActive(false);
    }

    public void RespawnPopUpPromo(int pack)
    {
        ValidateShop(pack);
    }

    private void ValidateShop(int pack)
    {
        Debug.Log("Shop Enable Initial: " + StaticData.initialData.isShopEnable);
        Debug.Log("Shop Enable : " + StaticData.isShopEnable);

        // With the shop disabled nothing happens and any existing list is kept.
        if (StaticData.isShopEnable)
        {
            Debug.Log("UM_InAppPurchaseManager isInited : " + UM_InAppPurchaseManager.Client.IsConnected);

            if (UM_InAppPurchaseManager.Client.IsConnected)
            {
                Debug.Log("SHOP Updated: " + StaticData.isShopUpdatedByServer);
                ShopManager.instance.UpdateShopData();
                CreateListShop(pack);
            }
            else
            {
                // IsConnected is checked straight after Connect; if it is still false, no list is
                // built on this call.
                UM_InAppPurchaseManager.Client.Connect();
                if (UM_InAppPurchaseManager.Client.IsConnected)
                {
                    Debug.Log("SHOP Updated: " + StaticData.isShopUpdatedByServer);
                    ShopManager.instance.UpdateShopData();
                    CreateListShop(pack);
                }
            }
        }

    }

    private void ClearListShop()
    {
        int count = listCreateGameObj.Count;

        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                Destroy(listCreateGameObj[i]);
            }

            listCreateGameObj.Clear();
        }
    }

    public void CreateListShop(int pack)
    {
        shopItemContainer.horizontalNormalizedPosition = 0;

        ClearListShop();
        int count = StaticData.listSKU.Count;
        for (int i = 0; i < count; i++)
        {
            SKUData data = StaticData.listSKU[i];
            Debug.Log("TEST: " + data.skuID);
            // && binds tighter than ||, so pack 1 keeps SKUs with isDiscount 1 and pack 2 keeps
            // those with isDiscount 2; any other pack shows nothing.
            if (data.isDiscount == 1 && pack == 1 || data.isDiscount == 2 && pack == 2)
            {
                GameObject go = Instantiate(shopItemPrefab);
                // SetParent keeps world placement by default, so the local position, rotation and
                // scale are reset afterward to seat the item at the parent's origin at unit scale.
                go.transform.SetParent(shopItemParent);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.GetComponent<ButtonBuyChip>().Init(data, new Action<SKUData>(IAPCallback), ShopManager.instance.GetIsBuyDelay());
                go.SetActive(true);
                listCreateGameObj.Add(go);
            }

        }

        isShopItemGenerated = true;
    }

    public void IAPCallback(SKUData data)
    {
        Debug.Log("IAPCallback");
        Debug.Log("Session ID : " + StaticData.apiSession);
        // Setting isBuyProcess before the delay makes taps during the one-second wait fail this
        // check.
        if (StaticData.isShopEnable && !string.IsNullOrEmpty(StaticData.apiSession) && !StaticData.isBuyProcess)
        {
            StaticData.isBuyProcess = true;
            GlobalSystem.instance.ShowLoadingRotation(true);


            StartCoroutine(DelayPurchase(data));
            Debug.Log("INIT Purchase");
        }
    }

    IEnumerator DelayPurchase(SKUData data)
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("INIT Purchase");
        ShopManager.instance.PurchaseItem(data);
    }

    /// <summary>
    /// Covers every current item for ten seconds, then uncovers the same count of entries.
    /// </summary>
    IEnumerator SetOverlay()
    {
        int count = listCreateGameObj.Count;
        for (int i = 0; i < count; i++)
        {
            listCreateGameObj[i].GetComponent<ButtonBuyChip>().SetOverlay(true);
        }

        yield return new WaitForSeconds(10f);

        for (int i = 0; i < count; i++)
        {
            listCreateGameObj[i].GetComponent<ButtonBuyChip>().SetOverlay(false);
        }
    }

    private void TranslateText()
    {
        LanguageManager.instance.AssetMultilanguageChanger(header, headerSprite, false);
    }

}
