/*
 * Restores the music and effects volumes saved in PlayerPrefs into two sliders and an AudioMixer.
 * Each later change is converted from a percentage to decibels, sent to the mixer and saved again.
 * Start loads the settings and then hides this panel when a main panel is linked. Escape or
 * DisableAudioPanel swaps back to that main panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public AudioMixer masterMixer;
    public Slider sliderMusic, sliderEffects;

    [SerializeField]
    private GameObject MainPanel;

    // Start is called before the first frame update
    void Start()
    {
        InitSettings();
        // When MainPanel is not assigned, the panel stays visible and Escape does nothing.
        if (MainPanel != null) gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MainPanel != null)  DisableAudioPanel();
        }

    }

    void InitSettings()
    {
        //Sliders
        sliderMusic.value = PlayerPrefs.GetFloat("MusicVolume", 80);
        sliderEffects.value = PlayerPrefs.GetFloat("EffectsVolume", 80);

        //Audiomixer
        SetEffectsVolume(PlayerPrefs.GetFloat("EffectsVolume", 80));
        SetMusicVolume(PlayerPrefs.GetFloat("MusicVolume", 80));
    }
    public void SetEffectsVolume(float percentage)
    {
        // Converts a percentage to decibels: 100 gives 0 dB and 80 gives about -1.9 dB; 0 gives the
        // mixer's silence, -80 dB.
        float dB = percentage > 0 ? 20f * Mathf.Log10(percentage / 100f) : -80f;
        masterMixer.SetFloat("EffectsParam", dB);

        // The raw percentage is stored, not the decibels, so InitSettings can put it straight back
        // on the slider.
        PlayerPrefs.SetFloat("EffectsVolume", percentage);
        PlayerPrefs.Save();
    }

    public void SetMusicVolume(float percentage)
    {
        float dB = percentage > 0 ? 20f * Mathf.Log10(percentage / 100f) : -80f;
        masterMixer.SetFloat("MusicParam", dB);

        PlayerPrefs.SetFloat("MusicVolume", percentage);
        PlayerPrefs.Save();
    }

    public void DisableAudioPanel()
    {
        gameObject.SetActive(false);
        MainPanel.SetActive(true);
    }

}
