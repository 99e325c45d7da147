/*
 * Serializable class with no fields, so its instances carry no data.
 */
using UnityEngine;

[System.Serializable]
public class TournamentData
{
}
