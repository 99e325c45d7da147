/*
 * Response type that adds an integer status and a text message to APIResponse.
 */
using UnityEngine;

class CheckDailySpinnerAPIResponse : APIResponse
{
	public int status;
	public string message;






}
