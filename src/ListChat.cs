/*
 * Formats one chat line as a bold user name, a colon and the message, then writes the whole
 * coloured line into textMessage.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListChat : MonoBehaviour {

	public Text textUsername;

	public Text textMessage;

	EnumData.ColorTextType nameColor;

	EnumData.ColorTextType chatColor;

	public void Init(string user, string newChat, EnumData.ChatType chatType){
		// Player and system messages both get white. Any other chat type keeps the colours already
		// stored in the fields.
		switch (chatType) {
		case EnumData.ChatType.player:
			nameColor = EnumData.ColorTextType.white;
			chatColor = EnumData.ColorTextType.white;
			break;
		case EnumData.ChatType.system:
			nameColor = EnumData.ColorTextType.white;
			chatColor = EnumData.ColorTextType.white;
			break;
		default:
			break;
		}

		string message = string.Format("<b>{0}</b> : {1}", user, newChat);

		textMessage.text = GlobalUtility.ColorTextConverter(chatColor, message);
	}
}
