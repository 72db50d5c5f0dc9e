/*
 * Each time the object is enabled, the button and its event trigger are turned on only when the
 * saved unlocked level is at least 2; with nothing saved, the default of 1 keeps both off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CheckLevelAvaiable : MonoBehaviour
{
    Button button;
    EventTrigger eventTrigger;
    void Awake()
    {
        button = GetComponent<Button>();
        eventTrigger = GetComponent<EventTrigger>();
    }

    void OnEnable()
    {
        // Level 2 is open once RoundsManager.LoadNextLevel has stored LastLevelUnlocked 2 or more.
        button.interactable = PlayerPrefs.GetInt("LastLevelUnlocked", 1) >= 2 ? true : false;
        eventTrigger.enabled = PlayerPrefs.GetInt("LastLevelUnlocked", 1) >= 2 ? true : false;
    }

}
