/*
 * Runs task bodies in a fixed order within named queues of numbered slots. A task added to slot n
 * runs at once only if every earlier slot holds a task that is done or failed; otherwise it is
 * marked waiting. Completion is reported to the manager by queue name and slot order. The queue
 * then records the state and walks forward from the next slot, running the first waiting task and
 * skipping finished ones. The manager's Start creates one two-slot queue, and calls naming an
 * unknown queue return false.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AsyncTask
{
    private AsyncTaskQueue parentQueue = null;
    private int order = 0;
    private Action<AsyncTask> body;

    public AsyncTask(int order, Action<AsyncTask> body)
    {
        this.order = order;
        this.body = body;
        // A new task is in the none state, and the queue treats that as unfinished, so it blocks
        // later slots until it is run and reported.
        this.State = AsyncTaskState.none;
    }

    public void SetParentQueue(AsyncTaskQueue queue)
    {
        this.parentQueue = queue;
    }

    public int Order
    {
        get { return order; }
    }

    /// <summary>
    /// State becomes start before the body is invoked, so a body that reports its own completion
    /// synchronously ends in done or fail rather than start.
    /// </summary>
    public void Run()
    {
        this.State = AsyncTaskState.start;
        this.body(this);
    }

    public AsyncTaskState State
    {
        get;set;
    }
}


public class AsyncTaskManager : MonoBehaviour
{
    public const string FbLoginDialogShowQueue = "FbLoginDialogShowQueue";

    /// <summary>
    /// One queue per name, because InitOneQueue refuses a name that already exists.
    /// </summary>
    private Dictionary<string, AsyncTaskQueue> allQueues = new Dictionary<string, AsyncTaskQueue>();
    void Start()
    {
        InitOneQueue(FbLoginDialogShowQueue, 2);
    }

    private AsyncTaskQueue findQueue(string name)
    {
        if (allQueues.ContainsKey(name))
        {
            return allQueues[name];
        }

        return null;
    }

    /// <summary>
    /// Returns true only when a queue is created; an existing queue keeps its original slot count
    /// and the new count is ignored.
    /// </summary>
    public bool InitOneQueue(string queueName, int totalCount)
    {
        AsyncTaskQueue queue = findQueue(queueName);
        if (queue == null)
        {
            queue = new AsyncTaskQueue(queueName, totalCount);
            allQueues.Add(queueName, queue);
            return true;
        }
        
        return false;
    }

    public bool AddAsyncTask(string queueName, AsyncTask task)
    {
        AsyncTaskQueue queue = findQueue(queueName);
        if (queue == null)
        {
            return false;
        }

        return queue.AddAsyncTask(task);
    }

    /// <summary>
    /// Returns false only for an unknown queue name; an out-of-range order still returns true,
    /// because the queue ignores it without reporting back.
    /// </summary>
    public bool OnAsyncTaskDone(string queueName, int order)
    {
        AsyncTaskQueue queue = findQueue(queueName);
        if (queue == null)
        {
            return false;
        }

        queue.OnTaskFinished(order, AsyncTaskState.done);
        return true;
    }

    public bool OnAsyncTaskFail(string queueName, int order)
    {
        AsyncTaskQueue queue = findQueue(queueName);
        if (queue == null)
        {
            return false;
        }

        queue.OnTaskFinished(order, AsyncTaskState.fail);
        return true;
    }
}


public class AsyncTaskQueue
{
    private string name;
    private int count;
    private List<AsyncTask> tasks = null;
    public AsyncTaskQueue(string name, int count)
    {
        this.name = name;
        this.count = count;

        // The list is filled with nulls so slots can be assigned by index; a null slot counts as
        // unfinished for CheckToStart and stops the forward walk in CheckToStartTask.
        tasks = new List<AsyncTask>(count);
        for( int i = 0; i < count; ++ i )
        {
            tasks.Add(null);
        }
    }

    public string Name
    {
        get{ return name; }
    }

    public bool AddAsyncTask(AsyncTask task)
    {
        // Valid orders are 0 to count-1. A second task with the same order replaces the one
        // already in that slot whatever its state.
        if(task == null || task.Order >= count || task.Order < 0)
        {
            return false;
        }

        task.SetParentQueue(this);
        tasks[task.Order] = task;

        CheckToStart(task);
        return true;
    }

    public void OnTaskFinished(int index, AsyncTaskState state)
    {
        if(index < 0 || index >= count || tasks == null)
        {
            return;
        }

        AsyncTask task = tasks[index];
        if(task == null)
        {
            task = new AsyncTask(index, null);
            task.SetParentQueue( this );
            tasks[task.Order] = task;
        }

        task.State = state;

        // The next waiting slot is run; slots already done or failed are passed over.
        CheckToStartTask(index + 1);
    }

    /// <summary>
    /// Example with two slots: adding order 1 first finds slot 0 null, so it waits; adding order 0
    /// checks no earlier slots and runs; reporting 0 done then runs the waiting slot 1.
    /// </summary>
    private void CheckToStart(AsyncTask task)
    {
        bool toStart = true;
        for (int i = 0; i < task.Order; ++i )
        {
            if( tasks[i] == null || (tasks[i].State != AsyncTaskState.done && tasks[i].State != AsyncTaskState.fail))
            {
                toStart = false;
                break;
            }
        }

        if(toStart)
        {
            task.Run();
        }
        else
        {
            task.State = AsyncTaskState.waiting;
        }
    }

    /// <summary>
    /// The walk stops at the first slot that is null, or whose state is none or start. It only
    /// looks forward from the reported slot and does not recheck earlier slots.
    /// </summary>
    private void CheckToStartTask(int taskIndex)
    {
        AsyncTask task = GetAsyncTask(taskIndex);
        if(task != null)
        {
            if (task.State == AsyncTaskState.waiting)
            {
                task.Run();
            }
            else if (task.State == AsyncTaskState.done || task.State == AsyncTaskState.fail)
            {
                CheckToStartTask(taskIndex + 1);
            }
        }
    }

    private AsyncTask GetAsyncTask(int index)
    {
        if (index < 0 || index >= count || tasks == null)
        {
            return null;
        }

        return tasks[index];
    }
}
