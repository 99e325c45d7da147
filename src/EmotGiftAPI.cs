/*
 * Fetches the emoticon and gift catalogue from the server, stores it in StaticData, then tells the
 * caller whether it failed. The parser builds an InitialDataResponse from two groups: emotList
 * supplies the top and all emoticons, and giftList supplies the top and all gifts. Each entry is
 * tagged with its EmotType. The callback's bool is true on error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CasinoMiniJSON;

public class EmotGiftAPI : MonoBehaviour
{
	private static EmotGiftAPI instance;
	private Action<bool> callback;

	public static EmotGiftAPI Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = new GameObject("API Emot Gift");
				instance = gameObject.AddComponent<EmotGiftAPI>();
			}
			return instance;
		}
	}

	public void SendRequest(Action<bool> callback)
	{
		this.callback = callback;

		APIRequest request = new APIRequest();
		request.apiName = "telvifenGetEmoticon.php";
		request.callback = EmotGiftCallback;
		request.parser = EmotGiftResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void EmotGiftCallback(APIResponse response)
	{
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			callback(true);
			return;
		}

		// The top-item and top-gift lists both get the parsed top gifts, since topItem is filled
		// from giftTop.
		InitialDataResponse responseData = (InitialDataResponse)response;
		StaticData.listTopEmot = responseData.topEmot;
		StaticData.listTopItem = responseData.topItem;
		StaticData.listTopGift = responseData.topItem;
		StaticData.listEmotItem = responseData.allEmotItem;
		callback(false);
	}

	APIResponse EmotGiftResponseParser(string jsonText)
	{
		Debug.Log("Emoticon Data: " + jsonText);
		InitialDataResponse response = new InitialDataResponse();
		Dictionary<string, object> jsonDict = Json.Deserialize(jsonText) as Dictionary<string, object>;
		Dictionary<string, object> emotItem = jsonDict["emotList"] as Dictionary<string, object>;
		Dictionary<string, object> giftItem = jsonDict["giftList"] as Dictionary<string, object>;

		// allEmotItem takes all emoticons first and then all gifts, so one list holds both, told
		// apart by emotType.
		AppendEmoticonsData((List<object>)emotItem["emotTop"], response.topEmot, EnumData.EmotType.Emot);
		AppendEmoticonsData((List<object>)emotItem["emotAll"], response.allEmotItem, EnumData.EmotType.Emot);
		AppendEmoticonsData((List<object>)giftItem["giftTop"], response.topItem, EnumData.EmotType.Gift);
		AppendEmoticonsData((List<object>)giftItem["giftAll"], response.allEmotItem, EnumData.EmotType.Gift);
		return response;
	}

	/// <summary>
	/// Appends one EmoticonData per dictionary without clearing listEmoticon. currencyId becomes
	/// the CurrencyType, so 2 gives gold.
	/// </summary>
	public void AppendEmoticonsData(List<object> listObject, List<EmoticonData> listEmoticon, EnumData.EmotType emotType)
	{
		for (int i = 0; i < listObject.Count; i++)
		{
			Dictionary<string, object> emot = listObject[i] as Dictionary<string, object>;

			EmoticonData data = new EmoticonData();
			data.id = APIUtility.GetInt(emot, "id");
			data.price = APIUtility.GetLong(emot, "price");
			data.chipType = (EnumData.CurrencyType)APIUtility.GetInt(emot, "currencyId");
			data.keywordEmoSprite = APIUtility.GetString(emot, "keywordSprite");
			data.keywordPrefab = APIUtility.GetString(emot, "keywordPrefab");
			data.emotType = emotType;

			listEmoticon.Add(data);
		}
	}
}
