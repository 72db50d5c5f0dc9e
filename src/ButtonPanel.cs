/*
 * Handles the main menu buttons. Start loads scene index 1 after a one-second delay, while the
 * settings and level buttons hide this panel and show the linked one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonPanel : MonoBehaviour
{
    [SerializeField]
    private GameObject SettingsPanel;
    [SerializeField]
    private GameObject LevelPanel;

    public void StartButtonPressed()
    {
        Invoke("LoadScene", 1f);
    }

    public void SettingsButtonPressed()
    {
        gameObject.SetActive(false);
        SettingsPanel.SetActive(true);
    }

    public void LevelSelectionButtonPressed()
    {
        gameObject.SetActive(false);
        LevelPanel.SetActive(true);
    }

    /// <summary>
    /// Invoke calls this method by its name as a string, so renaming it stops the start button from
    /// working.
    /// </summary>
    void LoadScene()
    {
        SceneManager.LoadScene(1);
    }

}
