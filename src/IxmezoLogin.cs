/*
 * Drives an email-and-password login popup. Init stores three callbacks from the caller and
 * translates the popup's labels. The button handlers then either close the popup, hand the entered
 * values to LoginSystem and call back for validation, or only log the forgot-password press. Init
 * must run before any button is pressed, because the handlers invoke the stored callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IxmezoLogin : MonoBehaviour {

    public InputField loginEmail;
    public InputField loginPassword;

    //Translate List
    public Text loginEmailTitle;
    public Text loginForgotPwdSubtitle;
    public Text loginPlaceholderEmail;
    public Text loginPwdHeader;
    public Text loginPlaceholderPwd;
    public Text loginTitleLogin;
    public Text loginBtnFgtPwd;

    //Action
    private System.Action closeLogin;
    private System.Action validateLogin;
    private System.Action forgotPassword;

    public void Init(System.Action actCloseLogin, System.Action actValidateLogin, System.Action actForgotPassword)
    {
        closeLogin = actCloseLogin;
        validateLogin = actValidateLogin;
        forgotPassword = actForgotPassword;

        // TRANSLATION SUPPORTED
        LanguageManager.instance.SafeTranslateText(loginEmailTitle, "login_email_title");
        LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderEmail, "login_placeholder_email");
        LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginTitleLogin, "login_title_login");
        LanguageManager.instance.SafeTranslateText(loginBtnFgtPwd, "login_btn_fgt_pwd");
    }

    public void Btn_Close()
    {
        // Destroy only takes effect at the end of the frame, so closeLogin still runs while this
        // object exists.
        Destroy(gameObject);
        closeLogin.Invoke();
    }

    public void Btn_Login()
    {
        // Both fields only have to be non-empty; unlike the phone popup, there is no length check
        // here.
        if (!string.IsNullOrEmpty(loginEmail.text) && !string.IsNullOrEmpty(loginPassword.text))
        {
            StaticData.loginType = EnumData.LoginType.ixmezo;
            Debug.Log("API Login PHONE validation @ system.s");
            // The email text goes into mobileNoLogin and the password into verifCodeLogin before
            // validateLogin is invoked, so both are already set when the callback runs.
            LoginSystem.instance.mobileNoLogin = loginEmail.text;
            LoginSystem.instance.verifCodeLogin = loginPassword.text;
            validateLogin.Invoke();
        }
        else
        {
            Debug.Log("MUST FILL ALL FIELD");
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields","btn_ok");
        }
    }

    public void Btn_ForgotPass()
    {
        Debug.Log("Forgot email password");
    }
}
