using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HealthBarTower : MonoBehaviour
{
    public Image healthBarImage;
    public TargetWithLife target;
    private float maxLife;
    private float currentLife;

    void Start()
    {
        // Starting life is taken as the maximum, so target's Life must be set before this Start.
        maxLife = target.Life;
        currentLife = target.Life;
    }

    void Update()
    {
        if(currentLife <= 0)
        {
            // Reloads the active scene once the tower's life reaches zero.
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        //Si ha cambiado el health con el que inicializa, actualizamos el valor de currentHealth
        if (target.Life != currentLife)
        {
            UpdateHealthBar();
        }
    }
    //Actualiza el healhbar limitando el valor de currentLIfe e indicando que el valor de la barra de vida es la proporcion entre la vida actual y la maxima
    public void UpdateHealthBar()
    {
        currentLife = target.Life;
        // Fill is life/max, clamped: 25 of 100 gives 0.25, and negative life shows empty.
        healthBarImage.fillAmount = Mathf.Clamp(currentLife / maxLife, 0, 1);
    }
}
