/*
 * A popup shown after a chip conversion succeeds. Init shows the amount as given, plus the chip
 * icon and the smallest stack sprite for the result currency. The two OK buttons both start the
 * global chip animation: one through the poker table system, which also closes its shop, and the
 * other through the HUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokerShopSuccess : MonoBehaviour {
    public static PokerShopSuccess instance;

    public Text chipValue;
    public Image chipIconImage, chipStackImage;
    private int chipStackID;

    /// <summary>
    /// The static instance is only registered once Start has run on an active object.
    /// </summary>
    void Start()
    {
        instance = this;
    }

    public void Init (int resultId, string getResultValue) {
        Debug.Log("Init Poker Shop Success");
        gameObject.SetActive(true);

        chipValue.text = getResultValue;

        imageChipChanger(resultId);
        GlobalSystem.instance.SpriteChipFormatter(chipIconImage, resultId);
    }

    private void imageChipChanger(int currencyId)
    {
        EnumData.CurrencyType current = (EnumData.CurrencyType)currencyId;
        // The success popup always uses stack id 1, whatever amount was converted.
        GlobalSystem.instance.SpriteStackChipFormatter(chipStackImage, 1, current);
    }

    public void btnOK()
    {
        PokerSystem.pokerInstance.SetGlobalChipAnimation();
        gameObject.SetActive(false);
        PokerSystem.pokerInstance.ShopClose();
    }

    public void btnOKShop()
    {
        HUDSystem.instance.SetGlobalChipAnimation();
        gameObject.SetActive(false);
    }
}
