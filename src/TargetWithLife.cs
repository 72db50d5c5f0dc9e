using UnityEngine;

// Este target tiene "vida": cada disparo, golpe o explosion se la quita.
public class TargetWithLife : TargetBase
{
    public enum DamageType { Shot, Swing, Explosion }

    public float Life = 1f;

    /// <summary>
    /// Takes the damage from Life, then lets subclasses react through CheckStillAlive.
    /// </summary>
    protected virtual void LoseLife(DamageType damageType, float howMuch)
    {
        Life -= howMuch;
        CheckStillAlive();
    }

    /// <summary>
    /// A plain target does nothing at zero life; HealthBarTower watches the tower's Life.
    /// </summary>
    protected virtual void CheckStillAlive()
    {
    }

    // Las sobrecargas sin daño quitan un punto de vida.
    public override void NotifyShot()
    {
        NotifyShot(1f);
    }
    public override void NotifyShot(float damage)
    {
        LoseLife(DamageType.Shot, damage);
    }
    public override void NotifySwing()
    {
        NotifySwing(1f);
    }
    public override void NotifySwing(float damage)
    {
        LoseLife(DamageType.Swing, damage);
    }
    public override void NotifyExplosion()
    {
        NotifyExplosion(1f);
    }
    public override void NotifyExplosion(float damage)
    {
        LoseLife(DamageType.Explosion, damage);
    }
}
