/*
 * Whenever the object is enabled, the three volume sliders are reloaded from the saved PlayerPrefs
 * values, defaulting to 80, so reopening the menu shows the current settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnEnableAudioManager : MonoBehaviour
{
    public Slider sliderMaster, sliderMusic, sliderEffects;
    private void OnEnable()
    {
        sliderMaster.value = PlayerPrefs.GetFloat("MasterVolume", 80);
        sliderMusic.value = PlayerPrefs.GetFloat("MusicVolume", 80);
        sliderEffects.value = PlayerPrefs.GetFloat("EffectsVolume", 80);
    }
}
