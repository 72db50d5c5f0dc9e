/*
 * Each LateUpdate eases the camera toward the Player-tagged object in x and y, keeping its own z.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{

    private GameObject player;

    public float smoothing;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void LateUpdate()
    {

        if (transform.position != player.transform.position)
        {
            // With smoothing 0.1 the camera covers a tenth of the remaining gap each frame.
            Vector2 target = Vector2.Lerp(transform.position, player.transform.position, smoothing);
            transform.position = new Vector3(target.x, target.y, transform.position.z);
        }
    }
}
