using System;
using UnityEngine;

/// <summary>
/// Plays the background music and the sound effects of the game,
/// respecting the music and sound settings in StaticData.localSettingData.
/// </summary>
public class SoundUtility : MonoBehaviour
{
	#region Public Variables

	[Header("Audio Source")]
	public AudioSource bgmSource;
	public AudioSource sfxSource;

	[Header("Background Music")]
	public AudioClip globalBGM;
	public AudioClip inGameBGM;

	[Header("Sound Effect")]
	public AudioClip tapSound;
	public AudioClip endTapSound;

	// One clip for each EnumData.SfxType, in the order of the enum
	public AudioClip[] sfxClips = new AudioClip[Enum.GetValues(typeof(EnumData.SfxType)).Length];

	#endregion

	#region Background Music

	public void PlayBGM(AudioClip clip)
	{
		if (bgmSource.clip == clip && bgmSource.isPlaying)
		{
			return;
		}

		bgmSource.clip = clip;
		bgmSource.loop = true;
		bgmSource.mute = !StaticData.localSettingData.isMusicON;
		bgmSource.Play();
	}

	public void turnBGM(bool isOn)
	{
		StaticData.localSettingData.isMusicON = isOn;
		bgmSource.mute = !isOn;
	}

	#endregion

	#region Sound Effect

	public void PlaySingle(AudioClip clip)
	{
		if (StaticData.localSettingData.isSoundON && clip != null)
		{
			sfxSource.PlayOneShot(clip);
		}
	}

	public void PlaySingleType(EnumData.SfxType type)
	{
		PlaySingle(sfxClips[(int)type]);
	}

	public void StopSFX()
	{
		sfxSource.Stop();
	}

	public void turnSFX(bool isOn)
	{
		StaticData.localSettingData.isSoundON = isOn;
		sfxSource.mute = !isOn;

		if (!isOn)
		{
			sfxSource.Stop();
		}
	}

	#endregion
}
