/*
 * Opens the lobby inbox in a guest lobby and checks the mail rows, reading, deleting, claiming and
 * writing against the requests and answers. ThreeMails gives a rewarded mail with no sender, an
 * unread mail from a member, and a read mail without a reward. Reading and deleting go to one
 * action API with a typeId: 1 for read, 2 for delete and 3 for delete all. Claiming and sending
 * have their own APIs. After a delete the list is asked for again, so the test writes the list the
 * backend should then return.
 */
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

// The inbox: read and delete mail, claim a mail's reward, write mail.
public class InboxTests : GameTest
{
	const string ThreeMails = "{\"status\":1,\"mail\":[" +
		"{\"mailId\":501,\"sender\":\"\",\"mailTitle\":\"Referral reward\",\"mailBody\":\"Claim 5,000 silver!\",\"isRead\":0,\"rewardType\":2,\"isClaimed\":0,\"sendTime\":\"2024-05-02 09:15:00\"}," +
		"{\"mailId\":502,\"sender\":\"Agus Wijaya\",\"mailTitle\":\"Hi\",\"mailBody\":\"Rematch tonight?\",\"isRead\":0,\"rewardType\":1,\"isClaimed\":0,\"sendTime\":\"2024-05-01 21:40:12\"}," +
		"{\"mailId\":503,\"sender\":\"\",\"mailTitle\":\"Maintenance\",\"mailBody\":\"Restart at 02:00.\",\"isRead\":1,\"rewardType\":0,\"isClaimed\":0,\"sendTime\":\"2024-04-30 18:00:00\"}]}";

	void OpenInbox()
	{
		// Both answers are written before ToLobby, so they hold from the first request.
		Answer("telvifenMail.php", ThreeMails);
		Answer("telvifenActionMail.php", "{\"status\":1,\"message\":\"\"}");
		ToLobby();
		Run("click LobbySystem.ShowPopupInbox", "click LobbyInbox.GetListMail", "wait 5");
	}

