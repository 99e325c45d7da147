/*
 * Extends the shared API response type with a referral code string.
 */
using UnityEngine;
using UnityEngine.UI;

#region ReferralCodeAPIResponse
public class ReferralCodeAPIResponse : APIResponse
{
	/// <summary>
	/// Null until assigned, since strings default to null.
	/// </summary>
	public string referralCode;
}
#endregion
