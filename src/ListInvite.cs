/*
 * Shows one invite reward row: requirement text, reward text, a chip icon for the reward currency,
 * and a cleared panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListInvite : MonoBehaviour {

	public Text textRequirement;

	public Text textReward;

	public Image chipReward;

	public GameObject panelClear;

	private InviteData dataInvite;

	public void Init(InviteData data){
		dataInvite = data;

		textRequirement.text = dataInvite.inviteRequirement;
		textReward.text = dataInvite.inviteReward;
		GlobalSystem.instance.SpriteChipFormatter(chipReward, (int)dataInvite.rewardCurrencyId);

		// The panel is switched on or off explicitly, so a reused row always matches the current
		// data.
		if(dataInvite.isCleared){
			panelClear.SetActive(true);
		} else {
			panelClear.SetActive(false);
		}
	}
}
