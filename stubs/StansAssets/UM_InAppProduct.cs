// Stand-in for Stan's Assets' Ultimate Mobile UM_InAppProduct (the store's product data can't be had here).

public class UM_InAppProduct
{
	public string id;
	public string AndroidId;
	public string LocalizedPrice;
	public float ActualPrice;
	public long ActualPriceValue;
}
