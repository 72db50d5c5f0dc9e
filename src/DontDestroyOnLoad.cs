/*
 * Keeps the first instance alive across scene loads in a static field and destroys any later
 * copy's object.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
    public static DontDestroyOnLoad instance; 
    void Start()
    {
        if (instance == null)
        {
            instance = this; 
            DontDestroyOnLoad(this.transform.gameObject); 
        } else if (instance != this)
            Destroy(this.gameObject); 
    }
}
