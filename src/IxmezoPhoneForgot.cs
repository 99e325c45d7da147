/*
 * Runs a forgot-password popup that takes a phone number and passes it on through a callback set
 * by Init, which also localizes every label. Btn_ForgotPass requires a non-empty number longer
 * than eight characters. On success it marks the login type as phone, stores the number in
 * LoginSystem's shared field, invokes the callback and destroys itself without calling the close
 * callback. Btn_Close calls the close callback first and then destroys the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IxmezoPhoneForgot : MonoBehaviour {

    public InputField inputPhoneNum;

    //Translate List
    public Text loginTitleFgtPwd;
    public Text loginForgotPwdSubtitle;
    public Text loginBtnPhoneNumber;
    public Text loginFgtPwdDesc;
    public Text loginBtnFgtPwd;

    private System.Action closePopup;
    private System.Action validateForgotPassword;

    public void Init(System.Action actClose, System.Action actForgotPassword)
    {
        closePopup = actClose;
        validateForgotPassword = actForgotPassword;

        // TRANSLATION SUPPORTED
        LanguageManager.instance.SafeTranslateText(loginTitleFgtPwd, "login_title_fgt_pwd");
        LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
        LanguageManager.instance.SafeTranslateText(loginBtnPhoneNumber, "login_btn_phone_number");
        LanguageManager.instance.SafeTranslateText(loginFgtPwdDesc, "login_fgt_pwd_desc");
        LanguageManager.instance.SafeTranslateText(loginBtnFgtPwd, "login_btn_fgt_pwd");
    }

    public void Btn_Close()
    {
        closePopup();
        Destroy(gameObject);
    }

    public void Btn_ForgotPass()
    {
        if (!string.IsNullOrEmpty(inputPhoneNum.text))
        {
            // Only length is checked, not digits: 9 characters such as '081234567' pass, while 8
            // fail with the login_fail_phone popup.
            if (inputPhoneNum.text.Length > 8)
            {
                StaticData.loginType = EnumData.LoginType.phone;
                Debug.Log("API forgot password PHONE to servers");
                LoginSystem.instance.mobileNoLogin = inputPhoneNum.text;
                validateForgotPassword();
                Destroy(gameObject);
            }
            else
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fail_phone", "btn_ok");
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_fill_phone_number", "btn_ok");
        }
    }
}
