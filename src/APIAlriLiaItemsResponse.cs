/*
 * Carries the item list parsed from an API answer; the list starts empty, not null.
 */
using System.Collections.Generic;

public class APIAlriLiaItemsResponse : APIResponse
{
	public List<AlriLiaItemData> itemList = new List<AlriLiaItemData>();
}
