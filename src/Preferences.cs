/*
 * Seeds both volume sliders from OISound when the screen starts. Each change handler stores the
 * new volume in SaveGame and applies it through OISound. Music volume also goes straight to the
 * assigned background AudioSource.
 */
using UnityEngine;

public class Preferences : MonoBehaviour
{
    public UISlider soundFXSlider;
    public UISlider musicSlider;
    public OICheckBox checkBoxRef;
    public AudioSource backgroundMusicRef;

    private void Start()
    {
        soundFXSlider.Value = OISound.currentSoundFXVolume;
        musicSlider.Value = OISound.currentMusicVolume;
    }

    private void SoundEffectsVolumeChange()
    {
        SetSoundEffectsVolume(soundFXSlider.Value);
    }

    public void MusicVolumeChange()
    {
        SetMusicVolume(musicSlider.Value);
    }

    public void SetSoundEffectsVolume(float newVolume)
    {
        SaveGame.playersSFXVolume = newVolume;
        OISound.SetSoundEffectsVolume(newVolume);
    }

    public void SetMusicVolume(float newVolume)
    {
        SaveGame.playersMusicVolume = newVolume;
        // Unity's object test skips this when no AudioSource was assigned or it was destroyed.
        if (backgroundMusicRef)
            backgroundMusicRef.volume = newVolume;
        OISound.SetMusicVolume(newVolume);
    }
}
