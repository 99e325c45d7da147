/*
 * Runs in-app purchases and the shop list. Awake sets the static instance and subscribes to the
 * store's purchase-finished event, and OnDestroy removes that subscription. UpdateShopData must
 * run after initialData is loaded, because it fills StaticData.listSKU from it. PurchaseItem then
 * starts a store purchase by the product's Android id. A paid result is sent to the server through
 * the gameplay socket at a table, or through the lobby socket otherwise. The lobby's answer goes
 * through SocketPurchaseSuccess into SocketEventCallback, which stores the new balances and shows
 * the success popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using SocketIO;
using CasinoMiniJSON;

public class ShopManager : MonoBehaviour
{
	public static ShopManager instance;

	public List<string> debugList = new List<string>();

	void Awake()
	{
		instance = this;
		UM_InAppPurchaseManager.OnPurchaseFinished += PurchaseFinished;
	}

	void OnDestroy()
	{
		UM_InAppPurchaseManager.OnPurchaseFinished -= PurchaseFinished;
	}

	/// <summary>
	/// Pairs each SKU of the server with its store product (registering it with the store when the store
	/// does not list it yet) and makes them the shop's list.
	/// </summary>
	public void UpdateShopData()
	{
		// Cleared first, so calling this again rebuilds the list instead of appending duplicates.
		StaticData.listSKU.Clear();

		List<SKUData> listSKU = StaticData.initialData.listSKU;
		for (int i = 0; i < listSKU.Count; i++)
		{
			SKUData data = listSKU[i];
			UM_InAppProduct product = UM_InAppPurchaseManager.InAppProducts.Find(x => x.id == data.skuID);

			// The product is not in the store catalog, so the SKU's own shopItem is used. It gets
			// the SKU id as both ids and the server price as its actual, numeric and localized
			// price. It is then added to the catalog so later lookups find it.
			if (product == null)
			{
				product = data.shopItem;
				product.id = data.skuID;
				product.AndroidId = data.skuID;
				product.ActualPrice = data.skuPrice;
				product.ActualPriceValue = data.skuPrice;
				product.LocalizedPrice = data.skuPrice.ToString();
				UM_InAppPurchaseManager.InAppProducts.Add(product);
			}

			data.shopItem = product;
			StaticData.listSKU.Add(data);
		}

		StaticData.isShopUpdatedByServer = true;
		debugList.Add("Shop updated : " + StaticData.listSKU.Count + " items");
	}

	public List<string> GetDebugList()
	{
		return debugList;
	}

	public bool GetIsBuyDelay()
	{
		return StaticData.isBuyProcess;
	}

	public void PurchaseItem(SKUData data)
	{
		debugList.Add("Purchase : " + data.shopItem.id);
		UM_InAppPurchaseManager.instance.Purchase(data.shopItem.AndroidId);
	}

	void PurchaseFinished(UM_PurchaseResult result)
	{
		debugList.Add("Purchase " + (result.IsSucceeded ? "paid : " : "unpaid : ") + result.ProductId);
		// The flag is cleared on both outcomes; GetIsBuyDelay reports it.
		StaticData.isBuyProcess = false;

		if (!result.IsSucceeded)
		{
			GlobalSystem.instance.ShowLoadingRotation(false);
			GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_purchase_fail", "btn_ok");
			return;
		}

		// Paid: the server credits the coins and answers "update coin purchase success".
		if (PokerGameplaySocketManager.instance != null)
		{
			PokerGameplaySocketManager.instance.EmitEventIAP();
		}
		else
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			data["playerId"] = StaticData.playerId.ToString();

			// Registered just before emitting. SocketPurchaseSuccess removes this handler when the
			// first answer arrives.
			GlobalSystem.instance.socketManager.RegisterEvent("update coin purchase success", SocketPurchaseSuccess);
			GlobalSystem.instance.socketManager.EmitEvent("update coin purchase", new JSONObject(data));
		}
	}

	// The lobby's answer; at the poker table PokerGameplaySocketManager reads it.
	void SocketPurchaseSuccess(SocketIOEvent e)
	{
		GlobalSystem.instance.socketManager.UnregisterEvent("update coin purchase success", SocketPurchaseSuccess);

		Dictionary<string, object> data = Json.Deserialize(e.data.ToString()) as Dictionary<string, object>;
		List<object> coinTotalObj = data["coinTotal"] as List<object>;
		List<long> coinTotal = new List<long>();
		// coinTotal arrives as a JSON array of numbers, and each is converted to long in order.
		for (int i = 0; i < coinTotalObj.Count; i++)
		{
			coinTotal.Add(Convert.ToInt64(coinTotalObj[i]));
		}

		SocketEventCallback(APIUtility.GetLong(data, "purchasedCoin"), APIUtility.GetInt(data, "currencyId"), coinTotal);
	}

	public void SocketEventCallback(long purchasedCoin, int currencyType, List<long> coinTotal)
	{
		debugList.Add("Coin purchased : " + purchasedCoin);

		for (int i = 0; i < coinTotal.Count; i++)
		{
			// Balances are matched by position, so the server's order must match the local
			// currency list. For example, [1500, 20] sets the first currency to 1500 and the
			// second to 20.
			StaticData.listStaticCurrency[i].value = coinTotal[i];
		}

		GlobalSystem.instance.ShowLoadingRotation(false);
		GlobalSystem.instance.refreshPlayerCoin();
		// The formatted purchased amount and the translated currency name are passed as arguments
		// to the localized success message.
		GlobalSystem.instance.SetPopupSingleBtnMultiLanguage(string.Empty, "shop_succ_trans", "btn_ok", null,
			GlobalUtility.CurrencyFormater(purchasedCoin), LanguageManager.instance.ChipStringTranslator((EnumData.CurrencyType)currencyType));
	}
}
