/*
 * Mail reading panel. Init keeps the mail and two callbacks, fills sender, title, date and colored
 * content, and picks buttons from the reward type. Member mail can be replied to, and mail with an
 * unclaimed reward can be claimed. BtnReply passes the sender to the reply callback and BtnClaim
 * passes the mail id to the claim callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LobbyReadMail : MonoBehaviour
{
	public Text txtMailSender;
	public Text txtMailTitle;
	public Text txtMailDate;
	public Text txtMailContent;

	public GameObject btnReply;
	public GameObject btnClaim;

	private MailData mailData;
	private Action<string> reply;
	private Action<int> claim;

	public void Init(MailData data, Action<string> replyAction, Action<int> claimAction)
	{
		mailData = data;
		reply = replyAction;
		claim = claimAction;

		txtMailSender.text = data.mailSender;
		txtMailTitle.text = data.mailTitle;
		txtMailDate.text = data.mailDateReceived;
		txtMailContent.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, data.mailContent);

		btnReply.SetActive(data.rewardType == EnumData.MailRewardType.memberMail);
		btnClaim.SetActive(data.rewardType != EnumData.MailRewardType.memberMail && data.rewardType != EnumData.MailRewardType.noReward && !data.isClaimed);
	}

	/// <summary>
	/// Hides only the claim button; the texts and the reply button keep the state Init gave them.
	/// </summary>
	public void HideClaimButton()
	{
		btnClaim.SetActive(false);
	}

	public void BtnReply()
	{
		GlobalSystem.instance.playSoundTap();
		reply(mailData.mailSender);
	}

	public void BtnClaim()
	{
		GlobalSystem.instance.playSoundTap();
		claim(mailData.mailID);
	}
}
