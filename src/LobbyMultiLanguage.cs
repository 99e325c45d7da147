/*
 * Localizes a screen's icons and one banner once at startup. For each of eight Image slots, Start
 * passes the Image, its Inspector-filled Sprite array and the flag true to
 * LanguageManager.instance.AssetMultilanguageChanger, which decides what the Image ends up
 * showing. The banner Text then goes through SafeTranslateText with its key. Each Image must be
 * paired with its own array, because that pairing is fixed in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyMultiLanguage : MonoBehaviour
{
    public Text lobbyBtnInvite;
    public Text lobbyChat;
    public Text lobbyBtnJackpot;
    public Text lobbyBtnSwitchGames;
    public Text lobbyBtnInbox;
    public Text lobbyBtnSetting;
    public Text lobbyBtnRank;
    public Text lobbyBtnAchievement;

    public Text popupBannerNotif;

    [Header("Icon Achievement")]
    public Image iconAchievement;
    /// <summary>
    /// Each array holds the sprite variants for one icon; the order and length must be whatever
    /// AssetMultilanguageChanger expects.
    /// </summary>
    public Sprite[] iconAchievementSprite;
    [Header("Icon Jackpot")]
    public Image iconJackpot;
    public Sprite[] iconJackpotSprite;
    [Header("Icon Rank")]
    public Image iconRank;
    public Sprite[] iconRankSprite;
    [Header("Icon Invite")]
    public Image iconInvite;
    public Sprite[] iconInviteSprite;
    [Header("Icon Inbox")]
    public Image iconInbox;
    public Sprite[] iconInboxSprite;
    [Header("Icon Setting")]
    public Image iconSetting;
    public Sprite[] iconSettingSprite;
    [Header("Icon Chat")]
    public Image iconChat;
    public Sprite[] iconChatSprite;
    [Header("Icon Switch Game")]
    public Image iconSwitchGame;
    public Sprite[] iconSwitchGameSprite;

    // Use this for initialization
    void Start()
    {
        // All eight icons here pass true, whereas the poker and QR images pass false; what the
        // flag changes is decided inside AssetMultilanguageChanger.
        LanguageManager.instance.AssetMultilanguageChanger(iconAchievement, iconAchievementSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconJackpot, iconJackpotSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconRank, iconRankSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconInvite, iconInviteSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconInbox, iconInboxSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconSetting, iconSettingSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconChat, iconChatSprite, true);
        LanguageManager.instance.AssetMultilanguageChanger(iconSwitchGame, iconSwitchGameSprite, true);

        LanguageManager.instance.SafeTranslateText(popupBannerNotif, "popup_banner_notif");
    }
}
