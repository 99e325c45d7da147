/*
 * Table data extended with game and room ids, a room name and a password flag.
 */
using UnityEngine;

[System.Serializable]
public class PrivateGameTableData : GameTableData
{
	public int gameID;
	public int roomID;
	public int roomMasterID;
	public string roomName;
	public bool isPassword;
}
