/*
 * Serializable catalogue item with numeric and text identifiers, category, price stored as a long,
 * integer status, image string and a preset link.
 */
using System;
using UnityEngine;

[System.Serializable]
public class AlriLiaItemData
{
	public int itemID = 0;
	public string itemCode;
	public string itemName;
	public string itemCategory;
	public int catergoryID = 0;
	public long itemPrice = 0;
	public string itemDescription;
	public int itemStatus = 0;
	public string itemImages;
	public string itemUrl = "https://alrilia.com/home";
}
