/*
 * A projectile that destroys itself after three seconds. It also sends a shot of Damage to the
 * first Enemy-tagged collider with a TargetBase that it touches, then destroys itself.
 */
using UnityEngine;

public class ProjectileScript : MonoBehaviour
{
    [SerializeField] private float Damage = 1f;
    private float MaxTimeToDestroy = 3;
    void Update()
    {
        MaxTimeToDestroy -= Time.deltaTime;
        if (MaxTimeToDestroy <= 0)
        {
            Destroy(this.gameObject);
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            TargetBase target = collision.GetComponent<TargetBase>();
            // Enemy colliders without a TargetBase let the projectile pass through.
            if (target)
            {
                target.NotifyShot(Damage);
                Destroy(this.gameObject);
            }
        }
    }
}
