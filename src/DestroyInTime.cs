/*
 * Destroys its game object once TimeToDestroy seconds have passed.
 */
using UnityEngine;

public class DestroyInTime : MonoBehaviour
{
    public float TimeToDestroy = 6;
    void Update()
    {
        TimeToDestroy -= Time.deltaTime;
        if(TimeToDestroy <= 0)
        {
            Destroy(this.gameObject);
        }
    }
}
