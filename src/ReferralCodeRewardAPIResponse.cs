/*
 * Response data carrying a reward's display string, stack size and currency type.
 */
using EnumData;


internal class ReferralCodeRewardAPIResponse : APIResponse
	{
	public string rewardStringValue;
	public int stackSize;
	public CurrencyType currType;
	}
