/*
 * Scripted clicks pick a language in the lobby's language popup, then the tests check that the
 * scene reloads in that language and the choice is stored in PlayerPrefs. Labels and sprites
 * change to match, and the translation pack is not fetched again.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Switching the language from the lobby's language popup.
public class LanguageTests : GameTest
{
	[Fact]
	public void ChoosingALanguageInTheLobbyPopupReloadsTheLobbyInThatLanguageWithoutAsking()
	{
		ToLobby();
		Assert.Equal("Don't show again today", Find<LobbyMultiLanguage>().popupBannerNotif.text);
		// The request count before the switch, so only requests made after it are checked for a
		// new pack download.
		int requests = Requests.Count;

		Run("click LobbySystem.OpenLanguageSelection", "click LobbyLanguageSelection.ChangeLanguage 2", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
		Assert.Equal("Jangan tampilkan lagi hari ini", Find<LobbyMultiLanguage>().popupBannerNotif.text);
		Assert.Equal("iconSettingSprite[1]", Find<LobbyMultiLanguage>().iconSetting.sprite.name);
		Assert.Equal(2, PlayerPrefs.GetInt("choosenLanguage"));
		Assert.DoesNotContain(Requests.Skip(requests), r => r.Path.EndsWith("telvifenMultiLanguage.php"));
	}

	[Fact]
	public void TheLanguagePopupsLabelsFollowTheChosenLanguage()
	{
		ToLobby();
		Run("click HUDSystem.btn_Setting", "wait 2");
		Assert.Equal("English", Find<LobbyLanguageSelection>().btnEng.text);
		Run("click LobbyLanguageSelection.ChangeLanguage 3", "wait 2");
		// Choosing a language from the Setting scene keeps that scene loaded instead of going back
		// to the Lobby.
		Assert.Equal("Setting", Application.loadedLevelName);
		Assert.Equal("headerSprite[2]", Find<LobbyLanguageSelection>().header.sprite.name);
		Assert.Equal("英语", Find<LobbyLanguageSelection>().btnEng.text);
	}
}
