/*
 * Signs a Facebook player in and works the lobby's friend list, chip gifts, the invite dialog and
 * the referral code. Each test compares the rows, popups and clipboard with what the backend was
 * sent or answered. TwoFriends gives one friend who may be sent chips and shows details, and one
 * who may do neither, and the rows keep the answer's order. A guest is checked to reach no friend
 * request at all.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Facebook friends, gifts of chips to them, invites and the referral code.
public class FriendTests : GameTest
{
	/// <summary>
	/// okSend and profileStatus differ between the two friends, so the send button and the details
	/// panel are each seen in both states.
	/// </summary>
	const string TwoFriends = "{\"status\":1,\"data\":[" +
		"{\"playerId\":3003,\"playerName\":\"Budi Santoso\",\"playerAvatar\":\"\",\"okSend\":1,\"profileStatus\":0,\"playerCoin\":[" +
		"{\"currencyID\":1,\"chip\":88000},{\"currencyID\":2,\"chip\":450},{\"currencyID\":3,\"chip\":7}]}," +
		"{\"playerId\":3004,\"playerName\":\"Sari Dewi\",\"playerAvatar\":\"\",\"okSend\":0,\"profileStatus\":1,\"playerCoin\":[" +
		"{\"currencyID\":1,\"chip\":5000},{\"currencyID\":2,\"chip\":0},{\"currencyID\":3,\"chip\":0}]}]}";

	void FacebookToLobby()
	{
		// Player 2002 with 250000 silver, 1200 gold and 30 diamonds.
		FacebookToLobby("5550001", 2002, "Rina Putri", 250000, 1200, 30);
	}

	ListFriend[] Friends()
	{
		Transform parent = Find<LobbyFriendList>().friendListParent;
		// Reads the rows in the order of the list's children, which follows the answer.
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<ListFriend>()).ToArray();
	}

	[Fact]
	public void AFacebookPlayerSeesTheFriendsAndAFriendsInfo()
	{
		Answer("telvifenGetFbFriendsData.php", TwoFriends);
		FacebookToLobby();
		Run("click LobbySystem.ShowPopupFriendList", "click LobbyFriendList.CallFriendList", "wait 5");
		// The request's data field carries an empty data array.
		Assert.Contains("\"data\":[]", Requests.Last(r => r.Path.EndsWith("telvifenGetFbFriendsData.php")).Form["data"]);
		Assert.Equal(new[] { "Budi Santoso", "Sari Dewi" }, Friends().Select(f => f.nicknameText.text));

		Friends()[0].BtnInfo();
		LobbyFriendInfo info = Find<LobbyFriendList>().popupInfo.GetComponent<LobbyFriendInfo>();
		// The info panel shows the first friend's id and balances as plain numbers, without the K
		// suffix.
		Assert.Equal(new[] { "Budi Santoso", "3003", "88000", "450", "7" },
			new[] { info.nickname.text, info.playerID.text, info.silverValue.text, info.goldValue.text, info.diamondValue.text });
		Assert.True(info.Statistic.activeSelf);

		Friends()[1].BtnInfo();
		// profileStatus 1 hides the statistics and shows the hide-detail text instead.
		Assert.False(info.Statistic.activeSelf);
		Assert.Equal(Says("popup_hide_player_detail"), info.TextHideStatus.text);
	}

	[Fact]
	public void AGuestIsAskedToBindFacebookAndGetsNoList()
	{
		ToLobby();
		Run("click LobbySystem.ShowPopupFriendList", "wait 3");
		PokerGlobalConfirm confirm = GlobalSystem.instance.popupConfirm;
		Assert.True(confirm.gameObject.activeSelf);
		Assert.Equal(Says("lobby_friend_warning"), confirm.txtConfirm.text);
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenGetFbFriendsData.php"));
	}

	[Fact]
	public void NoFriendsShowsTheEmptyText()
	{
		Answer("telvifenGetFbFriendsData.php", "{\"status\":1,\"data\":[]}");
		FacebookToLobby();
		Run("click LobbySystem.ShowPopupFriendList", "click LobbyFriendList.CallFriendList");
		// The scene starts the empty text hidden (the inspector stand-in makes its objects active).
		Text empty = Find<LobbyFriendList>().noFriendsOnlineText;
		empty.gameObject.SetActive(false);
		Run("wait 5");
		Assert.True(empty.gameObject.activeSelf);
		Assert.Equal(Says("lobby_friend_empty"), empty.text);
	}

	[Fact]
	public void SendingChipsToAFriendSendsTheIdAndDisablesItsButton()
	{
		Answer("telvifenGetFbFriendsData.php", TwoFriends);
		Answer("telvifenSendChips.php", "{\"status\":1,\"message\":\"\"}");
		FacebookToLobby();
		Run("click LobbySystem.ShowPopupFriendList", "click LobbyFriendList.CallFriendList", "wait 5");
		Assert.True(Friends()[0].btnSendChips.interactable);
		// okSend 0 leaves the button disabled from the start.
		Assert.False(Friends()[1].btnSendChips.interactable);

		// The click reaches the first friend, whose id 3003 is sent as receiverId.
		Run("click ListFriend.BtnSendChips", "wait 3");
		Assert.Equal("3003", Requests.Last().Form["receiverId"]);
		Assert.Equal(Says("lobby_friend_chip_sent"), Popup());
		// A successful gift turns that friend's button off.
		Assert.False(Friends()[0].btnSendChips.interactable);
	}

	[Fact]
	public void AGiftRefusedByTheServerShowsTheFailure()
	{
		Answer("telvifenGetFbFriendsData.php", TwoFriends);
		Answer("telvifenSendChips.php", "{\"status\":0,\"message\":\"Daily gift limit reached\"}");
		FacebookToLobby();
		Run("click LobbySystem.ShowPopupFriendList", "click LobbyFriendList.CallFriendList", "wait 5", "click ListFriend.BtnSendChips", "wait 3");
		Assert.Equal(Says("lobby_friend_chip_fail"), Popup());
		// A refused gift leaves the button on.
		Assert.True(Friends()[0].btnSendChips.interactable);
	}

	[Fact]
	public void TheInviteDialogsAnswerIsShownAndTheChosenFriendsAreSent()
	{
		FacebookToLobby();
		// No recipients were set, so the dialog ends as cancelled: a popup appears and no invite
		// request is sent.
		Run("click LobbySystem.ShopPopupInvite", "wait 2");
		Assert.Equal(Says("lobby_invite_cancel"), Popup());
		Assert.DoesNotContain(Requests, r => r.Path.EndsWith("telvifenInviteFbFriends.php"));

		Answer("telvifenInviteFbFriends.php", "{\"status\":1,\"message\":\"\"}");
		// fbrequest sets the chosen ids, and they are sent joined by commas.
		Run("fbrequest 11 12", "click LobbySystem.ShopPopupInvite", "wait 3");
		Assert.Equal("11,12", Requests.Last().Form["friends"]);
		Assert.Equal(Says("lobby_invite_succ"), Popup());
	}

	[Fact]
	public void TheReferralCodeIsShownAndCopied()
	{
		Answer("telvifenGetReferralCode.php", "{\"status\":1,\"code\":\"RINA2002\"}");
		ToLobby();
		Run("open LobbySystem.popupInvite", "click LobbyInvite.ChangeContent", "wait 3");
		Assert.Equal("RINA2002", Find<LobbyInvite>().referralCodePlayer.text);
		Run("click LobbyInvite.CopyReferralText");
		// The code goes to the clipboard exactly as received.
		Assert.Equal("RINA2002", UniPasteBoard.GetClipBoardString());
		Assert.Equal(Says("invite_copy_referral"), Popup());
	}

	[Fact]
	public void WithoutAReferralCodeThereIsNothingToCopy()
	{
		Answer("telvifenGetReferralCode.php", "{\"status\":1,\"code\":\"\"}");
		ToLobby();
		// The clipboard is emptied first, so an empty result below shows that nothing was copied.
		UniPasteBoard.SetClipBoardString(string.Empty);
		Run("open LobbySystem.popupInvite", "click LobbyInvite.ChangeContent", "wait 3", "click LobbyInvite.CopyReferralText");
		// An empty code shows eight dashes in its place.
		Assert.Equal("--------", Find<LobbyInvite>().referralCodePlayer.text);
		Assert.Equal(string.Empty, UniPasteBoard.GetClipBoardString());
		Assert.Null(Popup());
	}
}
