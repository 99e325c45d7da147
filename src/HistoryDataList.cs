/*
 * Fills one row of the shop transaction history with the row number, the date and a translated
 * message whose wording and colour depend on the transaction type. Type 1 rows are green and
 * describe a purchase into a chip type. Type 2 rows are white and describe a conversion from one
 * chip type to another.
 */
using UnityEngine;
using UnityEngine.UI;

public class HistoryDataList : MonoBehaviour {

	public Text textDate;

	public Text textID;

	public Text textMessage;

	public void Init(ShopHistoryData dataHistory, int index){
		// The index is zero-based, so the first row (index 0) displays 1.
		textID.text = (index + 1).ToString();

		textDate.text = dataHistory.transactionDate.ToString();
		string temp = string.Empty;

		// Any type other than 1 or 2 leaves the message text and all three colours as they already
		// were.
		if(dataHistory.transactionType == 1){
			textDate.color = Color.green;
			textID.color = Color.green;
			textMessage.color = Color.green;

			string chipDestination = LanguageManager.instance.ChipStringTranslator(dataHistory.convertTo);

			LanguageManager.instance.SafeTranslateFormattedText(textMessage, "shop_succ_trans", GlobalUtility.CurrencyFormater(dataHistory.buyAmount), chipDestination);
		} else if(dataHistory.transactionType == 2){
			textDate.color = Color.white;
			textID.color = Color.white;
			textMessage.color = Color.white;

			string chipSource = LanguageManager.instance.ChipStringTranslator(dataHistory.convertFrom);
			string chipDestination = LanguageManager.instance.ChipStringTranslator(dataHistory.convertTo);

			LanguageManager.instance.SafeTranslateFormattedText(textMessage, "lobby_history_shop_content", GlobalUtility.CurrencyFormater(dataHistory.convertAmount), chipSource, GlobalUtility.CurrencyFormater(dataHistory.convertResult), chipDestination);
		}
	}
}
