/*
 * Serializable class with no fields, so an instance carries no data of its own.
 */
using UnityEngine;

[System.Serializable]
public class JackpotAnnouncementData
{
}
