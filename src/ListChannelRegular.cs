/*
 * Shows a channel's name and fill level and passes the channel to the caller's delegate when
 * pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ListChannelRegular:MonoBehaviour
{
	public Text textChannelName;
	public Text textChannelQuota;
	public Image foreground;
	public GameObject overlay;

	private GameChannelData dataChannel;
	private Action<GameChannelData> action;

	public void Init(GameChannelData data, Action<GameChannelData> act){
		// The overlay is cleared first and shown again when the status is not 1 or the channel is
		// full.
		if(overlay.activeSelf){
			overlay.SetActive(false);
		}

		dataChannel = data;
		action = act;

		if(dataChannel.channelStatus != 1){
			overlay.SetActive(true);
		}

		textChannelName.text = data.channelName;
		// Example: 45 of 50 gives 0.9, shown as High; 40 of 50 gives exactly 0.8, which is shown
		// as Medium.
		float quota = (float)dataChannel.currentNumber / (float)dataChannel.thresholdNumber;

		if(quota >= 1){
			textChannelQuota.text = "Full";
			textChannelQuota.color = Color.red;
			overlay.SetActive(true);
		}else if(quota > 0.8){
			textChannelQuota.text = "High";
			textChannelQuota.color = new Color(1,0.7921569f,0.2627451f,1);
		}else{
			textChannelQuota.text = "Medium";
			textChannelQuota.color = Color.green;
		}
	}

	public void BtnSelf(){
		print("Enter This Channel");
		action(dataChannel);
	}
}
