/*
 * Drives a reusable popup with one button, shown and hidden by toggling its object. Init writes
 * literal texts in white color markup and can swap the button sprite. InitMultiLanguage resolves
 * the texts through LanguageManager keys, with defaults for an empty header or button key.
 * BtnSingle hides the popup and invokes the stored action, first asking the application to quit
 * when the current scene is "Loading".
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PokerGlobalSingleButton : MonoBehaviour
{
    #region ClassVariables
    public Text txtNotice;
    public Text txtConfirm;
    public Text txtButton;
    public Image imageSingle;

    private Action delegateSingle;
    #endregion

    #region MethodVariables
    public void Init(string notice, string confirm, Action actSingle, Sprite spriteSingle)
    {
        gameObject.SetActive(true);
        delegateSingle = actSingle;

        // A null sprite keeps the current sprite.
        if (spriteSingle != null)
        {
            imageSingle.sprite = spriteSingle;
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
            if (!String.IsNullOrEmpty(confirm))
            {
                txtConfirm.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, "" + confirm);
            }
        }
        // This is set without a null check, unlike the two texts above.
        txtButton.text = "OK";
    }

    public void InitMultiLanguage(string notice, string confirm, string btnText, Action actSingle, params string[] content)
    {
        gameObject.SetActive(true);
        delegateSingle = actSingle;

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
            // Passing no extra arguments yields an empty params array rather than null, so the
            // formatted translation is used.
            if (content == null)
                LanguageManager.instance.SafeTranslateText(txtConfirm, confirm);
            else
                LanguageManager.instance.SafeTranslateFormattedText(txtConfirm, confirm, content);
        }

        if (txtButton != null)
        {
            if (!String.IsNullOrEmpty(btnText))
            {
                LanguageManager.instance.SafeTranslateText(txtButton, btnText);
            }
            else
            {
                LanguageManager.instance.SafeTranslateText(txtButton, "btn_ok");
            }
        }
    }

    public void BtnSingle()
    {
        if(SceneUtility.currentScene == "Loading")
        {
            Debug.Log("EXIT APPLICATION");
            // Execution continues after the quit request, so the popup is still hidden and the
            // action is still invoked.
            Application.Quit();
        }
        gameObject.SetActive(false);
        delegateSingle();
    }
    #endregion
}
