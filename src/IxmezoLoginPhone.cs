/*
 * Drives a phone-number login popup whose buttons close it, submit the number and password, or
 * switch to the change-password or forgot-password popup. Init stores the four callbacks and
 * translates the labels, and it must run first because every handler calls a stored callback.
 * Btn_Login checks the fields locally, records phone as the login type and copies the values into
 * LoginSystem before calling back for validation. The close and switch handlers call their
 * callback before destroying this popup.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IxmezoLoginPhone : MonoBehaviour {

    public InputField loginPhone;
    public InputField loginPassword;

    //Translate List
    public Text loginEmailTitle;
    public Text loginForgotPwdSubtitle;
    public Text loginPlaceholderPhoneNumber;
    public Text loginPwdHeader;
    public Text loginPlaceholderPwd;
    public Text loginTitleLogin;
    public Text loginBtnFgtPwd;
    public Text loginBtnChngPwd;

    private System.Action validateLogin;
    private System.Action closePopupLogin;
    private System.Action openPopupChangePassword;
    private System.Action openPopupForgotPassword;

    public void Init(System.Action actClose, System.Action actLoginValidate, System.Action actChangePassword, System.Action actForgotPassword)
    {
        closePopupLogin = actClose;
        validateLogin = actLoginValidate;
        openPopupChangePassword = actChangePassword;
        openPopupForgotPassword = actForgotPassword;

        // TRANSLATION SUPPORTED
        LanguageManager.instance.SafeTranslateText(loginEmailTitle, "login_email_title");
        LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPhoneNumber, "login_placeholder_phone_number");
        LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginTitleLogin, "login_title_login");
        LanguageManager.instance.SafeTranslateText(loginBtnFgtPwd, "login_btn_fgt_pwd");
        LanguageManager.instance.SafeTranslateText(loginBtnChngPwd, "login_btn_chng_pwd");
    }

    public void Btn_Close()
    {
        closePopupLogin();
        Destroy(gameObject);
    }

    public void Btn_Login()
    {
        if (!string.IsNullOrEmpty(loginPhone.text) && !string.IsNullOrEmpty(loginPassword.text))
        {
            // Example: a 9-digit number with password "1234" passes, while an 8-digit number or a
            // 3-character password falls through to the failure popup.
            if(loginPhone.text.Length > 8 && loginPassword.text.Length >= 4)
            {
                StaticData.loginType = EnumData.LoginType.phone;
                Debug.Log("API Login PHONE validation @ system.s");
                // The values are stored on LoginSystem before validateLogin runs, so they are
                // already set when it is called.
                LoginSystem.instance.mobileNoLogin = loginPhone.text;
                LoginSystem.instance.verifCodeLogin = loginPassword.text;
                validateLogin();
            }
            else
            {
                // Phone must be above 8 length and verification above 3 characters
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_phone_pwd_fail","btn_ok");
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtn(string.Empty, "Please fill all fields");
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
        }
    }

    public void Btn_ForgotPass()
    {
        // Destroy is deferred to the end of the frame, so the callback runs while this popup still
        // exists; the same holds for Btn_Close and Btn_ChangePass.
        openPopupForgotPassword();
        Destroy(gameObject);
    }

    public void Btn_ChangePass()
    {
        openPopupChangePassword();
        Destroy(gameObject);
    }
}
