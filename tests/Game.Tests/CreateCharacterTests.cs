/*
 * Drives a new player through the Create Character scene and checks what reaches the backend.
 * ToCreateCharacter goes through the Login scene, so each test's requests start with the Facebook
 * login. After it, the avatar update and then the PCU update must come in that order before the
 * Lobby loads. Refusals made on the device raise a popup and send nothing, while a refusal from
 * the backend keeps the player in the scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Create Character: the nickname and referral checks, then the avatar and PCU updates and the Lobby.
public class CreateCharacterTests : GameTest
{
	// A new Facebook player is sent here from the Login scene.
	void ToCreateCharacter()
	{
		// isNewPlayer is 1 here, which is what sends a Facebook sign-in to Create Character rather
		// than to the Lobby.
		Answer("telvifenLoginFacebook.php", "{\"status\":1,\"sessionId\":\"fb-s\",\"playerId\":2002,\"playerName\":\"Budi\",\"playerAvatar\":\"\",\"titleData\":[]," +
			"\"playerCoin\":[],\"userLinkData\":[{\"memberId\":2002,\"memberEmail\":\"\",\"memberMobile\":\"\",\"facebookId\":\"fb-2002\",\"googleId\":\"\"}],\"isNewPlayer\":1}");
		ToLogin();
		Run("signin facebook fb-2002 Budi Santoso budi@mail.test", "click LoginSystem.Btn_Facebook", "wait 5");
		Assert.Equal("Create Character", Application.loadedLevelName);
	}

	[Fact]
	public void ANicknameAndReferralCodeAreSavedThenThePlayerGoesToTheLobby()
	{
		Answer("telvifenUpdateAvatar.php", "{\"status\":1,\"message\":\"\",\"nickName\":\"Budi88\",\"avatar\":\"\",\"rewards\":0}");
		Answer("telvifenUpdatePCU.php", "{\"status\":1,\"message\":\"\"}");
		ToCreateCharacter();
		// The nickname field starts filled with the playerName of the login answer.
		Assert.Equal("Budi", Find<CreateCharacterSystem>().fieldNickname.text);
		Run("type CreateCharacterSystem.fieldNickname Budi88", "type CreateCharacterSystem.fieldReferralCode ABCD1234", "click CreateCharacterSystem.Btn_OK", "wait 5");

		// Skip(1) passes over the Facebook login, which ToLogin left as the first request counted.
		Assert.Equal(new[] { "telvifenUpdateAvatar.php", "telvifenUpdatePCU.php" }, Apis().Skip(1).Take(2));
		var avatar = Requests[1].Form;
		Assert.Equal(new[] { "Budi88", "ABCD1234" }, new[] { avatar["nickName"], avatar["referralCode"] });
		// The PCU call carries the member id, which equals the playerId 2002 of the login answer.
		Assert.Equal("2002", Requests[2].Form["memberId"]);
		Assert.Equal("Lobby", Application.loadedLevelName);
		// The player's name is taken from the nickName of the avatar answer, not from the field.
		Assert.Equal("Budi88", StaticData.userName);
	}

	[Fact]
	public void AShortNicknameOrAReferralCodeNotOfEightCharactersIsRefused()
	{
		ToCreateCharacter();
		// Three characters are refused; the next step shows that four pass the nickname check and
		// reach the referral check.
		Run("type CreateCharacterSystem.fieldNickname Bud", "click CreateCharacterSystem.Btn_OK");
		Assert.Equal("login_create_btn_ok", TakePopup());
		Run("type CreateCharacterSystem.fieldNickname Budi", "type CreateCharacterSystem.fieldReferralCode ABC123", "click CreateCharacterSystem.Btn_OK");
		// A referral code of six characters is refused and the field is cleared.
		Assert.Equal("login_referral_code_fail", TakePopup());
		Assert.Equal(string.Empty, Find<CreateCharacterSystem>().fieldReferralCode.text);
		// Only the Facebook login was sent, so neither refusal reached the backend.
		Assert.Single(Requests);
	}

	[Fact]
	public void ARefusedUpdateShowsTheUploadErrorAndStays()
	{
		Answer("telvifenUpdateAvatar.php", "{\"status\":0,\"message\":\"Nickname taken\"}");
		ToCreateCharacter();
		Run("type CreateCharacterSystem.fieldNickname Budi88", "click CreateCharacterSystem.Btn_OK", "wait 3");
		// The backend's own message is not shown; the popup carries the upload-error key in white.
		Assert.Equal("<color=#FFFFFF>login_error_upload</color>", TakePopup());
		Assert.Equal("Create Character", Application.loadedLevelName);
		Assert.DoesNotContain("telvifenUpdatePCU.php", Apis());
	}

	[Fact]
	public void AGuestHasNoReferralField()
	{
		ToLogin();
		Run("click LoginSystem.Btn_Guest", "click PokerGlobalConfirm.BtnYes", "wait 3");
		Assert.Equal("Create Character", Application.loadedLevelName);
		Assert.False(Find<CreateCharacterSystem>().fieldReferralCode.gameObject.activeSelf);
	}

	[Fact]
	public void AFailedPcuUpdateWaitsForTheUserBeforeAskingAgain()
	{
		Answer("telvifenUpdateAvatar.php", "{\"status\":1,\"message\":\"\",\"nickName\":\"Budi88\",\"avatar\":\"\",\"rewards\":0}");
		ToCreateCharacter();
		// No PCU answer is written by this test. After ten seconds exactly one PCU request has
		// been made and a popup is open, so the code does not ask again until that popup's button
		// is pressed.
		Run("type CreateCharacterSystem.fieldNickname Budi88", "click CreateCharacterSystem.Btn_OK", "wait 10");
		Assert.Single(Apis(), a => a == "telvifenUpdatePCU.php");
		Assert.NotNull(Popup());

		Answer("telvifenUpdatePCU.php", "{\"status\":1,\"message\":\"\"}");
		Run("click PokerGlobalSingleButton.BtnSingle", "wait 5");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}

	[Fact]
	public void APictureFromTheGalleryBecomesTheAvatarInRgb24()
	{
		ToCreateCharacter();
		string picture = System.IO.Path.Combine(dataPath, "picked.png");
		System.IO.File.WriteAllBytes(picture, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' });
		Run("click CreateCharacterSystem.LoadImageChar " + picture, "wait 2");
		// The file holds only four bytes; what is checked is the format of the avatar sprite's
		// texture after loading.
		Assert.Equal(TextureFormat.RGB24, Find<CreateCharacterSystem>().profilePicture.sprite.texture.format);
	}
}
