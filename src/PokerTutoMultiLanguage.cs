/*
 * Localizes a tutorial table screen once at startup. Start sends each label Text with its key to
 * LanguageManager.instance.SafeTranslateText. It reuses the normal table keys for the fold, check,
 * call and raise buttons across their plain, Init and Tutorial copies. It then passes four raise
 * Images to AssetMultilanguageChanger, all with the same single sprite array and the flag false.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerTutoMultiLanguage : MonoBehaviour
{
    public Text pokerSitHere;
    public Text pokerBtnFold;
    public Text pokerBtnCheck;
    public Text pokerBtnCall;
    public Text pokerBtnRaise;
    public Text pokertutoPopupWelcome;
    public Text btnOkWelcome;
    public Text pokertutoClickAnywhere;
    public Text pokertutoRaiseText;
    public Text globalTitleNotice;
    public Text pokertutoFinishTuto;
    public Text btnOkFinish;
    public Text btnOkIntro;
    public Text pokerTableMainPot;
    public Text pokerTableTotalSidePot;
    public Text pokertutoAskShareFb;
    public Text pokerBtnYes;
    public Text pokerConfirmBtnNo;
    public Text pokertutoPeekingCard;
    public Text btnOkPeek;
    /// <summary>
    /// The Init and Tutorial copies of the buttons are separate Text objects, each assigned in the
    /// Inspector and translated one by one.
    /// </summary>
    public Text pokerBtnFoldInit;
    public Text pokerBtnCheckInit;
    public Text pokerBtnRaiseInit;
    public Text pokerBtnFoldTutorial;
    public Text pokerBtnCheckTutorial;
    public Text pokerBtnCallTutorial;

    public Image pokerImageRaiseTutorial;
    public Image pokerImageRaiseTutorialInactive;
    public Image imageRaise;
    public Image imageRaiseInactive;
    /// <summary>
    /// This one array serves all four raise Images below, so they all receive the same set of
    /// sprites.
    /// </summary>
    public Sprite[] imageRaiseSprite;
    
    // Use this for initialization
    void Start()
    {
        // Start runs once before the first frame, so LanguageManager.instance must already exist.
        LanguageManager.instance.SafeTranslateText(pokerSitHere, "poker_sit_here");
        LanguageManager.instance.SafeTranslateText(pokerBtnFold, "poker_btn_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnCheck, "poker_btn_check");
        LanguageManager.instance.SafeTranslateText(pokerBtnCall, "poker_btn_call");
        LanguageManager.instance.SafeTranslateText(pokerBtnRaise, "poker_btn_raise");
        LanguageManager.instance.SafeTranslateText(pokertutoPopupWelcome, "pokertuto_popup_welcome");
        // The welcome, finish, intro and peek popups each have their own OK Text, all reading
        // btn_ok.
        LanguageManager.instance.SafeTranslateText(btnOkWelcome, "btn_ok");
        LanguageManager.instance.SafeTranslateText(pokertutoClickAnywhere, "pokertuto_click_anywhere");
        LanguageManager.instance.SafeTranslateText(pokertutoRaiseText, "pokertuto_raise_text");
        LanguageManager.instance.SafeTranslateText(globalTitleNotice, "global_title_notice");
        LanguageManager.instance.SafeTranslateText(pokertutoFinishTuto, "pokertuto_finish_tuto");
        LanguageManager.instance.SafeTranslateText(btnOkFinish, "btn_ok");
        LanguageManager.instance.SafeTranslateText(btnOkIntro, "btn_ok");
        
        
        LanguageManager.instance.SafeTranslateText(pokerTableMainPot, "poker_table_main_pot");
        LanguageManager.instance.SafeTranslateText(pokerTableTotalSidePot, "poker_table_total_side_pot");
        // The Init copies reuse the plain button keys. The Init set has raise but no call, while
        // the Tutorial set has call but no raise.
        LanguageManager.instance.SafeTranslateText(pokerBtnFoldInit, "poker_btn_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnCheckInit, "poker_btn_check");
        LanguageManager.instance.SafeTranslateText(pokerBtnRaiseInit, "poker_btn_raise");
        LanguageManager.instance.SafeTranslateText(pokerBtnFoldTutorial, "poker_btn_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnCheckTutorial, "poker_btn_check");
        LanguageManager.instance.SafeTranslateText(pokerBtnCallTutorial, "poker_btn_call");
        // The share prompt takes its yes and no labels from the same keys as the table's confirm
        // dialogs.
        LanguageManager.instance.SafeTranslateText(pokertutoAskShareFb, "pokertuto_ask_share_fb");
        LanguageManager.instance.SafeTranslateText(pokerBtnYes, "poker_btn_yes");
        LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNo, "poker_confirm_btn_no");
        LanguageManager.instance.SafeTranslateText(pokertutoPeekingCard, "pokertuto_peeking_card");
        LanguageManager.instance.SafeTranslateText(btnOkPeek, "btn_ok");

        // All four image calls pass false, like the main table's raise images.
        LanguageManager.instance.AssetMultilanguageChanger(pokerImageRaiseTutorial, imageRaiseSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(pokerImageRaiseTutorialInactive, imageRaiseSprite, false);

        LanguageManager.instance.AssetMultilanguageChanger(imageRaise, imageRaiseSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(imageRaiseInactive, imageRaiseSprite, false);
    }
}
