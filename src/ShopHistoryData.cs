/*
 * Serializable shop transaction with integer type, DateTime, bought amount, and source and target
 * currencies with conversion amount and result.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ShopHistoryData
{
	public int transactionType = 0;
	public System.DateTime transactionDate;
	public long buyAmount = 0;
	public EnumData.CurrencyType convertFrom;
	public EnumData.CurrencyType convertTo;
	public long convertAmount = 0;
	public long convertResult = 0;
}
