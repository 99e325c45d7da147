using UnityEngine;
using UnityEngine.UI;

public class LobbyEvent : MonoBehaviour
{
	public Text rewardValue;
	public Image rewardImage;

	public void ShowReward(RewardDailyLoginData data)
	{
		rewardValue.text = data.rewardStringValue;
		GlobalSystem.instance.SpriteStackChipFormatter(rewardImage, data.stackSize, data.currType);
	}
}
