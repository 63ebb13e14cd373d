using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single-prefab pool. Popped objects are reactivated and pushed ones deactivated and kept, and new
/// ones are instantiated only when the stack is empty.
/// </summary>
public class Pooler : MonoBehaviour
{
    public GameObject objectPrefab;

    private Stack<GameObject> pooledObjects;

    // Use this for initialization
    void Awake()
    {
        pooledObjects = new Stack<GameObject>();
    }

    public GameObject GetPooledObject()
    {
        if (pooledObjects.Count > 0)
        {
            GameObject obj = pooledObjects.Pop();
            obj.SetActive(true);
            return obj;
        }
        else
        {
            return Instantiate(objectPrefab);
        }
    }

    /// <summary>
    /// Deactivate an obj and push it back onto the stack.
    /// </summary>
    public void Push(GameObject obj)
    {
        obj.SetActive(false);
        pooledObjects.Push(obj);
    }
}
