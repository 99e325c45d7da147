/*
 * Translates five labels once at startup. In Start, it hands each Inspector-assigned Text and its
 * lookup key to LanguageManager.instance.SafeTranslateText, so the wording shown comes from that
 * manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreateCharacterMultiLanguage : MonoBehaviour {
    public Text createcharBtnBrowse;
    public Text createcharPlaceholderFriendCode;
    public Text createcharPlaceholderNick;
    public Text createcharReferralCode;
    public Text btnOk;

    // Use this for initialization
    void Start () {
        // Start runs once, before the first frame update, so LanguageManager.instance has to be
        // set by then.
        LanguageManager.instance.SafeTranslateText(createcharBtnBrowse, "createchar_btn_browse");
        LanguageManager.instance.SafeTranslateText(createcharPlaceholderFriendCode, "createchar_placeholder_friend_code");
        LanguageManager.instance.SafeTranslateText(createcharPlaceholderNick, "createchar_placeholder_nick");
        LanguageManager.instance.SafeTranslateText(createcharReferralCode, "createchar_referral_code");
        LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
    }
}
