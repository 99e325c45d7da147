/*
 * Shows the jackpot share for each poker hand rank on ten text labels. Init passes the shared
 * jackpot data held in StaticData to UpdateJackpotInfo. That method blanks every label, then
 * writes a percentage line to the label whose hand name matches each card entry. Labels with no
 * matching entry stay empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PokerIngameHands : MonoBehaviour
{
    /// <summary>
    /// All ten labels must be non-null, because ClearText writes to every one on each update.
    /// </summary>
    public Text jackpotRoyal;
    public Text jackpotStraightFlush;
    public Text jackpotFlush;
    public Text jackpotFourKind;
    public Text jackpotFullHouse;
    public Text jackpotStraight;
    public Text jackpotThreeKind;
    public Text jackpotTwoPair;
    public Text jackpotOnePair;
    public Text jackpotHighCard;

    /// <summary>
    /// Reads StaticData.jackpotData when called, so calling it again after that data changes
    /// redraws the labels.
    /// </summary>
    public void Init()
    {
        Debug.Log("WILL UPDATE ALL JACKPOT INFO");
        UpdateJackpotInfo(StaticData.jackpotData);
    }

    void UpdateJackpotInfo(JackpotData data)
    {
        Debug.Log("SEND API WHEN INTO ROOM - REFRESH LIST WHEN OPEN POP, AND ATTACH IT");
        // Blanking first keeps a hand that is missing from the list from showing a percentage left
        // over from an earlier call.
        ClearText();

        List<JackpotCardData> dataCard = data.jackpotCardDataList;
        int dataCount = dataCard.Count;
        Debug.Log("Card Count : " + dataCount);

        string conversion = string.Empty;

        for (int i = 0; i < dataCount; i++)
        {
            // The ratio is a fraction, so a ratio of 0.05 becomes 5 and the label reads "WIN 5%
            // JACKPOT".
            float percent = dataCard[i].bonusConversionRatio * 100f;
            conversion = string.Format("WIN {0}% JACKPOT", percent.ToString());
            // Names must match exactly, including case and spacing. Unmatched names are skipped,
            // and a repeated name leaves the later entry's text.
            switch (dataCard[i].jackpotCardName)
            {
                case "Royal Flush":
                    jackpotRoyal.text = conversion;
                    break;
                case "Straight Flush":
                    jackpotStraightFlush.text = conversion;
                    break;
                case "Flush":
                    jackpotFlush.text = conversion;
                    break;
                case "Four of a Kind":
                    jackpotFourKind.text = conversion;
                    break;
                case "Full House":
                    jackpotFullHouse.text = conversion;
                    break;
                case "Straight":
                    jackpotStraight.text = conversion;
                    break;
                case "Three of a Kind":
                    jackpotThreeKind.text = conversion;
                    break;
                case "Two Pair":
                    jackpotTwoPair.text = conversion;
                    break;
                case "One Pair":
                    jackpotOnePair.text = conversion;
                    break;
                case "High Card":
                    jackpotHighCard.text = conversion;
                    break;
            }
        }
    }

    void ClearText()
    {
        jackpotRoyal.text = String.Empty;
        jackpotStraightFlush.text = String.Empty;
        jackpotFlush.text = String.Empty;
        jackpotFourKind.text = String.Empty;
        jackpotFullHouse.text = String.Empty;
        jackpotStraight.text = String.Empty;
        jackpotThreeKind.text = String.Empty;
        jackpotTwoPair.text = String.Empty;
        jackpotOnePair.text = String.Empty;
        jackpotHighCard.text = String.Empty;
    }
}
