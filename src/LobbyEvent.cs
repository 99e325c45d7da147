using UnityEngine;

public class LobbyEvent : MonoBehaviour
{
	// The daily login panel's tile of the reward just claimed
	public LoginBonus rewardTile;

	/// <summary>
	/// rewardTile must be assigned, or this throws a null reference.
	/// </summary>
	public void ShowReward(RewardDailyLoginData data)
	{
		rewardTile.Init(data, 0, true);
	}
}