	ListMail[] Rows()
	{
		Transform parent = Find<LobbyInbox>().mailPrefabParent;
		// Returns the rows in child order, which follows the mail answer.
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<ListMail>()).ToArray();
	}

	LobbyReadMail ReadMail()
	{
		return Find<LobbyInbox>().popupReadMail.GetComponent<LobbyReadMail>();
	}

	[Fact]
	public void MailIsListedReadAndDeletedOneOrAll()
	{
		OpenInbox();
		// An empty sender shows as System.
		Assert.Equal(new[] { "System", "Agus Wijaya", "System" }, Rows().Select(r => r.senderText.text));
		// The unread mail's marker is on before it is read.
		Assert.True(Rows()[1].Notification.enabled);

		Rows()[1].BtnRead();
		Run("wait 3");
		// Reading sends the mail id with typeId 1, and the marker is cleared afterwards.
		Assert.Equal(new[] { "502", "1" }, new[] { Requests.Last().Form["mailId"], Requests.Last().Form["typeId"] });
		Assert.Equal("Hi", ReadMail().txtMailTitle.text);
		Assert.Contains("Rematch tonight?", ReadMail().txtMailContent.text);
		Assert.True(Find<LobbySystem>().popupReadMail.activeSelf);
		Assert.False(Rows()[1].Notification.enabled);

		Rows()[1].BtnDelete();
		Assert.Equal(Says("confirm_delete_mail"), GlobalSystem.instance.popupConfirm.txtConfirm.text);
		// Splitting at the brackets and then at "}," keeps the first mail without its closing
		// brace, which is added back. The next list then holds only mail 501, as it would after
		// 502 is deleted.
		Answer("telvifenMail.php", "{\"status\":1,\"mail\":[" + ThreeMails.Split('[', ']')[1].Split("},")[0] + "}]}");
		Run("click PokerGlobalConfirm.BtnYes", "wait 5");
		Assert.Contains(Requests, r => r.Path.EndsWith("telvifenActionMail.php") && r.Form["mailId"] == "502" && r.Form["typeId"] == "2");
		// The list was asked for again, so one row is left.
		Assert.Single(Rows());

		Answer("telvifenMail.php", "{\"status\":1,\"mail\":[]}");
		Run("click LobbyInbox.DeleteAllMail", "click PokerGlobalConfirm.BtnYes", "wait 5");
		Assert.Contains(Requests, r => r.Path.EndsWith("telvifenActionMail.php") && r.Form["typeId"] == "3");
		Assert.Empty(Rows());
		// With no mail left, the delete-all button is hidden.
		Assert.False(Find<LobbyInbox>().btnDeleteAllMail.activeSelf);
	}

	[Fact]
	public void AMailListTheServerRefusesHidesTheLoading()
	{
		Answer("telvifenMail.php", "{\"status\":0,\"message\":\"Mail is down\"}");
		ToLobby();
		Run("click LobbySystem.ShowPopupInbox", "click LobbyInbox.GetListMail", "wait 5");
		Assert.True(Asked("telvifenMail.php"));
		// A refused list still hides the loading spinner.
		Assert.False(GlobalSystem.instance.loadingRotation.activeSelf);
	}

	[Fact]
	public void AMemberMailOffersReplyAndARewardMailOffersClaim()
	{
		OpenInbox();
		Rows()[1].BtnRead();
		Run("wait 3");
		// The member's mail offers Reply and no Claim.
		Assert.True(ReadMail().btnReply.activeSelf);
		Assert.False(ReadMail().btnClaim.activeSelf);

		Rows()[0].BtnRead();
		Run("wait 3");
		Assert.False(ReadMail().btnReply.activeSelf);
		// The rewarded mail with no sender offers Claim and no Reply.
		Assert.True(ReadMail().btnClaim.activeSelf);

		Rows()[2].BtnRead();
		// No wait is used here: the mail without a reward shows no Claim straight away.
		Assert.False(ReadMail().btnClaim.activeSelf);

		// Reply opens the write tab addressed to the member who sent it.
		Rows()[1].BtnRead();
		Run("wait 3", "click LobbyReadMail.BtnReply");
		Assert.True(Find<LobbyInbox>().isWriteMail.isOn);
		Assert.Equal("Agus Wijaya", Find<LobbyInbox>().inputNickname.text);
	}

	[Fact]
	public void ClaimingARewardUpdatesTheBalanceAndTheHud()
	{
		// coinTotal 130000 becomes the silver balance, shown in the HUD as 130K.
		Answer("telvifenMailClaimed.php", "{\"status\":1,\"message\":\"\",\"rewards\":5000,\"coinTypeId\":1,\"coinTotal\":130000}");
		OpenInbox();
		Rows()[0].BtnRead();
		Run("wait 3", "click LobbyReadMail.BtnClaim", "wait 3");
		Assert.Equal("501", Requests.Last().Form["mailId"]);
		Assert.Equal(130000, StaticData.listStaticCurrency[0].value);
		Assert.Contains("130K", HUDSystem.instance.silver.text);
		// A claimed reward hides its Claim button.
		Assert.False(ReadMail().btnClaim.activeSelf);
		Assert.NotNull(Popup());
	}

	[Fact]
	public void AClaimRefusedByTheServerShowsItsMessageAndKeepsTheBalance()
	{
		Answer("telvifenMailClaimed.php", "{\"status\":0,\"message\":\"Reward already claimed\"}");
		OpenInbox();
		long before = StaticData.listStaticCurrency[0].value;
		Rows()[0].BtnRead();
		Run("wait 3", "click LobbyReadMail.BtnClaim", "wait 3");
		// The backend's message is shown as it came.
		Assert.Equal("Reward already claimed", Popup());
		Assert.Equal(before, StaticData.listStaticCurrency[0].value);
		// Claim stays available after a refusal.
		Assert.True(ReadMail().btnClaim.activeSelf);
	}

	[Fact]
	public void WritingMailSendsItShowsTheAnswerAndClearsTheFields()
	{
		Answer("telvifenSendMail.php", "{\"status\":1,\"message\":\"Your mail has been sent.\"}");
		ToLobby();
		Run("click LobbySystem.ShowPopupInbox", "toggle LobbyInbox.isWriteMail on", "click LobbyInbox.ChangeContent");
		Run("type LobbyInbox.inputNickname Agus Wijaya", "type LobbyInbox.inputMessage Nice hand!", "click LobbyInbox.SendMail", "wait 3");
		ReceivedRequest sent = Requests.Last();
		// The form carries the recipient, the body and the sender's player id.
		Assert.Equal(new[] { "Agus Wijaya", "Nice hand!", StaticData.playerId.ToString() },
			new[] { sent.Form["recipient"], sent.Form["mailBody"], sent.Form["playerId"] });
		Assert.Equal("Your mail has been sent.", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle");
		// The fields are cleared once the popup's button is pressed.
		Assert.Equal(string.Empty, Find<LobbyInbox>().inputNickname.text);
		Assert.Equal(string.Empty, Find<LobbyInbox>().inputMessage.text);
	}

	[Fact]
	public void MailToAnUnknownPlayerShowsTheServersMessageAndKeepsTheFields()
	{
		Answer("telvifenSendMail.php", "{\"status\":0,\"message\":\"Player not found\"}");
		ToLobby();
		Run("click LobbySystem.ShowPopupInbox", "toggle LobbyInbox.isWriteMail on", "click LobbyInbox.ChangeContent");
		Run("type LobbyInbox.inputNickname Nobody", "type LobbyInbox.inputMessage Hi", "click LobbyInbox.SendMail", "wait 3");
		Assert.Equal("Player not found", Popup());
		Run("click PokerGlobalSingleButton.BtnSingle");
		// After a refusal the typed recipient is kept.
		Assert.Equal("Nobody", Find<LobbyInbox>().inputNickname.text);
	}
}
