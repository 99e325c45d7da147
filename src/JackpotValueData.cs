/*
 * Serializable pairing of a currency id with its jackpot amount, held as a long.
 */
using UnityEngine;

[System.Serializable]
public class JackpotValueData
{
	public int currencyId;
	public long jackpotValue;
}
