/*
 * Plays its child waves in order: StartRound activates the first, and whenever the current wave
 * has spawned all its enemies, the next one activates after that next wave's BreakTime. A round
 * ends once every wave has spawned and no Enemy-tagged object remains.
 */
using UnityEngine;

public class Round : MonoBehaviour
{
    private Wave[] waves;
    private int currentWave = -1;

    private void Awake()
    {
        waves = GetComponentsInChildren<Wave>();
    }


    private void Update()
    {
        if(currentWave >= 0 && currentWave < waves.Length && waves[currentWave].WaveHasEnded())
        {
            currentWave++;
            if(currentWave < waves.Length)
                Invoke(nameof(ActivateNextWave), waves[currentWave].BreakTime);
        }
    }

    public void StartRound()
    {
        Debug.Log("Comienza nueva ronda");
        currentWave = 0;
        waves[currentWave].ActivateWave();
    }

    private void ActivateNextWave()
    {
        waves[currentWave].ActivateWave();
    }

    internal bool RoundHasEnded()
    {
        bool enemiesDestroyed = GameObject.FindWithTag("Enemy") == null;
        return (currentWave >= waves.Length && enemiesDestroyed);
    }

    internal void ActivateRound()
    {
        currentWave = 0;
    }
}
