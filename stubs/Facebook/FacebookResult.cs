// Stand-in for the Facebook SDK's result classes (Facebook.Unity; the SDK can't be had here).
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public class FacebookResult : IGraphResult, IShareResult, IAppRequestResult, IAppInviteResult
	{
		private readonly string rawResult;
		private readonly IDictionary<string, object> resultDictionary;
		private readonly string error;
		private readonly bool cancelled;
		private readonly Texture2D texture;

		// rawResult is the JSON the SDK hands back; the dictionary, error and cancel flag are read from it as the SDK does.
		public FacebookResult(string rawResult, Texture2D texture)
		{
			this.rawResult = rawResult;
			this.texture = texture;
			resultDictionary = Json.Deserialize(rawResult) as Dictionary<string, object>;
			if (resultDictionary != null)
			{
				object value;
				if (resultDictionary.TryGetValue("error", out value))
				{
					Dictionary<string, object> errorData = value as Dictionary<string, object>;
					error = errorData != null && errorData.ContainsKey("message") ? errorData["message"].ToString() : value.ToString();
				}
				cancelled = resultDictionary.TryGetValue("cancelled", out value) && value is bool && (bool)value;
			}
		}

		public string Error
		{
			get { return error; }
		}

		public IDictionary<string, object> ResultDictionary
		{
			get { return resultDictionary; }
		}

		public string RawResult
		{
			get { return rawResult; }
		}

		public bool Cancelled
		{
			get { return cancelled; }
		}

		public Texture2D Texture
		{
			get { return texture; }
		}

		public string PostId
		{
			get
			{
				object value;
				return resultDictionary != null && resultDictionary.TryGetValue("id", out value) ? value.ToString() : null;
			}
		}
	}
}
