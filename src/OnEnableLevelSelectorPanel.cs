/*
 * Each time the panel is enabled, buttons whose index is at most the saved LastLevelUnlocked,
 * default 1, become interactable and the rest are disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnEnableLevelSelectorPanel : MonoBehaviour
{
    private Button[] Buttons; 
    void Awake()
    {
        Buttons = GetComponentsInChildren<Button>(); 
    }
    void OnEnable()
    {
        // The loop stops one short of the end, so the last child button is left as it is.
        for (int i = 0; i < Buttons.Length - 1; i++)
        {
            if (i <= PlayerPrefs.GetInt("LastLevelUnlocked", 1))
                Buttons[i].interactable = true;
            else 
                Buttons[i].interactable = false; 
        }
    }

}
