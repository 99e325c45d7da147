/*
 * Drives a registration popup: Init stores three callbacks and localizes its labels, and the
 * button handlers close the popup, switch to the login popup, or check the entered email and
 * passwords. Btn_Close and Btn_OpenLoginPop invoke their callback and then destroy the popup
 * object. Btn_Register shows a localized single-button popup for each failed check. Once every
 * check passes, it copies the email and password into LoginSystem.instance and invokes the
 * validation callback. Init must run before any button handler, because each handler invokes a
 * stored action without a null check.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class IxmezoRegister : MonoBehaviour
{
    #region ClassVariables
    [Header("INPUT FIELD")]
    public InputField registerEmail;
    public InputField registerPassword;
    public InputField registerConfirmPassword;
    [Space(10)]

    [Header("TEXT")]
    public Text loginEmailRegisTitle;
    public Text loginForgotPwdSubtitle;
    public Text loginPlaceholerEmail;
    public Text loginPwdHeader;
    public Text loginPlaceholderPwd;
    public Text loginEmailConfirmPwd;
    public Text loginPlaceholderPwdConfirm;
    public Text loginEmailBtnRegis;
    public Text loginEmailBtnLogin;
    public Text loginWarningEmailRegis;

    private Action closeRegister;
    private Action openLoginPopup;
    private Action validateRegister;

    /// <summary>
    /// Set by the format check in Btn_Register and reset to false both in Init and at the start of
    /// every check, so an earlier result never carries over.
    /// </summary>
    private bool checkEmailString;
    #endregion

    #region MethodVariables
    public void Init(Action actCloseRegister, Action actOpenPopLogin, Action actValidateRegister)
    {
        closeRegister = actCloseRegister;
        openLoginPopup = actOpenPopLogin;
        validateRegister = actValidateRegister;
        checkEmailString = false;

        //Login comp
        LanguageManager.instance.SafeTranslateText(loginEmailRegisTitle, "login_email_regis_title");
        LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
        LanguageManager.instance.SafeTranslateText(loginPlaceholerEmail, "login_placeholder_email");
        LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginEmailConfirmPwd, "login_email_confirm_pwd");
        // The confirm-password placeholder reuses the same key as the password placeholder.
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwdConfirm, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginEmailBtnRegis, "login_email_btn_regis");
        LanguageManager.instance.SafeTranslateText(loginEmailBtnLogin, "login_email_btn_login");
        LanguageManager.instance.SafeTranslateText(loginWarningEmailRegis, "login_warning_email_regis");
    }

    public void Btn_Close()
    {
        closeRegister();
        // Unity destroys the object at the end of the frame, so the callback above has already run
        // by then.
        Destroy(gameObject);
    }

    public void Btn_OpenLoginPop()
    {
        openLoginPopup();
        Destroy(gameObject);
    }

    public void Btn_Register()
    {
        if (!String.IsNullOrEmpty(registerEmail.text) && !String.IsNullOrEmpty(registerPassword.text) && !String.IsNullOrEmpty(registerConfirmPassword.text))
        {
            Debug.Log(" >> validate the email format..");
            checkEmailString = false;
            for (int i = 0; i < registerEmail.text.Length; i++)
            {   
                if (registerEmail.text.Contains("@"))
                {
                    if (registerEmail.text.Contains(".com") || registerEmail.text.Contains(".co.id"))
                    {
                        checkEmailString = true;
                    }
                }
            }

            Debug.Log(" >> API Send-REGISTER IXMEZO - MAKE EMAIL VALIDATION with 'registerEmail.text'.");
            if (!checkEmailString)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(String.Empty, "login_btn_regis", "btn_ok", null);
            }
            else
            {
                // This is checked only after the format passes, so a bad email shows the format
                // popup even when the passwords also differ.
                if (registerPassword.text != registerConfirmPassword.text)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(String.Empty, "connect_pwd_confirm_not_match", "btn_ok", null);
                }
                else
                {
                    Debug.Log("API Login Email registration @ system.s");
                    // Both values are written to LoginSystem.instance before validateRegister is
                    // invoked, so they are in place when the callback runs.
                    LoginSystem.instance.mobileNoLogin = registerEmail.text;
                    LoginSystem.instance.verifCodeLogin = registerPassword.text;
                    validateRegister();
                }
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(String.Empty, "connect_fill_all_fields", "btn_ok", null);
        }
    }
    #endregion
}
