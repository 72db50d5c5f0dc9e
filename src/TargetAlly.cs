/*
 * A life target that flags its BaseAlly as being attacked whenever it loses life, and clears the
 * flag after two seconds pass with no further loss.
 */
using UnityEngine;

public class TargetAlly : TargetWithLifeThatNotifies
{
    private BaseAlly Ally;
    private float LoseLifeCheck = 2f;

    private void Awake()
    {
        Ally = GetComponent<BaseAlly>();

    }

    void Update()
    {
        if(LoseLifeCheck <= 0)
        {
            if (Ally)
            {
                Ally.IsBeingAttacked = false;
            }
        }
        // The timer keeps running below zero, and any loss resets it to 2.
        LoseLifeCheck -= Time.deltaTime;
    }

    protected override void LoseLife(DamageType damageType, float howMuch)
    {
        if (Ally)
        {
            LoseLifeCheck = 2f;
            Ally.IsBeingAttacked = true;
        }
        base.LoseLife(damageType, howMuch);

    }
}
