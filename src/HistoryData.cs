/*
 * Serializable history entry with an id and nickname, keeping date and action as plain strings.
 */
using UnityEngine;

[System.Serializable]
public class HistoryData 
{
	public int id;
	public string nickname;
	public string date;
	public string action;
}
