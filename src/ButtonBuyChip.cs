/*
 * A shop button for one chip SKU. Init keeps the SKU and a callback, sets the chip-stack sprite
 * for the SKU's stack id and currency, sizes that image by stack id, and fills in the name and
 * localized price. Pressing the button plays a tap sound and passes the stored SKU back through
 * the callback, so Init must run first for the press to do anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ButtonBuyChip : MonoBehaviour
{

    public Image itemImage;
    public Text txtChip, txtValue;
    public GameObject overlay;

    /// <summary>
    /// Set by Init and read later by btn_PressShopScene, so the button always reports the last SKU
    /// it was given.
    /// </summary>
    private SKUData tempSKU;
    private Action<SKUData> callback;

	/// <summary>
	/// Base sizes for the chip image. Stack ids 1–2 use width × heightSmall, ids 3–6 use 221 ×
	/// heightMedium, and ids 7–8 use 240 × heightBig.
	/// </summary>
	private float width = 180f;
    private float heightSmall = 112f;
    private float heightMedium = 174f;
    private float heightBig = 245f;

    public void Init(SKUData skuData, Action<SKUData> action, bool isOnDelay)
    {
        tempSKU = skuData;
        callback = action;
        Debug.Log(tempSKU.skuName + " " + tempSKU.skuChipStackID);

        // The numeric currency id is cast to the enum so the formatter can pick that currency's
        // stack art.
        EnumData.CurrencyType current = (EnumData.CurrencyType)tempSKU.skuCurrencyID;
        GlobalSystem.instance.SpriteStackChipFormatter(itemImage, tempSKU.skuChipStackID, current);

        // The image grows with the stack id. For example, id 5 gives 221 × 174. An id outside 1–8
        // matches no branch and keeps the image's current size.
        if (tempSKU.skuChipStackID == 1)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(width, heightSmall);
        }
        else if(tempSKU.skuChipStackID == 2)
        {
			itemImage.rectTransform.sizeDelta = new Vector2(width, heightSmall);
		}
		else if(tempSKU.skuChipStackID == 3)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(221f, heightMedium);
        }
        else if (tempSKU.skuChipStackID == 4)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(221f, heightMedium);
        }
        else if (tempSKU.skuChipStackID == 5)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(221f, heightMedium);
        }
        else if (tempSKU.skuChipStackID == 6)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(221f, heightMedium);
        }
        else if (tempSKU.skuChipStackID == 7)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(240f, heightBig);
        }
        else if (tempSKU.skuChipStackID == 8)
        {
            itemImage.rectTransform.sizeDelta = new Vector2(240f, heightBig);
        }

        txtChip.text = tempSKU.skuName;
        // The button shows the store's localized price string, not the raw numeric price.
        txtValue.text = tempSKU.shopItem.LocalizedPrice;

        Debug.Log("Localized Price : "+tempSKU.shopItem.LocalizedPrice);
        Debug.Log("Actual Price Price : "+tempSKU.shopItem.ActualPrice);
        Debug.Log("Actual Price value : "+tempSKU.shopItem.ActualPriceValue);
    }

    public void SetOverlay(bool isActive)
    {
        overlay.SetActive(isActive);
    }

    public void btn_PressShopScene()
    {
        GlobalSystem.instance.playSoundTap();

        // With no callback, a press only plays the tap sound.
        if (callback != null)
        {
            callback(tempSKU);
        }
    }

}
