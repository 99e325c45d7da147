/*
 * Reads typed values out of a parsed JSON dictionary. If the dictionary, key or value is missing,
 * null or empty, each reader returns a default (empty string, zero or false). Otherwise the
 * value's string form is parsed, so malformed text throws a FormatException instead of falling
 * back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CasinoMiniJSON;
using System.Globalization;

public class APIUtility
{

	public static string GetString(Dictionary<string, object> value, string key)
	{
		if( value == null || !value.ContainsKey(key) || value[key] == null || string.IsNullOrEmpty(value[key].ToString()) ) return string.Empty;
		return value[key].ToString();
	}

    public static float GetFloat(Dictionary<string, object> value, string key)
    {
		if( value == null || !value.ContainsKey(key) || value[key] == null || string.IsNullOrEmpty(value[key].ToString()) ) return 0.0f;
		return float.Parse(value[key].ToString());
    }

	public static int GetInt(Dictionary<string, object> value, string key)
	{
		if( value == null || !value.ContainsKey(key) || value[key] == null || string.IsNullOrEmpty(value[key].ToString()) ) return 0;
		return int.Parse(value[key].ToString());
	}

    public static long GetLong(Dictionary<string, object> value, string key)
    {
		if( value == null || !value.ContainsKey(key) || value[key] == null || string.IsNullOrEmpty(value[key].ToString()) ) return 0L;
		return long.Parse(value[key].ToString());
    }

	public static bool GetBool(Dictionary<string, object> value, string key)
	{
		if( value == null || !value.ContainsKey(key) || value[key] == null || string.IsNullOrEmpty(value[key].ToString()) ) return false;
		// Only text that int.Parse reads as 1 counts as true, so any other integer is false and
		// text such as "true" throws.
		if(int.Parse(value[key].ToString()) == 1){
			return true;
		}
		return false;
	}

    public static DateTime GetDateTime(Dictionary<string, object> value, string key)
    {
        string dateTime = GetString(value, key);
        // A missing or empty value falls back to the current local time, not to a fixed default.
        DateTime resultDateTime = DateTime.Now;

        string format = "yyyy-MM-dd HH:mm:ss";
        if (!String.IsNullOrEmpty(dateTime))
        {
            // The text must match the format exactly, with two-digit fields and a 24-hour clock;
            // any other layout throws a FormatException.
            resultDateTime = DateTime.ParseExact(dateTime, format, CultureInfo.InvariantCulture);
        }

        return resultDateTime;
    }
}
