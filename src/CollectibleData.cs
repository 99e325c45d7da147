/*
 * Serializable collectible with an id, a name and a long value, both numbers defaulting to zero.
 */
using UnityEngine;

[System.Serializable]
public class CollectibleData
{
	public int id = 0;
	public string name;
	public long value = 0;

}
