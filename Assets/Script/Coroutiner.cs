/*
 * Runs a coroutine without needing an existing MonoBehaviour. Each call creates a new GameObject
 * that survives scene loads, runs the routine on it, and destroys that object once the routine
 * finishes.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner
{
    public static Coroutine StartCoroutine(IEnumerator iterationResult)
    {
        GameObject coroutinerGO = new GameObject("Coroutiner");
        CoroutinerInstance coroutiner = coroutinerGO.AddComponent(typeof(CoroutinerInstance)) as CoroutinerInstance;
        return coroutiner.ProcessWork(iterationResult);
    }
}

public class CoroutinerInstance: MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    public Coroutine ProcessWork(IEnumerator iterationResult)
    {
        return StartCoroutine(DestroyWhenComplete(iterationResult));
    }

    public IEnumerator DestroyWhenComplete(IEnumerator iterationResult)
    {
        // Waits for the wrapped routine to finish; the host object is removed only after that.
        yield return StartCoroutine(iterationResult);
        Destroy(this.gameObject);
    }
}
