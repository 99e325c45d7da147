/*
 * API response that adds a list of game channels, which starts empty.
 */
using System.Collections.Generic;

public class RegularChannelSelectionAPIResponse : APIResponse
{
	public List<GameChannelData> listChannel = new List<GameChannelData>();
}
