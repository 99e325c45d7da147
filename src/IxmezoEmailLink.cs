/*
 * Runs a popup that collects an email and a password typed twice, validates them, and passes them
 * on for account linking. Init must run first, because it stores the close and validate callbacks
 * and fills every label through the language manager. Btn_Link checks that all three fields are
 * filled, then that the email has a loose valid shape, then that the passwords match, and shows a
 * localized one-button popup at the first failure. On success it writes the email and password
 * into LoginSystem's shared fields, invokes the validate callback and leaves the popup open.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class IxmezoEmailLink : MonoBehaviour {

    public InputField userEmail;
    public InputField linkPassword;
    public InputField linkConfirmPassword;

    // translate
    public Text loginTitleConnect;
    public Text loginForgotPwdSubtitle;
    public Text loginPlaceholderEmail;
    public Text loginPwdHeader;
    public Text loginPlaceholderPwd;
    public Text loginEmailConfirmPwd;
    public Text loginPlaceholderPwdConfirm;
    public Text loginbtnConnect;

    private System.Action closePopup;
    private System.Action validateLinkEmail;

    private bool checkEmailString = false;

    public void Init(System.Action actClosePopup, System.Action actValidateLinkEmail)
    {
        closePopup = actClosePopup;
        validateLinkEmail = actValidateLinkEmail;
        checkEmailString = false; // init again

        // TRANSLATION SUPPORTED
        LanguageManager.instance.SafeTranslateText(loginTitleConnect, "login_title_connect");
        LanguageManager.instance.SafeTranslateText(loginForgotPwdSubtitle, "login_forgot_pwd_subtitle");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderEmail, "login_placeholder_email");
        LanguageManager.instance.SafeTranslateText(loginPwdHeader, "login_pwd_header");
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwd, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginEmailConfirmPwd, "login_email_confirm_pwd");
        // The confirm-password placeholder reuses the same key as the password placeholder, so
        // both show identical text.
        LanguageManager.instance.SafeTranslateText(loginPlaceholderPwdConfirm, "login_placeholder_pwd");
        LanguageManager.instance.SafeTranslateText(loginbtnConnect, "login_btn_connect");
    }

    public void Btn_Close()
    {
        // The callback runs before Destroy so the owner reacts while this object still exists; it
        // throws if Init has not supplied it.
        closePopup();
        Destroy(gameObject);
    }

    public void Btn_Link()
    {
        // check email, registration requires email to be set. Otherwise don't connect
        if (!string.IsNullOrEmpty(userEmail.text) && !string.IsNullOrEmpty(linkPassword.text) && !string.IsNullOrEmpty(linkConfirmPassword.text))
        {
            checkEmailString = false;
            for (int i = 0; i < userEmail.text.Length; i++)
            {
                if (userEmail.text.Contains("@"))
                {
                    if (userEmail.text.Contains(".com") || userEmail.text.Contains(".co.id"))
                    {
                        checkEmailString = true;
                    }
                }
            }

            Debug.Log(" >> API Send-REGISTER IXMEZO - MAKE EMAIL VALIDATION with 'registerEmail.text'.");

            if (!checkEmailString)
            {
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "login_btn_regis","btn_ok");
            } else
            {
                if (linkPassword.text != linkConfirmPassword.text)
                {
                    GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_pwd_confirm_not_match", "btn_ok");
                }
                else
                {
                    Debug.Log("API Login Email registration @ system.s");
                    // Both shared fields must be set before validateLinkEmail runs, because that
                    // callback takes no arguments.
                    LoginSystem.instance.mobileNoLogin = userEmail.text;
                    LoginSystem.instance.verifCodeLogin = linkPassword.text;
                    validateLinkEmail();
                }
            }
        }
        else
        {
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "connect_fill_all_fields", "btn_ok");
            
        }
    }
}
