/*
 * Serializable user settings: on/off flags for music, sound, vibration, effects and push
 * notifications, plus language and login type enums.
 */
using System;
using UnityEngine;


[System.Serializable]
public class SettingData 
{
	public bool isMusicON;	
	public bool isSoundON = false;
	public bool isVibrationON = false;
	public bool isEffectON = false;
	public bool isPushNotifON = false;
	public EnumData.LanguageType languageType;
	public EnumData.LoginType loginType;
}
