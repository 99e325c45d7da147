/*
 * Serializable pair of store and language strings.
 */
using UnityEngine;

[System.Serializable]
public class VersionData 
{
	public string store;
	public string language;
}
