/*
 * Keeps the chosen volumes in static fields. The effects volume also sets the global AudioListener
 * volume, while the music volume is applied only when PlayBGMusic starts a source.
 */
using UnityEngine;

public class OISound
{
	public static float currentSoundFXVolume;

	public static float currentMusicVolume;

	public static void SetSoundEffectsVolume(float vol)
	{
		OISound.currentSoundFXVolume = vol;
		AudioListener.volume = vol;
	}

	public static void SetMusicVolume(float vol)
	{
		OISound.currentMusicVolume = vol;
	}

	public static void PlayBGMusic(AudioSource asource, bool inGame)
	{
		if (asource != null)
		{
			// In game, music is scaled down further: 0.8 becomes 0.4 on iPad and 0.56 elsewhere.
			if (inGame)
			{
				if (Globals.isIpad)
				{
					asource.volume = OISound.currentMusicVolume * 0.5f;
				}
				else
				{
					asource.volume = OISound.currentMusicVolume * 0.7f;
				}
			}
			else
			{
				asource.volume = OISound.currentMusicVolume;
			}
			asource.Play();
		}
	}
}
