/*
 * Applies localized text and images to a table screen once at startup. Start passes every label
 * Text with its key to LanguageManager.instance.SafeTranslateText, grouped as action buttons,
 * settings menu, pot labels, player stats, shop and convert dialogs, and stand-up and rematch
 * notices. It then hands the two raise Images and their sprite arrays to AssetMultilanguageChanger
 * with the flag false. Several Texts share one key, so a single table entry can drive many labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerMultiLanguage : MonoBehaviour
{
    public Text pokerBtnTip;
    /// <summary>
    /// The overlay copy of the tip button reads the same poker_btn_tip key, so both labels get the
    /// same entry.
    /// </summary>
    public Text pokerBtnTipOverlay;
    public Text pokerBtnCallAny;
    public Text pokerBtnCheck;
    public Text pokerBtnCheckFold;
    public Text pokerBtnFold;
    public Text pokerBtnRaise;
    public Text pokerBtnAllIn;
    public Text pokerBtnCall;
    public Text pokerBtnCheckManual;
    public Text pokerBtnFoldManual;
    public Text pokerBtnHistory;
    public Text pokerSettingStandup;
    /// <summary>
    /// Each setting label has a Cover twin with its own _cover key, so the two can be worded
    /// differently in the table.
    /// </summary>
    public Text pokerSettingStandupCover;
    public Text pokerSettingLobby;
    public Text pokerSettingLobbyCover;
    public Text pokerChngTable;
    public Text pokerChngTableCover;
    public Text pokerSettingHands;
    public Text pokerSettingInvite;
    public Text pokerSettingSound;
    public Text pokerSettingMusic;
    public Text pokerTableMainPot;
    public Text pokerTableTotalSidePot;
    public Text pokerBtnHistorySelected;

    /// <summary>
    /// The stats labels use keys without a poker prefix: highest_win, total_games, win_ratio and
    /// best_card.
    /// </summary>
    public Text highestWin;
    public Text totalGames;
    public Text winRatio;
    public Text bestCard;

    public Text pokershopTitleBuy;
    public Text shopTitleConvert;
    public Text pokerToggleConvert;
    public Text pokershopToogleBuy;
    public Text pokershopSilver;
    public Text pokershopGold;
    public Text pokershopDiamond;
    public Text pokershopTitleSubtitle;
    /// <summary>
    /// The four convert buttons, left, right and their covers, all read shop_btn_convert.
    /// </summary>
    public Text shopBtnConvertL;
    public Text shopBtnConvertR;
    public Text shopBtnConvertCoverL;
    public Text shopBtnConvertCoverR;
    public Text pokershopAskConvert;
    public Text pokerBtnYes;
    public Text pokerConfirmBtnNo;
    public Text globalTitleNoticeConvert;
    public Text shopConvertFail;
    public Text btnOk;
    public Text shopConvertSucc;

    public Text globalTitleNoticeStandup;
    public Text pokerAskStandUp;
    public Text pokerBtnYesStandup;
    public Text pokerConfirmBtnNoStandup;


    /// <summary>
    /// This title shares global_title_notice with the convert notice, while the stand-up title has
    /// a key of its own.
    /// </summary>
    public Text globalTitleNoticeRematchmaking;
    public Text pokerRematchmakingTable;
    public Text btnRetry;

    public Image imageRaise;
    public Image imageRaiseNotActive;

    /// <summary>
    /// These are the sprite variants handed to AssetMultilanguageChanger for the two raise images;
    /// fill them in the Inspector in the order it expects.
    /// </summary>
    public Sprite[] imageRaiseSprite;
    public Sprite[] imageRaiseNotActiveSprite;

    // Use this for initialization
    void Start()
    {
        // Labels are set only here, once per component when Start runs.
        LanguageManager.instance.SafeTranslateText(pokerBtnTip, "poker_btn_tip");
        LanguageManager.instance.SafeTranslateText(pokerBtnTipOverlay, "poker_btn_tip");
        LanguageManager.instance.SafeTranslateText(pokerBtnCallAny, "poker_btn_call_any");
        LanguageManager.instance.SafeTranslateText(pokerBtnCheck, "poker_btn_check");
        LanguageManager.instance.SafeTranslateText(pokerBtnCheckFold, "poker_btn_check_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnFold, "poker_btn_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnRaise, "poker_btn_raise");
        LanguageManager.instance.SafeTranslateText(pokerBtnAllIn, "poker_btn_all_in");
        LanguageManager.instance.SafeTranslateText(pokerBtnCall, "poker_btn_call");
        // The manual check and fold buttons reuse the same keys as the automatic ones above.
        LanguageManager.instance.SafeTranslateText(pokerBtnCheckManual, "poker_btn_check");
        LanguageManager.instance.SafeTranslateText(pokerBtnFoldManual, "poker_btn_fold");
        LanguageManager.instance.SafeTranslateText(pokerBtnHistory, "poker_btn_history");
        LanguageManager.instance.SafeTranslateText(pokerSettingStandup, "poker_setting_standup");
        LanguageManager.instance.SafeTranslateText(pokerSettingStandupCover, "poker_setting_standup_cover");
        LanguageManager.instance.SafeTranslateText(pokerSettingLobby, "poker_setting_lobby");
        LanguageManager.instance.SafeTranslateText(pokerSettingLobbyCover, "poker_setting_lobby_cover");
        // The field says Chng, but the key carries the setting segment, poker_setting_chng_table;
        // it is the key that must match the table, not the field.
        LanguageManager.instance.SafeTranslateText(pokerChngTable, "poker_setting_chng_table");
        LanguageManager.instance.SafeTranslateText(pokerChngTableCover, "poker_setting_chng_table_cover");
        LanguageManager.instance.SafeTranslateText(pokerSettingHands, "poker_setting_hands");
        LanguageManager.instance.SafeTranslateText(pokerSettingInvite, "poker_setting_invite");
        LanguageManager.instance.SafeTranslateText(pokerSettingSound, "poker_setting_sound");
        LanguageManager.instance.SafeTranslateText(pokerSettingMusic, "poker_setting_music");
        LanguageManager.instance.SafeTranslateText(pokerTableMainPot, "poker_table_main_pot");
        LanguageManager.instance.SafeTranslateText(pokerTableTotalSidePot, "poker_table_total_side_pot");
        
        // The selected state of the history button shows the same poker_btn_history text as the
        // normal one.
        LanguageManager.instance.SafeTranslateText(pokerBtnHistorySelected, "poker_btn_history");
        LanguageManager.instance.SafeTranslateText(highestWin, "highest_win");
        LanguageManager.instance.SafeTranslateText(totalGames, "total_games");
        LanguageManager.instance.SafeTranslateText(winRatio, "win_ratio");
        LanguageManager.instance.SafeTranslateText(bestCard, "best_card");

        LanguageManager.instance.SafeTranslateText(pokershopTitleBuy, "pokershop_title_buy");
        LanguageManager.instance.SafeTranslateText(shopTitleConvert, "shop_title_convert");
        LanguageManager.instance.SafeTranslateText(pokerToggleConvert, "poker_toggle_convert");
        // The key is spelled toogle and must stay exactly as the table spells it.
        LanguageManager.instance.SafeTranslateText(pokershopToogleBuy, "pokershop_toogle_buy");
        LanguageManager.instance.SafeTranslateText(pokershopSilver, "pokershop_silver");
        LanguageManager.instance.SafeTranslateText(pokershopGold, "pokershop_gold");
        LanguageManager.instance.SafeTranslateText(pokershopDiamond, "pokershop_diamond");
        LanguageManager.instance.SafeTranslateText(pokershopTitleSubtitle, "pokershop_title_subtitle");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertL, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertR, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverL, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(shopBtnConvertCoverR, "shop_btn_convert");
        LanguageManager.instance.SafeTranslateText(pokershopAskConvert, "pokershop_ask_convert");
        LanguageManager.instance.SafeTranslateText(pokerBtnYes, "poker_btn_yes");
        LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNo, "poker_confirm_btn_no");
        LanguageManager.instance.SafeTranslateText(globalTitleNoticeConvert, "global_title_notice");
        LanguageManager.instance.SafeTranslateText(shopConvertFail, "shop_convert_fail");
        LanguageManager.instance.SafeTranslateText(btnOk, "btn_ok");
        LanguageManager.instance.SafeTranslateText(shopConvertSucc, "shop_convert_succ");

        // The stand-up dialog has its own title key but reuses the yes and no keys of the convert
        // dialog.
        LanguageManager.instance.SafeTranslateText(globalTitleNoticeStandup, "global_title_notice_standup");
        LanguageManager.instance.SafeTranslateText(pokerAskStandUp, "poker_ask_stand_up");
        LanguageManager.instance.SafeTranslateText(pokerBtnYesStandup, "poker_btn_yes");
        LanguageManager.instance.SafeTranslateText(pokerConfirmBtnNoStandup, "poker_confirm_btn_no");

        LanguageManager.instance.SafeTranslateText(globalTitleNoticeRematchmaking, "global_title_notice");
        LanguageManager.instance.SafeTranslateText(pokerRematchmakingTable, "poker_rematchmaking_table");
        // Retry has its own btn_retry key rather than btn_ok.
        LanguageManager.instance.SafeTranslateText(btnRetry, "btn_retry");

        // This runs after all the texts are set. The false flag matches the tutorial and QR images
        // and differs from the lobby icons' true.
        LanguageManager.instance.AssetMultilanguageChanger(imageRaise, imageRaiseSprite, false);
        LanguageManager.instance.AssetMultilanguageChanger(imageRaiseNotActive, imageRaiseNotActiveSprite, false);
    }
}
