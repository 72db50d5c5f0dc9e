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

    /// <summary>
    /// Checked on every enable, so a level unlocked while the menu was hidden shows the next time
    /// it opens.
    /// </summary>
    void OnEnable()
    {
        //si ya hemos completado el nivel(nº escena != a las que tenemos) !=0 
        button.interactable = PlayerPrefs.GetInt("UnlockLevel2", 0) != 0 ? true : false;
        // The trigger is also switched off so pointer events do nothing on a locked level.
        eventTrigger.enabled = PlayerPrefs.GetInt("UnlockLevel2", 0) != 0 ? true : false;
    }

}
