/*
 * Adds a damage sound and a death notice to TargetWithLife. Each life check plays the AudioSource
 * unless it is already playing. At life zero or below it calls NotifyDeath on an IDeathNotifiable
 * on the same object.
 */
using UnityEngine;

// Este target tiene "vida" y ademas lanza eventos cuando la pierde.
public class TargetWithLifeThatNotifies : TargetWithLife
{
    public interface IDeathNotifiable
    {
        void NotifyDeath();
    }

    private AudioSource damageSound;

    private void Awake()
    {
        damageSound = GetComponent<AudioSource>();
    }

    protected override void CheckStillAlive()
    {
        if (damageSound != null)
            if(!damageSound.isPlaying)
                damageSound.Play();
        if (Life <= 0)
        {
            // Repeated checks at zero call NotifyDeath again; the allies' Dead flag makes later
            // calls do nothing.
            GetComponent<IDeathNotifiable>().NotifyDeath();
        }
    }
}
