/*
 * Serializable language option pairing a numeric id with a display name.
 */
using UnityEngine;

[System.Serializable]
public class LanguageData 
{
	public int id;
	public string name;
}
