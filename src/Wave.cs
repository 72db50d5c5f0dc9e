/*
 * Spawns a list of enemies at the level's spawn points, each at its own time offset, once
 * activated. A countdown runs every frame; when it reaches zero during an active wave the next
 * enemy spawns, at most one per frame, and the countdown is set to the gap before the following
 * enemy.
 */
using UnityEngine;

public class Wave : MonoBehaviour
{
    public EnemySpawnInfo[] Enemies;
    private Transform[] SpawnPoints;

    public float BreakTime = 1.0f;

    private float CurrentEnemyTimer = 0;
    private int CurrentEnemy = 0;
    private bool WaveIsActive = false;

    private void Awake()
    {
        SpawnPoints = GetComponentInParent<RoundsManager>().SpawnPoints;
    }

    void Start()
    {
        // Needs at least one enemy. The countdown starts here and keeps running before
        // ActivateWave, so entries whose time has already passed spawn as soon as the wave
        // activates.
        CurrentEnemyTimer = Enemies[CurrentEnemy].time;
    }

    void Update()
    {
        if (WaveIsActive && CurrentEnemyTimer <= 0.0f && CurrentEnemy < Enemies.Length)
        {
            SpawnNewEnemy(Enemies[CurrentEnemy]);
            CurrentEnemy++;
        }

        CurrentEnemyTimer -= Time.deltaTime;

    }


    internal void ActivateWave()
    {
        Debug.Log("Comienza nueva oleada");
        WaveIsActive = true;
    }

    internal bool WaveHasEnded()
    {
        // Ended means every enemy has spawned, not that they are defeated.
        return (CurrentEnemy >= Enemies.Length);
    }


    internal void SpawnNewEnemy(EnemySpawnInfo newEnemy)
    {
        // Top, Bot, Right and Left use spawn points 0 to 3, so the manager needs at least four.
        switch (newEnemy.spawnPoint)
        {
            case (EnemySpawnInfo.Path.Top):
                GameObject.Instantiate(newEnemy.enemyGO, SpawnPoints[0].position, Quaternion.identity);
                break;
            case (EnemySpawnInfo.Path.Bot):
                GameObject.Instantiate(newEnemy.enemyGO, SpawnPoints[1].position, Quaternion.identity);
                break;
            case (EnemySpawnInfo.Path.Right):
                GameObject.Instantiate(newEnemy.enemyGO, SpawnPoints[2].position, Quaternion.identity);
                break;
            case (EnemySpawnInfo.Path.Left):
                GameObject.Instantiate(newEnemy.enemyGO, SpawnPoints[3].position, Quaternion.identity);
                break;
            default:
                break;
        }

        if (CurrentEnemy + 1 < Enemies.Length)
        {
            // Times are offsets within the wave: times 0, 2 and 5 give gaps of 2 and then 3
            // seconds.
            CurrentEnemyTimer = Enemies[CurrentEnemy + 1].time - Enemies[CurrentEnemy].time;
        }
    }
}
