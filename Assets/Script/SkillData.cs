/*
 * Keeps the state of three hint types: the remaining counts, the base costs, the half-price end
 * times, the multi hint unlock flag, and a subscription-granted multi hint counter. Initilize
 * loads everything from player prefs, and each setter writes back under the same key. Half price
 * for a hint type is on while its end-time key exists: the Add…HalfTime methods extend or restart
 * the end time, the Clear methods delete the key, and the cost getters halve the base cost with
 * integer division. The cost getters check only that the key exists, so an end time that has
 * passed is dropped only when the matching Add method runs or Clear is called.
 */
using System;
using System.Globalization;

using UnityEngine;

public class SkillData : IData
{
    private int m_NormalHintRemainCount;
    private int m_SpecificHintRemainCount;

    private bool m_MultiHintUnlock;
    private int m_MultiHintRemainCount;

    /// <summary>
    /// The end time of the normal hint's half-price period; it is persisted under hint_half_time,
    /// and the key's presence is what turns half price on.
    /// </summary>
    private DateTime m_HintHalfTime;

    /// <summary>
    /// hint 每关1/2时间
    /// </summary>
    private DateTime m_SpecificHintHalfTime;

    /// <summary>
    /// 4 letter hint 每关1/2时间
    /// </summary>
    private DateTime m_MultiHintHalfTime;

    /// <summary>
    /// Persisted under PurchaseHintHalfTime; when the key is absent at load, the current time is
    /// used.
    /// </summary>
    private DateTime m_PurchaseHintHalfTime;


    /// <summary>
    /// 发射 4 letter 和子弹的 费用
    /// </summary>
    private int m_MultiHintCost;

    /// <summary>
    /// The base costs as stored; the public getters return half of these while the matching
    /// half-price key exists.
    /// </summary>
    private int m_SpecificHintCost;
    private int m_NormalHintCost;

    public SkillData()
    {
    }

