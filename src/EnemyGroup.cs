using UnityEngine;

/// <summary>
/// One group of a wave: noOfSpawn enemy spawners of one type, placed in one formation.
/// </summary>
[System.Serializable]
public class EnemyGroup
{
    public EnemyType enemyType;
    public EnemyMoveType enemyMoveType;
    public SpawnFormationType spawnFormationType;

    [Range(1, 50)]
    public int noOfSpawn;
    /// <summary>
    /// Seconds a spawner stands before its enemy appears.
    /// </summary>
    public float SpawnDuration;
    /// <summary>
    /// Percentage of a full turn that a LINE group is spread over.
    /// </summary>
    public float GapBetweenSpawn_Line;

    [Header("[Delay]")]
    public float DelayBetweenEachSpawn;
    public float DelayBetweenEachEnemyGroup;
}
