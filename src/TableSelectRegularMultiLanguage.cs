/*
 * Localizes the labels on the table-selection screen once, when the component starts. Each Text
 * assigned in the Inspector is passed with its translation key to the shared LanguageManager
 * instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TableSelectRegularMultiLanguage : MonoBehaviour 
{
	
	public Text tableselectTitle;
	public Text tableselectChannelTitle;
	public Text tableselectBtnBuy;
	public Text tableselectBtnSpect;
	public Text tableselectChannel;
	public Text tableselectDiamond;
	public Text tableselectGold;
	public Text tableselectSilver;


	/// <summary>
	/// Start runs after every active object's Awake, so a LanguageManager.instance assigned in
	/// Awake is ready here; if the instance is null, the first call throws.
	/// </summary>
	private void Start () 
	{
		LanguageManager.instance.SafeTranslateText(tableselectTitle,"tableselect_title");
		LanguageManager.instance.SafeTranslateText(tableselectChannelTitle,"tableselect_channel_title");
		LanguageManager.instance.SafeTranslateText(tableselectBtnBuy,"tableselect_btn_buy");
		LanguageManager.instance.SafeTranslateText(tableselectBtnSpect,"tableselect_btn_spect");
		LanguageManager.instance.SafeTranslateText(tableselectChannel,"tableselect_channel");
		LanguageManager.instance.SafeTranslateText(tableselectDiamond,"tableselect_diamond");
		LanguageManager.instance.SafeTranslateText(tableselectGold,"tableselect_gold");
		LanguageManager.instance.SafeTranslateText(tableselectSilver,"tableselect_silver");
	}
	
}
