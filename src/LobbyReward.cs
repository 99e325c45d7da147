/*
 * Daily login reward slot: Init makes it visible, shows the reward text and picks a chip stack
 * sprite from the stack size and currency.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyReward : MonoBehaviour
{
	public Text rewardValue;
	public Image rewardImage;

	public void Init(RewardDailyLoginData data)
	{
		gameObject.SetActive(true);

		rewardValue.text = data.rewardStringValue;
		GlobalSystem.instance.SpriteStackChipFormatter(rewardImage, data.stackSize, data.currType);
	}
}
