/*
 * Places objects on the surface of a sphere centred on the origin, whose radius is the planet
 * radius read from MyGameManager at Start. StartWaveSpawn switches on timed pickup spawning in
 * Update and starts a coroutine that walks a Wave's enemy groups. The coroutine places
 * spawn-controller objects singly, around a full circle or along an arc, waits between spawns and
 * between groups, and then asks WaveManager to set up the next wave. The class also keeps a list
 * of enemy transforms for random target picks and holds the player transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnManager : Singleton<SpawnManager>
{
    /// <summary>
    /// Filled by AddEnemyToTargetList, emptied by RemoveEnemyFromList and sampled by Get_AnEnemyT.
    /// </summary>
    private List<Transform> List_EnemyList = new List<Transform>();

    Transform T_Player;
    float radius;

    #region Pickup Spawner
    /// <summary>
    /// Pickup spawning stays off until StartPickupSpawn is called. The limits stay 0 until
    /// ChangePickupSpawnSettings is called, so with the default values currPickup_count &lt;
    /// MaxSpawn_Pickup is false and nothing spawns.
    /// </summary>
    bool StartSpawnPickup = false;

    float nextSpawnPickupTime;
    float DelayBetween_PickupSpawn;
    int MaxSpawn_Pickup;
    /// <summary>
    /// Counts pickups spawned minus those reported through DecrementPickup_CurrentCount.
    /// </summary>
    int currPickup_count;
    int EachSpawn_SpawnHowManyPickup;
    float LifeSpan_Pickup;
    #endregion

    void Start()
    {
        // Read once, so later changes to m_planetRadius do not move where things spawn.
        radius = Singleton<MyGameManager>.Instance.m_planetRadius;
    }

    private void Update()
    {
        if (StartSpawnPickup && currPickup_count < MaxSpawn_Pickup)
        {
            // Timer based on Time.time. With a delay of 5, a burst at time 12 schedules the next
            // one for 17. Each burst places EachSpawn_SpawnHowManyPickup pickups.
            if (Time.time >= nextSpawnPickupTime)
            {
                nextSpawnPickupTime = Time.time + DelayBetween_PickupSpawn;
                for (int i = 0; i < EachSpawn_SpawnHowManyPickup; i++)
                {
                    Spawn_Pickups();
                }
            }
        }
    }

    public void Spawn_Pickups()
    {
        GameObject spawnTarget = null;
        Vector3 centerPos = Vector3.zero;
        // Random.onUnitSphere gives a random unit direction, so scaling it by the radius lands on
        // the surface; a radius of 28 puts the pickup 28 units from the origin.
        Vector3 spawnPos = Random.onUnitSphere * radius + centerPos;
        spawnTarget = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Random_PickupPrefab(spawnPos);
        currPickup_count++;

        BasePickup pickUp = spawnTarget.GetComponent<BasePickup>();
        if (pickUp)
        {
            // A pickup without a BasePickup component is still counted but gets no lifespan.
            pickUp.Init(LifeSpan_Pickup);
        }

        // Turns the object's up axis away from the centre so it stands upright on the sphere.
        spawnTarget.transform.up = (spawnTarget.transform.position - centerPos).normalized;
    }

    /// <summary>
    /// The player spawn controller sits at the top of the sphere, (0, radius, 0); with a radius of
    /// 28 that is (0, 28, 0).
    /// </summary>
    public void SpawnPlayer()
    {
        //Spawn the player
        GameObject go = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType.PLAYER, Vector3.up * radius);

        SpawnerController spawner = go.GetComponent<SpawnerController>();
        if (spawner)
        {
            spawner.Init(HeroType.WARRIOR_1, EnemyType.TOTAL, EnemyMoveType.TOTAL, 2f);
        }
    }

    public void StartWaveSpawn(Wave wave)
    {
        // Pickup spawning uses whatever settings were last given to ChangePickupSpawnSettings.
        StartPickupSpawn();
        StartCoroutine(Delay_SpawnWave(wave));
    }

    public void StartPickupSpawn() 
    {
        StartSpawnPickup = true;
    }

    public void ChangePickupSpawnSettings(int newMaxSpawn_Pickup, float newDelayBetween_PickupSpawn, int newEachSpawn_SpawnHowManyPickup, float newLifeSpan_Pickup)
    {
        MaxSpawn_Pickup = newMaxSpawn_Pickup;
        DelayBetween_PickupSpawn = newDelayBetween_PickupSpawn;
        EachSpawn_SpawnHowManyPickup = newEachSpawn_SpawnHowManyPickup;
        LifeSpan_Pickup = newLifeSpan_Pickup;
    }

    public void DecrementPickup_CurrentCount()
    {
        currPickup_count--;
    }

    public void AddEnemyToTargetList(Transform newEnemy) 
    {
        List_EnemyList.Add(newEnemy);
    }
    /// <summary>
    /// List.Remove drops only the first matching entry and does nothing if the transform is absent.
    /// </summary>
    public void RemoveEnemyFromList(Transform enemyThatDied)
    {
        List_EnemyList.Remove(enemyThatDied);
    }

    public Transform Get_AnEnemyT()
    {
        // Returns null when no enemies are registered, so callers must handle a missing target.
        if(List_EnemyList.Count <= 0)
        {
            return null;
        }   

        // The int overload of Random.Range excludes the upper bound, so every index from 0 to
        // Count - 1 can be picked.
        int randomPosInEnemyList = Random.Range(0, List_EnemyList.Count);
        return List_EnemyList[randomPosInEnemyList];
    }

    public void Set_PlayerTransform(Transform playerT) 
    {
        T_Player = playerT;
    }

    public Transform GetPlayerTransform()
    {
        return T_Player;
    }

    #region Coroutine

    /// <summary>
    /// Runs one wave group by group. When the last group's delays expire, it chains into
    /// WaveManager.SetupForNextWave, so stopping this coroutine also stops that chain.
    /// </summary>
    IEnumerator Delay_SpawnWave(Wave wave)
    {
        Vector3 centerPos = Vector3.zero;
        GameObject go = null;
        Vector3 spawnPos = Vector3.zero;

        //Iterate through everygroup of enemies
        for (int i = 0; i < wave.ListOfEnemies.Count; i++)
        {
            // Drawn once per group, so every member of a group shares the same mirroring and the
            // same axis layout.
            int xFacePositiveDir = Random.Range(0, 2);
            int yFacePositiveDir = Random.Range(0, 2);

            // Picks one of six orderings of (x, z, 0), which places the formation in the XY, XZ or
            // YZ plane, each with two possible axis assignments.
            int index = Random.Range(0, 6);

            for (int j = 0; j < wave.ListOfEnemies[i].noOfSpawn; j++)
            {
                //Single
                if (wave.ListOfEnemies[i].spawnFormationType == SpawnFormationType.SINGLE)
                {
                    spawnPos = Random.onUnitSphere * radius + centerPos;
                    go = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType.ENEMY, spawnPos);
                    go.transform.rotation = Quaternion.identity;
                    go.transform.up = (go.transform.position - centerPos).normalized;

                    SpawnerController conSpawner = go.GetComponent<SpawnerController>();
                    if (conSpawner)
                    {
                        conSpawner.Init(HeroType.TOTAL, wave.ListOfEnemies[i].enemyType, wave.ListOfEnemies[i].enemyMoveType, wave.ListOfEnemies[i].SpawnDuration);
                    }
                }
                 //Circle Spawn
                else if ( wave.ListOfEnemies[i].spawnFormationType == SpawnFormationType.CIRCLE)
                {
                    // Spaces the group evenly round a full circle. With noOfSpawn 4, j = 0..3
                    // gives fractions 0, 0.25, 0.5 and 0.75, angles 0, π/2, π and 3π/2, and (x, z)
                    // values of (0, r), (r, 0), (0, -r) and (-r, 0).
                    float percentageAroundTheRingz = j * 1.0f / wave.ListOfEnemies[i].noOfSpawn;
                    float angle = percentageAroundTheRingz * Mathf.PI * 2f;

                    float x = Mathf.Sin(angle) * radius;
                    float z = Mathf.Cos(angle) * radius;
                    float y = 0;

                    // Each flip mirrors the formation across one axis of its plane.
                    if (xFacePositiveDir == 0)
                    {
                        x *= -1;
                    }

                    if (yFacePositiveDir == 0)
                    {
                        z *= -1;
                    }

                    if (index == 0)
                    {
                        spawnPos = new Vector3(x, z, y) + centerPos;
                    }
                    else if (index == 1)
                    {
                        spawnPos = new Vector3(x, y, z) + centerPos;
                    }
                    else if (index == 2)
                    {
                        spawnPos = new Vector3(z, x, y) + centerPos;
                    }
                    else if (index == 3)
                    {
                        spawnPos = new Vector3(z, y, x) + centerPos;
                    }
                    else if (index == 4)
                    {
                        spawnPos = new Vector3(y, x, z) + centerPos;
                    }
                    else if (index == 5)
                    {
                        spawnPos = new Vector3(y, z, x) + centerPos;
                    }

                    go = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType.ENEMY, spawnPos);
                    go.transform.rotation = Quaternion.identity;
                    go.transform.up = (go.transform.position - centerPos).normalized;

                    SpawnerController conSpawner = go.GetComponent<SpawnerController>();
                    if (conSpawner)
                    {
                        conSpawner.Init(HeroType.TOTAL, wave.ListOfEnemies[i].enemyType, wave.ListOfEnemies[i].enemyMoveType, wave.ListOfEnemies[i].SpawnDuration);
                    }

                }
                else if (wave.ListOfEnemies[i].spawnFormationType == SpawnFormationType.LINE)
                {
                    // The arc covers GapBetweenSpawn_Line percent of the circle. With a gap of 50
                    // and noOfSpawn 5, j = 4 gives 4 × 0.5 / 5 = 0.4, an angle of 0.8π, so the
                    // five members run from 0 to 0.8π in steps of 0.2π.
                    float percentageAcrossTheLinez = j * (wave.ListOfEnemies[i].GapBetweenSpawn_Line/100f) / wave.ListOfEnemies[i].noOfSpawn;
                    float angle = percentageAcrossTheLinez * Mathf.PI * 2f;

                    float x = Mathf.Sin(angle) * radius;
                    float z = Mathf.Cos(angle) * radius;
                    float y = 0;


                    if (xFacePositiveDir == 0)
                    {
                        x *= -1;
                    }

                    if (yFacePositiveDir == 0)
                    {
                        z *= -1;
                    }

                    if (index == 0)
                    {
                        spawnPos = new Vector3(x, z, y) + centerPos;
                    }
                    else if (index == 1)
                    {
                        spawnPos = new Vector3(x, y, z) + centerPos;
                    }
                    else if (index == 2)
                    {
                        spawnPos = new Vector3(z, x, y) + centerPos;
                    }
                    else if (index == 3)
                    {
                        spawnPos = new Vector3(z, y, x) + centerPos;
                    }
                    else if (index == 4)
                    {
                        spawnPos = new Vector3(y, x, z) + centerPos;
                    }
                    else if (index == 5)
                    {
                        spawnPos = new Vector3(y, z, x) + centerPos;
                    }

                    go = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType.ENEMY, spawnPos);
                    go.transform.rotation = Quaternion.identity;
                    go.transform.up = (go.transform.position - Vector3.zero).normalized;

                    SpawnerController conSpawner = go.GetComponent<SpawnerController>();
                    if (conSpawner)
                    {
                        conSpawner.Init(HeroType.TOTAL, wave.ListOfEnemies[i].enemyType, wave.ListOfEnemies[i].enemyMoveType, wave.ListOfEnemies[i].SpawnDuration);
                    }
                }

                // Waits after every member, including the last one, so the group delay is added on
                // top of one DelayBetweenEachSpawn.
                yield return new WaitForSeconds(wave.ListOfEnemies[i].DelayBetweenEachSpawn);
            }
            yield return new WaitForSeconds(wave.ListOfEnemies[i].DelayBetweenEachEnemyGroup);
        }
        Singleton<WaveManager>.Instance.SetupForNextWave();
    }
    #endregion
    
    /// <summary>
    /// Stops every coroutine on this component, including a running wave and its call to
    /// SetupForNextWave. Pickup spawning in Update is separate; MyGameManager.EndGame also disables
    /// the component, which halts it.
    /// </summary>
    public void StopCooroutine() 
    {
        StopAllCoroutines();
    }
}
