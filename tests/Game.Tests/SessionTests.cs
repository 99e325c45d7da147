using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The player's session: kept in PlayerPrefs, registered on the socket, cleared on logout.
public class SessionTests : GameTest
{
	[Fact]
	public void TheSavedSessionIsKeptInTheDataFolderAndLoadedBack()
	{
		DataUtility.SaveSessionID("s-42");
		PlayerPrefs.Save();
		Assert.Contains("s-42", System.IO.File.ReadAllText(System.IO.Path.Combine(dataPath, "PlayerPrefs.json")));
		StaticData.apiSession = null;
		DataUtility.LoadSessionID();
		Assert.Equal("s-42", StaticData.apiSession);
	}

	[Fact]
	public void ChangePortConnectsTheSocketAndRegistersTheSession()
	{
		StaticData.apiSession = "s-9";
		StaticData.playerId = 9;
		GlobalSystem.instance.ChangePort("ws://127.0.0.1:9100/socket.io/");
		EngineHost.RunFrames(2);
		Assert.True(GlobalSystem.instance.socketManager.IsConnected);
		var emit = SocketIOComponent.Emitted.Single(e => e.Event == "register");
		Assert.Equal("ws://127.0.0.1:9100/socket.io/", emit.Url);
		Assert.Contains("\"sessionId\":\"s-9\"", emit.Json);
		Assert.Contains("\"playerId\":\"9\"", emit.Json);
	}

	[Fact]
	public void LogoutClearsTheSessionAndLeavesForLogin()
	{
		StaticData.apiSession = "s-5";
		StaticData.userName = "Rina";
		DataUtility.SaveSessionID("s-5");
		GlobalSystem.instance.Logout();
		EngineHost.RunFrame();
		Assert.True(string.IsNullOrEmpty(StaticData.apiSession));
		Assert.True(string.IsNullOrEmpty(PlayerPrefs.GetString("sessionID")));
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void ABannedPlayerIsLoggedOutWithTheReason()
	{
		StaticData.apiSession = "s-6";
		GlobalSystem.instance.ChangePort("ws://127.0.0.1:9100/socket.io/");
		EngineHost.RunFrames(2);
		SocketIOComponent.ServerEvent("banned", "{\"message\":\"Cheating\"}");
		EngineHost.RunFrames(3);
		Assert.True(string.IsNullOrEmpty(StaticData.apiSession));
		Assert.Equal("Login", Application.loadedLevelName);
	}
}
