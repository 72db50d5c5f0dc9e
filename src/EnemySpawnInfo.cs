/*
 * Serializable data for one enemy spawn: the prefab, the path it enters on and a time.
 */
using UnityEngine;

[System.Serializable]
public struct EnemySpawnInfo
{
    public enum Path { Top, Bot, Right, Left, Hole };
    public GameObject enemyGO;
    public Path spawnPoint;
    public float time;
}
