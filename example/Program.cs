// The start: does the Unity player's part (the scene table, the frames, a user's taps) and no more.
// Usage: dotnet run --project example -- [commands-file]   (commands from standard input when no file is named)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// Each scene with the root components it holds, as the game's scenes would ('+' joins the components of one object).
	static readonly Dictionary<string, string[]> scenes = new Dictionary<string, string[]>
	{
		{ "Landing", new[] { "GlobalSystem", "LanguageManager", "FontManagerUtility", "LandingPageSystem" } },
		{ "Loading", new[] { "LoadingSystem" } },
		{ "Login", new[] { "LoginSystem", "LoginMultilanguage" } },
		{ "Connect", new[] { "LoginSystem" } },
		{ "Create Character", new[] { "CreateCharacterSystem", "CreateCharacterMultiLanguage" } },
		{ "Lobby", new[] { "LobbySystem", "HUDSystem", "LobbyMultiLanguage" } },
		{ "Game Type", new[] { "LobbyGameTypeSelection", "GameTypeMultiLanguage" } },
		{ "Poker", new[] { "PokerSystem+PokerGamePlaySystem+PokerGameplaySocketManager", "PokerMultiLanguage" } },
		{ "Poker Tutorial", new[] { "PokerTutorialSystem", "PokerTutoMultiLanguage", "PokerGamePlaySystem" } },
		{ "Shop Big", new[] { "LobbyShop" } },
		{ "Setting", new[] { "LobbyLanguageSelection", "HUDSystem" } },
		{ "Poker 7 Seat", new[] { "PokerSystem+PokerGamePlaySystem+PokerGameplaySocketManager" } },
	};

	// The inspector lists to which the scenes give a set number of places (component.field: places), as the code indexes
	// them: the poker table's 7 seats (their parents, play and win-effect spots), 14 hole-card spots (seat i and i + 7),
	// the own seat's 2, 5 community cards; the tutorial's 4 seats; the table selection's 3 tab banners (silver, gold,
	// diamond), a Sit & Go row's 3 prize labels and the lobby guide's 4 image buttons with their overlays.
	static readonly Dictionary<string, int> listSlots = new Dictionary<string, int>
	{
		{ "PokerSystem.listParentSeat", 7 }, { "PokerSystem.listParentPlay", 7 }, { "PokerSystem.listParentWinEffect", 7 },
		{ "PokerSystem.listCardTable", 5 }, { "PokerSystem.listCardTableCover", 5 },
		{ "PokerIngameCard.listCardContainer", 14 }, { "PokerIngameCard.listCardPlayerSit", 2 },
		{ "PokerTutorialSystem.listParentSeat", 4 }, { "PokerTutorialSystem.listCardTable", 5 }, { "PokerTutorialSystem.listCardTableCover", 5 },
		{ "LobbyTableSelection.listBanner", 3 }, { "TableSitAndGo.listRankReward", 3 },
		{ "LobbyGuide.guideDetailsButtonBG", 4 }, { "LobbyGuide.guideDetailsButtonBGOverlay", 4 },
	};

	// The components that the scenes' object behind an inspector field holds (a popup or panel, inactive until the code
	// opens it; '+' joins the components of one object; '^': a popup that shows itself, inactive beside the panels; behind
	// a component-typed field, an active object, or an inactive one after '-'), and "=Component.field" where the scene
	// points the field at the same object as that one.
	static readonly Dictionary<string, string> fieldObjects = new Dictionary<string, string>
	{
		// Lobby
		{ "LobbySystem.popupSelectGameType", "LobbyGameTypeSelection+GameTypeMultiLanguage" },
		{ "LobbyGameTypeSelection.selectTablePanel", "LobbyTableSelection" },
		{ "LobbySystem.popupConfirmNotEnoughChips", "PokerIngameConfirm" },
		{ "LobbySystem.popupShop", "LobbyShop" },
		{ "LobbySystem.popupProfile", "LobbyProfile" },
		{ "LobbySystem.popupInbox", "LobbyInbox" },
		{ "LobbySystem.popupReadMail", "LobbyReadMail" },
		{ "LobbySystem.popupLeaderboard", "LobbyLeaderboard" },
		{ "LobbySystem.popupInfo", "LobbyInfo" },
		{ "LobbySystem.popupFriendList", "LobbyFriendList" },
		{ "LobbySystem.popupFriendInfo", "LobbyFriendInfo" },
		{ "LobbySystem.popupAchievement", "LobbyAchievement" },
		{ "LobbySystem.popupAchievementDetail", "LobbyAchievementDetail" },
		{ "LobbySystem.secondOverlay", "" },
		{ "LobbySystem.popupJackpot", "LobbyJackpot" },
		{ "LobbySystem.popupSwitchGame", "LobbySwitchGame" },
		{ "LobbySystem.popupInvite", "LobbyInvite" },
		{ "LobbySystem.popupEvent", "LobbyEvent" },
		{ "LobbySystem.panelEvent", "GameEventSystem" },
		{ "LobbySystem.popupDailySpin", "DailySpinSystem2" },
		{ "DailySpinSystem2.circle", "DailySpinSector" },
		{ "DailySpinSystem2.PopUpRewardDailySpin", "" },
		{ "LobbySystem.popupPromo", "LobbyExchange" },
		{ "LobbySystem.popupPromoQR", "QRMultiLanguage" },
		{ "LobbySystem.popupLanguage", "LobbyLanguageSelection" },
		{ "LobbySystem.popupFaq", "LobbyFaq" },
		{ "LobbySystem.popupLoginMG", "LobbyLoginMG" },
		{ "LobbySystem.popupRedeemCodes", "LobbyLinkMobile" },
		{ "LobbySystem.panelGuide", "LobbyGuide" },
		{ "LobbySystem.comingSoonTeaser", "LobbyTeaser" },
		{ "LobbyInfo.hiddenNotification", "-" },
		{ "LobbyLeaderboard.popupInbox", "=LobbySystem.popupInbox" },
		{ "LobbyInbox.popupReadMail", "=LobbySystem.popupReadMail" },
		{ "LobbyLeaderboard.popupInfo", "=LobbySystem.popupInfo" },
		{ "LobbyFriendList.popupInfo", "=LobbySystem.popupFriendInfo" },
		{ "LobbyAchievement.popupDetail", "=LobbySystem.popupAchievementDetail" },
		{ "LobbyInbox.secondPopupOverlay", "=LobbySystem.secondOverlay" },
		{ "LobbyAchievement.overlayDetail", "=LobbySystem.secondOverlay" },
		// Poker table
		{ "PokerSystem.popUpShop", "PokerIngameShop" },
		{ "PokerShopConvert.convertConfirm", "^PokerShopConvertConfirm" },
		{ "PokerIngameShop.success", "^PokerShopSuccess" },
		{ "PokerShopConvertConfirm.popFail", "^" },
		{ "PokerIngameShop.frameConvert", "PokerShopConvert" },
		{ "PokerSystem.popUpHands", "PokerIngameHands" },
		{ "PokerSystem.popupInvite", "PokerInviteFriend" },
		{ "PokerSystem.PopUpPromo", "PopupPromo" },
		{ "PokerShopConvert.popShop", "=PokerSystem.popUpShop" },
		{ "PokerShopConvertConfirm.popShop", "=PokerSystem.popUpShop" },
		{ "PokerInviteFriend.popupInvite", "=PokerSystem.popupInvite" },
		{ "PopupPromo.popupPromoDiscount", "=PokerSystem.PopUpPromo" },
	};

	// The numbers that the scenes give inspector fields: the daily spin wheel's prize sectors run 1 to 12.
	static readonly Dictionary<string, int> fieldValues = new Dictionary<string, int>
	{
		{ "DailySpinSystem2.minPrizeIndex", 1 }, { "DailySpinSystem2.maxPrizeIndex", 12 },
	};

	static Assembly game = typeof(SceneUtility).Assembly;

	public static int Main(string[] args)
	{
		Boot(Environment.GetEnvironmentVariable("GAME_DATA_PATH")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pokergame"));
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		string line;
		while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null && Run(line))
		{
		}
		EngineHost.Quit();
		return 0;
	}

	// Chooses the Local environment, registers the scenes and loads the first one.
	public static void Boot(string dataPath)
	{
		NetworkConfig.runEnvironment = NetworkConfig.EnvironmentType.Local;
		Application.persistentDataPath = dataPath;
		Directory.CreateDirectory(dataPath);
		foreach (var scene in scenes)
		{
			EngineHost.RegisterScene(scene.Key, scene.Value.Select(root => root.Split('+').Select(game.GetType).Where(t => t != null).ToArray())
				.Where(root => root.Length > 0).ToArray());
		}
		foreach (var field in fieldObjects)
		{
			string[] p = field.Key.Split('.');
			if (field.Value.StartsWith("="))
			{
				string[] same = field.Value.Substring(1).Split('.');
				EngineHost.RegisterSameObject(game.GetType(p[0]), p[1], game.GetType(same[0]), same[1]);
			}
			else
				EngineHost.RegisterFieldObject(game.GetType(p[0]), p[1], field.Value.StartsWith("^"), field.Value.StartsWith("-"),
					field.Value.TrimStart('^', '-').Split('+', StringSplitOptions.RemoveEmptyEntries).Select(game.GetType).ToArray());
		}
		foreach (var value in fieldValues)
		{
			string[] p = value.Key.Split('.');
			EngineHost.RegisterFieldValue(game.GetType(p[0]), p[1], value.Value);
		}
		foreach (var slots in listSlots)
		{
			string[] p = slots.Key.Split('.');
			EngineHost.RegisterListSlots(game.GetType(p[0]), p[1], slots.Value);
		}
		EngineHost.LoadScene("Landing");
		// The global objects sit under GlobalSystem's object, which survives scene loads.
		Transform global = UnityEngine.Object.FindObjectOfType<GlobalSystem>().transform;
		UnityEngine.Object.FindObjectOfType<LanguageManager>().transform.SetParent(global);
		UnityEngine.Object.FindObjectOfType<FontManagerUtility>().transform.SetParent(global);
		EngineHost.RunFrames(2);
	}

	// Runs one command line, then a frame; false on quit.
	public static bool Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return true;
		Console.WriteLine("> " + line);
		try
		{
			if (!Command(line)) return false;
		}
		catch (Exception e)
		{
			Console.WriteLine("command failed: " + (e.InnerException ?? e).Message);
		}
		EngineHost.RunFrame();
		return true;
	}

	static bool Command(string line)
	{
		string[] parts = line.Split(' ', 2);
		string rest = parts.Length > 1 ? parts[1] : string.Empty;
		switch (parts[0])
		{
			case "wait":
				EngineHost.RunFrames(int.Parse(rest));
				break;
			case "click":
				Click(rest);
				break;
			case "open":
				// A button whose OnClick sets that object active, as some of the scenes' buttons do.
				((GameObject)Field(rest)).SetActive(true);
				break;
			case "type":
				{
					string[] a = rest.Split(' ', 2);
					((InputField)Tappable(a[0])).text = a.Length > 1 ? a[1] : string.Empty;
					break;
				}
			case "toggle":
				{
					string[] a = rest.Split(' ', 2);
					((Toggle)Tappable(a[0])).isOn = a[1] == "on";
					break;
				}
			case "recv":
				{
					// The event's name may hold spaces ("receive invitation success"); its JSON starts at the first '{'.
					int json = rest.IndexOf('{');
					SocketIO.SocketIOComponent.ServerEvent(json < 0 ? rest : rest.Substring(0, json).Trim(), json < 0 ? "{}" : rest.Substring(json));
					break;
				}
			case "signin":
				SignIn(rest.Split(' '));
				break;
			case "fbrequest":
				// The friends the user picks in Facebook's request dialog (their ids).
				Facebook.Unity.FB.RequestRecipients = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				break;
			case "fbshare":
				// The user posts in Facebook's share dialog.
				Facebook.Unity.FB.SharePosted = true;
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				break;
			case "mouse":
				{
					string[] a = rest.Split(' ');
					EngineHost.MoveMouse(float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				}
			case "press":
				EngineHost.PressPointer(true);
				break;
			case "release":
				EngineHost.PressPointer(false);
				break;
			case "show":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				break;
		}
		return true;
	}

	// The component of the scene with that type name whose object is open; a command reaches nothing else.
	static Component Find(string typeName)
	{
		Type type = game.GetType(typeName) ?? typeof(GameObject).Assembly.GetType("UnityEngine.UI." + typeName);
		if (type == null) throw new Exception("no component type " + typeName);
		Component found = (Component)UnityEngine.Object.FindObjectOfType(type);
		if (found == null) throw new Exception("the scene holds no open " + typeName);
		return found;
	}

	static object Field(string path)
	{
		string[] p = path.Split('.');
		object target = Find(p[0]);
		for (int i = 1; i < p.Length; i++)
		{
			Type t = target.GetType();
			FieldInfo f = null;
			for (; f == null && t != null; t = t.BaseType)
				f = t.GetField(p[i], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly);
			if (f == null) throw new Exception("no field " + p[i]);
			target = f.GetValue(target);
		}
		return target;
	}

	// The field's input (an InputField, a Toggle) where the user can tap it: open and interactable.
	static Selectable Tappable(string path)
	{
		Selectable input = (Selectable)Field(path);
		if (!input.interactable || !input.gameObject.activeInHierarchy) throw new Exception(path + " can't be tapped");
		return input;
	}

	static void Click(string rest)
	{
		string[] a = rest.Split(' ', 2);
		int dot = a[0].LastIndexOf('.');
		Component target = Find(a[0].Substring(0, dot));
		string name = a[0].Substring(dot + 1);
		MethodInfo method = null;
		for (Type t = target.GetType(); method == null && t != null; t = t.BaseType)
			method = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
				.Where(m => m.Name == name && m.GetParameters().Length == (a.Length > 1 ? 1 : 0)).FirstOrDefault();
		if (method == null) throw new Exception("no method " + a[0]);
		object[] callArgs = a.Length > 1 ? new[] { Convert(a[1], method.GetParameters()[0].ParameterType) } : new object[0];
		object result = method.Invoke(target, callArgs);
		if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)target).StartCoroutine(routine);
	}

	static object Convert(string value, Type type)
	{
		if (type == typeof(string)) return value;
		if (type.IsEnum) return Enum.Parse(type, value);
		if (typeof(UnityEngine.Object).IsAssignableFrom(type)) return Find(value);
		return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	static void SignIn(string[] a)
	{
		string name = string.Join(" ", a.Skip(2).Take(a.Length - 3));
		if (a[0] == "facebook") Facebook.Unity.FB.SignInAccount = new Facebook.Unity.FB.Account(a[1], name, a[a.Length - 1], "http://127.0.0.1/picture/" + a[1] + ".png");
		else GooglePlayManager.SignInAccount = new GooglePlayManager.Account(a[1], name, a[a.Length - 1], "http://127.0.0.1/picture/" + a[1] + ".png");
	}

	// Each active object of the scene with what it shows (a disabled Text or Image shows nothing).
	static void Show()
	{
		Console.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject go in EngineHost.AllGameObjects)
		{
			if (!go.activeInHierarchy) continue;
			List<string> shown = new List<string>();
			Text text = go.GetComponents<Text>().FirstOrDefault();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) shown.Add("text \"" + text.text.Replace("\n", "\\n") + "\"");
			Image image = go.GetComponents<Image>().FirstOrDefault();
			if (image != null && image.enabled && image.sprite != null) shown.Add("sprite " + image.sprite.name);
			Toggle toggle = go.GetComponents<Toggle>().FirstOrDefault();
			if (toggle != null) shown.Add(toggle.isOn ? "on" : "off");
			if (shown.Count > 0) Console.WriteLine("  " + HierarchyPath(go.transform) + ": " + string.Join(", ", shown));
		}
	}

	static string HierarchyPath(Transform t)
	{
		return t.parent == null ? t.name : HierarchyPath(t.parent) + "/" + t.name;
	}
}