    public void Initilize()
    {
        m_NormalHintRemainCount = CPlayerPrefs.GetInt("normalhint_remain_count", 0);// Normal hint 单词闪烁技能

        m_SpecificHintRemainCount = CPlayerPrefs.GetInt("specifichint_remain_count", 0);// 子弹闪技能

        m_MultiHintRemainCount = CPlayerPrefs.GetInt("multihint_remain_count", 0);// 4 字母闪技能

        // The Const values are used only when no cost has been stored yet.
        m_MultiHintCost = CPlayerPrefs.GetInt("multihint_cost", Const.MULTI_HINT_COST);// 发射 4 letter 和子弹的 费用

        m_SpecificHintCost = CPlayerPrefs.GetInt("specifichint_cost", Const.SPECIFIC_HINT_COST);
        m_NormalHintCost = CPlayerPrefs.GetInt("normalhint_cost", Const.HINT_COST);

        m_SubscriptionMultiHintCount = CPlayerPrefs.GetInt("multihintsubcount", 0);

        m_HintHalfTime = CUtils.ConvertTime(CPlayerPrefs.GetString("hint_half_time", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_SpecificHintHalfTime = CUtils.ConvertTime(CPlayerPrefs.GetString("specifichint_half_time", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_MultiHintHalfTime = CUtils.ConvertTime(CPlayerPrefs.GetString("multihint_half_time", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_MultiHintUnlock = CPlayerPrefs.GetBool("multihintunlock", false);

        // Unlike the 1970 defaults above, this time and the subscription begin time default to the
        // moment Initilize runs.
        m_PurchaseHintHalfTime = CUtils.ConvertTime(CPlayerPrefs.GetString("PurchaseHintHalfTime", DateTime.Now.ToString()), DateTime.Now);


        m_SubscriptionMultiHintBeginTime = CUtils.ConvertTime(CPlayerPrefs.GetString("sub_multihint_begin_time", DateTime.Now.ToString()), DateTime.Now);
    }

    public int NormalHintRemainCount
    {
        get
        {
            return m_NormalHintRemainCount;
        }
        set
        {
            m_NormalHintRemainCount = value;
            CPlayerPrefs.SetInt("normalhint_remain_count", value);
        }
    }

    /// <summary>
    /// The total is changed through the property so it is persisted before the event fires.
    /// </summary>
    public void AddNormalHintCount(int count)
    {
        NormalHintRemainCount += count;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddNormalHintCount);
    }

    public int SpecificHintRemainCount
    {
        get
        {
            return m_SpecificHintRemainCount;
        }
        set
        {
            m_SpecificHintRemainCount = value;
            CPlayerPrefs.SetInt("specifichint_remain_count", value);
        }
    }

    public void AddSpecificHintCount(int count)
    {
        SpecificHintRemainCount += count;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddSpecificHintCount);
    }

    public bool MultiHintUnlock
    {
        get
        {
            return m_MultiHintUnlock;
        }
        set
        {
            m_MultiHintUnlock = value;

            CPlayerPrefs.SetBool("multihintunlock", value);
        }
    }

    /// <summary>
    /// Sets the flag through the property so the unlock persists under multihintunlock.
    /// </summary>
    public void UnlockMultiHint()
    {
        MultiHintUnlock = true;
    }

    public void AddMultiHintCount(int count)
    {
        MultiHintRemainCount += count;

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddMultiHintCount);
    }

    /// <summary>
    /// Subtracts without any lower bound. Using a multi hint while the subscription counter is
    /// positive zeroes that counter, stamps its begin time and raises SubscriptionBeginTimer.
    /// </summary>
    public void RemoveMultiHintCount(int count)
    {
        MultiHintRemainCount -= count;

        if (SubscriptionMultiHintCount > 0)
        {
            SubscriptionMultiHintCount = 0;
            SubscriptionMultiHintBeginTime = DateTime.Now;

            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.SubscriptionBeginTimer);
        }
    }

    public int MultiHintRemainCount
    {
        get
        {
            return m_MultiHintRemainCount;
        }
        set
        {
            m_MultiHintRemainCount = value;
            CPlayerPrefs.SetInt("multihint_remain_count", value);
        }
    }

    /// <summary>
    /// 单词 闪烁 1/2 时间
    /// </summary>
    public DateTime HintHalfTime
    {
        get
        {
            return m_HintHalfTime;
        }
        set
        {
            m_HintHalfTime = value;
            CPlayerPrefs.SetString("hint_half_time", value.ToString());
        }
    }

    /// <summary>
    /// The end time is compared on the data manager's SkillData instance. If it has passed, the key
    /// is deleted and a new period starts from now; otherwise the hours are added to the current
    /// end. For example, at 10:00 with an end of 10:30, adding 2 hours gives 12:30, and with an end
    /// of 9:00 it gives 12:00.
    /// </summary>
    public void AddHintHalfTime(int hours, int minutes = 0)
    {
        
        DateTime temp = DateTime.Now;
        if (AppFacade.Instance.GetDataManager().SkillData.HintHalfTime.Subtract(temp).TotalSeconds <= 0)
        { 
            //倒计时结束
            ClearHintHalfTime();
        }
        
        //上一个倒计时还在进行中, 在上一个倒计时的基础上继续叠加时间。
        if (CPlayerPrefs.HasKey("hint_half_time"))
        {
            HintHalfTime += new TimeSpan(hours, minutes, 0);
        }
        //第一次叠加 hintHalfTime
        else
        {
            // Both steps go through the setter, so the key exists again afterwards and the cost
            // getter halves the cost.
            HintHalfTime = DateTime.Now;
            HintHalfTime += new TimeSpan(hours, minutes, 0);
        }

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddHintHalfTime);
    }

    /// <summary>
    /// 清楚 单词 闪烁 1/2 时间
    /// </summary>
    public void ClearHintHalfTime()
    {
        // Only the key is deleted and the field keeps its old time; the Is…HalfTime checks and the
        // cost getters rely on the key alone.
        CPlayerPrefs.DeleteKey("hint_half_time");
    }

    public bool IsHintHalfTime()
    {
        if (CPlayerPrefs.HasKey("hint_half_time"))
        {
            return true;
        }

        return false;
    }

    public DateTime SpecificHintHalfTime
    {
        get
        {
            return m_SpecificHintHalfTime;
        }
        set
        {
            m_SpecificHintHalfTime = value;
            CPlayerPrefs.SetString("specifichint_half_time", value.ToString());
        }
    }

    /// <summary>
    /// Works the same way as AddHintHalfTime, using specifichint_half_time and the
    /// SpecificHintHalfTime property.
    /// </summary>
    public void AddSpecificHintHalfTime(int hours, int minutes = 0)
    {
        DateTime temp = DateTime.Now;
        if (AppFacade.Instance.GetDataManager().SkillData.SpecificHintHalfTime.Subtract(temp).TotalSeconds <= 0)
        { 
            //倒计时结束
            ClearSpecificHintHalfTime();
        }
        //上一个倒计时还在进行中, 在上一个倒计时的基础上继续叠加时间。
        if (CPlayerPrefs.HasKey("specifichint_half_time"))
        {
            SpecificHintHalfTime += new TimeSpan(hours, minutes, 0);
        }
        //第一次叠加 hintHalfTime
        else
        {
            SpecificHintHalfTime = DateTime.Now;
            SpecificHintHalfTime += new TimeSpan(hours, minutes, 0);
        }
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddSpecificHintHalfTime);
    }

