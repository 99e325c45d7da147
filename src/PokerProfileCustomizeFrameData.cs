/*
 * Serializable frame id together with its isNeedToBuy flag.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileCustomizeFrameData
{
	public int frameID;
	public bool isNeedToBuy;
}
