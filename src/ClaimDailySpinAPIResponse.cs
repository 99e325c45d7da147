/*
 * Response type carrying status, message, a reward id, a coin amount with its type, and a stack
 * id.
 */
using UnityEngine;

class ClaimDailySpinAPIResponse : APIResponse
{
	public int status;
	public string message;
	public int idReward;

	/// <summary>
	/// A long, so coin amounts beyond the int range still fit.
	/// </summary>
	public long coinValue;
	public int coinType;

    public int stackId;
}
