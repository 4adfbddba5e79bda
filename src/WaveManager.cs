using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the scene's waves and starts them one at a time. SpawnManager asks for the next wave once
/// the last group of the current one is done.
/// </summary>
public class WaveManager : Singleton<WaveManager>
{
    public List<Wave> ListOfWaves;

    int currWave_index = -1;

    /// <summary>
    /// Moves on to the next wave, the first one on the first call. After the last wave nothing more
    /// starts.
    /// </summary>
    public void SetupForNextWave()
    {
        currWave_index++;
        if (currWave_index < ListOfWaves.Count)
        {
            StartCoroutine(Delay_StartWave(ListOfWaves[currWave_index]));
        }
    }

    IEnumerator Delay_StartWave(Wave wave)
    {
        yield return new WaitForSeconds(wave.DelayBetweenWave);

        Singleton<SpawnManager>.Instance.ChangePickupSpawnSettings(wave.MaxSpawn_Pickup, wave.DelayBetween_PickupSpawn, wave.EachSpawn_SpawnHowManyPickup, wave.LifeSpan_Pickup);
        Singleton<SpawnManager>.Instance.StartWaveSpawn(wave);
    }

    public void StopCooroutine()
    {
        StopAllCoroutines();
    }
}
