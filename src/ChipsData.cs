/*
 * Holds the player's silver, gold and diamond chip balances as 64-bit counts.
 */
using UnityEngine;

[System.Serializable]
public class ChipsData
{
	public long silverChips;
	public long goldChips;
	public long diamondChips;
}
