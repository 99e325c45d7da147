/*
 * A confirmation popup for turning chips of one currency into another. Init shows the popup, sets
 * the origin and result sprites and works out a preview: the whole result amount plus the leftover
 * in the origin currency. BtnYes sends the floored origin amount to ConvertChipAPI, hides the
 * popup and shows a loading spinner until ConvertChipCallback runs. The callback then opens either
 * the success popup with the result amount or the fail popup. The ids and amounts stored by Init
 * are read by BtnYes and the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PokerShopConvertConfirm : MonoBehaviour {
    public GameObject popShop;
    public GameObject popFail;
    public PokerShopSuccess popSuccess;

    public Text txtConfirm;
    public Text txtChipOrigin;
    public Text txtChipValue1, txtChipValue2;

    public Image chipOrigin;
    public Image chipResult1, chipResult2;

    public Text textAnd;

    /// <summary>
    /// Filled by Init and calculateConvert. BtnYes and the callbacks read them, so they hold the
    /// last preview shown.
    /// </summary>
    private int resultID;
    private int floorResult;
    private float ratio;
    private float valueOrigin;
    private int originId;

    //init when open popup modal 
    //originId >> origin id 
    //resultId >> what currency you want to convert
    //originValue >> number short code value, that you want to be converted

    public void Init(string confirm, int originId, int resultId, float originValue, float ratioResult)
    {
        gameObject.SetActive(true);
        this.originId = originId;
        resultID = resultId;
        LanguageManager.instance.SafeTranslateText(txtConfirm, confirm);

        GlobalSystem.instance.SpriteChipFormatter(chipOrigin, originId);
        GlobalSystem.instance.SpriteChipFormatter(chipResult1, resultID);

        calculateConvert(originValue, ratioResult);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Only whole result chips are given, and the leftover is what stays in the origin currency.
    /// Example: with ratio 0.5 and origin 25, real is 12.5 and floorResult is 12. Converting back
    /// gives 2 × 12 = 24, so the leftover is 25 − 24 = 1.
    /// </summary>
    private void calculateConvert(float originValue, float ratioResult)
    {
        ratio = ratioResult;
        valueOrigin = originValue;
        txtChipOrigin.text = GlobalUtility.CurrencyFormater((long)valueOrigin);

        float real = ratio * valueOrigin;
        floorResult = Mathf.FloorToInt(real);

        float value = (int)valueOrigin - (int)((1f / ratio) * floorResult);

        Debug.Log("ORIGIN:" + valueOrigin + " Real: " + real + " Floor: " + floorResult + " Value: " + value);

        txtChipValue1.text = GlobalUtility.CurrencyFormater(floorResult);

        chipResult2.enabled = true;
        txtChipValue2.enabled = true;
        textAnd.enabled = true;
        // The second result slot shows the leftover, so it uses the origin currency's sprite.
        chipResult2.sprite = chipOrigin.sprite;
        Debug.Log("remainning : " + value);
        txtChipValue2.text = GlobalUtility.CurrencyFormater((int)value);
    }

    private void convertFail()
    {
        popFail.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    private void convertSuccess()
    {
        popSuccess.Init(resultID, floorResult.ToString());
    }

    public void BtnYes()
    {
        Debug.Log("SEND API TO SERVER");

        // The server gets the origin amount as a whole number, the same value the preview used.
        int origin = Mathf.FloorToInt(valueOrigin);
        Debug.Log("### " + originId +" "+ resultID + " "+ origin);


        ConvertChipAPI.Instance.SendRequestToServer(originId, resultID, origin, ConvertChipCallback);

        // The popup closes before the reply arrives. The spinner stays up until
        // ConvertChipCallback hides it.
        gameObject.SetActive(false);
        GlobalSystem.instance.ShowLoadingRotation(true);
    }

    /// <summary>
    /// Closes the poker-table shop, then reopens the main shop popup, so popupState stays on.
    /// </summary>
    public void BtnNo()
    {
        PokerSystem.pokerInstance.ShopClose();
        gameObject.SetActive(false);
        popShop.SetActive(true);
        StaticData.popupState = EnumData.PopupState.on;
    }

    /// <summary>
    /// Closes only this popup and marks no popup as open, for use from the shop scene.
    /// </summary>
    public void BtnNoShop()
    {
        gameObject.SetActive(false);
        StaticData.popupState = EnumData.PopupState.off;
    }

    void ConvertChipCallback(bool isError, string errorMessage)
    {
        GlobalSystem.instance.ShowLoadingRotation(false);
        // On success the HUD chip display is animated and the convert input is cleared. Each step
        // is skipped if its singleton is absent.
        if (!isError)
        {
            convertSuccess();

            if (HUDSystem.instance != null)
            {
                HUDSystem.instance.SetGlobalChipAnimation();
            }

            if (PokerShopConvert.instance != null)
            {
                PokerShopConvert.instance.ClearInputField();
            }
        }
        else
        {
            Debug.Log("Convert Chip Fail");
            convertFail();
        }
    }
}
