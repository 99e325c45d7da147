/*
 * Drives an in-game yes/no popup that is shown by activating its object and hidden again by either
 * button. Init fills only the confirm text in gold markup. InitMultiLanguage localizes the header,
 * the confirm text and both button labels, defaulting the labels to buy and spectate keys when
 * none are given. Both paths let GlobalSystem randomize the model image when one is assigned, and
 * BtnYes and BtnNo hide the popup before invoking the stored action.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PokerIngameConfirm : MonoBehaviour
{
    #region ClassVariables
    public Button btnYes;
    public Button btnNo;
    public Text txtConfirm;
    public Text txtNotice;
    public Text txtBtnYes;
    public Text txtBtnNo;
    public Image model;

    private Action delegateYes;
    private Action delegateNo;
    #endregion

    #region MethodVariables
    public void Init(string confirm, Action actYes, Action actNo)
    {
        gameObject.SetActive(true);
        delegateYes = actYes;
        delegateNo = actNo;
        // Only the confirm text is set; the header and button labels keep whatever the scene or a
        // previous call left in them.
        txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, "" + confirm);

        if (model != null)
        {
            GlobalSystem.instance.ModelPopRandomChanger(model);
        }
    }

    /// <summary>
    /// Inside this method, the string parameters btnYes and btnNo hide the Button fields of the
    /// same names.
    /// </summary>
    public void InitMultiLanguage(string notice, string confirm, string btnYes, string btnNo, Action actYes, Action actNo, params string[] content)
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
            if (content == null)
                LanguageManager.instance.SafeTranslateText(txtConfirm, confirm);
            else
                LanguageManager.instance.SafeTranslateFormattedText(txtConfirm, confirm, content);
        }

        if (txtBtnYes != null)
        {
            if (!String.IsNullOrEmpty(btnYes))
            {
                LanguageManager.instance.SafeTranslateText(txtBtnYes, btnYes);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtBtnYes, "tableselect_btn_buy");
            }
        }

        if (txtBtnNo != null)
        {
            if (!String.IsNullOrEmpty(btnNo))
            {
                LanguageManager.instance.SafeTranslateText(txtBtnNo, btnNo);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtBtnNo, "tableselect_btn_spect");
            }
        }

        if (model != null)
        {
            GlobalSystem.instance.ModelPopRandomChanger(model);
        }
    }


    public void BtnYes()
    {
        // The popup is hidden first, so a callback that reopens it leaves it visible.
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
