/*
 * Serializable holder of a single dealer id.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileCustomizeDealerData
{
	public int dealerID;
}
