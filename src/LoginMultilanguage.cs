/*
 * Sets a screen's wording once at startup: Start hands each Inspector-assigned Text and its lookup
 * key to LanguageManager.instance.SafeTranslateText. The calls cover registration, phone-number
 * login, a verification popup and a guest warning popup. Each call is independent, so their order
 * only matters where two calls target the same Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMultilanguage : MonoBehaviour {
    public Text connectTitleregister;
    public Text loginRegisPhonePlacholder;
    public Text loginBtnOkPhone;
    public Text loginTitleLogin;
    public Text loginBtnPhoneNumber;
    public Text logintextEula;
    public Text loginPopupVerifBtnOk;
    public Text loginPopupVerifBtnResend;
    public Text loginPopupVerifTitle;
    public Text loginVerifPhone;
    public Text globalTitleWarning;
    public Text PopupGuestWarningContent;
    public Text btnOk;
    public Text loginGuestWarningCancel;


    // Use this for initialization
    void Start()
    {
        LanguageManager.instance.SafeTranslateText(connectTitleregister, "connect_title_register");
        // The key is spelled placeholder even though the field name is not; it is the string key,
        // not the field name, that the manager receives.
        LanguageManager.instance.SafeTranslateText(loginRegisPhonePlacholder, "login_regis_phone_placeholder");
        LanguageManager.instance.SafeTranslateText(loginBtnOkPhone, "login_btn_ok_phone");
        LanguageManager.instance.SafeTranslateText(loginTitleLogin, "login_title_login");
        LanguageManager.instance.SafeTranslateText(loginBtnPhoneNumber, "login_btn_phone_number");
        LanguageManager.instance.SafeTranslateText(logintextEula, "login_text_eula");
        LanguageManager.instance.SafeTranslateText(loginPopupVerifBtnOk, "login_popup_verif_btn_ok");
        LanguageManager.instance.SafeTranslateText(loginPopupVerifBtnResend, "login_popup_verif_btn_resend");
        LanguageManager.instance.SafeTranslateText(loginPopupVerifTitle, "login_popup_verif_title");

        LanguageManager.instance.SafeTranslateText(loginPopupVerifTitle, "login_popup_verif_title");

        LanguageManager.instance.SafeTranslateText(globalTitleWarning, "global_title_warning");
        LanguageManager.instance.SafeTranslateText(PopupGuestWarningContent, "popup_guest_warning_content");
        // This label uses the shared btn_ok key that other screens also pass, so one table entry
        // drives every such OK button.
        LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
        LanguageManager.instance.SafeTranslateText(loginGuestWarningCancel, "login_guest_warning_cancel");
    }
}
