/*
 * Serializable jackpot card: id, name, bonus type, conversion ratio and a list of card ids that
 * starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JackpotCardData
{
	public int jackpotCardId;
	public string jackpotCardName;
	public int jackpotBonusType;
	public float bonusConversionRatio;
	public List<int> cardID = new List<int>();
}
