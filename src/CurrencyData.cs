/*
 * One currency balance as parsed from the server: its id, name, 64-bit amount and stack id.
 */
using UnityEngine;

[System.Serializable]
public class CurrencyData
{
	public int id;
	public string name;
	public long value;
	public int stackid;
}
