/*
 * Runs a task once after a delay as a coroutine on the given MonoBehaviour; a null or destroyed
 * behaviour schedules nothing.
 */
using System.Collections;
using UnityEngine;

public class Timer
{
    static MonoBehaviour behaviour;

    public delegate void Task();

    public static void Schedule(MonoBehaviour _behaviour, float delay, Task task)
    {
        behaviour = _behaviour;
        if (behaviour == null)
        {
            return;
        }
        behaviour.StartCoroutine(DoTask(task, delay));
    }

    static IEnumerator DoTask(Task task, float delay)
    {
        // WaitForSeconds uses scaled time, so a timeScale of zero holds the task back.
        yield return new WaitForSeconds(delay);
        task?.Invoke();
    }
}
