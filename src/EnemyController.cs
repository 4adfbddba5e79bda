using UnityEngine;

/// <summary>
/// The script of every enemy prefab. The game over disables it.
/// </summary>
public class EnemyController : MonoBehaviour
{
}
