using UnityEngine;

/// <summary>
/// The script of every skill prefab. The game over disables it.
/// </summary>
public class BaseSkill : MonoBehaviour
{
}
