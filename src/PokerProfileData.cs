/*
 * Serializable profile that groups regular, sit-and-go and chips data.
 */
using UnityEngine;

[System.Serializable]
public class PokerProfileData
{
	public RegularData regularData;
	public SitnGoData sitnGoData;
	public ChipsData chipsData;
}
