/*
 * Serializable announcement holding text, a link string and an integer type defaulting to zero.
 */
using UnityEngine;

[System.Serializable]
public class AnnouncementData 
{
	public string announcementText;
	public string announcementUrl;
	public int typeAnnouncement = 0;

}
