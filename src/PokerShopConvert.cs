/*
 * Lets the player convert an amount of one currency into each of the two others. Init picks the
 * origin currency ID, makes the other two the left and right targets, and fetches a ratio for each
 * from GlobalUtility.CurrencyConverter. inputChipOrigin multiplies the typed amount by both
 * ratios, floors the results, and enables a side's convert button only when that side's result is
 * positive. converLeft and converRight hand the origin, the target, the amount and the ratio to
 * the confirm popup. Until Init has run, both ratios are zero, so every input shows N/A.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class PokerShopConvert : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it points at whichever instance started last.
    /// </summary>
    public static PokerShopConvert instance;

    public PokerShopConvertConfirm convertConfirm;

    public InputField txtChipOrigin;
    public Text txtChipValueLeft, txtChipValueRight, nameLeft, nameRight;

    public Image chipOrigin;
    public Image chipConvertLeft, chipConvertRight;

    public GameObject popShop;

    public GameObject btnConvertLeft;
    public GameObject btnConvertRight;

    public GameObject btnConvertLeftCover;
    public GameObject btnConvertRightCover;

    /// <summary>
    /// Judging by the label keys Init pairs with each case, ID 1 is silver, 2 is gold and 3 is
    /// diamond.
    /// </summary>
    private int originID, convertID1, convertID2;
    /// <summary>
    /// originValue is the last parsed input. ratio1 and ratio2 turn one origin unit into left and
    /// right target units.
    /// </summary>
    private float originValue, ratio1, ratio2;

    void Start()
    {
        instance = this;
        ResetConvert();

        // In the Poker scene Start only resets the fields, leaving the IDs and ratios at their
        // defaults.
        if (Application.loadedLevelName != "Poker")
        {
            Init((int)StaticData.clickedCurrency);

            // Compares the saved preference with the enum member's name. These labels overwrite
            // the ones Init just set: silver gives gold and diamond, gold gives silver and
            // diamond, and anything else (including an empty preference) gives silver and gold.
            if (PlayerPrefs.GetString("chip_type") == "" + EnumData.CurrencyType.silver)
            {
                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_gold");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_diamond");
            }
            else if (PlayerPrefs.GetString("chip_type") == "" + EnumData.CurrencyType.gold)
            {
                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_silver");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_diamond");
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_silver");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_gold");
            }
        }
    }

    /// <summary>
    /// Shows "0" everywhere and covers both buttons, unlike ClearInputField, which empties the
    /// texts.
    /// </summary>
    public void ResetConvert() {
        txtChipOrigin.text = "0";
        txtChipValueLeft.text = "0";
        txtChipValueRight.text = "0";
        btnConvertLeft.SetActive(false);
        btnConvertRight.SetActive(false);
        btnConvertLeftCover.SetActive(true);
        btnConvertRightCover.SetActive(true);
    }

    private void ChipSpriteChanger() {
        GlobalSystem.instance.SpriteChipFormatter(chipOrigin, originID);
        GlobalSystem.instance.SpriteChipFormatter(chipConvertLeft, convertID1);
        GlobalSystem.instance.SpriteChipFormatter(chipConvertRight, convertID2);
    }    

    public void Init(int i)
    {
        // Any value other than 1, 2 or 3 changes nothing, keeping the previous IDs, ratios and
        // fields.
        switch (i)
        {
            case 1:
                ResetConvert();
                originID = 1;
                convertID1 = 2;
                convertID2 = 3;

                // Each ratio is in target units per origin unit, so a ratio of 0.01 turns 250
                // origin into 2.5 target before flooring.
                ratio1 = GlobalUtility.CurrencyConverter(originID, convertID1);
                ratio2 = GlobalUtility.CurrencyConverter(originID, convertID2);

                ChipSpriteChanger();

                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_gold");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_diamond");
                break;

            case 2:
                ResetConvert();
                originID = 2;
                convertID1 = 1;
                convertID2 = 3;

                ratio1 = GlobalUtility.CurrencyConverter(originID, convertID1);
                ratio2 = GlobalUtility.CurrencyConverter(originID, convertID2);

                ChipSpriteChanger();

                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_silver");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_diamond");
                break;

            case 3:
                ResetConvert();
                originID = 3;
                convertID1 = 1;
                convertID2 = 2;

                ratio1 = GlobalUtility.CurrencyConverter(originID, convertID1);
                ratio2 = GlobalUtility.CurrencyConverter(originID, convertID2);

                ChipSpriteChanger();

                LanguageManager.instance.SafeTranslateText(nameLeft, "pokershop_silver");
                LanguageManager.instance.SafeTranslateText(nameRight, "pokershop_gold");
                break;
        }
    }

    public void ClearInputField()
    {
        btnConvertLeft.SetActive(false);
        btnConvertLeftCover.SetActive(true);
        btnConvertRight.SetActive(false);
        btnConvertRightCover.SetActive(true);
        txtChipOrigin.text = string.Empty;
        txtChipValueLeft.text = string.Empty;
        txtChipValueRight.text = string.Empty;
    }

    /// <summary>
    /// Recomputes both sides from scratch on every call, so each call reflects only the current
    /// text.
    /// </summary>
    public void inputChipOrigin()
    {
        if (!string.IsNullOrEmpty(txtChipOrigin.text))
        {
            // If parsing fails, originValue is set to 0, both results become 0 and both sides show
            // N/A.
            float.TryParse(txtChipOrigin.text, out originValue);

            // Flooring drops fractions: an input of 25 with a ratio of 0.1 gives 2.5, which floors
            // to 2. With a ratio of 0.01 it gives 0.25, which floors to 0 and shows N/A.
            long valueResult1 = (long)Mathf.Floor(originValue * ratio1);
            long valueResult2 = (long)Mathf.Floor(originValue * ratio2);

            Debug.Log(valueResult1 + " : " + valueResult2);

            // A zero or negative result keeps the button covered, so no conversion can start for
            // that side.
            if (valueResult1 <= 0)
            {
                btnConvertLeft.SetActive(false);
                btnConvertLeftCover.SetActive(true);
                txtChipValueLeft.text = "N/A";
            }

            else {
                btnConvertLeft.SetActive(true);
                btnConvertLeftCover.SetActive(false);
                txtChipValueLeft.text = GlobalUtility.CurrencyFormater(valueResult1);
                // Formatted strings longer than six characters drop to font size 60 so they fit;
                // shorter ones use 80.
                if (txtChipValueLeft.text.Length > 6)
                {
                    txtChipValueLeft.fontSize = 60;
                }

                else
                {
                    txtChipValueLeft.fontSize = 80;
                }
            }

            if (valueResult2 <= 0)
            {
                btnConvertRight.SetActive(false);
                btnConvertRightCover.SetActive(true);
                txtChipValueRight.text = "N/A";
            }

            else
            {
                btnConvertRight.SetActive(true);
                btnConvertRightCover.SetActive(false);
                txtChipValueRight.text = GlobalUtility.CurrencyFormater(valueResult2);
                if (txtChipValueRight.text.Length > 6)
                {
                    txtChipValueRight.fontSize = 60;
                }

                else
                {
                    txtChipValueRight.fontSize = 80;
                }
            }

            
        }
        else
        {
            // Empty input blanks every field and covers both buttons instead of showing N/A.
            ClearInputField();
            Debug.Log("null " +originID + " -> " + convertID1);
        }
    }

    public void converLeft() {
        Debug.Log(originID + " -> " + convertID1);
        // Passes the raw entered amount and the ratio rather than the floored result, so the
        // confirm popup works from those two values.
        convertConfirm.Init("pokershop_ask_convert", originID, convertID1, originValue, ratio1);
        // The shop popup is optional; when unassigned, only the confirm popup is opened.
        if (popShop != null)
        {
            popShop.SetActive(false);
        }
    }

    public void converRight()
    {
        Debug.Log(originID + " -> " + convertID2);
        convertConfirm.Init("pokershop_ask_convert", originID, convertID2, originValue, ratio2);
        if (popShop != null)
        {
            popShop.SetActive(false);
        }
    }
}
