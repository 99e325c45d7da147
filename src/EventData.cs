/*
 * Serializable event record with id, name, content text, three link strings, and Sprite fields for
 * thumbnail and image.
 */
using UnityEngine;

[System.Serializable]
public class EventData 
{
	public int eventID;
	public string eventName;
	public string urlThumbnail;
	public string urlImage;
	public string urlEvent;
	public Sprite spriteThumbnail;
	public Sprite spriteImage;
	public string eventContent;
}
