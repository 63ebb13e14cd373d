/*
 * Keeps one stack of inactive instances for each prefab in objectPrefabs, with stacks and prefabs
 * sharing the same index. GetPooledObject reuses a pooled instance or instantiates a new one, and
 * Push deactivates an instance and returns it to the stack for its index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiPooler : MonoBehaviour
{
    public GameObject[] objectPrefabs;

    /// <summary>
    /// Created in Awake, so GetPooledObject and Push must not run before it, and every index must
    /// be valid for objectPrefabs.
    /// </summary>
    private Stack<GameObject>[] arrayPooledObjects;

    // Use this for initialization
    void Awake()
    {
        int size = objectPrefabs.Length;
        arrayPooledObjects = new Stack<GameObject>[size];
        for (int i = 0; i < size; i++)
        {
            arrayPooledObjects[i] = new Stack<GameObject>();
        }
    }

    public GameObject GetPooledObject(int index)
    {
        if (arrayPooledObjects[index].Count > 0)
        {
            GameObject obj = arrayPooledObjects[index].Pop();
            obj.SetActive(true);
            return obj;
        }
        else
        {
            // An empty stack gives a fresh active instance, which the pool only tracks once it is
            // pushed back.
            return Instantiate(objectPrefabs[index]);
        }
    }

    /// <summary>
    /// Deactivate an obj and push it back onto the stack.
    /// </summary>
    public void Push(GameObject obj, int index)
    {
        obj.SetActive(false);
        arrayPooledObjects[index].Push(obj);
    }

    public GameObject GetObjectPrefab(int index)
    {
        return objectPrefabs[index];
    }


}
