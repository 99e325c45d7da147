/*
 * Serializable channel description with zone, status, id, name, current and threshold counts, a
 * socket address string and nested table data.
 */
using UnityEngine;

[System.Serializable]
public class GameChannelData 
{
	public int zoneId;
	public int channelStatus;
	public string channelName;
	public int channelID;
	public int currentNumber;
	public int thresholdNumber;
	public string socketUrl;
	public GameTableData gameTableData;
}
