/*
 * Scales the first child's sprite along x to show cur/max as a fill, taking the child's starting
 * scale as the full size and starting empty.
 */
using UnityEngine;

public class Bar : MonoBehaviour
{
    private SpriteRenderer bar;
    private Vector3 maxSize;


    private void Awake()
    {
        bar = transform.GetChild(0).GetComponent<SpriteRenderer>();

        maxSize = bar.transform.localScale;
        Reset();
    }
    public void Reset()
    {
        bar.transform.localScale = new Vector3(0, maxSize.y, maxSize.z);
    }
    public void Resize(float max, float cur)
    {
        // For max 10 and cur 5, p is 0.5 and the bar is half its starting width; p is not clamped.
        float p = cur / max;
        bar.transform.localScale = new Vector3(p * maxSize.x, maxSize.y, maxSize.z);
    }

}
