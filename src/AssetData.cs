/*
 * Builds an asset entry from a parsed JSON dictionary, reading its keyword, name, bundle name and
 * sprite sheet through APIUtility.GetString.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AssetData
{
	public string keyword;
	public string name;
	public string bundleName;
	public string spriteSheet;

	public AssetData(Dictionary<string, object> data)
	{
		keyword = APIUtility.GetString(data, "keyword");
		name = APIUtility.GetString(data, "name");
		bundleName = APIUtility.GetString(data, "bundleName");
		spriteSheet = APIUtility.GetString(data, "spriteSheet");
	}
}
