/*
 * Runs an in-game shop panel with two tabs: one buys chips through in-app purchase, the other
 * converts currency. Start registers the static instance and, outside the Poker scene, opens the
 * shop on the convert tab. The buy tab rebuilds one button per entry in StaticData.listSKU, and
 * each button calls back into IAPCallback. The isBuy and isConvert flags record the active tab and
 * decide what ToggleShopSetup does with a chip id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CasinoMiniJSON;

class BuyChipAPIResponse : APIResponse
{
	public int status;
	public string message;
	public int currencyType;
	public string chipValue;
	public long finalChipValue;
	public long finalGold;
	public long finalSilver;
	public bool isBuyFromTable;
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
	public List<long> chipData = new List<long>();
}

public class PokerIngameShop : MonoBehaviour
{
	public static PokerIngameShop instance;

	public PokerShopConvert convert;
	public PokerShopSuccess success;

	public GameObject frameBuyChip, frameConvert;
	public GameObject prefabBuyChip;
	public Transform parentList;
	public Toggle togBuy, togConvert;
	public Toggle togSilver, togGold, togDiamond;
	public ScrollRect scrollRect;

	public Text titleBuy, titleConvert;

	private SKUData tempSKUData;

	private List<GameObject> listCreateGameObj = new List<GameObject>();
	/// <summary>
	/// isBuy starts true and isConvert false, so until a tab is toggled ToggleShopSetup takes the
	/// buy path.
	/// </summary>
	private bool isConvert, isBuy = true;
	private int originChipId = -1;

	void Start()
	{
		instance = this;

		if (StaticData.isShopEnable)
		{

		}
		else
		{
			// With the shop disabled the buy tab is hidden, leaving only conversion.
			togBuy.gameObject.SetActive(false);
		}

		// In any scene other than Poker, the panel opens on the convert tab.
		if (Application.loadedLevelName != "Poker")
		{
			ResetShopFrame ();
		}
    }

	//reset shop frame
    public void ResetShopFrame()
    {
		// Both flags and both toggles are set first, because toggleConvert copies togConvert.isOn
		// into isConvert and togSub shows frames from the toggle states.
		isBuy = false;
		togBuy.isOn = false;
		togConvert.isOn = true;
		isConvert = true;
		convert.ResetConvert();
		toggleConvert ();
	}

	//clear shop item slot
	void ClearList ()
    {
		// Every button made by CreateListShop is destroyed and the list emptied, so rebuilding
		// does not stack duplicates.
		int count = listCreateGameObj.Count;
		if (count > 0) {
			for (int a = 0; a < count; a++) {
				Destroy (listCreateGameObj[a]);
			}
			listCreateGameObj.Clear ();
		}
	}

	//create list shop item slot
	public void CreateListShop ()
    {
        Debug.Log("Create List Shop In Game");
		scrollRect.horizontalNormalizedPosition = 0f;
		ClearList ();
		// Shop data is refreshed only if the server has not yet updated it; the buttons below are
		// built from StaticData.listSKU.
		if (!StaticData.isShopUpdatedByServer) ShopManager.instance.UpdateShopData();

		GameObject tempButtonBuyChip = null;
		int count = StaticData.listSKU.Count;
		for (int a = 0; a < count; a++) 
		{
			SKUData tempSKUData = StaticData.listSKU[a];
			tempButtonBuyChip = Instantiate(prefabBuyChip);
			tempButtonBuyChip.transform.SetParent (parentList);
			tempButtonBuyChip.transform.localPosition = Vector3.zero;
			tempButtonBuyChip.transform.localEulerAngles = Vector3.zero;
			tempButtonBuyChip.transform.localScale = Vector3.one;
			// Each button gets its SKU, IAPCallback and the current buy delay, so a tap reports
			// its own SKU back here.
			tempButtonBuyChip.GetComponent<ButtonBuyChip> ().Init (tempSKUData, IAPCallback, ShopManager.instance.GetIsBuyDelay());
			listCreateGameObj.Add (tempButtonBuyChip);
		}
	}

	//in app purchase setup
    public void IAPCallback(SKUData data)
    {
		
		Debug.Log("IAPCallback in game");
        Debug.Log("Session ID : " + (string.IsNullOrEmpty(StaticData.apiSession) ? "none" : "set"));
        // A purchase starts only when the shop is enabled and a session is set; otherwise the tap
        // does nothing.
        if (StaticData.isShopEnable && !string.IsNullOrEmpty(StaticData.apiSession))
        {
			Debug.Log("INIT Purchase");
			ShopManager.instance.debugList.Add("INIT Purchase : " + data.shopItem.id);
			UM_InAppPurchaseManager.instance.Purchase(data.shopItem.AndroidId);

		}
	}

	void UIShowToggles (bool value)
	{
		togSilver.transform.gameObject.SetActive (value);
		togGold.transform.gameObject.SetActive (value);
		togDiamond.transform.gameObject.SetActive (value);
	}

	void togSub()
	{
		frameBuyChip.SetActive (togBuy.isOn);
		frameConvert.SetActive (togConvert.isOn);

		titleBuy.enabled = togBuy.isOn;
		titleConvert.enabled = togConvert.isOn;

        Debug.Log ("buy : " + togBuy.isOn + " - convert : " + togConvert.isOn);
	}

    //toggle buy menu slot
    public void toggleBuyChip()
    {
		isBuy = togBuy.isOn;

		UIShowToggles (false);

        if (StaticData.isShopEnable)
            CreateListShop();

		togSub ();
	}

    //toggle convert menu slot
	public void toggleConvert()
    {
		// The convert tab always reopens with silver selected.
		togSilver.isOn = true;
		togGold.isOn = false;
		togDiamond.isOn = false;

		isConvert = togConvert.isOn;
		convert.ResetConvert ();
		UIShowToggles (true);
		togSub();
	}

//Toggle Chip Processor
    public void ToggleShopSetup(int chipId)
	{
        // isBuy is tested first, so when both flags are true the buy list is rebuilt and chipId is
        // not passed to convert.
        if (isBuy)
		{
			originChipId = 3;

            Debug.Log("isBuy - List " + chipId);
            if (StaticData.isShopEnable)
                CreateListShop();
        }
        else if (isConvert)
		{
			convert.Init(chipId);
		}
    }

//Toggle Chip Handle
    public void ToggleHandler(int indicator)
    {
        ToggleShopSetup(indicator);
    }

	public void BtnClose()
	{
        // Before closing, the tab setup and reset run, then the poker system is told and the panel
        // is hidden.
        ToggleShopSetup(1); //Set Toggle
        ResetShopFrame(); //Reset Chip Buy and Convert
        togSilver.isOn = true;
        frameBuyChip.SetActive(true);
        frameConvert.SetActive(false);
        PokerSystem.pokerInstance.ShopClose();
        gameObject.SetActive (false);
	}
}
