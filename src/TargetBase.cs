using UnityEngine;

/// <summary>
/// Receives shots, swings and explosions, each with a plain and a damage-taking overload.
/// </summary>
public abstract class TargetBase : MonoBehaviour
{

    // Este array es para que solo rescibamos shots de ciertos objetos. Por
    // ejemplo solo si nos pego un Player o un Enemy.
    [SerializeField] private string[] tagsOfDamagingTargetEffects;
    // Este metodo es el que otros objetos van a llamar cuando rebibamos un
    // disparo.
    public abstract void NotifyShot();
    public abstract void NotifyShot(float damage);
    public abstract void NotifySwing();
    public abstract void NotifySwing(float damage);
    public abstract void NotifyExplosion();
    public abstract void NotifyExplosion(float damage);
}
