/*
 * Serializable container for two strings, the encrypted field and the iv field.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SecurityEncryptionData
{
	public string encrypted;
	public string iv;
}
