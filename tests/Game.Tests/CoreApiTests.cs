/*
 * Sends requests straight through CoreAPI.SendRequestToServer against canned answers and checks
 * the APIResponse handed to the callback. Send starts the request as a coroutine on the
 * GlobalSystem, runs two frames and returns whatever the callback stored, which stays null if it
 * was never called. The statuses covered are 0 (an error carrying the server's message, parser
 * skipped), other values (the parser's result), no answer at all (an error with isConnect false),
 * and 9 (logout to the Login scene with the message shown).
 */
using System.Collections;
using UnityEngine;
using Xunit;

// CoreAPI's handling of the backend's answers, as every screen's request goes through it.
public class CoreApiTests : GameTest
{
	APIResponse Send(string api, CoreAPI.APIResponseParser parser)
	{
		APIResponse answer = null;
		APIRequest request = new APIRequest { apiName = api, parser = parser, callback = r => answer = r };
		Find<GlobalSystem>().StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
		EngineHost.RunFrames(2);
		return answer;
	}

	[Fact]
	public void StatusZeroIsAnErrorWithTheServersMessageAndSkipsTheParser()
	{
		Answer("probe.php", "{\"status\":0,\"message\":\"Nickname taken\"}");
		bool parsed = false;
		APIResponse answer = Send("probe.php", json => { parsed = true; return new APIResponse(); });
		Assert.True(answer.isError);
		Assert.Equal("Nickname taken", answer.errorMessage);
		Assert.False(parsed);
	}

	[Fact]
	public void OtherStatusesReachTheParserAndAMissingAnswerIsAConnectionError()
	{
		Answer("probe.php", "{\"status\":2,\"message\":\"\"}");
		Assert.Equal("2", Send("probe.php", json => new APIResponse { errorMessage = "2" }).errorMessage);

		APIResponse missing = Send("absent.php", json => new APIResponse());
		Assert.True(missing.isError);
		Assert.False(missing.isConnect);
	}

	[Fact]
	public void StatusNineLogsOutAndShowsTheMessage()
	{
		StaticData.apiSession = "s-1";
		DataUtility.SaveSessionID("s-1");
		Answer("probe.php", "{\"status\":9,\"message\":\"Server maintenance\"}");
		Send("probe.php", null);
		EngineHost.RunFrames(2);
		Assert.True(string.IsNullOrEmpty(StaticData.apiSession));
		// The stored session id must be either gone or emptied; both count as logged out.
		Assert.False(PlayerPrefs.HasKey("sessionID") && PlayerPrefs.GetString("sessionID") != string.Empty);
		Assert.Contains("Server maintenance", Find<PokerGlobalSingleButton>().txtConfirm.text);
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void RequestsCarryTheBasicFormAndGoToTheLocalBackend()
	{
		StaticData.apiSession = "s-2";
		Assert.Equal("http://127.0.0.1/casino/api/probe.php", NetworkUtility.ConstructBackendURL("probe.php"));
		Answer("probe.php", "{\"status\":1}");
		Send("probe.php", null);
		// The newest request's form carries the session id set above.
		Assert.Equal("s-2", Requests[Requests.Count - 1].Form["sessionId"]);
	}

	[Fact]
	public void AnImageTheServerCannotGiveIsNotKeptAsTheCachedImage()
	{
		Find<GlobalSystem>().StartCoroutine(CoreAPI.instance.LoadImage("http://127.0.0.1/casino/image/avatar/absent.png"));
		EngineHost.RunFrames(2);
		// An image request with no answer leaves no stored path for its file name, only an empty
		// string.
		Assert.Equal(string.Empty, ImageUtility.GetStoredImagePath("absent.png"));
	}
}
