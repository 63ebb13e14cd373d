using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// One timer of TimersManager: calls its action every interval seconds of game time, loopsCount
/// times in all. TimersManager advances it with UpdateTimer once per frame.
/// </summary>
[System.Serializable]
public class TTimer
{
    [SerializeField] private float m_Interval;
    [SerializeField] private uint m_LoopsCount;
    /// <summary>Set in the inspector for timers given to TimersManager.AddTimers.</summary>
    [SerializeField] private UnityEvent m_Event;
    private UnityAction m_Action;
    private float m_ElapsedTime;
    private uint m_CurrentLoopsCount;
    private bool m_Paused;

    public TTimer(float interval, uint loopsCount, UnityAction action)
    {
        m_Interval = interval;
        m_LoopsCount = loopsCount;
        m_Action = action;
    }

    /// <summary>
    /// Takes the action from the inspector event.
    /// </summary>
    public void UpdateActionFromEvent()
    {
        if (m_Event != null)
        {
            m_Action = m_Event.Invoke;
        }
    }

    public void UpdateTimer()
    {
        if (m_Paused || ShouldClear())
        {
            return;
        }
        m_ElapsedTime += Time.deltaTime;
        while (!ShouldClear() && m_ElapsedTime >= (m_CurrentLoopsCount + 1) * m_Interval)
        {
            m_CurrentLoopsCount++;
            if (m_Action != null)
            {
                m_Action();
            }
        }
    }

    public bool ShouldClear()
    {
        return m_CurrentLoopsCount >= m_LoopsCount;
    }

    public UnityAction Delegate()
    {
        return m_Action;
    }

    public float Interval()
    {
        return m_Interval;
    }

    public uint LoopsCount()
    {
        return m_LoopsCount;
    }

    public uint CurrentLoopsCount()
    {
        return m_CurrentLoopsCount;
    }

    public uint RemainingLoopsCount()
    {
        return m_LoopsCount - m_CurrentLoopsCount;
    }

    /// <summary>
    /// Total run time of all loops.
    /// </summary>
    public float Duration()
    {
        return m_Interval * m_LoopsCount;
    }

    public float ElapsedTime()
    {
        return m_ElapsedTime;
    }

    public float RemainingTime()
    {
        return Duration() - m_ElapsedTime;
    }

    public float CurrentCycleElapsedTime()
    {
        return m_ElapsedTime - m_CurrentLoopsCount * m_Interval;
    }

    public float CurrentCycleRemainingTime()
    {
        return m_Interval - CurrentCycleElapsedTime();
    }

    public bool IsPaused()
    {
        return m_Paused;
    }

    public void SetPaused(bool paused)
    {
        m_Paused = paused;
    }
}
