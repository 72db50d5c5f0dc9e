/*
 * Checks the main menu: panel switching by buttons and Escape, delayed level loading, the event
 * system kept across scenes, level unlocking through PlayerPrefs, and the sound and video settings
 * panels. Each test begins with Play.Menu on a cleared save. Values written to PlayerPrefs or the
 * audio buses are read back after a new Game.Start, or when a panel opens, to show that they carry
 * over.
 */
using System.Linq;
using FMODUnity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartLoadsLevel1ASecondLaterAndMenuPanelsSwap()
    {
        Assert.Contains("panels MainPanel |", Play.Menu("wait 0.1"));
        Assert.Contains("music event:/Music/Menu", Play.Do("show"));
        Assert.Contains("panels SettingsPanel |", Play.Do("click Settings"));
        Assert.Contains("panels MainPanel |", Play.Do("key escape"));
        Assert.Contains("panels LevelPanel |", Play.Do("click Levels", "click LevelsBack", "click Levels"));
        // The instance kept across scene loads is captured here and compared after the game
        // returns to the menu.
        var eventSystem = DontDestroyOnLoad.instance;

        // Level1 loads one second after the click: at 0.9 s the menu still shows, and at 1.0 s the
        // level shows without the menu music.
        Assert.StartsWith("[MainMenu", Play.Do("click Level1", "wait 0.9"));
        string level = Play.Do("wait 0.1");
        Assert.StartsWith("[Level1", level);
        Assert.DoesNotContain("Music/Menu", level);
        Assert.True(eventSystem);

        // Menu from the pause panel returns at once. The menu scene's own EventSystem must not
        // remain beside the kept one.
        Assert.StartsWith("[MainMenu", Play.Do("click Close0", "click Pause", "click Menu"));
        Play.Do("wait 0.1");
        Assert.Same(eventSystem, DontDestroyOnLoad.instance);
        Assert.DoesNotContain(SceneManager.GetActiveScene().GetRootGameObjects(), g => g.name == "EventSystem");
        Assert.StartsWith("[Level1", Play.Do("key return", "wait 1"));
    }

    [Fact]
    public void Level2OpensOnlyOnceUnlocked()
    {
        // A fresh save opens only Level1, so the Level2 button refuses the click.
        Assert.Equal("Level2 is not interactable", Play.Menu("click Levels", "click Level2"));
        PlayerPrefs.SetInt("LastLevelUnlocked", 2);
        Assert.StartsWith("[Level2", Play.Do("click LevelsBack", "click Levels", "click Level2"));

        // Buttons up to LastLevelUnlocked answer; the last one, Back, is left alone.
        PlayerPrefs.SetInt("LastLevelUnlocked", -1);
        Assert.Equal("Level1 is not interactable", Play.Do("click Pause", "click Menu", "click Levels", "click Level1"));
        Assert.Contains("panels MainPanel |", Play.Do("click LevelsBack"));
    }

    [Fact]
    public void SoundSlidersSetBusesAndMixerAndAreSavedForTheNextRun()
    {
        // Slider values run from 0 to 100. Music at 50 sets the music bus to 50 and the mixer
        // parameter to 20·log10(0.5) ≈ -6.02 dB.
        Play.Menu("click Settings", "slide Music 50", "slide Master 20");
        RuntimeManager.GetBus("bus:/MusicBus").getVolume(out float music);
        Assert.Equal(50, music);
        Object.FindObjectOfType<AudioManager>().masterMixer.GetFloat("MusicParam", out float dB);
        Assert.Equal(-6.02f, dB, 2);
        Object.FindObjectOfType<AudioManager>().masterMixer.GetFloat("EffectsParam", out dB);
        Assert.Equal(-1.94f, dB, 2);
        Play.Do("slide Effects 0");
        Object.FindObjectOfType<AudioManager>().masterMixer.GetFloat("EffectsParam", out dB);
        // A slider at 0 is expected to give -80 dB rather than the unbounded logarithm of zero.
        Assert.Equal(-80, dB);

        // A new run restores the master bus to the saved 20, and opening Settings shows it on the
        // slider.
        Game.Start();
        RuntimeManager.GetBus("bus:/").getVolume(out float master);
        Assert.Equal(20, master);
        Play.Do("click Settings");
        Assert.Equal(20, Object.FindObjectOfType<OnEnableAudioManager>().sliderMaster.value);
    }

    [Fact]
    public void VideoPanelShowsTheSavedChoices()
    {
        Play.Menu();
        // The saved values are written before Settings opens, so the video panel reads them as it
        // appears. The screen dropdown is expected at 1 as well.
        PlayerPrefs.SetInt("Quality", 1);
        PlayerPrefs.SetInt("Resolution", 3);
        Play.Do("wait 0.1", "click Settings");
        var video = Object.FindObjectOfType<OnEnableVideoManager>();
        Assert.Equal(new[] { 1, 1, 3 }, new[] { video.dropQuality.value, video.dropScreen.value, video.dropResolution.value });
    }
}
