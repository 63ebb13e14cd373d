/*
 * Keeps the player's purchase and promotion state: promotion popup counters, limited-sale flags
 * and times, how many times each product was bought, the half-hour and one-hour hint offer counts,
 * the no-ads sale flag, subscription times and items, and a random group number. Initilize has to
 * run before the properties are read, because it loads the persisted fields from player prefs.
 * Each persisted property's setter writes the new value back under the same key it was loaded
 * from, so the field and the stored value change together. PurchaserSucceed is the one path that
 * records a purchase: it bumps a count, saves the whole dictionary as JSON and raises
 * PurchaseRecordChanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Facebook.Unity;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;


public class PurchaseData : IData
{
    /// <summary>
    /// Held only in SubDialogOpenStyle, which is an auto-property that is never persisted, so it
    /// resets with each new instance.
    /// </summary>
    public enum SubscriptionDialogOpenStype
    {
        e_shop,
        e_activity,
        e_promotion
    }

    /// <summary>
    /// StoreId is never loaded or saved, so it lives only as long as this instance.
    /// </summary>
    private string m_StoreId;

    /// <summary>
    /// These three counters are persisted under the P_PopupProgress, P_PopupTimes and
    /// P_PopupTimesPerDay keys through their property setters.
    /// </summary>
    private int m_PromotePopupProgress;          
    private int m_PromotePopupTimes;         
    private int m_PromotePopupTimesPerDay;       

    private DateTime m_LimitSaleLastBuyTime;     
    private bool m_LimitSaleIsActive;         
    private DateTime m_LimitSaleActiveTime;        

    /// <summary>
    /// Maps a product id to the number of successful purchases; it can be null after Initilize, and
    /// the PurchasedItems getter replaces null with an empty dictionary.
    /// </summary>
    private Dictionary<string, int> m_PurchasedItems;

    /// <summary>
    /// These are public fields as well as property backers, so assigning a field directly skips the
    /// write to HalfHoursHalfHint or OneHoursHalfHint.
    /// </summary>
    public int m_PurchaseHalfHourTimes;
    public int m_PurchaseOneHourTimes;

    // 是否显示去广告 sale
    private bool m_ShowNoAdsSale;


    private DateTime m_SubscriptionBeginTime;

    public PurchaseData()
    {
    }

    /// <summary>
    /// Loads every persisted field, then migrates the older offer flags and assigns a group number
    /// on first run; field initializers such as m_OldHalfHours have already run by the time this is
    /// called.
    /// </summary>
    public void Initilize()
    {
        m_LimitSaleIsActive = CPlayerPrefs.GetBool("LimitSaleIsActive", false);

        m_PromotePopupTimes = CPlayerPrefs.GetInt("P_PopupTimes", 0);

        m_PromotePopupProgress = CPlayerPrefs.GetInt("P_PopupProgress", 0);

        m_PromotePopupTimesPerDay = CPlayerPrefs.GetInt("P_PopupTimesPerDay", 0);

        m_PurchaseHalfHourTimes = CPlayerPrefs.GetInt("HalfHoursHalfHint");
        m_PurchaseOneHourTimes = CPlayerPrefs.GetInt("OneHoursHalfHint");

        // Reads back the JSON that PurchaserSucceed writes under PurchasedItem.
        m_PurchasedItems = CUtils.GetPlayerDataPlayerPrefs<Dictionary<string, int>>("PurchasedItem");

        // When the key is absent, the default string is 1970-01-01 formatted with the invariant
        // culture, and the same date is passed as the second argument.
        m_LimitSaleActiveTime = CUtils.ConvertTime(CPlayerPrefs.GetString("LimitSaleActiveTime", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));
        m_LimitSaleLastBuyTime = CUtils.ConvertTime(CPlayerPrefs.GetString("LimitSaleBuyTime", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_SubscriptionBeginTime = CUtils.ConvertTime(CPlayerPrefs.GetString("sub_begin_time", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_ShowNoAdsSale = CPlayerPrefs.GetBool("ShowNoAdsSale", false);
        m_SubscriptionItems = CPlayerPrefs.GetString("SubscriptionItem");

        m_SubscriptionActivityBegainTime = CUtils.ConvertTime(CPlayerPrefs.GetString("sub_a_1", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));
        m_SubscriptionActivityIsStart = CPlayerPrefs.GetBool("sub_a_2", false);

        // If any of the older half-hour product flags is stored as true, the count is set to 1
        // through the property, which replaces the value loaded above and writes it back; the loop
        // stops at the first match.
        for(int i = 0; i < m_OldHalfHours.Length; ++i)
        {
            if (CPlayerPrefs.GetBool(m_OldHalfHours[i], false))
            {
                PurchaseHalfHourTimes = 1;
                break;
            }
        }

        for (int i = 0; i < m_OldOneHours.Length; ++i)
        {
            if (CPlayerPrefs.GetBool(m_OldOneHours[i], false))
            {
                PurchaseOneHourTimes = 1;
                break;
            }
        }

        // When group_purchase is stored, it is read straight into the field without rewriting it.
        // Otherwise the RandId setter stores a value from 1 to 100 (the int overload of Range
        // excludes 101), so later runs keep the same number.
        if (UPlayerPrefs.HasKey("group_purchase"))
        {
            m_RandId = UPlayerPrefs.GetInt("group_purchase");
        }
        else
        {
            RandId = UnityEngine.Random.Range(1, 101);
        }
    }
        

    public string StoreId
    {
        get
        {
            return m_StoreId;
        }
        set
        {
            m_StoreId = value;
        }
    }

    public int PromotePopupProgress
    {
        get
        {
            return m_PromotePopupProgress;
        }
        set
        {
            m_PromotePopupProgress = value;
            CPlayerPrefs.SetInt("P_PopupProgress", value);
        }
    }

    public int PromotePopupTimes
    {
        get
        {
            return m_PromotePopupTimes;
        }
        set
        {
            m_PromotePopupTimes = value;
            CPlayerPrefs.SetInt("P_PopupTimes", value);
        }
    }

    public int PromotePopupTimesPerDay
    {
        get
        {
            return m_PromotePopupTimesPerDay;
        }
        set
        {
            m_PromotePopupTimesPerDay = value; 
            CPlayerPrefs.SetInt("P_PopupTimesPerDay", value);
        }
    }

    public DateTime LimitSaleLastBuyTime
    {
        set
        {
            m_LimitSaleLastBuyTime = value;
            CPlayerPrefs.SetString("LimitSaleBuyTime", value.ToString(CultureInfo.InvariantCulture));
        }

        get
        {
            return m_LimitSaleLastBuyTime;
        }
    }

    public bool LimitSaleIsActive
    {
        set
        {
            m_LimitSaleIsActive = value;
            CPlayerPrefs.SetBool("LimitSaleIsActive", value);
        }

        get
        {
            return m_LimitSaleIsActive;
        }
    }

    public DateTime LimitSaleActiveTime
    {
        set
        {
            m_LimitSaleActiveTime = value;
            CPlayerPrefs.SetString("LimitSaleActiveTime", value.ToString(CultureInfo.InvariantCulture));
        }

        get
        {
            return m_LimitSaleActiveTime;
        }
    }

    /// <summary>
    /// On read, null is replaced by an empty dictionary. The setter does not persist, so a
    /// dictionary assigned here is saved only on the next PurchaserSucceed.
    /// </summary>
    public Dictionary<string, int> PurchasedItems
    {
        get
        {
            if (m_PurchasedItems == null)
            {
                m_PurchasedItems = new Dictionary<string, int>();
            }
            return m_PurchasedItems;
        }
        set
        {

            m_PurchasedItems = value;
        }
    }

    public int PurchaseHalfHourTimes
    {
        get
        {
            return m_PurchaseHalfHourTimes;
        }
        set
        {
            m_PurchaseHalfHourTimes = value;
            CPlayerPrefs.SetInt("HalfHoursHalfHint", m_PurchaseHalfHourTimes);
        }
    }

    public int PurchaseOneHourTimes
    {
        get
        {
            return m_PurchaseOneHourTimes;
        }
        set
        {
            m_PurchaseOneHourTimes = value;
            CPlayerPrefs.SetInt("OneHoursHalfHint", m_PurchaseOneHourTimes);
        }
    }

    /// <summary>
    /// Goes through PurchasedItems so that a null dictionary is created first. For example, a first
    /// purchase of id X stores X→1, and a second stores X→2. The whole dictionary is then
    /// serialized to PurchasedItem before the event fires, so listeners see the saved state.
    /// </summary>
    public void PurchaserSucceed(string productId)
    {
        if (PurchasedItems.ContainsKey(productId))
        {
            var number = PurchasedItems[productId];
            PurchasedItems[productId] = number + 1;
        }
        else
        {
            PurchasedItems.Add(productId, 1);
        }

        CPlayerPrefs.SetString("PurchasedItem", JsonConvert.SerializeObject(PurchasedItems));

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseRecordChanged);

        TalvoZa.Log.Info(@"send event PurchaseRecordChanged");
    }

    /// <summary>
    /// Reads the field directly and reports only whether the id has been bought at least once; the
    /// count does not matter.
    /// </summary>
    public bool IsPurchaserSucceed(string productId)
    {
        return m_PurchasedItems.ContainsKey(productId);
    }

    public bool ShowNoAdsSale
    {
        get
        {
            return m_ShowNoAdsSale;
        }
        set
        {
            m_ShowNoAdsSale = value;
            CPlayerPrefs.SetBool("ShowNoAdsSale", m_ShowNoAdsSale);

        }
    }

    public DateTime SubscriptionBeginTime
    {
        get
        {
            return m_SubscriptionBeginTime;
        }

        set
        {
            m_SubscriptionBeginTime = value;
            CPlayerPrefs.SetString("sub_begin_time", value.ToString());
        }
    }
        
    /// <summary>
    /// Older offer product ids that Initilize checks to seed PurchaseHalfHourTimes and
    /// PurchaseOneHourTimes.
    /// </summary>
    private string[] m_OldHalfHours = { "com.wordguess.go.wordpuzzle.ios.us.offer50", "com.wordguess.go.wordpuzzle.ios.us.offer50.a", "com.wordguess.go.wordpuzzle.ios.us.offer50.c"};
    private string[] m_OldOneHours = { "com.wordguess.go.wordpuzzle.ios.us.offer100", "com.wordguess.go.wordpuzzle.ios.us.offer100.a", "com.wordguess.go.wordpuzzle.ios.us.offer100.c"};

    private string m_SubscriptionItems;
    private DateTime m_SubscriptionActivityBegainTime;
    private bool m_SubscriptionActivityIsStart;

    /// <summary>
    /// Stored as a single string under SubscriptionItem; this class does not parse it.
    /// </summary>
    public string SubscriptionItems
    {
        get
        {
            return m_SubscriptionItems;
        }
        set
        {
            m_SubscriptionItems = value;

            CPlayerPrefs.SetString("SubscriptionItem", value);
        }
    }

    public DateTime SubscriptionActivityBegainTime
    {
        get
        {
            return m_SubscriptionActivityBegainTime;
        }
        set
        {
            m_SubscriptionActivityBegainTime = value;
            CPlayerPrefs.SetString("sub_a_1", value.ToString());
        }
    }

    /// <summary>
    /// Persisted under sub_a_2, with sub_a_1 holding the matching begin time.
    /// </summary>
    public bool SubscriptionActivityIsStart
    {
        get
        {
            return m_SubscriptionActivityIsStart;
        }

        set
        {
            m_SubscriptionActivityIsStart = value;
            CPlayerPrefs.SetBool("sub_a_2", value);
        }
    }

    private int m_RandId;

    /// <summary>
    /// The setter writes through UPlayerPrefs under group_purchase, which is the same store
    /// Initilize checks with HasKey.
    /// </summary>
    public int RandId
    {
        get
        {
            return m_RandId;
        }
        set
        {
            m_RandId = value;
            UPlayerPrefs.SetInt("group_purchase", value);
        }
    }

    /// <summary>
    /// GroupId is not persisted and is not derived from RandId in this class.
    /// </summary>
    public string GroupId
    {
        get;
        set;
    }


    public SubscriptionDialogOpenStype SubDialogOpenStyle
    {
        get;
        set;
    }
}
