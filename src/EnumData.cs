namespace EnumData
{
    // Server coin_type_id / currencyId: 1 silver, 2 gold, 3 diamond (LobbyProfile "case 1: silver", LobbyAchievement chipID)
    public enum CurrencyType
    {
        silver = 1,
        gold = 2,
        diamond = 3
    }

    // Server action / actionType / game_action, matching setActionType: 1 check, 2 call, 3 raise, 4 fold, 5 all-in
    public enum PokerPlayerActionType
    {
        empty = 0,
        check = 1,
        call = 2,
        raise = 3,
        fold = 4,
        all_in = 5,
        waiting = 6
    }

    public enum PokerPlayerStatusType
    {
        waiting = 0,
        active = 1
    }

    // PokerSystem.autoAction starts unset and is tested against empty
    public enum PokerAutoActionType
    {
        empty = 0,
        call_all = 1,
        check = 2,
        check_fold = 3,
        fold = 4
    }

    // Server gameStatus: 0 inactive ("Game status = 0")
    public enum PokerGameStatusType
    {
        inactive = 0,
        active = 1
    }

    // Reconnect "type": 1 regular, otherwise sit and go; LobbyGameTypeSelection.SetGameType(int)
    public enum PokerType
    {
        regular = 1,
        sit_n_go = 2,
        tournament = 3
    }

    // Server winFlag of a winner
    public enum CardCombination
    {
        winnerBig = 1,
        winnerBigJackpot = 2
    }

    // Status of "poker seat fail"
    public enum SeatVerificationIdType
    {
        Missing_Login = 1,
        Player_Already_Sit = 2,
        Not_Enough_Chips = 3
    }

    // Status of "join poker game fail" (2 is handled as banned before it)
    public enum ConnectionVerificationIdType
    {
        Online = 1
    }

    public enum PopupState
    {
        off = 0,
        on = 1
    }

    // Login type sent by name as login_type
    public enum LoginType
    {
        empty = 0,
        guest = 1,
        facebook = 2,
        google_plus = 3,
        ixmezo = 4,
        phone = 5
    }

    public enum PlatformType
    {
        android = 1,
        ios = 2
    }

    // LanguageManager choosenLanguage (1 by default) and the server language "id": 1 English, 2 Indonesian, 3 Chinese simplified, 4 Chinese traditional
    public enum LanguageType
    {
        english = 1,
        bahasa = 2,
        chinese_simple = 3,
        chinese_trad = 4,
        English = 1,
        Indonesia = 2,
        Chi = 3,
        Jap = 4
    }

    // LanguageDictionaryData.fontName starts unset and is then read from its text when it is cambria
    public enum FontTextType
    {
        cambria = 0,
        cambriab,
        cambriai,
        cambriaz,
        ebrima,
        ebrimabd,
        fradm,
        georgia,
        georgiab,
        myriadProRegular,
        myriadProSemiBold,
        myriadProBold,
        myriadProBoldItalic,
        robotoMedium,
        robotoBlack
    }

    public enum ColorTextType
    {
        white = 0,
        gold,
        lightGold,
        green,
        blue,
        red,
        orange,
        darkGreen,
        gray,
        darkblue
    }

    public enum SfxType
    {
        tab = 0,
        playerTurn,
        timeUp,
        cardGet,
        check,
        call,
        raise,
        allin,
        fold,
        chipsBet,
        chipsGet,
        win,
        winCombo,
        thanks1,
        thanks2
    }

    // Server achievementStatus
    public enum AchievementStatusState
    {
        unclear = 0,
        cleared = 1,
        clearedandclaimed = 2
    }

    // Emoticon type sent and received as emoticonType
    public enum EmotType
    {
        Emot = 1,
        Gift = 2,
        Item = 3
    }

    // typeId sent to telvifenActionMail.php
    public enum MailActionType
    {
        none = 0,
        read = 1,
        delete = 2,
        deleteAll = 3
    }

    // Server rewardType of a mail
    public enum MailRewardType
    {
        noReward = 0,
        memberMail = 1,
        referralReward = 2
    }

    public enum LeaderboardType
    {
        richest = 0,
        playTime,
        biggestWin,
        totalWin
    }

    public enum ChatType
    {
        player = 0,
        system
    }

    // LobbyTableSelection.SortPrivateRoomList(int)
    public enum SortingType
    {
        roomId = 0,
        blindValue,
        buyInValue,
        playercount
    }

    public enum SortingOrder
    {
        ascending = 0,
        descending
    }
}
