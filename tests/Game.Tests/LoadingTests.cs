/*
 * A guest is walked from the landing page into the Loading scene to see how it handles the
 * initial-data reply. The reply file is edited in place before each run. An older version id,
 * maintenance, or no reply at all each ends in a single-button popup that quits. A normal run
 * saves the downloaded translation pack under the data folder and reaches the Lobby.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The Loading scene (initial data, maintenance, version gate) and the translation pack it downloads.
public class LoadingTests : GameTest
{
	/// <summary>
	/// Taps start, chooses guest, declines the confirm popup that follows, and asserts that the
	/// Loading scene is reached.
	/// </summary>
	void ToLoading()
	{
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2", "click PokerGlobalConfirm.BtnNo", "wait 3");
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	/// <summary>
	/// Rewrites every occurrence of "key": 0 in the initial reply file to the given value. It only
	/// changes keys whose value in that file is written as 0 with one space after the colon.
	/// </summary>
	void AnswerInitial(string key, string value)
	{
		string path = Path.Combine(answers, "telvifenInitial.php.json");
		File.WriteAllText(path, File.ReadAllText(path).Replace("\"" + key + "\": 0", "\"" + key + "\": " + value));
	}

	[Fact]
	public void AnOlderAppGetsTheUpdatePopupWhichOpensTheStoreAndNeverReachesTheLobby()
	{
		AnswerInitial("versionId", "7");
		ToLoading();
		Assert.Equal("0/100", Find<LoadingSystem>().txtProgress.text);
		Assert.Contains("Please update to the newest version.", GlobalSystem.instance.popupSingle.txtConfirm.text);

		Run("click PokerGlobalSingleButton.BtnSingle");
		Assert.Contains("open url https://play.google.com/store/apps/details?id=com.dralarix.bigwinspoker", Output);
		Assert.True(EngineHost.QuitRequested);
		// After the version gate the pack is never requested and the stored versionId stays 0. The
		// initial request itself carried appVersion 0.
		Assert.DoesNotContain("telvifenMultiLanguage.php", Apis());
		Assert.Equal(0L, GlobalSystem.instance.versionId);
		Assert.Equal("0", Requests.Single(r => r.Path.EndsWith("telvifenInitial.php")).Form["appVersion"]);
	}

	[Fact]
	public void MaintenanceShowsItsPopupAndClosesTheGame()
	{
		AnswerInitial("isMaintenance", "1");
		ToLoading();
		Assert.Contains("under maintenance", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Run("click PokerGlobalSingleButton.BtnSingle");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void NoAnswerIsRetriedThreeTimesThenTheWeakConnectionPopupClosesTheGame()
	{
		File.Delete(Path.Combine(answers, "telvifenInitial.php.json"));
		ToLoading();
		Run("wait 5");
		// One first request plus three retries gives four initial calls before the weak connection
		// popup.
		Assert.Equal(4, Apis().Count(a => a == "telvifenInitial.php"));
		Assert.Contains("problem connecting to the server", GlobalSystem.instance.popupSingle.txtConfirm.text);
		Run("click PokerGlobalSingleButton.BtnSingle");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void ThePackIsSavedUnderTheDataFolderAndTranslatesInTheChosenLanguage()
	{
		PlayerPrefs.SetInt("choosenLanguage", 2);
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2", "click PokerGlobalConfirm.BtnNo", "wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
		string saved = File.ReadAllText(Path.Combine(dataPath, "lang_data", "lang_data.json"));
		Assert.Contains("Ketuk untuk Bermain", saved);
		Assert.Equal(1, PlayerPrefs.GetInt("languageDataVer"));

		// A bare Text label checks translation directly. A known key gets its text and a font size
		// of 48, while an unknown key is left showing the key itself.
		UnityEngine.UI.Text text = new GameObject("label").AddComponent<UnityEngine.UI.Text>();
		LanguageManager.instance.SafeTranslateText(text, "login_btn_guest");
		Assert.Equal("Main sebagai Tamu", text.text);
		Assert.Equal(48, text.fontSize);
		LanguageManager.instance.SafeTranslateText(text, "no_such_key");
		Assert.Equal("no_such_key", text.text);
	}

	[Fact]
	public void ConfirmingTheVersionPopupRunsTheProgressBar()
	{
		AnswerInitial("versionId", "7");
		ToLoading();
		Run("click LoadingSystem.PopupYes", "wait 300");
		Assert.Equal("100/100", Find<LoadingSystem>().txtProgress.text);
	}

	[Fact]
	public void WithoutAnAnswerForThePackTheSavedPackIsUsedAndTheLobbyOpens()
	{
		// Moving the pack's reply file into the save location removes that reply and leaves a
		// saved pack, so loading has to use the saved copy.
		Directory.CreateDirectory(Path.Combine(dataPath, "lang_data"));
		File.Move(Path.Combine(answers, "telvifenMultiLanguage.php.json"), Path.Combine(dataPath, "lang_data", "lang_data.json"));
		Run("click LandingPageSystem.TapToStartButton", "click LandingPageSystem.GuestButton", "wait 2", "click PokerGlobalConfirm.BtnNo", "wait 30");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal("Don't show again today", Find<LobbyMultiLanguage>().popupBannerNotif.text);
	}
}
