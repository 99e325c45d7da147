/*
 * One emoticon, gift or item for sale: its sprite and prefab keywords, its price and the price's
 * currency.
 */
using UnityEngine;

[System.Serializable]
public class EmoticonData
{
	public int id;
	public EnumData.EmotType emotType;
	public string keywordEmoSprite;
	public string keywordPrefab;
	public long price;
	public EnumData.CurrencyType chipType;
}
