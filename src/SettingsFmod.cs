/*
 * Applies the saved master, music and effects volumes to FMOD buses in Awake and writes every
 * later change back to PlayerPrefs. The buses are looked up by path before InitSettings runs,
 * because each setter uses its bus handle.
 */
using UnityEngine;
using UnityEngine.UI;
using FMOD.Studio;
using FMODUnity;


public class SettingsFmod : MonoBehaviour
{
    public Slider sliderMaster, sliderMusic, sliderEffects;
    private Bus Masterbus;
    private Bus Musicbus;
    private Bus Effectbus;

    void Awake()
    {
        // The bus paths must match buses in the FMOD project; "bus:/" is the master bus.
        Masterbus = RuntimeManager.GetBus("bus:/");
        Musicbus = RuntimeManager.GetBus("bus:/MusicBus");
        Effectbus = RuntimeManager.GetBus("bus:/EffectBus");

        InitSettings();
    }
    void InitSettings()
    {
        //Bus
        SetMasterVolume(PlayerPrefs.GetFloat("MasterVolume", 80));  
        SetEffectsVolume(PlayerPrefs.GetFloat("EffectsVolume", 80));
        SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume", 80));
    }


    public void SetMasterVolume(float percentage)
    {
        Masterbus.setVolume(percentage);

        PlayerPrefs.SetFloat("MasterVolume", percentage);
        // Save writes to disk on every change, so a dragged slider saves many times.
        PlayerPrefs.Save();
    }

    public void SetEffectsVolume(float percentage)
    {
        Effectbus.setVolume(percentage);

        PlayerPrefs.SetFloat("EffectsVolume", percentage);
        PlayerPrefs.Save();
    }

    public void SetMusicVolume(float percentage)
    {
        Musicbus.setVolume(percentage);

        PlayerPrefs.SetFloat("MusicVolume", percentage);
        PlayerPrefs.Save();
    }
}
