using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GameServerStandIn;
using SocketIO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program as a new player would: a fresh engine, fresh game statics, its own data folder
// and its own copy of the backend stand-in's answers, served on 127.0.0.1:80 from this process.
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// One server serves the whole run and is started once. Each test only points it at its own
	/// answers folder, and requestsBefore marks where this test's requests begin.
	/// </summary>
	static GameServer server;
	/// <summary>
	/// Found through one of its types. Its static fields are what ResetStatics restores.
	/// </summary>
	static readonly Assembly game = typeof(SceneUtility).Assembly;
	protected readonly string answers;
	protected readonly string dataPath;
	int requestsBefore;
	readonly StringWriter console = new StringWriter();
	readonly TextWriter realConsole = Console.Out;

	protected GameTest()
	{
		// A new folder per test, so files written by Answer never reach another test.
		string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		answers = Path.Combine(root, "answers");
		dataPath = Path.Combine(root, "data");
		Directory.CreateDirectory(answers);
		// Fresh copies each time, so a test may rewrite or delete an answer without affecting the
		// next one.
		foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
			File.Copy(file, Path.Combine(answers, Path.GetFileName(file)));
		if (server == null)
		{
			server = new GameServer(answers);
			server.Start();
		}
		// Set before Boot, so the game's first requests already read this test's files.
		server.DataFolder = answers;
		requestsBefore = server.Requests.Count;
		// Captured before Boot, so everything the game prints is visible to Run and Output.
		Console.SetOut(console);

		EngineHost.Reset();
		ResetStatics();
		FB.SignInAccount = null;
		FB.RequestRecipients = null;
		FB.SharePosted = false;
		GooglePlayManager.SignInAccount = null;
		SocketIOComponent.Emitted.Clear();
		UM_InAppPurchaseManager.SetPaidAnswerForTest(false);
		// Boot comes last, after every fake and static has been cleared, so the game starts from a
		// new player's state.
		Program.Boot(dataPath);
	}

	// The game's static fields as a new process has them: their first values, kept before any test ran.
	static Dictionary<FieldInfo, object> initialStatics;

	static void ResetStatics()
	{
		// The snapshot is taken only once, in the first test's constructor before its Boot, so it
		// holds the declared first values.
		if (initialStatics == null)
		{
			initialStatics = new Dictionary<FieldInfo, object>();
			// Open generic types are skipped because their statics cannot be read without type
			// arguments. Const and readonly fields are left alone.
			foreach (Type type in game.GetTypes().Where(t => !t.ContainsGenericParameters))
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!field.IsLiteral && !field.IsInitOnly)
						initialStatics[field] = field.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
			pair.Key.SetValue(null, Copy(pair.Value));
	}

	static object Copy(object value)
	{
		// Immutable values and engine objects are shared as they are.
		if (value == null || value is string || value is Delegate || value is UnityEngine.Object || value.GetType().IsValueType) return value;
		if (value is Array array) return array.Clone();
		// Collections are rebuilt through a constructor taking the collection. A type without one
		// makes CreateInstance throw.
		if (value is System.Collections.IEnumerable) return Activator.CreateInstance(value.GetType(), value);
		// MemberwiseClone is protected, so it is invoked through reflection. The copy is shallow.
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
	}

	public void Dispose()
	{
		Console.SetOut(realConsole);
	}

	// What the backend stand-in received during this test.
	protected List<ReceivedRequest> Requests { get { return server.Requests.Skip(requestsBefore).ToList(); } }

	protected void Answer(string api, string json)
	{
		File.WriteAllText(Path.Combine(answers, api + ".json"), json);
	}

	// Runs commands as the example's user types them; a command that reaches nothing fails the test.
	protected void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			// Only what this one command prints is checked, so a failure is reported against the
			// command that caused it.
			int before = console.GetStringBuilder().Length;
			Program.Run(line);
			string printed = console.ToString().Substring(before);
			Assert.False(printed.Contains("command failed:") || printed.Contains("Exception: "), printed);
		}
	}

	protected string Output { get { return console.ToString(); } }

	protected void ToLobby()
	{
		// BtnNo answers the guest confirm. The 30-second wait covers Loading up to the Lobby
		// scene.
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2",
			"click PokerGlobalConfirm.BtnNo", "wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	// Lobby -> Play -> Regular: the table selection opens on the tab of that toggle.
	protected void OpenTab(string tab)
	{
		Run("click LobbySystem.ShowPopupSelectGameType", "click LobbyGameTypeSelection.SetGameType 1", "toggle LobbyTableSelection." + tab + " on",
			"click LobbyTableSelection.InitToogleTableRegular", "wait 5");
	}

	// The server sends the player to the Login scene: in the lobby, the socket says the session is banned. What the
	// backend received before it is forgotten.
	protected void ToLogin()
	{
		PlayerPrefs.SetString("isFirstTimeInstall", "Test from Editor");
		ToLobby();
		Run("recv banned {\"reason\":\"Signed in elsewhere\"}", "wait 3", "click PokerGlobalSingleButton.BtnSingle");
		Assert.Equal("Login", Application.loadedLevelName);
		// Requests from before the Login scene are dropped from Requests and Apis.
		requestsBefore = server.Requests.Count;
		SocketIOComponent.Emitted.Clear();
	}

	// A Facebook player (the account the device's sign-in dialog gives) from the first screen to the lobby.
	protected void FacebookToLobby(string facebookId, int playerId, string name, long silver, long gold, long diamond)
	{
		// The login answer is built from the arguments. playerId 2002 gives session "fb-2002", and
		// silver, gold and diamond become currencyId 1, 2 and 3.
		Answer("telvifenLoginFacebook.php", "{\"status\":1,\"sessionId\":\"fb-" + playerId + "\",\"playerId\":" + playerId + ",\"playerName\":\"" + name + "\","
			+ "\"playerAvatar\":\"\",\"titleData\":[],\"playerCoin\":[{\"currencyId\":1,\"chip\":" + silver + "},{\"currencyId\":2,\"chip\":" + gold + "},"
			+ "{\"currencyId\":3,\"chip\":" + diamond + "}],\"userLinkData\":[{\"memberId\":" + playerId + ",\"facebookId\":\"" + facebookId + "\"}],\"isNewPlayer\":0}");
		// The account the sign-in dialog will hand to the game.
		FB.SignInAccount = new FB.Account(facebookId, name, "player@mail.test", string.Empty);
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.FacebookButton", "wait 60");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	// Whether the backend was asked that API during this test.
	protected bool Asked(string api)
	{
		// Matching on "/" plus the name keeps an API whose name merely ends with the same text
		// from counting.
		return Requests.Any(r => r.Path.EndsWith("/" + api));
	}

	// The single-button popup's message, after which its button is pressed.
	protected string TakePopup()
	{
		Assert.True(GlobalSystem.instance.popupSingle.gameObject.activeSelf);
		string text = GlobalSystem.instance.popupSingle.txtConfirm.text;
		Run("click PokerGlobalSingleButton.BtnSingle");
		return text;
	}

	// The single-button popup's message, or null when it is closed.
	protected static string Popup()
	{
		return GlobalSystem.instance.popupSingle.gameObject.activeSelf ? GlobalSystem.instance.popupSingle.txtConfirm.text : null;
	}

	// What the language pack says for a key (the key itself where the pack has none), with its arguments.
	protected static string Says(string key, params string[] args)
	{
		string text = LanguageManager.instance.SafeGetTranslationString(key);
		// A missing or empty translation falls back to the key itself.
		text = string.IsNullOrEmpty(text) ? key : text;
		// Formatting is applied only when arguments are given, so braces in an argument-less text
		// are returned unchanged.
		return args.Length > 0 ? string.Format(text, args) : text;
	}

	// The backend APIs asked during this test, in order.
	protected string[] Apis()
	{
		// The last path segment, e.g. ".../telvifenInitial.php" gives "telvifenInitial.php".
		return Requests.Select(r => r.Path.Substring(r.Path.LastIndexOf('/') + 1)).ToArray();
	}

	protected static T Find<T>() where T : UnityEngine.Object
	{
		// Unity returns only an active object, and the tests assume one of each type per scene.
		return UnityEngine.Object.FindObjectOfType<T>();
	}
}
