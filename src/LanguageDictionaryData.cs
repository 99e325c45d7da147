/*
 * One translation entry: keyword, language as both id and enum, translated text, and font name,
 * size and color, each font value kept as text and as a typed value.
 */
using UnityEngine;

[System.Serializable]
public class LanguageDictionaryData
{
	public string keyword;
	public int languageID;
	public EnumData.LanguageType language;
	public string translation;
	public string fontNameText;
	public EnumData.FontTextType fontName;
	public int fontSize;
	public string fontColorHex;
	public Color fontColor;
}
