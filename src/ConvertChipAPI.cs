/*
 * Converts chips between currencies, either by an HTTP request or by a socket event, and hands the
 * outcome to the caller's callback as (isError, message). On HTTP success the server's new
 * currency list replaces StaticData.listStaticCurrency before the callback runs. Both paths store
 * the caller's callback in one field, so only the latest request's callback is reached. On the
 * socket path the answer arrives later through SocketCallbackSuccess or SocketCallbackFailed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CasinoMiniJSON;

/// <summary>
/// The server's message and the balances after the conversion.
/// </summary>
public class ConvertChipAPIResponse : APIResponse
{
	public string message;
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
}

public class ConvertChipAPI : MonoBehaviour
{
	private static ConvertChipAPI instance;
	private Action<bool, string> callback;

	/// <summary>
	/// The first access creates a GameObject with this component, which then runs the request
	/// coroutines.
	/// </summary>
	public static ConvertChipAPI Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject gameObject = new GameObject("API Convert Chip");
				instance = gameObject.AddComponent<ConvertChipAPI>();
			}
			return instance;
		}
	}

	public void SendRequestToServer(int originCurId, int resultCurId, long value, Action<bool, string> callback)
	{
		this.callback = callback;

		APIRequest request = new APIRequest();
		request.apiName = "telvifenConvertChips.php";

		// Each value is encrypted on its own and sent with its own IV in a matching iv field, so
		// the four pairs must keep dataList's order.
		if (NetworkConfig.IsUsingEncryption)
		{
			List<SecurityEncryptionData> dataList = new List<SecurityEncryptionData>();
			dataList.Add(SecurityEncryptionUtility.Encrypt(StaticData.playerId.ToString()));
			dataList.Add(SecurityEncryptionUtility.Encrypt(originCurId.ToString()));
			dataList.Add(SecurityEncryptionUtility.Encrypt(resultCurId.ToString()));
			dataList.Add(SecurityEncryptionUtility.Encrypt(value.ToString()));

			request.formData.AddField("playerId", dataList[0].encrypted);
			request.formData.AddField("originCurId", dataList[1].encrypted);
			request.formData.AddField("resultCurId", dataList[2].encrypted);
			request.formData.AddField("value", dataList[3].encrypted);

			request.formData.AddField("ivPlayerId", dataList[0].iv);
			request.formData.AddField("ivOriginCurId", dataList[1].iv);
			request.formData.AddField("ivResultCurId", dataList[2].iv);
			request.formData.AddField("ivValue", dataList[3].iv);
		}
		else
		{
			request.formData.AddField("playerId", StaticData.playerId);
			request.formData.AddField("originCurId", originCurId);
			request.formData.AddField("resultCurId", resultCurId);
			// value is a long, and WWWForm.AddField takes only int or string, so it is sent as
			// text.
			request.formData.AddField("value", value.ToString());
		}

		// ConvertChipCallback casts the response to the ConvertChipAPIResponse that
		// ConvertChipResponseParser builds.
		request.callback = ConvertChipCallback;
		request.parser = ConvertChipResponseParser;
		StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
	}

	void ConvertChipCallback(APIResponse response)
	{
		if (response.isError)
		{
			Debug.Log(response.errorMessage);
			// true marks an error, and the error text goes through as the message.
			callback(true, response.errorMessage);
			return;
		}

		ConvertChipAPIResponse responseData = (ConvertChipAPIResponse)response;
		StaticData.listStaticCurrency = responseData.listCurrency;
		callback(false, responseData.message);
	}

	APIResponse ConvertChipResponseParser(string jsonText)
	{
		Debug.Log("Convert Chip: " + jsonText);
		ConvertChipAPIResponse response = new ConvertChipAPIResponse();
		Dictionary<string, object> jsonDict = Json.Deserialize(jsonText) as Dictionary<string, object>;

		response.message = APIUtility.GetString(jsonDict, "message");
		// The balances are read from the answer's chip list.
		response.listCurrency = GlobalUtility.ParseCurrencyData(jsonDict["chip"] as List<object>);
		return response;
	}

	public void EmitGetChipToSocket(int originCurId, int resultCurId, long value, Action<bool, string> callback)
	{
		this.callback = callback;

		// Nothing is answered here; the result comes back through the two socket callbacks below.
		PokerGameplaySocketManager.instance.EmitSocketConvert(originCurId, resultCurId, value);
	}

	public void SocketCallbackSuccess(string message)
	{
		callback(false, message);
	}

	public void SocketCallbackFailed(string message)
	{
		callback(true, message);
	}
}
