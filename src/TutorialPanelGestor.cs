/*
 * Shows the tutorial panels one at a time, in array order, each time RoundsManager reports a
 * finished round. While a panel is open, game time and player actions are paused. DeactivatePanel
 * hides a panel and resets the time scale, and actions come back half a second later. Rounds after
 * the last panel show nothing.
 */
using UnityEngine;

public class TutorialPanelGestor : MonoBehaviour
{
    [SerializeField]
    private GameObject[] TutorialPanels;

    private int CurrentIndex;
    private RoundsManager RM;
    private CharacterController2D CC2d;

    void Awake()
    {
        foreach(GameObject p in TutorialPanels)
        {
            p.SetActive(false);
        }        
    }

    void Start()
    {
        CC2d = CharacterController2D.instance.GetComponent<CharacterController2D>();
        RM = RoundsManager.instance.gameObject.GetComponent<RoundsManager>();
        RM.OnRoundFinished.AddListener(ActivatePanel);
    }

    public void ActivatePanel()
    {
        if(CurrentIndex < TutorialPanels.Length)
        {
            CC2d.CanDoActions = false;
            TutorialPanels[CurrentIndex].SetActive(true);
            CurrentIndex++;
            Time.timeScale = 0.0f;
        }
        
    }
    public void DeactivatePanel(int index)
    {
        // Invoke runs on scaled time, so the delay counts down only because timeScale is set back
        // to 1 in this same call.
        Invoke("AllowPlayerActions", 0.5f);
        TutorialPanels[index].SetActive(false);
        Time.timeScale = 1.0f;
    }

    private void AllowPlayerActions()
    {
        CC2d.CanDoActions = true;
    }
}
