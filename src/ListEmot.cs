/*
 * Shows an emoticon's icon, its price and a chip icon for the currency it is paid in, and passes
 * the emoticon to a callback when tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ListEmot : MonoBehaviour {
	public Image iconEmot = null;
	public Image iconChip = null;
	public Text txtEmotPrice = null;

	private Action<EmoticonData> actEmot;

	private EmoticonData emot;
	public void Init(EmoticonData data, Action<EmoticonData> aEmot) {
		emot = data;
		actEmot = aEmot;
		// When the clicked currency is silver, gold or diamond, the emoticon's chip type is set to
		// gold, so the price shows the gold chip. Any other value leaves chipType as it came in.
		switch (StaticData.clickedCurrency)
		{
		case EnumData.CurrencyType.silver: emot.chipType = EnumData.CurrencyType.gold; break;
		case EnumData.CurrencyType.gold: emot.chipType = EnumData.CurrencyType.gold; break;
		case EnumData.CurrencyType.diamond: emot.chipType = EnumData.CurrencyType.gold; break;
		}
		iconEmot.sprite = AssetManager.instance.LoadSprite(emot.keywordEmoSprite);
		GlobalSystem.instance.SpriteChipFormatter(iconChip, (int)emot.chipType);
		txtEmotPrice.text = GlobalUtility.ColorTextConverter(EnumData.ColorTextType.white, string.Empty + emot.price);
	}


	public void BtnEmot(){
		GlobalSystem.instance.playSoundTap();
		// The callback is null-checked, so tapping before Init only plays the tap sound.
		if(actEmot != null) actEmot(emot);
	}
}
