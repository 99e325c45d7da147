/*
 * Static fields that any scene reads or writes for the whole session, grouped as settings, player,
 * lobby, shop, emoticon, game and reconnect state. Static initializers create the lists and
 * settings objects before the class is first used, so these start empty rather than null, while
 * overlaySelected and selectedTableData start null. The class has no methods, so resetting a group
 * means assigning its fields one by one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data shared by every scene for the whole session.
/// </summary>
public static class StaticData
{
    /// <summary>
    /// Holds the chosen game; the single instance below lasts the whole session, and its
    /// selectedGame stays null until it is assigned.
    /// </summary>
    public class GameSelectedSummary
    {
        public GameAvailableData selectedGame;
    }

    #region Settings
    public static string key = "YOUR_APP_KEY";
    public static string MD5KeySecret = "YOUR_MD5_KEY_SECRET";
    /// <summary>
    /// A bare file name with no scheme or host, the form that NetworkUtility.ConstructBackendURL
    /// appends after the backend root.
    /// </summary>
    public static string apiLoginGuest = "telvifenLoginGuest.php";
    public static string dataPath = "player_data.json";
    public static bool allowDebugging = true;
    public static int maxWidthResolution = 256;
    public static int maxHeightResolution = 256;
    /// <summary>
    /// Starts as android whatever the build target; NetworkUtility.GetPlatformId picks ios under
    /// UNITY_IOS, but nothing here changes this field.
    /// </summary>
    public static EnumData.PlatformType platformType = EnumData.PlatformType.android;
    public static EnumData.LanguageType language = EnumData.LanguageType.english;
    /// <summary>
    /// SoundUtility mutes from isMusicON and isSoundON and writes them in turnBGM and turnSFX;
    /// PlayBGM returns early for a clip that is already playing, so changing the flag alone does
    /// not update that clip's mute.
    /// </summary>
    public static SettingData localSettingData = new SettingData();
    public static InitialData initialData = new InitialData();
    #endregion

    #region Player
    /// <summary>
    /// Player strings start as string.Empty and ints start at 0, so an unset value is tested
    /// against empty or zero, not null.
    /// </summary>
    public static string apiSession = string.Empty;
    public static string notificationId = string.Empty;
    public static EnumData.LoginType loginType = EnumData.LoginType.empty;
    public static int playerId;
    public static string userName = string.Empty;
    public static string userMail = string.Empty;
    public static string playerMobile = string.Empty;
    public static string playerAvatar = string.Empty;
    public static string playerBadge = string.Empty;
    public static string facebookId = string.Empty;
    public static string googleId = string.Empty;
    public static string referralCode = string.Empty;
    public static string titleName = string.Empty;
    public static int titleId;
    public static int achievementId;
    public static bool isHideStatus;
    public static bool isFirstTime = true;
    public static bool isCreateCharacterSuccess;
    public static List<CurrencyData> listStaticCurrency = new List<CurrencyData>();
    /// <summary>
    /// These three start as fresh instances with id 0, so reading them before any profile data
    /// arrives gives 0 rather than a null reference.
    /// </summary>
    public static PokerProfileCustomizeFrameData frameData = new PokerProfileCustomizeFrameData();
    public static PokerProfileCustomizeTableData tableData = new PokerProfileCustomizeTableData();
    public static PokerProfileCustomizeDealerData dealerData = new PokerProfileCustomizeDealerData();
    /// <summary>
    /// Same element type as PokerProfileCustomizeAllListData.TitleList, so that list can be
    /// assigned here directly.
    /// </summary>
    public static List<PokerProfileCustomizeTitleData> ListTitle = new List<PokerProfileCustomizeTitleData>();
    #endregion

    #region Lobby
    public static EnumData.PopupState popupState = EnumData.PopupState.off;
    /// <summary>
    /// A static reference outlives scene loads, but its GameObject may not; Unity's overloaded ==
    /// then reports a destroyed object as null.
    /// </summary>
    public static GameObject overlaySelected;
    public static string socketLobby = string.Empty;
    public static string listFriend = string.Empty;
    public static int chatCount;
    public static bool isBannedChat;
    public static bool statusMail;
    public static bool statusAchievement;
    /// <summary>
    /// These two and isBannerOrVideoFirstTime start true; the other lobby flags start false.
    /// </summary>
    public static bool isShowDailyLogin = true;
    public static bool isShowDailySpin = true;
    public static bool isSpinAvailable;
    public static bool isShowMGM;
    public static bool isShowExchangeRewards;
    public static bool isBannerOrVideoFirstTime = true;
    public static bool isDontShowBannerOrVideo;
    public static EnumData.CurrencyType chipBagType = EnumData.CurrencyType.silver;
    public static long chipBagValue;
    public static int signalStatus;
    public static List<MailData> listMail = new List<MailData>();
    public static List<EventData> listEventData = new List<EventData>();
    public static List<AnnouncementData> listGlobalAnnouncement = new List<AnnouncementData>();
    public static List<GameAvailableData> listGameAvailableData = new List<GameAvailableData>();
    public static GameSelectedSummary gameSelectedSummary = new GameSelectedSummary();
    public static List<BadgeAchievementData> badgeList = new List<BadgeAchievementData>();
    public static List<string> urlBadgeList = new List<string>();
    public static List<AchievementData> listAchievementDataCoins = new List<AchievementData>();
    public static List<AchievementData> listAchievementDataTitle = new List<AchievementData>();
    public static JackpotData jackpotData = new JackpotData();
    #endregion

    #region Shop
    public static bool isShopEnable;
    public static bool isShopUpdatedByServer;
    public static bool isBuyProcess;
    public static EnumData.CurrencyType clickedCurrency = EnumData.CurrencyType.silver;
    public static List<SKUData> listSKU = new List<SKUData>();
    #endregion

    #region Emoticon
    public static bool isEmotSelf;
    public static List<EmoticonData> listEmotItem = new List<EmoticonData>();
    public static List<EmoticonData> listTopEmot = new List<EmoticonData>();
    public static List<EmoticonData> listTopItem = new List<EmoticonData>();
    public static List<EmoticonData> listTopGift = new List<EmoticonData>();
    #endregion

    #region Game
    public static EnumData.PokerType gameType = EnumData.PokerType.regular;
    /// <summary>
    /// Typed as GameTableData, so it may hold a PrivateGameTableData, whose room fields can be read
    /// only through a cast.
    /// </summary>
    public static GameTableData selectedTableData;
    public static List<GameTableData> listTableSitAndGo = new List<GameTableData>();
    public static string socketTarget = string.Empty;
    public static bool isPrivateRoom;
    public static int privateRoomID;
    public static bool changeTable;
    public static int zoneIdSNG;
    public static int zoneIdTournament;
    public static int tournamentId;
    public static int dealerId;
    public static int currentPlayer;
    #endregion

    #region Reconnect
    /// <summary>
    /// The reconnect fields start false, zero or empty; reconnectStatus and reconnectIsExist are
    /// plain ints, so whatever code fills them sets their meaning.
    /// </summary>
    public static bool isReconnecting;
    public static int reconnectStatus;
    public static int reconnectIsExist;
    public static string reconnectMessage = string.Empty;
    public static int reconnectGameId;
    public static string reconnectGameUrl = string.Empty;
    public static int reconnectGamePort;
    public static string reconnectGameToken = string.Empty;
    public static long reconnectPotValue;
    public static long reconnectJackpotValue;
    public static List<string> reconnectCommCards = new List<string>();
    public static List<ReconnectPlayerActionData> reconnectPlayerList = new List<ReconnectPlayerActionData>();
    #endregion
}
