/*
 * Drives a reusable yes/no popup that is shown by activating its object rather than by creating a
 * new one. Each of the three Init variants activates the popup, stores the yes and no actions and
 * fills the texts. Init and InitChange write literal strings wrapped in white color markup, and
 * InitChange can also swap the button sprites. InitMultiLanguage resolves every text through
 * LanguageManager keys. BtnYes and BtnNo hide the popup and invoke the matching stored action.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PokerGlobalConfirm : MonoBehaviour
{
    #region ClassVariables
    public Text txtNotice;
    public Text txtConfirm;
    public Text txtButtonYes;
    public Text txtButtonNo;
    public Image imageYes;
    public Image imageNo;

    private Action delegateYes;
    private Action delegateNo;
    #endregion

    #region MethodVariables
    public void Init(string notice, string confirm, Action actYes, Action actNo)
    {
        gameObject.SetActive(true);
        delegateYes = actYes;
        delegateNo = actNo;

        if (txtNotice != null)
        {
            if (!String.IsNullOrEmpty(notice))
            {
                txtNotice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + notice);
            }
            else
            {
                txtNotice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "Notice");
            }
        }

        if (txtConfirm != null)
        {
            // An empty confirm leaves the text from the previous use of this popup in place, since
            // the object is only hidden between uses.
            if (!String.IsNullOrEmpty(confirm))
            {
                txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + confirm);
            }
        }

        // Unlike the header texts, the button labels are written without a null check.
        txtButtonYes.text = "Yes";
        txtButtonNo.text = "No";
    }

    public void InitChange(string notice, string confirm, Action actYes, Action actNo, Sprite spriteYes, Sprite spriteNo)
    {
        gameObject.SetActive(true);
        delegateYes = actYes;
        delegateNo = actNo;

        // A null sprite keeps whatever sprite the button image already has.
        if (spriteYes != null)
        {
            imageYes.sprite = spriteYes;
        }

        if (spriteNo != null)
        {
            imageNo.sprite = spriteNo;
        }

        if (txtNotice != null)
        {
            if (!String.IsNullOrEmpty(notice))
            {
                txtNotice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + notice);
            }
            else
            {
                txtNotice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "Notice");
            }
        }

        if (txtConfirm != null)
        {
            // This is written even when confirm is null or empty, because concatenating with ""
            // turns null into an empty string and clears the old text. The button labels are not
            // touched here.
            txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + confirm);
        }
    }

    public void InitMultiLanguage(string notice, string confirm, string btnTextYes, string btnTextNo, Action actYes, Action actNo, params string[] content)
    {
        gameObject.SetActive(true);
        delegateYes = actYes;
        delegateNo = actNo;

        if (txtNotice != null)
        {
            if (!String.IsNullOrEmpty(notice))
            {
                LanguageManager.instance.SafeTranslateText(txtNotice, notice);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtNotice, "global_title_notice");
            }
        }

        if (txtConfirm != null && !string.IsNullOrEmpty(confirm))
        {
            // A call that passes no extra arguments gets an empty params array, not null, so the
            // formatted path runs; the plain path runs only when null is passed explicitly.
            if (content == null)
                LanguageManager.instance.SafeTranslateText(txtConfirm, confirm);
            else
                LanguageManager.instance.SafeTranslateFormattedText(txtConfirm, confirm, content);
        }

        if (txtButtonYes != null)
        {
            if (!String.IsNullOrEmpty(btnTextYes))
            {
                LanguageManager.instance.SafeTranslateText(txtButtonYes, btnTextYes);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtButtonYes, "poker_btn_yes");
            }
        }

        if (txtButtonNo != null)
        {
            if (!String.IsNullOrEmpty(btnTextNo))
            {
                LanguageManager.instance.SafeTranslateText(txtButtonNo, btnTextNo);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtButtonNo, "poker_confirm_btn_no");
            }
        }

    }

    public void BtnYes()
    {
        // Hiding before the callback lets the callback reopen this same popup through an Init
        // method without it being hidden again afterwards.
        gameObject.SetActive(false);
        delegateYes();
    }

    public void BtnNo()
    {
        gameObject.SetActive(false);
        delegateNo();
    }

    #endregion
}
