// Stand-in for the Facebook SDK's Facebook.Unity.FB (Facebook can't be had here: the account is handed in by the host or a test, nothing is checked against a real service).
using System;
using System.Collections.Generic;
using CasinoMiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		// What the device's sign-in dialog would give.
		public class Account
		{
			public readonly string id;
			public readonly string name;
			public readonly string email;
			public readonly string pictureUrl;

			public Account(string id, string name, string email, string pictureUrl)
			{
				this.id = id;
				this.name = name;
				this.email = email;
				this.pictureUrl = pictureUrl;
			}
		}

		// Stand-in only: the account the next log-in answers with; null = the user cancels the dialog.
		public static Account SignInAccount;

		// Stand-in only: the friends the user picks in a request dialog (their ids); null = the user cancels it.
		public static string[] RequestRecipients;

		// Stand-in only: whether the user posts in a share dialog; false = the user cancels it.
		public static bool SharePosted;

		private static bool isInitialized;
		private static Account loggedInAccount;
		private static List<string> grantedPermissions = new List<string>();
		private static int callbackId;

		public static bool IsInitialized
		{
			get { return isInitialized; }
		}

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		/// <summary>
		/// Unlike the SDK, no app id is read or checked and onHideUnity is never called, so
		/// initialisation always succeeds.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			FacebookCallbacks.Later(() =>
			{
				isInitialized = true;
				if (onInitComplete != null)
				{
					onInitComplete();
				}
			});
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<IResult> callback = null)
		{
			Account account = SignInAccount;
			string id = NextCallbackId();
			FacebookCallbacks.Later(() =>
			{
				Dictionary<string, object> answer = new Dictionary<string, object>();
				if (account == null)
				{
					answer["cancelled"] = true;
				}
				else
				{
					loggedInAccount = account;
					// Every asked permission is granted and none is declined, while a real log-in
					// lets the user decline some.
					grantedPermissions = permissions == null ? new List<string>() : new List<string>(permissions);
					AccessToken.CurrentAccessToken = new AccessToken(account.id);
					string permissionList = string.Join(",", grantedPermissions);
					answer["user_id"] = account.id;
					answer["access_token"] = "stand-in-token-" + account.id;
					answer["permissions"] = permissionList;
					answer["granted_permissions"] = permissionList;
					answer["declined_permissions"] = string.Empty;
					answer["expiration_timestamp"] = DateTimeOffset.UtcNow.AddDays(60).ToUnixTimeSeconds().ToString();
					answer["last_refresh"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
				}
				answer["callback_id"] = id;
				Answer(callback, new FacebookResult(Json.Serialize(answer), null));
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			loggedInAccount = null;
			grantedPermissions = new List<string>();
		}

		// Graph requests answered from the logged-in account: "/me?fields=...", "/me/picture", "/me/friends".
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			// The method argument is ignored and nothing is sent, unlike the SDK, which sends the
			// request to the Graph API; GraphAnswer builds the reply from the account and
			// permissions held at call time.
			Account account = IsLoggedIn ? loggedInAccount : null;
			List<string> permissions = grantedPermissions;
			FacebookCallbacks.Later(() => Answer(callback, GraphAnswer(query, account, permissions)));
		}

		// The dialog answers with the friends the user picked (RequestRecipients), as the SDK does: the request's id and "to".
		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// Unlike the SDK, message, to, filters, excludeIds, maxRecipients, data and title are
			// all ignored.
			string id = NextCallbackId();
			string[] recipients = RequestRecipients;
			FacebookCallbacks.Later(() =>
			{
				if (recipients == null)
				{
					Answer(callback, CancelledResult(id));
					return;
				}
				Dictionary<string, object> answer = new Dictionary<string, object>();
				answer["request"] = "request-" + id;
				answer["to"] = string.Join(",", recipients);
				answer["callback_id"] = id;
				Answer(callback, new FacebookResult(Json.Serialize(answer), null));
			});
		}

		// The dialog answers with the new post's id when the user posts (SharePosted), else cancelled.
		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			// The link, caption, description, picture and mediaSource arguments are ignored,
			// whereas the SDK hands them to the share dialog.
			string id = NextCallbackId();
			bool posted = SharePosted;
			FacebookCallbacks.Later(() =>
			{
				if (!posted)
				{
					Answer(callback, CancelledResult(id));
					return;
				}
				Dictionary<string, object> answer = new Dictionary<string, object>();
				answer["id"] = toId + "_post" + id;
				answer["callback_id"] = id;
				Answer(callback, new FacebookResult(Json.Serialize(answer), null));
			});
		}

		// Analytics can't be had here: the event is printed.
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			List<string> values = new List<string>();
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> pair in parameters)
				{
					values.Add(pair.Key + "=" + pair.Value);
				}
			}
			Debug.Log("Facebook app event " + logEvent + " " + valueToSum + " " + string.Join(", ", values));
		}

		private static string NextCallbackId()
		{
			callbackId++;
			return callbackId.ToString();
		}

		private static void Answer<T>(FacebookDelegate<T> callback, T result) where T : IResult
		{
			if (callback != null)
			{
				callback(result);
			}
		}

		private static FacebookResult CancelledResult(string id)
		{
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["cancelled"] = true;
			answer["callback_id"] = id;
			return new FacebookResult(Json.Serialize(answer), null);
		}

		private static FacebookResult GraphError(string message, string type, int code)
		{
			Dictionary<string, object> error = new Dictionary<string, object>();
			error["message"] = message;
			error["type"] = type;
			error["code"] = code;
			Dictionary<string, object> answer = new Dictionary<string, object>();
			answer["error"] = error;
			return new FacebookResult(Json.Serialize(answer), null);
		}

		private static FacebookResult GraphAnswer(string query, Account account, List<string> permissions)
		{
			string path = query;
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			int mark = query.IndexOf('?');
			if (mark >= 0)
			{
				path = query.Substring(0, mark);
				foreach (string pair in query.Substring(mark + 1).Split('&'))
				{
					int equals = pair.IndexOf('=');
					if (equals > 0)
					{
						parameters[Uri.UnescapeDataString(pair.Substring(0, equals))] = Uri.UnescapeDataString(pair.Substring(equals + 1));
					}
				}
			}
			string[] parts = path.Trim('/').Split('/');

			if (account == null)
			{
				return GraphError("An active access token must be used to query information about the current user.", "OAuthException", 2500);
			}
			if (parts[0] != "me" && parts[0] != account.id)
			{
				return GraphError("Unsupported get request. Object with ID '" + parts[0] + "' does not exist.", "GraphMethodException", 100);
			}

			if (parts.Length == 1)
			{
				string fields;
				if (!parameters.TryGetValue("fields", out fields))
				{
					fields = "name";
				}
				Dictionary<string, object> answer = new Dictionary<string, object>();
				foreach (string field in fields.Split(','))
				{
					string name = field.Split('.', '{')[0].Trim();
					switch (name)
					{
						case "name":
							answer["name"] = account.name;
							break;
						case "first_name":
							answer["first_name"] = account.name.Split(' ')[0];
							break;
						case "last_name":
							int space = account.name.IndexOf(' ');
							answer["last_name"] = space < 0 ? string.Empty : account.name.Substring(space + 1);
							break;
						case "email":
							if (permissions.Contains("email") && !string.IsNullOrEmpty(account.email))
							{
								answer["email"] = account.email;
							}
							break;
						case "picture":
							answer["picture"] = PictureData(account, 50, 50);
							break;
					}
				}
				answer["id"] = account.id;
				return new FacebookResult(Json.Serialize(answer), null);
			}

			if (parts.Length == 2 && parts[1] == "picture")
			{
				int width = SizeParameter(parameters, "width");
				int height = SizeParameter(parameters, "height");
				// The texture is a new one of the asked size, not the downloaded picture the SDK
				// gives.
				return new FacebookResult(Json.Serialize(PictureData(account, width, height)), new Texture2D(width, height));
			}

			if (parts.Length == 2 && parts[1] == "friends")
			{
				// The friend list is always empty with a total of 0, unlike the Graph API.
				Dictionary<string, object> summary = new Dictionary<string, object>();
				summary["total_count"] = 0;
				Dictionary<string, object> answer = new Dictionary<string, object>();
				answer["data"] = new List<object>();
				answer["summary"] = summary;
				return new FacebookResult(Json.Serialize(answer), null);
			}

			return GraphError("Unsupported get request.", "GraphMethodException", 100);
		}

		private static int SizeParameter(Dictionary<string, string> parameters, string key)
		{
			string text;
			int size;
			return parameters.TryGetValue(key, out text) && int.TryParse(text, out size) && size > 0 ? size : 50;
		}

		private static Dictionary<string, object> PictureData(Account account, int width, int height)
		{
			Dictionary<string, object> picture = new Dictionary<string, object>();
			picture["height"] = height;
			picture["is_silhouette"] = string.IsNullOrEmpty(account.pictureUrl);
			picture["url"] = account.pictureUrl ?? string.Empty;
			picture["width"] = width;
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["data"] = picture;
			return data;
		}
	}
}
