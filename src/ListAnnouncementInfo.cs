/*
 * Scrolls one announcement leftward and destroys itself after one pass. Init colours the text,
 * StartInit sets the travel limit from the global announcement count and repeats MoveText on a
 * timer, and each wrap past the left limit is counted until CheckCount removes the object and
 * informs GlobalSystem.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ListAnnouncementInfo:MonoBehaviour
{
	public RectTransform runningTextRect;

	public Text AnnoucementTextPlace;

	string announInfo;

	string announUrl;

	float runningTextSpeed;

	float runningTextMaxX;

	int countRepeat = 0;

	int maxRepeat = 1;

	private void RemoveListAnnouncement()
	{
		// Cancelling first stops MoveText from running again before Destroy takes effect at the
		// end of the frame.
		CancelInvoke ("MoveText");
		countRepeat = 0;
		Destroy (this.gameObject);
		GlobalSystem.instance.RemoveFinishListAnnouncement ();
	}

	public void Init(AnnouncementData data){
		announInfo = data.announcementText;
		announUrl = data.announcementUrl;
		// Empty text removes the item at once; otherwise type 0 is shown in white and every other
		// type in gold.
		if(string.IsNullOrEmpty(announInfo)) { this.gameObject.SetActive(false); RemoveListAnnouncement(); return; }
		else if(data.typeAnnouncement == 0) this.AnnoucementTextPlace.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, this.announInfo);
		else this.AnnoucementTextPlace.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.gold, this.announInfo);
		StartInit ();
	}

	private void StartInit(){
		// The limit is 1000 per announcement, capped at 5000 from five on, or 1920 for an empty
		// list; each case moves 5 units per tick, about 30 ticks a second, after 0.5 seconds.
		if (StaticData.listGlobalAnnouncement.Count == 1) 
		{
			runningTextMaxX = 1000F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		}
		else if (StaticData.listGlobalAnnouncement.Count == 2) 
		{
			runningTextMaxX = 2000F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		} 
		else if (StaticData.listGlobalAnnouncement.Count == 3) 
		{
			runningTextMaxX = 3000F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		} 
		else if (StaticData.listGlobalAnnouncement.Count == 4) 
		{
			runningTextMaxX = 4000F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		} 
		else if (StaticData.listGlobalAnnouncement.Count >= 5) 
		{
			runningTextMaxX = 5000F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		}
		else 
		{
			runningTextMaxX = 1920F;
			runningTextSpeed = 5F;
			float timerTextSpeedNya = 0.033333335F;
			InvokeRepeating ("MoveText", 0.5F, timerTextSpeedNya);
		}
	}

	private void MoveText()
	{
		Vector2 tempVector = Vector2.zero;
		// Example: a limit of 1000 from x 0 takes 200 ticks to reach -1000, then the text jumps to
		// +1000 and, with maxRepeat 1, that first pass removes it.
		if (runningTextRect.anchoredPosition.x > -runningTextMaxX) {
			tempVector = new Vector2 (runningTextRect.anchoredPosition.x - runningTextSpeed, runningTextRect.anchoredPosition.y);
		} else {
			tempVector = new Vector2 (runningTextMaxX, runningTextRect.anchoredPosition.y);
			countRepeat++;
			CheckCount ();
		}
		runningTextRect.anchoredPosition = tempVector;
	}

	private void CheckCount()
	{
		if (countRepeat == maxRepeat) {
			RemoveListAnnouncement ();
		}
	}

	public void AnnouncementPress()
	{
		// The literal string undefined is treated like no link, and a failure to open is only
		// logged.
		if (!string.IsNullOrEmpty (announUrl) && announUrl != "undefined") {
			try {
				Application.OpenURL (announUrl);
			} catch (Exception) {
				Debug.Log ("failed to load.");
			}
		}
	}
}
