using System.Collections;
using UnityEngine;

/// <summary>
/// The script of every pickup prefab. It lives for its wave's pickup life span, then goes back to
/// its pool.
/// </summary>
public class BasePickup : MonoBehaviour
{
    public void Init(float lifeSpan)
    {
        StartCoroutine(Delay_Despawn(lifeSpan));
    }

    IEnumerator Delay_Despawn(float lifeSpan)
    {
        yield return new WaitForSeconds(lifeSpan);
        // Deactivating hands the pickup back to its pool, so the live count goes down with it.
        gameObject.SetActive(false);
        Singleton<SpawnManager>.Instance.DecrementPickup_CurrentCount();
    }
}
