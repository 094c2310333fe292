/*
 * Applies the slider value to the listener, saves it, and passes it to StartManager; the move
 * sound plays if not already playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    public AudioSource moveSound;
 
    public void UpdateSlider()
    {
        if (!moveSound.isPlaying){moveSound.Play();}        

        float volume = GetComponent<Slider>().value;
        AudioListener.volume = volume;
        DataManager.SetVolume(volume);
        StartManager.Instance.SetMaxVolume(volume);

    
    }
}
