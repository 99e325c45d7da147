/*
 * Serializable shop SKU record; each new instance gets its own UM_InAppProduct instead of null.
 */
using UnityEngine;

[System.Serializable]
public class SKUData
{
	public string skuID;
	public string skuNumber;
	public string skuName;
	public int skuCurrencyID;
	public string skuValue;
	public int skuChipStackID;
	public long skuPrice;
	public int isDiscount;
	public UM_InAppProduct shopItem = new UM_InAppProduct();
}
