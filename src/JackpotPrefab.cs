/*
 * Fills one jackpot panel from a value record and a card record. Init drives five helpers in turn:
 * the currency id picks the 777 and coin sprites and the translated title, the amount is
 * formatted, the bonus type picks the ratio text, and the card ids set one sprite per card image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JackpotPrefab : MonoBehaviour {

	public Image image777;

	public Image coin;

	public Text jackpotTitle;

	public Text jackpotAmount;

	public Text jackpotName;

	public Text jackpotRatio;

	public Transform jackpotCardListParent;

	public Image[] cards;

	public Sprite[] sprite777;

	public Sprite[] coinSprite;

	public void Init(JackpotValueData valueData, JackpotCardData cardData){
		ChangeImage(valueData.currencyId);
		ChangeTitle(valueData.currencyId);
		jackpotAmount.text = ChangeAmount(valueData.jackpotValue);
		jackpotName.text = cardData.jackpotCardName;
		ChangeRatio(cardData.jackpotBonusType, cardData.bonusConversionRatio);
		ChangeCard(cardData.cardID);
	}

	/// <summary>
	/// Silver, gold and diamond map to slots 0, 1 and 2 of both sprite arrays, so each array needs
	/// at least three entries; any other id leaves the current sprites as they are.
	/// </summary>
	private void ChangeImage(int currencyID){
		EnumData.CurrencyType currencyType = (EnumData.CurrencyType)currencyID;

		switch (currencyType) {
		case EnumData.CurrencyType.silver:
			image777.sprite = sprite777[0];
			coin.sprite = coinSprite[0];
			break;
		case EnumData.CurrencyType.gold:
			image777.sprite = sprite777[1];
			coin.sprite = coinSprite[1];
			break;
		case EnumData.CurrencyType.diamond:
			image777.sprite = sprite777[2];
			coin.sprite = coinSprite[2];
			break;
		default:
			break;
		}
	}

	private void ChangeTitle(int currencyID){
		EnumData.CurrencyType currencyType = (EnumData.CurrencyType)currencyID;
		string temp = string.Empty;

		switch (currencyType) {
		case EnumData.CurrencyType.silver:
			LanguageManager.instance.SafeTranslateText(this.jackpotTitle, "jackpot_title_silver");
			break;
		case EnumData.CurrencyType.gold:
			LanguageManager.instance.SafeTranslateText(this.jackpotTitle, "jackpot_title_gold");
			break;
		case EnumData.CurrencyType.diamond:
			LanguageManager.instance.SafeTranslateText(this.jackpotTitle, "jackpot_title_diamond");
			break;
		default:
			break;
		}
	}

	private string ChangeAmount(long jackpotValue){
		return GlobalUtility.CurrencyFormater(jackpotValue);
	}

	private void ChangeRatio(int jackpotBonusType, float bonusConversionRatio){
		string temp = string.Empty;

		// Type 1 shows the ratio as given; type 2 shows it as a percentage, so 0.05 becomes 5. Any
		// other type leaves the text unchanged.
		if(jackpotBonusType == 1){
			LanguageManager.instance.SafeTranslateFormattedText(jackpotRatio, "lobby_win_blind", bonusConversionRatio.ToString());
		} else if(jackpotBonusType == 2) {
			float percent = bonusConversionRatio * 100;
			LanguageManager.instance.SafeTranslateFormattedText(jackpotRatio, "lobby_win_jackpot", percent.ToString());
		}
	}

	/// <summary>
	/// Card i takes the sprite for cardIDs[i], so the list must hold at least as many ids as there
	/// are card images.
	/// </summary>
	private void ChangeCard(List<int> cardIDs){
		for(int i = 0; i < cards.Length; i++){
			cards[i].sprite = GlobalSystem.instance.GetCardSprite(cardIDs[i].ToString());
		}
	}
}
