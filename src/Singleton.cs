using UnityEngine;

/// <summary>
/// Base of every manager. Instance finds the one T of the loaded scene and keeps it; once that one
/// is destroyed, as by a scene reload, the next call finds the new one.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
