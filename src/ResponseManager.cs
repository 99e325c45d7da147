/*
 * Response types that extend APIResponse: one carries the initial player data, badges, chip bag,
 * emoticon lists and feature flags, and the other carries a list of events.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class InitialDataResponse : APIResponse {
    public InitialData initialData;
    public List<BadgeAchievementData> listBadge = new List<BadgeAchievementData>();
    /// <summary>
    /// Amount in the chip bag, whose currency is given by chipBagType.
    /// </summary>
    public long chipBagValue;
    public EnumData.CurrencyType chipBagType;
    public List<EmoticonData> topEmot = new List<EmoticonData>();
    public List<EmoticonData> topItem = new List<EmoticonData>();
    public List<EmoticonData> allEmotItem = new List<EmoticonData>();
    public bool isShowMGM;
    public bool isShowExchangeRewards;
}

public class EventDataResponse : APIResponse {
    public List<EventData> listEvent = new List<EventData>();
}
