/*
 * Base death handling for allies: the first death notice marks it dead, disables the parent's
 * circle collider, and destroys the parent object 1.2 seconds later.
 */
using UnityEngine;

public class BaseAlly : MonoBehaviour, TargetWithLifeThatNotifies.IDeathNotifiable
{

    public bool IsBeingAttacked = false;
    protected bool Dead = false;

    void TargetWithLifeThatNotifies.IDeathNotifiable.NotifyDeath()
    {
        if (!Dead)
        {
            Dead = true;
            GetComponentInParent<CircleCollider2D>().enabled = false;
            Invoke("Death", 1.2f);
        }
    }
    protected virtual void Death()
    {
        Destroy(transform.parent.gameObject);
    }
}
