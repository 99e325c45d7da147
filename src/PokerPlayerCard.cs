/*
 * Holds one player's hole cards, dealer flag and a strength score that starts at zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class PokerPlayerCard 
{
	public int playerId;
	public bool isDealer;
	public List<string> holeCard = new List<string>();

	public float strength = 0;
}
