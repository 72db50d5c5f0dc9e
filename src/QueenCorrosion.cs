/*
 * Damages plants around it. Plant-tagged colliders with a TargetBase on themselves or a child are
 * tracked on enter and dropped on exit. While any are tracked, Update hits every one with a swing
 * of Damage each 1/AttackCadence seconds. The cooldown counts down only while the list is
 * non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class QueenCorrosion : MonoBehaviour
{
    [SerializeField] private float Damage = 1f;
    [SerializeReference] private float AttackCadence = 1f;
    private float TimeToNextAttack;
    private List<TargetBase> CurrentTargets;


    void Awake()
    {
        CurrentTargets = new List<TargetBase>();
    }

    void Update()
    {
        if (CurrentTargets.Count > 0)
        {
            TimeToNextAttack -= Time.deltaTime;
            TimeToNextAttack = TimeToNextAttack > 0f? TimeToNextAttack : 0f;
            if(TimeToNextAttack <= 0)
            {
                // At cadence 1, each tracked plant takes one hit per second.
                TimeToNextAttack = 1f / AttackCadence;

                foreach (TargetBase currentTarget in CurrentTargets)
                {
                    currentTarget.NotifySwing(Damage);
                }
                Debug.Log("Ataco a plantiki:(");
            }
        }
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Plant"))
        {
            // GetComponentInChildren checks the collider's own object before its children.
            TargetBase target = collision.GetComponentInChildren<TargetBase>();
            if (target)
            {
                CurrentTargets.Add(target);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Plant"))
        {
            TargetBase target = collision.GetComponentInChildren<TargetBase>();
            // The Contains check makes exits of untracked plants do nothing.
            if (target && CurrentTargets.Contains(target))
            {
                CurrentTargets.Remove(target);
            }
        }
    }
}
