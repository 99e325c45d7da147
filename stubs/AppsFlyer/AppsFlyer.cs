// Stand-in for the AppsFlyer analytics SDK (AppsFlyer can't be had here): prints what it is given.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer trackRichEvent " + eventName + " " + string.Join(", ", eventValues.Select(pair => pair.Key + "=" + pair.Value)));
	}

	public static void setAndroidIdData(string androidId)
	{
		Debug.Log("AppsFlyer setAndroidIdData " + androidId);
	}

	public static void setImeiData(string imei)
	{
		Debug.Log("AppsFlyer setImeiData " + imei);
	}
}
