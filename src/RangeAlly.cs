/*
 * A ranged ally that targets the first collider its Sight reports, faces it, and triggers the
 * Shoot animation on a cooldown. The projectile is only created when ShootTarget is called.
 * ShootTarget aims half a unit above the target and spawns a FakeAttack object alongside the
 * projectile. Update removes that FakeAttack once the tracked projectile is gone. On death it
 * triggers the Death animation and destroys the parent after one second.
 */
using UnityEngine;

public class RangeAlly : BaseAlly, TargetWithLifeThatNotifies.IDeathNotifiable
{
    [SerializeReference] private Animator anim;
    [SerializeReference] private float AttackCadence = 2f;
    private Transform currentTarget;
    [Header("Projectile info")]
    [SerializeField] private float ProjectileVelocity = 500f;
    [SerializeField] private GameObject Projectile;
    [SerializeField] private GameObject FakeAttack;
    [SerializeField] private Transform ShootPoint;
    [SerializeField] private SpriteRenderer spr;
    private Sight sight;
    private float TimeToNextAttack;

    private GameObject CurrentFakeAttack;
    private GameObject CurrentProjectile;
    private bool ProjectileFired = false;

    private void Awake()
    {
        sight = GetComponent<Sight>();
    }

    void Start()
    {

    }

    void Update()
    {
        // Tenemos la referencia a los objetos que de momento estan en vista.
        if (sight.collidersInSight.Count > 0)
        {
            // The target is only overwritten when something is in sight, so the last one is kept
            // after it leaves sight until its object is destroyed.
            currentTarget = sight.collidersInSight[0].transform;
        }

        // Si tengo un target 
        if (currentTarget)
        {
            //-, es izquierda
            //+, es derecha
            if (currentTarget.transform.position.x > this.transform.position.x)
            {
                // flipX false means facing right; a target at equal x counts as left.
                spr.flipX = false;
            }
            else
            {
                spr.flipX = true;
            }

            TimeToNextAttack -= Time.deltaTime;
            TimeToNextAttack = TimeToNextAttack > 0 ? TimeToNextAttack : 0;
            if (TimeToNextAttack <= 0)
            {
                // At cadence 2 the Shoot animation is triggered every 0.5 seconds.
                TimeToNextAttack = 1f / AttackCadence;
                anim.SetTrigger("Shoot");
            }

        }
        // A destroyed projectile compares equal to null, which tells when its fake attack should
        // go.
        if (ProjectileFired && CurrentProjectile == null)
        {
            Destroy(CurrentFakeAttack);
            ProjectileFired = false;
        }

    }

    public void ShootTarget()
    {
        if(currentTarget != null)
        {
            // For a target at (3,1.5,0) and a shoot point at (1,1,0), dir is (2,1); z is dropped
            // by the Vector2 conversion.
            Vector2 dir = new Vector3(currentTarget.transform.position.x, currentTarget.transform.position.y + 0.5f, currentTarget.transform.position.z) - ShootPoint.position;

            // The projectile is rotated so its up axis points along dir, and the fake attack so
            // its forward axis does.
            Quaternion direction = Quaternion.FromToRotation(Vector2.up, dir);
            Quaternion direction2 = Quaternion.FromToRotation(Vector3.forward, dir);
            // Only the latest projectile and fake attack are tracked; a new shot replaces both
            // references and removes the previous fake attack.
            CurrentProjectile = Instantiate(Projectile, ShootPoint.position, direction);
            Destroy(CurrentFakeAttack);
            CurrentFakeAttack = Instantiate(FakeAttack, ShootPoint.position, direction2);
            FMODUnity.RuntimeManager.PlayOneShot("event:/Foley/PlantShoot");
            if (CurrentProjectile)
            {

                // Velocity is cleared first so the single AddForce of ProjectileVelocity along dir
                // alone sets the launch.
                CurrentProjectile.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
                CurrentProjectile.GetComponent<Rigidbody2D>()?.AddForce(dir.normalized * ProjectileVelocity);
                ProjectileFired = true;

            }
        }
    }

    void TargetWithLifeThatNotifies.IDeathNotifiable.NotifyDeath()
    {
        if (!Dead)
        {
            Dead = true;
            GetComponentInParent<CircleCollider2D>().enabled = false;
            Invoke("Death", 1f);
            anim.SetTrigger("Death");
        }
    }
}
