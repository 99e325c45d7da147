/*
 * Startup configuration record: service URLs, shop and maintenance flags, version values, a chip
 * bag ratio and lookup lists for languages, currencies, ratios, rank icons and SKUs. Each list
 * starts empty, so a new instance can be iterated without a null check. ShopManager.UpdateShopData
 * builds the shop from listSKU.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InitialData
{
	public string urlPromo;
	public string urlEula;
	public string urlRating;
	public string adminId;
	public bool isShopEnable;
	public bool isMaintenance;
	public string platformIdVer;
	public string apiLanguageVer;
	public int languageVer;
	public float chipBagRatio;
	public long applicationVer;
	public string urlTeaser;
	public string urlBanner;
	public int teaserContentType;
	public List<LanguageData> listLanguage = new List<LanguageData>();
	public List<CurrencyData> listCurrency = new List<CurrencyData>();
	public List<RatioData> listRatio = new List<RatioData>();
	public List<RankIconData> listRankIcon = new List<RankIconData>();
	public List<SKUData> listSKU = new List<SKUData>();
}
