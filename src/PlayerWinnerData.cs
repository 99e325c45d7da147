/*
 * Serializable winning-hand result: the combo's card strings, starting as an empty list, its
 * PokerHelper combination type and a message.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerWinnerData
{
	public List<string> comboCards = new List<string>();
	public PokerHelper.CardCombination combinationType;
	public string comboMessage;
}
