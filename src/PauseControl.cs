/*
 * Toggles pause from one button. Pausing blocks player actions, shows both panels and sets the
 * time scale to zero. Unpausing hides the panels, restores time and re-enables actions half a
 * second later. Reload and MainMenu load scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseControl : MonoBehaviour
{
    [SerializeField] GameObject PausePanel;
    [SerializeField] GameObject PausePanel2;
    private bool OnPause;
    private CharacterController2D CC2d;
    // Start is called before the first frame update
    void Start()
    {
        CC2d = CharacterController2D.instance.GetComponent<CharacterController2D>();
        // Resetting here makes a scene reloaded while paused start running again.
        Time.timeScale = 1f;
    }

    public void PressPause()
    {
        if (!OnPause)
        {
            CC2d.CanDoActions = false; 
            PausePanel.SetActive(true);
            PausePanel2.SetActive(true);
            OnPause = true;
            Time.timeScale = 0f;
        }
        else
        {
            // Invoke runs on scaled time, which is set back to 1 a few lines below, so the 0.5
            // second delay counts normally.
            Invoke("AllowPlayerActions", .5f); 
            PausePanel.SetActive(false);
            PausePanel2.SetActive(false);
            OnPause = false;
            Time.timeScale = 1;
        }
    }
    public void Reload()
    {
        // Time scale stays at zero until the reloaded scene's Start sets it back to 1.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void MainMenu()
    {
        // The menu has no PauseControl to restart time, and its Start button waits on scaled time.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu"); 
    }
    private void AllowPlayerActions()
    {
        CC2d.CanDoActions = true; 
    }
}