    public void ClearSpecificHintHalfTime()
    {
        CPlayerPrefs.DeleteKey("specifichint_half_time");
    }

    public bool IsSpecificHintHalfTime()
    {
        if (CPlayerPrefs.HasKey("specifichint_half_time"))
        {
            return true;
        }

        return false;
    }

    public DateTime MultiHintHalfTime
    {
        get
        {
            return m_MultiHintHalfTime;
        }
        set
        {
            m_MultiHintHalfTime = value;
            CPlayerPrefs.SetString("multihint_half_time", value.ToString());
        }
    }

    /// <summary>
    /// Works the same way as AddHintHalfTime, using multihint_half_time and the MultiHintHalfTime
    /// property.
    /// </summary>
    public void AddMultiHintHalfTime(int hours, int minutes = 0)
    {
        
        DateTime temp = DateTime.Now;
        if (AppFacade.Instance.GetDataManager().SkillData.MultiHintHalfTime.Subtract(temp).TotalSeconds <= 0)
        { 
            //倒计时结束
            ClearMultiHintHalfTime();
        }
        
        //上一个倒计时还在进行中, 在上一个倒计时的基础上继续叠加时间。
        if (CPlayerPrefs.HasKey("multihint_half_time"))
        {
            MultiHintHalfTime += new TimeSpan(hours, minutes, 0);
        }
        //第一次叠加 hintHalfTime
        else
        {
            MultiHintHalfTime = DateTime.Now;
            MultiHintHalfTime += new TimeSpan(hours, minutes, 0);
        }

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.AddMultiHintHalfTime);
    }

    public void ClearMultiHintHalfTime()
    {
        CPlayerPrefs.DeleteKey("multihint_half_time");
    }

    public bool IsMultiHintHalfTime()
    {
        if (CPlayerPrefs.HasKey("multihint_half_time"))
        {
            return true;
        }

        return false;
    }


    public DateTime PurchaseHintHalfTime
    {
        get
        {
            return m_PurchaseHintHalfTime;
        }
        set
        {
            m_PurchaseHintHalfTime = value;
            CPlayerPrefs.SetString("PurchaseHintHalfTime", value.ToString());
        }
    }

    /// <summary>
    /// Integer division rounds down while half price is active: a base of 25 returns 12 and a base
    /// of 30 returns 15. The setter stores the full base, not the halved value.
    /// </summary>
    public int MultiHintCost
    {
        get
        {
            if (IsMultiHintHalfTime())
            {
                return m_MultiHintCost / 2;
            }
            else
            {
                return m_MultiHintCost;
            }
        }
        set
        {
            m_MultiHintCost = value;
            CPlayerPrefs.SetInt("multihint_cost", value);
        }
    }

    public int SpecificHintCost
    {
        get
        {
            if (IsSpecificHintHalfTime())
            {
                return m_SpecificHintCost / 2;
            }
            else
            {
                return m_SpecificHintCost;
            }
        }
        set
        {
            m_SpecificHintCost = value;
            CPlayerPrefs.SetInt("specifichint_cost", value);
        }
    }

    public int NormalHintCost
    {
        get
        {
            if (IsHintHalfTime())
            {
                return m_NormalHintCost / 2;
            }
            else
            {
                return m_NormalHintCost;
            }
        }
        set
        {
            m_NormalHintCost = value;
            CPlayerPrefs.SetInt("normalhint_cost", value);
        }
    }

    /// <summary>
    /// A positive value is cleared by RemoveMultiHintCount on the next multi hint use, which also
    /// starts the subscription timer.
    /// </summary>
    private int m_SubscriptionMultiHintCount;
    private DateTime m_SubscriptionMultiHintBeginTime;

    public int SubscriptionMultiHintCount
    {
        get
        {
            return m_SubscriptionMultiHintCount;
        }
       
        set
        {
            m_SubscriptionMultiHintCount = value;
            CPlayerPrefs.SetInt("multihintsubcount", value);
        }
    }

    /// <summary>
    /// Set to the current time by RemoveMultiHintCount, just before the SubscriptionBeginTimer
    /// event.
    /// </summary>
    public DateTime SubscriptionMultiHintBeginTime
    {
        get
        {
            return m_SubscriptionMultiHintBeginTime;
        }
        set
        {
            m_SubscriptionMultiHintBeginTime = value;
            CPlayerPrefs.SetString("sub_multihint_begin_time", value.ToString());
        }
    }
}
