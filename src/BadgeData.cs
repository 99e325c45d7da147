/*
 * Builds a badge entry from a parsed JSON dictionary: its keyword, display name and sprite sheet,
 * each read with APIUtility.GetString.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BadgeData
{
	public string keyword;
	public string name;
	public string spriteSheet;

	public BadgeData(Dictionary<string, object> data)
	{
		keyword = APIUtility.GetString(data, "keyword");
		name = APIUtility.GetString(data, "name");
		spriteSheet = APIUtility.GetString(data, "spriteSheet");
	}
}
