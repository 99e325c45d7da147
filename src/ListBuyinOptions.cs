/*
 * Shows a table's blinds and buy-in with a currency chip and hands the table back to the caller's
 * delegate when pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class for showing blinds and Buyin Amount
/// </summary>
public class ListBuyinOptions:MonoBehaviour
{
	public Image coinBlindsImage;

	public Text blindsText;

	public Image coinBuyinImage;

	public Text buyinText;

	private GameTableData gameData;

	private Action<int,GameTableData> act;

	private int index;


	public void Init(int id, GameTableData data, Action<int, GameTableData> delegateFunction){
		index = id;
		gameData = data;
		act = delegateFunction;
		string smallBlind = GlobalUtility.CurrencyFormater(data.blind_Small);
		string bigBlind = GlobalUtility.CurrencyFormater(data.blind_Big);
		string blindsAmount = string.Format("{0} / {1}", smallBlind, bigBlind);
		string buyInAmount = GlobalUtility.CurrencyFormater(data.buy_In);
		// Currency ids start at 1 while chipSprite starts at 0, so id 1 uses chipSprite[0]; the
		// same chip is shown for blinds and buy-in.
		int currencyIndex = (int)data.blindCurrencyId - 1;
		Sprite chipSprite = GlobalSystem.instance.chipSprite [currencyIndex];
		coinBlindsImage.sprite = chipSprite;
		coinBuyinImage.sprite = chipSprite;
		blindsText.text = blindsAmount;
		buyinText.text = buyInAmount;
	}

	public void SelfButton(){
		act(index, gameData);
	}
}
