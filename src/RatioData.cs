using System;
using UnityEngine;

[System.Serializable]
public class RatioData
{
	public int fromCurrencyId = 0;	// from currency id
	public int toCurrencyId = 0;	// to currency id
	public float ratio = 0;	// equivalent ratio to fromCurrency
}
