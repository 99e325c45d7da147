/*
 * Plain data holder for a create-character reply: status, message, nickname, avatar, reward amount
 * and currency.
 */
using EnumData;

internal class CreateCharacterAPIResponse : APIResponse
	{
	public int status;
	public string message;
	public string nickName;
	public string avatar;
	public long rewards;
	public string rewardStringValue;
	public int stackSize;
	public CurrencyType currType;
	}
