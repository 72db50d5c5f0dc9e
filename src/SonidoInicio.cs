/*
 * When the scene starts, everything on the FMOD master bus is stopped with a fade-out, and then
 * the configured music event plays until this object is disabled.
 */
using UnityEngine;
using FMOD.Studio;

public class SonidoInicio : MonoBehaviour
{
    EventInstance instancefmod;
    //Called to play music

    public FMODUnity.EventReference musicEvent;

    void Start()
    {
        //stop all music
        FMODUnity.RuntimeManager.GetBus("bus:/").stopAllEvents(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);

        instancefmod = FMODUnity.RuntimeManager.CreateInstance(musicEvent);
        instancefmod.start();
        // Releasing right after start lets FMOD free the instance once it stops; the handle is
        // still kept so that OnDisable can stop it.
        instancefmod.release();
    }

    void OnDisable()
    {
        //stop playing sound
        instancefmod.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
    }

    void Update()
    {
    }
}
