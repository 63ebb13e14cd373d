using UnityEngine;

/// <summary>
/// Prefab references shared by several scripts, loaded from the MonoUtils prefab in Resources.
/// </summary>
public class MonoUtils : MonoBehaviour
{
    private static MonoUtils s_instance;

    /// <summary>The coin burst played when purchased coins reach the balance.</summary>
    public GameObject rubypar_shop;

    public static MonoUtils instance
    {
        get
        {
            if (s_instance == null)
            {
                GameObject utils = Instantiate(Resources.Load<GameObject>("MonoUtils"));
                DontDestroyOnLoad(utils);
                s_instance = utils.GetComponent<MonoUtils>();
            }
            return s_instance;
        }
    }
}
