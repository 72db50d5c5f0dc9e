/*
 * Forwards Shoot to the child RangeAlly's ShootTarget, and plays a one-shot growth sound through
 * FMOD.
 */
using UnityEngine;

public class DandelionAnimationGestor : MonoBehaviour
{
    private RangeAlly rangeAlly;
    void Start()
    {
        rangeAlly = GetComponentInChildren<RangeAlly>();
    }
    private void Shoot()
    {
        rangeAlly.ShootTarget();
    }
    private void GrowSound()
    {
        FMODUnity.RuntimeManager.PlayOneShot("event:/Foley/GrowPlant");
    }
}
