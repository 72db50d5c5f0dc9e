using UnityEngine;
using UnityEngine.UI;

public class pressButton : MonoBehaviour
{
    /// <summary>
    /// A Unity key name such as "return". An unknown name makes GetKeyDown throw.
    /// </summary>
    public string ButtonToPress;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        //si pulsamos enter aprieta el boton establecido

        if (Input.GetKeyDown(ButtonToPress))
        {
            Debug.Log("Pulsamos enter");
            // Raises the click handlers directly, whatever the button's interactable state.
            gameObject.GetComponent<Button>().onClick.Invoke();
        }
    }
}
