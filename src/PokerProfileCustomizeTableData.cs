/*
 * Serializable holder of a single table id.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileCustomizeTableData
{
	public int tableID;
}
