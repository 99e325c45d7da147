/*
 * Groups profile, history and customization data, a profile status, and achievement and title
 * lists.
 */
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine;

class PlayerProfileSystemAPIResponse : APIResponse
{
    public PokerProfileData profileData;
    public PokerProfileHistoryData historyData;
    public PokerProfileCustomizeAllListData customizeData;
    public int profileStatus;

    /// <summary>
    /// Both lists start empty rather than null when an instance is created.
    /// </summary>
    public List<AchievementData> listData = new List<AchievementData>();
    public List<PokerProfileCustomizeTitleData> titleDataList = new List<PokerProfileCustomizeTitleData>();
}
