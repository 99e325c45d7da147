/*
 * Drives the lobby chat with canned answers for the chat-list endpoint and with socket events,
 * reading each row as its message text. The tests check that rows read as bold name, colon and
 * message, that a later poll sends back the previous answer's counter and appends what comes back,
 * that a sent message goes out on the lobby socket and clears the input, that a chat ban swaps
 * sending for a popup until lifted, and that only the newest fifty rows are kept.
 */
using System.Linq;
using SocketIO;
using UnityEngine;
using Xunit;

// The lobby chat: the list read from the backend and polled, the message sent on the lobby socket, the chat ban.
public class ChatTests : GameTest
{
	const string TwoMessages = "{\"status\":1,\"counter\":12,\"chat\":[{\"memberName\":\"Rina\",\"chatMessage\":\"Anyone for a table?\"}," +
		"{\"memberName\":\"Budi\",\"chatMessage\":\"Join me at silver 1K\"}]}";

	string[] Rows()
	{
		return Find<LobbySystem>().listChat.Select(row => row.GetComponent<ListChat>().textMessage.text).ToArray();
	}

	[Fact]
	public void TheChatListsTheMessagesPollsForNewOnesAndSendsOnTheLobbySocket()
	{
		Answer("telvifenGetChatMessage.php", TwoMessages);
		ToLobby();
		Run("click LobbySystem.OpenChat", "wait 3");
		Assert.Equal(2, Rows().Length);
		Assert.Contains("<b>Rina</b> : Anyone for a table?", Rows()[0]);
		Assert.Contains("<b>Budi</b> : Join me at silver 1K", Rows()[1]);

		Answer("telvifenGetChatMessage.php", "{\"status\":1,\"counter\":13,\"chat\":[{\"memberName\":\"Joko\",\"chatMessage\":\"gg\"}]}");
		Run("wait 310");
		// The poll sends counter 12 from the last answer, and its one new message is appended as
		// the third row.
		Assert.Equal("12", Requests.Last(r => r.Path.EndsWith("telvifenGetChatMessage.php")).Form["counter"]);
		Assert.Contains("<b>Joko</b> : gg", Rows()[2]);

		Run("type LobbyChat.inputChat Hello table", "click LobbySystem.SendChatToServer Hello table");
		var emit = SocketIOComponent.Emitted.Last();
		Assert.Equal(StaticData.socketLobby, emit.Url);
		Assert.Contains("\"chatMessage\":\"Hello table\"", emit.Json);
		Assert.Equal(string.Empty, LobbyChat.instance.inputChat.text);
	}

	[Fact]
	public void ABannedPlayerGetsThePopupInsteadOfSendingUntilUnbanned()
	{
		ToLobby();
		Run("recv chat banned {}", "wait 1");
		// Emits are counted after the ban so the send below can be shown to add none.
		int emits = SocketIOComponent.Emitted.Count;
		Run("click LobbySystem.SendChatToServer Hello");
		Assert.Equal(emits, SocketIOComponent.Emitted.Count);
		Assert.True(GlobalSystem.instance.popupSingle.gameObject.activeSelf);
		Assert.Equal(Says("lobby_ban_chat"), GlobalSystem.instance.popupSingle.txtConfirm.text);

		// After the popup is closed and the ban lifted, the same send emits exactly once.
		Run("click PokerGlobalSingleButton.BtnSingle", "recv chat unbanned {}", "wait 1", "click LobbySystem.SendChatToServer Hello");
		Assert.Equal(emits + 1, SocketIOComponent.Emitted.Count);
	}

	[Fact]
	public void TheChatKeepsTheLatestFiftyRows()
	{
		string chats = string.Join(",", Enumerable.Range(1, 51).Select(i => "{\"memberName\":\"P" + i + "\",\"chatMessage\":\"m" + i + "\"}"));
		Answer("telvifenGetChatMessage.php", "{\"status\":1,\"counter\":51,\"chat\":[" + chats + "]}");
		ToLobby();
		Run("click LobbySystem.OpenChat", "wait 3");
		// 51 messages give 50 rows starting at P2, so the oldest one is dropped.
		Assert.Equal(50, Rows().Length);
		Assert.Contains("<b>P2</b>", Rows()[0]);
	}
}
