/*
 * Serializable container for jackpot amounts per currency and for jackpot card definitions; both
 * lists start empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class JackpotData
{
	public List<JackpotValueData> jackpotValueDataList = new List<JackpotValueData>();
	public List<JackpotCardData> jackpotCardDataList = new List<JackpotCardData>();
}
