/*
 * Runs an enemy as a per-frame state machine: it walks to the nearest part of the tower, switches
 * to chasing an ally its Sight component sees, and attacks whatever target is in reach. Movement
 * goes through NavigateToTransform by setting its destination transform. Damage is dealt by Attack
 * when the attack animation calls it. Guardians never pick allies and keep to the tower, while
 * Runners keep choosing allies even after reaching it. Slows scale the NavMeshAgent speed for a
 * while, and a death notice disables the enemy and destroys it three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavigateToTransform))]
public class Enemy : MonoBehaviour, TargetWithLifeThatNotifies.IDeathNotifiable
{
    [Header("Attack info")]
    [SerializeField] protected LayerMask targetLayers = ~(1 << 2);
    [SerializeField] private float horizontalRange = 1.0f;
    [SerializeField] private float Damage = 1.0f;

    private enum State
    {
        Seek,
        Attack,
        Die,
        ToTower
    }

    /// <summary>
    /// Every enemy begins in ToTower, because Start resets this value.
    /// </summary>
    [SerializeField] private State state = State.ToTower;

    [SerializeField] private Animator animator = null;

    private SpriteRenderer Spr;

    private NavigateToTransform navigateToTransform;

    [SerializeField] private Transform currentTarget = null;

    private GameObject Tower = null;
    /// <summary>
    /// The tower's transform and its children's, used as candidate approach points; filled in
    /// Start, so a Tower-tagged object must exist by then.
    /// </summary>
    private Transform[] TowerColliders;
    [SerializeField] private Transform TowerTransform;

    [Header("On death drops")]
    [SerializeField] private GameObject DropItem;

    public enum BehaviourType
    {
        Valiant = 0,
        Runner = 1,
        Guardian = 2
    }

    private Sight sight;
    public BehaviourType behaviourType;

    private void Awake()
    {
        navigateToTransform = GetComponent<NavigateToTransform>();

        Tower = GameObject.FindGameObjectWithTag("Tower");
        Spr = GetComponentInChildren<SpriteRenderer>();
        sight = GetComponent<Sight>();
    }

    private void Start()
    {
        TowerColliders = Tower.GetComponentsInChildren<Transform>();
        state = State.ToTower;
    }

    private void Update()
    {

        // Targets are refreshed before the state step, so Seek and ToTower act on this frame's
        // choice.
        if (behaviourType != BehaviourType.Guardian)
            UpdateCurrentTarget();
        switch (state)
        {
            case State.Seek:
                // Unity reports a destroyed target as null, which sends the enemy back toward the
                // tower.
                if (currentTarget == null)
                {
                    state = State.ToTower;
                    break;
                }

                GoTo(currentTarget);

                if (IsInAttackRange())
                {
                    state = State.Attack;
                    // A null destination makes NavigateToTransform hold the enemy in place while
                    // it attacks.
                    GoTo(null);
                }
                break;

            case State.Attack:
                UpdateAttack();
                break;

            case State.ToTower:
                if (currentTarget != null && behaviourType != BehaviourType.Guardian)
                {
                    state = State.Seek;
                    break;
                }
                // The nearest tower point is chosen once and then kept.
                if (TowerTransform == null)
                    UpdateTowerTransform();

                if (TowerReached())
                {
                    state = State.Attack;
                    GoTo(null);
                    break;
                }

                GoTo(TowerTransform);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Picks the nearest ally in sight. It skips colliders without a BaseAlly and, with chance 5 in
    /// 9, allies already being attacked (integer Random.Range returns 0 to 8), which spreads
    /// enemies over allies. The candidate starts as the last collider in the list and is replaced
    /// by any ally at equal or smaller distance. A target is never cleared here; it only becomes
    /// null when its object is destroyed.
    /// </summary>
    private void UpdateCurrentTarget()
    {
        if (behaviourType == BehaviourType.Runner || !TowerReached())
        {
            if (sight.collidersInSight.Count > 0)
            {
                Collider2D closerCollider = sight.collidersInSight[sight.collidersInSight.Count - 1];
                foreach (Collider2D col in sight.collidersInSight)
                {
                    if (col == null || closerCollider == null)
                        continue;

                    BaseAlly baseAlly = col.GetComponentInChildren<BaseAlly>();
                    if (!baseAlly)
                        continue;

                    if (baseAlly.IsBeingAttacked && Random.Range(0, 9) < 5)
                        continue;

                    if (Vector3.Distance(transform.position, col.transform.position) <= Vector3.Distance(transform.position, closerCollider.transform.position))
                    {
                        closerCollider = col;
                    }
                }

                if (closerCollider != null)
                    currentTarget = closerCollider.transform;
            }
        }
    }
    /// <summary>
    /// Chooses the tower transform closest to this enemy; if the first entry has been destroyed,
    /// TowerTransform is left unset.
    /// </summary>
    private void UpdateTowerTransform()
    {
        if (TowerColliders[0] == null)
        {
            return;
        }

        TowerTransform = TowerColliders[0].transform;
        foreach (Transform TowerCollider in TowerColliders)
        {
            if (Vector3.Distance(transform.position, TowerCollider.transform.position) <= Vector3.Distance(transform.position, TowerTransform.position))
            {
                TowerTransform = TowerCollider.transform;
            }
        }
    }

    /// <summary>
    /// Called from the attack animation; hits the chosen ally when in reach, else the tower.
    /// </summary>
    public void Attack() // Animation callback
    {
        TargetBase target = null;

        // Falls back to the tower whenever the ally is missing or out of reach, without checking
        // the tower's distance.
        if (currentTarget && IsInAttackRange())
            target = currentTarget.GetComponentInChildren<TargetBase>();
        else if (Tower != null && Tower.GetComponent<TargetBase>())
            target = Tower.GetComponent<TargetBase>();
        
        Debug.Log("Ataco a plantuqie");

        target?.NotifySwing(Damage);
    }

    private void UpdateAttack()
    {
        animator.SetBool("Attack", true);
        // The attack keeps looping while either the ally or the nearest tower point is within
        // reach.
        if (!IsInAttackRange() && !TowerReached())
        {
            state = State.Seek;
            animator.SetBool("Attack", false);
            if (currentTarget != null)
            {
                GoTo(currentTarget);
            }
            else
            {
                state = State.ToTower;
            }
        }
    }


    private bool IsInAttackRange()
    {
        if (currentTarget != null)
        {
            // Example: with horizontalRange 1 the target must be closer than 1.5 units;
            // TowerReached uses the same threshold.
            return (Vector3.Distance(transform.position, currentTarget.transform.position) < horizontalRange * 1.5);
        }

        return false;
    }

    private bool TowerReached()
    {
        return (TowerTransform != null && Vector3.Distance(transform.position, TowerTransform.position) < horizontalRange * 1.5);
    }

    private void GoTo(Transform transformGoTo)
    {
        if (transformGoTo != null)
        {         
            // Sets flipX when the target lies to the right; a null target keeps the current
            // facing.
            if(transformGoTo.position.x > transform.position.x)
            {
                Spr.flipX  = true;
            }
            else
            {
                Spr.flipX = false;
            }
        }
        navigateToTransform.transformGoTo = transformGoTo;
    }

    public void SlowMovement(float Multiplier, float TimeSlowed){
        StartCoroutine(ApplySlowMovement(Multiplier, TimeSlowed));
    }

    /// <summary>
    /// Multiplying and later dividing by the same factor lets overlapping slows each undo only
    /// their own share: two 0.2 slows give 0.04 of the speed until both end. Enemies without a
    /// NavMeshAgent are not slowed.
    /// </summary>
    IEnumerator ApplySlowMovement(float Multiplier, float TimeSlowed)
    {
        var agent = GetComponent<NavMeshAgent>();
        
        if (agent)
        {
            agent.speed *= Multiplier;
            yield return new WaitForSeconds(TimeSlowed);
            agent.speed /= Multiplier;
        }
    }

    /// <summary>
    /// The Die check stops repeated notices from rescheduling destruction. Collision, navigation,
    /// animation and the sprite are switched off at once, and the state switch in Update does
    /// nothing in Die.
    /// </summary>
    void TargetWithLifeThatNotifies.IDeathNotifiable.NotifyDeath()
    {
        if(state != State.Die)
        {
            state = State.Die;
            animator.enabled = false;
            GetComponent<CircleCollider2D>().enabled = false;
            GetComponent<NavMeshAgent>().enabled = false;
            GetComponent<NavigateToTransform>().enabled = false;
            Spr.enabled = false;
            Invoke(nameof(Death), 3);
        }
    }

    private void Death()
    {
        Destroy(this.gameObject);
    }

}
