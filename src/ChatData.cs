/*
 * Serializable chat entry pairing the sender's user name with the message text.
 */
using UnityEngine;

[System.Serializable]
public class ChatData 
{
	public string userName;
	public string chatMessage;	
}
