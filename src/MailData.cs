/*
 * Serializable mail message with id, sender, date kept as a string, title, content, sender photo
 * link, read flag, reward type and claimed flag.
 */
using UnityEngine;

[System.Serializable]
public class MailData
{
	public int mailID;
	public string mailSender;
	public string mailDateReceived;
	public string mailTitle;
	public string mailContent;
	public string mailSenderPhotoURL;
	public bool isAlreadyRead;
	public EnumData.MailRewardType rewardType;
	public bool isClaimed;

}
