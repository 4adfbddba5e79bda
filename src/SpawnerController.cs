using System.Collections;
using UnityEngine;

/// <summary>
/// A spawner on the planet surface. After its spawn duration it makes the hero or the enemy where
/// it stands, then goes back to its pool.
/// </summary>
public class SpawnerController : MonoBehaviour
{
    /// <summary>
    /// TOTAL means none of that kind. No code moves enemies, so enemyMoveType is not read here.
    /// </summary>
    public void Init(HeroType heroType, EnemyType enemyType, EnemyMoveType enemyMoveType, float spawnDuration)
    {
        StartCoroutine(Delay_Spawn(heroType, enemyType, spawnDuration));
    }

    IEnumerator Delay_Spawn(HeroType heroType, EnemyType enemyType, float spawnDuration)
    {
        yield return new WaitForSeconds(spawnDuration);

        if (heroType != HeroType.TOTAL)
        {
            GameObject hero = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_HeroPrefab(heroType, transform.position);
            hero.transform.rotation = transform.rotation;
            Singleton<SpawnManager>.Instance.Set_PlayerTransform(hero.transform);
        }

        if (enemyType != EnemyType.TOTAL)
        {
            GameObject enemy = Singleton<ObjectPoolingManager>.Instance.Spawn_A_Specific_EnemyPrefab(enemyType, transform.position);
            enemy.transform.rotation = transform.rotation;
            Singleton<SpawnManager>.Instance.AddEnemyToTargetList(enemy.transform);
        }

        // Deactivating hands the spawner back to its pool.
        gameObject.SetActive(false);
    }
}
