/*
 * Fills one table row in a list with its name, small/big blinds and buy-in (both formatted as
 * currency) and two chip icons; then, when the row is tapped, checks whether the player can afford
 * the buy-in. The result is passed to the callback supplied to Init, so Init must run before
 * btnSelf.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListRegular : MonoBehaviour {

    public Text tableName;
    public Text blindTable;
    public Text buyIn;   
    public Image chip1;
    public Image chip2;

    private bool isSuccess;
    private GameTableData dataTable;
    private System.Action<GameTableData,bool> action;

    public void Init(GameTableData data, System.Action<GameTableData,bool> act) {
        dataTable = data;
        action = act;
        tableName.text = dataTable.zoneName;

        string convertBlindSmall = GlobalUtility.CurrencyFormater(data.blind_Small);
        string convertBlindBig = GlobalUtility.CurrencyFormater(data.blind_Big);
        string result = string.Format("{0} / {1}",convertBlindSmall,convertBlindBig);

        string convertBuyIn = GlobalUtility.CurrencyFormater(data.buy_In);

        blindTable.text = result;
        buyIn.text = convertBuyIn;

        GlobalSystem.instance.SpriteChipFormatter(chip1, (int)dataTable.blindCurrencyId);
        GlobalSystem.instance.SpriteChipFormatter(chip2, (int)dataTable.feeCurrencyId);

    }
    public void btnSelf() {
        GlobalSystem.instance.playSoundTap();
        // Currency ids start at 1 while the list starts at 0, so an id of 1 reads index 0.
        int currencyIndex = (int)dataTable.feeCurrencyId - 1;
        // Equal balance counts as enough: a balance of 500 against a buy-in of 500 sets isSuccess
        // true.
        if (StaticData.listStaticCurrency[currencyIndex].value >= dataTable.buy_In){
            isSuccess = true;
        }else{
            isSuccess = false;
        }

        action(dataTable, isSuccess);
    }
}
