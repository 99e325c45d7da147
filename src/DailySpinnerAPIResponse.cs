/*
 * Response type carrying status, message and a list of chip rewards as CurrencyData entries.
 */
using System.Collections.Generic;
using UnityEngine;

class DailySpinnerAPIResponse : APIResponse
{
	public int status;
	public string message;
	/// <summary>
	/// Starts as an empty list, so it is non-null until reassigned.
	/// </summary>
	public List<CurrencyData> listChipsReward = new List<CurrencyData>();



}
