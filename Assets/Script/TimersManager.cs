using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// TimersManager,静态类实现计时器管理器.
/// </summary>
[DisallowMultipleComponent]
public class TimersManager : MonoBehaviour
{
    // Dictionary of all active timers (uses a WeakReference for storing own) 
    // 计时器的字典Dictionary ManagedTimers.
    private static IDictionary<System.WeakReference, TTimer> m_Timers = new Dictionary<System.WeakReference, TTimer>();
    // Manually paused oracle (receives focus from the app).
    // 管理暂停的标志，当app恢复得到焦点的时候清除暂停标志.
    private static bool m_bPaused = false;

    /// <summary>
    /// Removes only the first timer whose delegate matches. The loop stops right after Remove,
    /// since going on would throw.
    /// </summary>
    static private void FindAndRemove(UnityAction UnityAction)
    {
        foreach (KeyValuePair<System.WeakReference, TTimer> item in m_Timers)
        {
            if (item.Value.Delegate() == UnityAction)
            {
                // Remove the key from dictionary.
                m_Timers.Remove(item.Key);
                break;
            }
        }
    }

    void Update()
    {
        // 管理暂停
        if (m_bPaused)
            return;
        // Deferred removal dictionary for timers that are 'complete'.
        List<System.WeakReference> toBeRemoved = new List<System.WeakReference>(m_Timers.Keys);
        // Iterate by keys Add to List => ToList 
        foreach (System.WeakReference key in toBeRemoved)
        {
            TTimer timer = null;
            if (m_Timers.TryGetValue(key, out timer))
            {
                // No need to check whether unity object was destroyed ( == null)... 
                // said to be the cause of crashes for some devs.. wich makes sense but 
                // the doocumentation redundancy got to me "it checks if the target was set to null..." REF:
                // https://msdn.microsoft.com/en-us/library/ee878003(v=vs.110).aspx   
                if (key.Target != null && key.Target.Equals(null) == false)
                {
                    timer.UpdateTimer();
                }
                // The update runs before this check, so a final loop still fires before the timer
                // is dropped.
                if (key.Target == null || key.Target.Equals(null) || timer == null || timer.ShouldClear())
                {
                    m_Timers.Remove(key);
                }
            }
        }
    }

    // Callback function from the mono framework. 
    // Gets called automagically whenever the app loses and regains focus. 
    void OnApplicationPause(bool pauseStatus)
    {
        // The flag is static, so pausing the app halts every timer.
        m_bPaused = pauseStatus;
    }

    /// <summary>
    /// SetTimer用计时器结构体来设置计时器.
    /// </summary>
    public static void SetTimer(object Owner, TTimer timer)
    {
        if (timer.Delegate() != null && timer.Interval() > 0 && Owner != null && timer.LoopsCount() > 0)
        {
            TimersManager.ClearTimer(timer.Delegate());
            // Each call makes a new WeakReference, and WeakReference compares by reference. One
            // owner can therefore hold several timers.
            m_Timers.Add(new System.WeakReference(Owner), timer);
        }
    }

    /// <summary>
    /// 设置一个计时器，需要计时器的间隔时间，调用循环次数，有关响应就行.
    /// </summary>
    public static void SetTimer(object Owner, float interval, uint LoopsCount, UnityAction unityAction)
    {
        // A count of 0 becomes 1, so the check below always passes on the count.
        LoopsCount = System.Math.Max(LoopsCount, 1);
        if (unityAction != null && interval > 0 && Owner != null && LoopsCount > 0)
        {
            TimersManager.ClearTimer(unityAction);
            m_Timers.Add(new System.WeakReference(Owner), new TTimer(interval, LoopsCount, unityAction));
        }
    }

    /// <summary>
    /// 只计时间隔的时间点的计时计时器，不带计时次数.
    /// </summary>
    public static void SetTimer(object Owner, float interval, UnityAction unityAction)
    {
        if (unityAction != null && interval > 0 && Owner != null)
        {
            TimersManager.ClearTimer(unityAction);
            m_Timers.Add(new System.WeakReference(Owner), new TTimer(interval, 1, unityAction));
        }
    }

