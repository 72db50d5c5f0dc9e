/*
 * A melee ally that keeps a list of enemy targets inside its trigger and, while the list is
 * non-empty, hits every listed target at AttackCadence attacks per second. Each attack spawns a
 * dust particle, plays a sound and triggers SpikesUp on the child animators. Targets join on enter
 * and leave on exit. The cooldown pauses while the list is empty and resumes where it stopped.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeleeAlly : BaseAlly, TargetWithLifeThatNotifies.IDeathNotifiable
{
    [SerializeField] private float Damage = 1f;
    [SerializeReference] private float AttackCadence = 1f;
    [SerializeField] private GameObject particleDust;
    private float TimeToNextAttack;
    private List<TargetBase> CurrentTargets;
    private Animator[] SpikesAnim;
    private Animator anim;
    private bool IsAttacking;

    private void Awake()
    {
        CurrentTargets = new List<TargetBase>();
        // GetComponentsInChildren also returns an Animator on this object itself, if there is one.
        SpikesAnim = GetComponentsInChildren<Animator>();
        anim = GetComponentInParent<Animator>();
    }

    void Update()
    {
        if (CurrentTargets.Count > 0)
        {
            TimeToNextAttack -= Time.deltaTime;
            TimeToNextAttack = TimeToNextAttack > 0f ? TimeToNextAttack : 0f;
            if (TimeToNextAttack <= 0)
            {
                // With cadence 1 the cooldown resets to one second after each attack.
                TimeToNextAttack = 1f / AttackCadence;
                AttackEnemiesInside();
                Debug.Log("Ataco a sombi");
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            TargetBase target = collision.GetComponent<TargetBase>();
            if (target)
            {
                // Only enemies with a TargetBase on the collider's own object are tracked.
                CurrentTargets.Add(target);
            }
        }
    }

    private void AttackEnemiesInside()
    {
        Instantiate(particleDust, this.transform.position, transform.rotation);
        FMODUnity.RuntimeManager.PlayOneShot("event:/Foley/MeleePlant");
        foreach (Animator anim in SpikesAnim)
        {
            anim.SetTrigger("SpikesUp");
        }

            // Every tracked target takes the same swing damage in one attack.
            for (int i = 0; i < CurrentTargets.Count; i++)
            {
                CurrentTargets[i].NotifySwing(Damage);
            }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            TargetBase target = collision.GetComponent<TargetBase>();
            if (target && CurrentTargets.Contains(target))
            {
                // The Contains check makes exits of untracked enemies do nothing.
                CurrentTargets.Remove(target);
            }
        }
    }
    void TargetWithLifeThatNotifies.IDeathNotifiable.NotifyDeath()
    {
        if (!Dead)
        {
            Dead = true;
            GetComponentInParent<CircleCollider2D>().enabled = false;

            // Uses a one-second delay and a Death animation trigger in place of BaseAlly's 1.2
            // second delay.
            Invoke("Death", 1f);
            anim.SetTrigger("Death");
        }
    }
}
