/*
 * Data holder extending APIResponse with a status, message, referral details and a reward in a
 * CurrencyType.
 */
using EnumData;

internal class MemberGetMemberAPIResponse : APIResponse
	{
	public int status;
	public string message;
	public int parentId;
	public string childName;
	public string referralCode;
	public long rewards;
	public string rewardStringValue;
	public int stackSize;
	public CurrencyType currType;
	}