    /// <summary>
    /// 循环计时器，不带计时次数.
    /// </summary>
    public static void SetLoopableTimer(object Owner, float interval, UnityAction unityAction)
    {
        if (unityAction != null && interval > 0 && Owner != null)
        {
            TimersManager.ClearTimer(unityAction);
            // uint.MaxValue is the largest possible count, so the timer keeps repeating.
            m_Timers.Add(new System.WeakReference(Owner), new TTimer(interval, uint.MaxValue, unityAction));
        }
    }

    /// <summary>
    /// 添加计时器.
    /// </summary>
    public static void AddTimers(object Owner, List<TTimer> Timers)
    {
        if (Owner == null)
            return;
        foreach (TTimer timer in Timers)
        {
            // The list must not be null. Timers here are neither checked for a delegate nor
            // cleared first, so one delegate can end up with several timers.
            if (timer.Interval() > 0 && Owner != null && timer.LoopsCount() > 0)
            {
                timer.UpdateActionFromEvent();
                m_Timers.Add(new System.WeakReference(Owner), timer);
            }
        }
    }

    /// <summary>
    /// 通过事件销毁计时器.
    /// </summary>
    public static void ClearTimer(UnityAction UnityAction)
    {
        if (UnityAction != null)
            TimersManager.FindAndRemove(UnityAction);
    }
    /// <summary>
    /// 通过事件寻找定时器.
    /// </summary>
    public static TTimer GetTimerByName(UnityAction UnityAction)
    {
        // Linear scan by delegate equality. Delegates compare by target and method, so a new
        // delegate for the same method on the same object still matches.
        foreach (KeyValuePair<System.WeakReference, TTimer> item in m_Timers)
        {
            if (item.Value.Delegate() == UnityAction)
                return item.Value;
        }
        return null;
    }


    /// <summary>
    /// 获取间隔.
    /// </summary>
    public static float Interval(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.Interval() : 0;
    }

    /// <summary>
    /// 获取循环次数.
    /// </summary>
    public static uint LoopsCount(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (uint)((timerByName != null) ? timerByName.LoopsCount() : 0);
    }

    /// <summary>
    /// 获取当前循环次数.
    /// </summary>
    public static uint CurrentLoopsCount(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (uint)((timerByName != null) ? timerByName.CurrentLoopsCount() : 0);
    }

    /// <summary>
    /// 获取剩余的循环次数.
    /// </summary>
    public static uint RemainingLoopsCount(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (uint)((timerByName != null) ? timerByName.RemainingLoopsCount() : 0);
    }

    /// <summary>
    /// 获取计时器剩余时间.
    /// </summary>
    public static float RemainingTime(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        // Returns -1 when no timer matches, while Interval and the loop counts return 0.
        return (timerByName != null) ? timerByName.RemainingTime() : -1f;
    }

    /// <summary>
    /// 获取计时器耗时.
    /// </summary>
    public static float ElapsedTime(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.ElapsedTime() : -1f;
    }
        
    /// <summary>
    /// 获取计时器运行周期内耗时.
    /// </summary>
    public static float CurrentCycleElapsedTime(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.CurrentCycleElapsedTime() : -1f;
    }

    /// <summary>
    /// 获取计时器当前类周期中剩余时间.
    /// </summary>
    public static float CurrentCycleRemainingTime(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.CurrentCycleRemainingTime() : -1f;
    }

    /// <summary>
    /// 计时器是否激活可用.
    /// </summary>
    public static bool IsTimerActive(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return timerByName != null;
    }

    /// <summary>
    /// 计时器是否被暂停.
    /// </summary>
    public static bool IsTimerPaused(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.IsPaused() : false;
    }

    /// <summary>
    /// 设置计时器暂停.
    /// </summary>
    public static void SetPaused(UnityAction unityAction, bool bPause)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        if (timerByName != null)
        {
            timerByName.SetPaused(bPause);
        }
    }

    /// <summary>
    /// 获取计时器总耗时.
    /// </summary>
    public static float Duration(UnityAction unityAction)
    {
        TTimer timerByName = TimersManager.GetTimerByName(unityAction);
        return (timerByName != null) ? timerByName.Duration() : 0;
    }
}
