/*
 * Says whether the game with the given id can be played.
 */
using UnityEngine;

[System.Serializable]
public class GameAvailableData
{
	public int gameID;
	public bool isAvailable;
}
