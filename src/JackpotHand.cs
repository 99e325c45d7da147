/*
 * Shows one jackpot hand: its name, a bonus description, and a sprite for each card slot looked up
 * from the card IDs.
 */
using UnityEngine;
using UnityEngine.UI;

public class JackpotHand : MonoBehaviour {

	public Text jackpotTitle;

	public Text jackpotDescription;

	public Image[] cards;

	private JackpotCardData originalData;

	public void Init(JackpotCardData data){
		originalData = data;

		jackpotTitle.text = data.jackpotCardName;

		if(data.jackpotBonusType == 1){
			jackpotDescription.text = string.Format("WIN {0}x BLIND", data.bonusConversionRatio);
		} else {
			// Here the ratio is a fraction, so 0.05 becomes 5 and reads "WIN 5% JACKPOT".
			float temp = data.bonusConversionRatio * 100;
			jackpotDescription.text = string.Format("WIN {0}% JACKPOT", temp);
		}
		// The loop reads cardID at each slot index, so cardID needs at least as many entries as
		// cards.
		for (int i = 0; i < cards.Length; i++) {
			cards[i].sprite = GlobalSystem.instance.GetCardSprite(data.cardID[i].ToString());		
		}
	}
}
