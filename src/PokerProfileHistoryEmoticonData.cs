/*
 * Serializable pair of an emoticon image id and its use counter.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileHistoryEmoticonData
{
	public int receivedEmoticonImageID;
	public int emoticonUsedCounter;
}
