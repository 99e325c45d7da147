using UnityEngine;
using Xunit;

// GlobalSystem's popups, which every screen uses for its notices and questions.
public class PopupTests : GameTest
{
	[Fact]
	public void ASingleButtonPopupShowsItsTextsAndItsButtonRunsTheCallback()
	{
		bool called = false;
		GlobalSystem.instance.SetPopupSingleBtn("Notice", "Not enough chips", () => called = true);
		PokerGlobalSingleButton popup = Object.FindObjectOfType<PokerGlobalSingleButton>();
		Assert.True(popup.gameObject.activeInHierarchy);
		Assert.Contains("Not enough chips", popup.txtConfirm.text);
		Assert.Contains("Notice", popup.txtNotice.text);

		popup.BtnSingle();
		Assert.True(called);
		Assert.False(popup.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AConfirmPopupRunsTheChosenAnswer()
	{
		string chosen = null;
		GlobalSystem.instance.SetPopupConfirmOptions("Notice", "Leave?", () => chosen = "yes", () => chosen = "no", null, null);
		PokerGlobalConfirm popup = Object.FindObjectOfType<PokerGlobalConfirm>();
		popup.BtnNo();
		Assert.Equal("no", chosen);
		GlobalSystem.instance.SetPopupConfirm("Notice", "Leave?", () => chosen = "yes");
		popup.BtnYes();
		Assert.Equal("yes", chosen);
	}

	[Fact]
	public void MultiLanguagePopupsTranslateTheirKeysWithTheirArguments()
	{
		Program.Run("wait 1");
		LanguageManager.instance.Init(null);
		EngineHost.RunFrames(3);
		GlobalSystem.instance.SetPopupConfirmMultiLanguage(string.Empty, "lobby_got_invited", null, null, string.Empty, string.Empty, "Rina");
		PokerGlobalConfirm popup = Object.FindObjectOfType<PokerGlobalConfirm>();
		Assert.Contains("Rina", popup.txtConfirm.text);
		Assert.DoesNotContain("lobby_got_invited", popup.txtConfirm.text);

		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "no_such_key", string.Empty);
		Assert.Contains("no_such_key", Object.FindObjectOfType<PokerGlobalSingleButton>().txtConfirm.text);
	}
}
