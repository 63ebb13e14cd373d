/*
 * Starts loading the Init scene asynchronously at Start and times the call with the
 * NETSubTimeUtils stopwatch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Skip : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        NETSubTimeUtils.StopWatchStart();
        AsyncOperation async = SceneManager.LoadSceneAsync("Init");
        NETSubTimeUtils.StopWatchRecord("Skip start");
    }
}
