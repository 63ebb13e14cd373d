using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of AppFacade. Managers are components on one GameObject that survives scene loads, each
/// registered under a name.
/// </summary>
public class Facade
{
    private static GameObject s_managerObject;
    private static readonly Dictionary<string, Component> s_managers = new Dictionary<string, Component>();

    private static GameObject ManagerObject
    {
        get
        {
            if (s_managerObject == null)
            {
                s_managerObject = new GameObject("GameManager");
                Object.DontDestroyOnLoad(s_managerObject);
            }
            return s_managerObject;
        }
    }

    /// <summary>
    /// Adds a T component to the manager object and registers it under name, replacing any
    /// manager registered under that name before.
    /// </summary>
    public T AddManager<T>(string name) where T : Component
    {
        T manager = ManagerObject.AddComponent<T>();
        s_managers[name] = manager;
        return manager;
    }

    /// <summary>
    /// Null when nothing is registered under name or it is not a T.
    /// </summary>
    public T GetManager<T>(string name) where T : Component
    {
        Component manager;
        if (!s_managers.TryGetValue(name, out manager))
        {
            return null;
        }
        return manager as T;
    }

    /// <summary>
    /// Notifications travel as events of the same name on the event bus.
    /// </summary>
    public void SendNotification(string name)
    {
        EventUtil.EventDispatcher.TriggerEvent(name);
    }
}
