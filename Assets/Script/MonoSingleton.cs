using UnityEngine;

/// <summary>
/// Singleton base for MonoBehaviours. Instance takes the scene's object of type T, or makes a
/// GameObject named after T; either way it is kept across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T s_instance;

    public static T Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<T>();
                if (s_instance == null)
                {
                    s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                DontDestroyOnLoad(s_instance.gameObject);
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Same as Instance, under the name some callers use.
    /// </summary>
    public static T _instacne
    {
        get { return Instance; }
    }

    public static void CreateSingleton()
    {
        T instance = Instance;
    }
}
