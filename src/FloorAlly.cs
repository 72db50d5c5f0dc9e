/*
 * A ground ally that slows and damages enemies inside its trigger. An entering enemy's
 * NavMeshAgent speed is multiplied by VelocityMultiplier, and dividing by it on exit restores the
 * speed. Update counts down one shared cooldown, and OnTriggerStay2D swings at an enemy whenever
 * it has reached zero. On death it triggers the Death animation and destroys the parent after one
 * second.
 */
using UnityEngine;
using UnityEngine.AI;

public class FloorAlly : BaseAlly, TargetWithLifeThatNotifies.IDeathNotifiable
{
    [SerializeField] private float Damage = 1f;
    [SerializeReference] private float AttackCadence = 2f;
    [SerializeReference] private float VelocityMultiplier = 0.5f;
    private Animator anim;
    private float TimeToNextAttack;
    private int EnemyCount;

    private void Awake()
    {
        anim = GetComponentInParent<Animator>();
    }

    void Start()
    {

    }

    void Update()
    {
        TimeToNextAttack -= Time.deltaTime;
        // Clamping at zero lets the next stay callback attack at once instead of carrying a
        // negative debt.
        TimeToNextAttack = TimeToNextAttack > 0 ? TimeToNextAttack : 0;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            EnemyCount++;
            NavMeshAgent enemy = collision.GetComponent<NavMeshAgent>();
            if (enemy)
            {
                // With a multiplier of 0.5, a speed of 4 drops to 2 here and returns to 4 on exit.
                enemy.speed *= VelocityMultiplier;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        TargetBase target = collision.GetComponent<TargetBase>();
        if (target && collision.CompareTag("Enemy") && TimeToNextAttack <= 0f)
        {

            // The timer is shared, so with cadence 2 at most one enemy is hit every 0.5 seconds,
            // whichever stay callback comes first.
            TimeToNextAttack = 1f / AttackCadence;
            target.NotifySwing(Damage);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Enemy"))
        {
            EnemyCount--;
            NavMeshAgent enemy = collision.GetComponentInParent<NavMeshAgent>();
            if(enemy)
            {
                enemy.speed /= VelocityMultiplier;
            }
        }
    }

    void TargetWithLifeThatNotifies.IDeathNotifiable.NotifyDeath()
    {
        if (!Dead)
        {
            Dead = true;
            GetComponentInParent<CircleCollider2D>().enabled = false;

            // Uses a one-second delay and a Death animation trigger in place of BaseAlly's plain
            // 1.2 second delay.
            Invoke("Death", 1f);
            anim.SetTrigger("Death");
        }
    }

}
