/*
 * Carries a list of title entries, which starts empty rather than null.
 */
using CasinoMiniJSON;
using System.Collections.Generic;
using UnityEngine;

class HideStatusAPIResponse : APIResponse
{
    public List<PokerProfileCustomizeTitleData> titleDataList = new List<PokerProfileCustomizeTitleData>();
}
