/*
 * On each enable, the quality, screen-mode and resolution dropdowns are set to the indices saved
 * in PlayerPrefs, falling back to 2, 1 and 0.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class OnEnableVideoManager : MonoBehaviour
{
    public TMP_Dropdown dropScreen, dropQuality, dropResolution;

    private void OnEnable()
    {
        dropQuality.value = PlayerPrefs.GetInt("Quality", 2);
        dropScreen.value = PlayerPrefs.GetInt("Screen", 1);
        dropResolution.value = PlayerPrefs.GetInt("Resolution", 0);

    }
}
