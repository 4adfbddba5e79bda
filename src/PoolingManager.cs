/*
 * Keeps a pool of prefab instances per type for six categories, so gameplay reuses objects instead
 * of creating new ones each time. Awake fills each pool with Amount inactive copies. Each Spawn
 * method turns its enum, or a random int, into an index into the matching pool, reactivates the
 * first inactive instance at the requested position, or creates a fresh one and appends it when
 * every copy is active. An object goes back to its pool just by being deactivated, since
 * availability is judged only by activeSelf.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector entry pairing a prefab with the number of copies created up front.
/// </summary>
[System.Serializable]
public class PooledObject
{
    public GameObject Object;
    public int Amount;
}

public class ObjectPoolingManager : Singleton<ObjectPoolingManager>
{
    /// <summary>
    /// Each array must be ordered to match its enum: element i holds the prefab for the enum value
    /// whose integer is i, otherwise the Spawn methods return the wrong prefab or index out of
    /// range.
    /// </summary>
    public PooledObject[] SkillObjects;
    public PooledObject[] EnemyObjects;
    public PooledObject[] ParticleObjects;
    public PooledObject[] HeroObjects;
    public PooledObject[] PickupObjects;
    public PooledObject[] SpawnControllerObjects;

    /// <summary>
    /// Indexed by (int)HeroType and (int)EnemyType, so the list order must follow those enums.
    /// </summary>
    public List<Sprite> ListOfHeroSprite;
    public List<Sprite> ListOfEnemySprite;

    /// <summary>
    /// One list per entry of the matching inspector array, at the same index; a list grows at
    /// runtime when demand exceeds its initial Amount.
    /// </summary>
    private List<GameObject>[] skillPool_List;
    private List<GameObject>[] enemyPool_List;
    private List<GameObject>[] particlePool_List;
    private List<GameObject>[] heroPool_List;
    private List<GameObject>[] pickupPool_List;
    private List<GameObject>[] spawnControllerPool_List;
  
    /// <summary>
    /// Pools are built in Awake so they exist before the Start methods of objects in the scene ask
    /// for instances.
    /// </summary>
    void Awake()
    {
        SetupPooling();
    }

    void SetupPooling()
    {
        // The same prewarm loop is repeated below for every category; only the source array and
        // the target list change.
        enemyPool_List = new List<GameObject>[EnemyObjects.Length];
        for (int i = 0; i < EnemyObjects.Length; i++)
        {
            enemyPool_List[i] = new List<GameObject>();

            for (int j = 0; j < EnemyObjects[i].Amount; j++)
            {
                // Prewarmed copies are placed at (0, 100, 0) with the prefab's rotation,
                // deactivated at once and parented under this manager; an Amount of 0 leaves that
                // pool empty until the first spawn.
                GameObject go = Instantiate(EnemyObjects[i].Object, new Vector3(0f, 100f, 0f), EnemyObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                enemyPool_List[i].Add(go);
            }
        }

        spawnControllerPool_List = new List<GameObject>[SpawnControllerObjects.Length];
        for (int i = 0; i < SpawnControllerObjects.Length; i++)
        {
            spawnControllerPool_List[i] = new List<GameObject>();

            for (int j = 0; j < SpawnControllerObjects[i].Amount; j++)
            {
                GameObject go = Instantiate(SpawnControllerObjects[i].Object, new Vector3(0f, 100f, 0f), SpawnControllerObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                spawnControllerPool_List[i].Add(go);
            }
        }

        pickupPool_List = new List<GameObject>[PickupObjects.Length];
        for (int i = 0; i < PickupObjects.Length; i++)
        {
            pickupPool_List[i] = new List<GameObject>();
            for (int j = 0; j < PickupObjects[i].Amount; j++)
            {
                GameObject go = Instantiate(PickupObjects[i].Object, new Vector3(0f, 100f, 0f), PickupObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                pickupPool_List[i].Add(go);
            }
        }

        skillPool_List = new List<GameObject>[SkillObjects.Length];
        for(int i = 0; i < SkillObjects.Length; i++)
        {
            skillPool_List[i] = new List<GameObject>();

            for (int j = 0; j < SkillObjects[i].Amount; j++)
            {
                GameObject go = Instantiate(SkillObjects[i].Object, new Vector3(0f, 100f, 0f), SkillObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                skillPool_List[i].Add(go);
            }
        }

        particlePool_List = new List<GameObject>[ParticleObjects.Length];
        for (int i = 0; i < ParticleObjects.Length; i++)
        {
            particlePool_List[i] = new List<GameObject>();
            for (int j = 0; j < ParticleObjects[i].Amount; j++)
            {
                GameObject go = Instantiate(ParticleObjects[i].Object, new Vector3(0f, 100f, 0f), ParticleObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                particlePool_List[i].Add(go);
            }
        }

        heroPool_List = new List<GameObject>[HeroObjects.Length];
        for (int i = 0; i < HeroObjects.Length; i++)
        {
            heroPool_List[i] = new List<GameObject>();
            for (int j = 0; j < HeroObjects[i].Amount; j++)
            {
                GameObject go = Instantiate(HeroObjects[i].Object, new Vector3(0f, 100f, 0f), HeroObjects[i].Object.transform.rotation);
                go.SetActive(false);
                go.transform.parent = transform;
                heroPool_List[i].Add(go);
            }
        }

    }

    public Sprite Get_HeroTypeSprite(HeroType hT)
    {
        // The List indexer throws ArgumentOutOfRangeException if the list has no entry at the
        // enum's integer value.
        return ListOfHeroSprite[(int)hT];
    }

    public Sprite Get_EnemyTypeSprite(EnemyType eT)
    {
        return ListOfEnemySprite[(int)eT];
    }

    /// <summary>
    /// Scans the pool in order and returns the first inactive instance, so earlier entries are
    /// recycled first; for example, with three instances where only the second is inactive, the
    /// second is returned.
    /// </summary>
    public GameObject Spawn_A_Specific_EnemyPrefab(EnemyType enemyType, Vector3 newPosition)
    {
        int type = (int)enemyType;
        // With an empty pool this loop does not run and control falls through to instantiation.
        for (int i = 0; i < enemyPool_List[type].Count; i++)
        {
            if (!enemyPool_List[type][i].activeSelf)
            {
                GameObject t = enemyPool_List[type][i];
                // SetActive runs before the move, so any OnEnable code on the object sees its
                // previous position.
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        // Reached only when every pooled copy is active; the new instance is created from the
        // prefab, moved to the requested position and appended, so later calls can recycle it.
        GameObject go = Instantiate(EnemyObjects[type].Object);
        go.transform.position = newPosition;
        enemyPool_List[type].Add(go);
        return go;
    }

    /// <summary>
    /// Same reuse-or-grow steps as the enemy version, applied to the skill pool.
    /// </summary>
    public GameObject Spawn_A_Specific_SkillPrefab(SkillType skillType, Vector3 newPosition)
    {
        int type = (int)skillType;
        for (int i = 0; i < skillPool_List[type].Count; i++)
        {
            if (!skillPool_List[type][i].activeSelf)
            {
                GameObject t = skillPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(SkillObjects[type].Object);
        go.transform.position = newPosition;
        skillPool_List[type].Add(go);
        return go;
    }

    /// <summary>
    /// SpawnManager uses this for both the player and the enemy spawn controllers; the
    /// reuse-or-grow steps are the same as above.
    /// </summary>
    public GameObject Spawn_A_Specific_SpawnControllerPrefab(SpawnControllerType spawnControllerType, Vector3 newPosition)
    {
        int type = (int)spawnControllerType;
        for (int i = 0; i < spawnControllerPool_List[type].Count; i++)
        {
            if (!spawnControllerPool_List[type][i].activeSelf)
            {
                GameObject t = spawnControllerPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(SpawnControllerObjects[type].Object);
        go.transform.position = newPosition;
        spawnControllerPool_List[type].Add(go);
        return go;
    }

    /// <summary>
    /// Same reuse-or-grow steps, applied to the pickup pool.
    /// </summary>
    public GameObject Spawn_A_Specific_PickupPrefab(PickupType pickupType, Vector3 newPosition)
    {
        int type = (int)pickupType;
        for (int i = 0; i < pickupPool_List[type].Count; i++)
        {
            if (!pickupPool_List[type][i].activeSelf)
            {
                GameObject t = pickupPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(PickupObjects[type].Object);
        go.transform.position = newPosition;
        pickupPool_List[type].Add(go);
        return go;
    }
   
    /// <summary>
    /// Same reuse-or-grow steps, applied to the particle pool.
    /// </summary>
    public GameObject Spawn_A_Specific_ParticlePrefab(ParticleType particleType, Vector3 newPosition)
    {
        int type = (int)particleType;
        for (int i = 0; i < particlePool_List[type].Count; i++)
        {
            if (!particlePool_List[type][i].activeSelf)
            {
                GameObject t = particlePool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(ParticleObjects[type].Object);
        go.transform.position = newPosition;
        particlePool_List[type].Add(go);
        return go;
    }

    /// <summary>
    /// Same reuse-or-grow steps, applied to the hero pool.
    /// </summary>
    public GameObject Spawn_A_Specific_HeroPrefab(HeroType heroType, Vector3 newPosition)
    {
        int type = (int)heroType;
        for (int i = 0; i < heroPool_List[type].Count; i++)
        {
            if (!heroPool_List[type][i].activeSelf)
            {
                GameObject t = heroPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(HeroObjects[type].Object);
        go.transform.position = newPosition;
        heroPool_List[type].Add(go);
        return go;
    }
 
    public GameObject Spawn_A_Random_EnemyPrefab(Vector3 newPosition)
    {
        int type = Random.Range(0, 1);
        for (int i = 0; i < enemyPool_List[type].Count; i++)
        {
            if (!enemyPool_List[type][i].activeSelf)
            {
                GameObject t = enemyPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(EnemyObjects[type].Object);
        go.transform.position = newPosition;
        enemyPool_List[type].Add(go);
        return go;
    }

    public GameObject Spawn_A_Random_SkillPrefab(Vector3 newPosition)
    {
        // The int overload of Random.Range excludes its upper bound, so this draws 0 to 4 and
        // needs at least five skill entries.
        int type = Random.Range(0, 5);
        for (int i = 0; i < skillPool_List[type].Count; i++)
        {
            if (!skillPool_List[type][i].activeSelf)
            {
                GameObject t = skillPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(SkillObjects[type].Object);
        go.transform.position = newPosition;
        skillPool_List[type].Add(go);
        return go;
    }

    public GameObject Spawn_A_Random_ParticlePrefab(Vector3 newPosition)
    {
        // Draws 0 to 4, so ParticleObjects needs at least five entries.
        int type = Random.Range(0, 5);
        for (int i = 0; i < particlePool_List[type].Count; i++)
        {
            if (!particlePool_List[type][i].activeSelf)
            {
                GameObject t = particlePool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(ParticleObjects[type].Object);
        go.transform.position = newPosition;
        particlePool_List[type].Add(go);
        return go;
    }
    public GameObject Spawn_A_Random_HeroPrefab(Vector3 newPosition)
    {
        int type = Random.Range(0, 1);
        for (int i = 0; i < heroPool_List[type].Count; i++)
        {
            if (!heroPool_List[type][i].activeSelf)
            {
                GameObject t = heroPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(HeroObjects[type].Object);
        go.transform.position = newPosition;
        heroPool_List[type].Add(go);
        return go;
    }

    public GameObject Spawn_A_Random_PickupPrefab(Vector3 newPosition)
    {
        // Draws 0 to 2, so PickupObjects needs at least three entries; SpawnManager uses this for
        // every pickup it places.
        int type = Random.Range(0, 3);
        for (int i = 0; i < pickupPool_List[type].Count; i++)
        {
            if (!pickupPool_List[type][i].activeSelf)
            {
                GameObject t = pickupPool_List[type][i];
                t.SetActive(true);
                t.transform.position = newPosition;
                return t;
            }
        }

        GameObject go = Instantiate(PickupObjects[type].Object);
        go.transform.position = newPosition;
        pickupPool_List[type].Add(go);
        return go;
    }
}
