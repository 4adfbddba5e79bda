/*
 * Inspector data for one wave: enemy groups for SpawnManager's coroutine, pickup settings matching
 * the parameters of ChangePickupSpawnSettings, and a delay; the Range limits apply only when
 * editing in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Wave
{
    public string name;

    #region EnemySpawn
    [Header("[Spawn Enemy]")]
    public List<EnemyGroup> ListOfEnemies;
    #endregion

    #region PickupSpawn
    [Header("[Spawn Pickup]")]
    [Range(1,50)]
    public int MaxSpawn_Pickup;
    [Range(1, 50)]
    public int EachSpawn_SpawnHowManyPickup;
    public float DelayBetween_PickupSpawn;
    [Range(10, 100)]
    public float LifeSpan_Pickup;
    #endregion

    #region Delay
    [Header("[Delay]")]
    public float DelayBetweenWave;
    #endregion
}
