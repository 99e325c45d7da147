/*
 * Carries the parsed shop purchase history; the list starts empty.
 */
using System.Collections.Generic;

public class GetShopHistoryDataAPIResponse : APIResponse
{
	public List<ShopHistoryData> listShopHistoryData = new List<ShopHistoryData>();
}
