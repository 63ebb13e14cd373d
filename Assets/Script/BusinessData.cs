using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// 商务数据: the business config and the paying record that picks the player's tier in it.
/// Everything but the config is kept in CPlayerPrefs.
/// </summary>
public class BusinessData : IData
{
    /// <summary>
    /// Player tags, matched against the config's UserLevelMap.
    /// </summary>
    public static readonly string FreeTag = PlayerTagEnum.user_free.ToString();
    public static readonly string PayTag = PlayerTagEnum.highiap.ToString();

    private string m_PlayerTag;
    private string m_FirstTag;
    private DateTime m_PreviousPayMoneyTime;
    private DateTime m_LastPayTime;
    private int m_PlayerDistanceInTwoPay;
    private Dictionary<string, int> m_PlayerClickItems;

    /// <summary>
    /// Null until BusinessConfigManager has loaded the config.
    /// </summary>
    public UserConfigData ConfigData { get; set; }

    /// <summary>
    /// The store's locale, reported by the purchaser.
    /// </summary>
    public string CountryCode { get; set; }

    public string theLastPayProductID { get; set; }

    public void Initilize()
    {
        m_PlayerTag = CPlayerPrefs.GetString("PlayerTag", string.Empty);
        m_FirstTag = CPlayerPrefs.GetString("PlayerFirstTag", string.Empty);
        m_LastPayTime = CUtils.ConvertTime(CPlayerPrefs.GetString("PlayerLastPayTime", string.Empty), DateTime.MinValue);
        m_PlayerDistanceInTwoPay = CPlayerPrefs.GetInt("PlayerDistanceInTwoPay", 0);
        m_PlayerClickItems = CUtils.GetPlayerDataPlayerPrefs<Dictionary<string, int>>("PlayerClickItems") ?? new Dictionary<string, int>();

        if (CPlayerPrefs.HasKey("PreviousPayMoneyTime"))
        {
            m_PreviousPayMoneyTime = CUtils.ConvertTime(CPlayerPrefs.GetString("PreviousPayMoneyTime"), DateTime.Now);
        }
        else
        {
            PreviousPayMoneyTime = DateTime.Now;
        }

        if (string.IsNullOrEmpty(m_PlayerTag))
        {
            TaggingPlayer();
        }
    }

    /// <summary>
    /// highiap once anything was bought, else user_free (PlayerTagEnum).
    /// </summary>
    public string PlayerTag
    {
        get
        {
            return m_PlayerTag;
        }
        set
        {
            m_PlayerTag = value;
            CPlayerPrefs.SetString("PlayerTag", value);
        }
    }

    /// <summary>
    /// The tag the player was first given.
    /// </summary>
    public string FirstTag
    {
        get
        {
            return m_FirstTag;
        }
    }

    /// <summary>
    /// Tags the player from the purchase record. A change of an earlier tag is reported and raises
    /// PlayTagChange.
    /// </summary>
    public void TaggingPlayer()
    {
        string tag = AppFacade.Instance.GetDataManager().ShopData.PurchasedItems.Count > 0 ? PayTag : FreeTag;
        if (string.IsNullOrEmpty(m_FirstTag))
        {
            m_FirstTag = tag;
            CPlayerPrefs.SetString("PlayerFirstTag", tag);
        }
        if (tag == m_PlayerTag)
        {
            return;
        }
        bool changed = !string.IsNullOrEmpty(m_PlayerTag);
        PlayerTag = tag;
        if (changed)
        {
            ReportDataManager.TaggingPlayerPerTagChange();
            ReportDataManager.PostUser_TagChange();
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
        }
    }

    public void ReTaggingPlayerOwingtoPay()
    {
        TaggingPlayer();
    }

    /// <summary>
    /// Dollar price of a product in the config; 0 when the config or the product is unknown.
    /// </summary>
    public float GetPrice(string productId)
    {
        if (ConfigData == null || ConfigData.UserLevelConfigData == null)
        {
            return 0f;
        }
        Dictionary<string, List<IapItem>> allItems = ConfigData.AllIapItems ?? ConfigData.GetAllIapItems();
        List<IapItem> items;
        if (!allItems.TryGetValue(productId, out items))
        {
            return 0f;
        }
        float price;
        float.TryParse(items[0].productDollarPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out price);
        return price;
    }

    /// <summary>
    /// Dollars spent: each purchase in the record at its config price.
    /// </summary>
    public float PlayerCostAllMoneyNums
    {
        get
        {
            float total = 0f;
            foreach (var item in AppFacade.Instance.GetDataManager().ShopData.PurchasedItems)
            {
                total += item.Value * GetPrice(item.Key);
            }
            return total;
        }
    }

    /// <summary>
    /// Whole days between the last two payments.
    /// </summary>
    public int PlayerDistanceInTwoPay
    {
        get
        {
            return m_PlayerDistanceInTwoPay;
        }
    }

    /// <summary>
    /// Records a payment now and measures the gap to the one before.
    /// </summary>
    public void SubPlayerPayDistance()
    {
        DateTime now = DateTime.Now;
        if (m_LastPayTime != DateTime.MinValue)
        {
            m_PlayerDistanceInTwoPay = (now - m_LastPayTime).Days;
            CPlayerPrefs.SetInt("PlayerDistanceInTwoPay", m_PlayerDistanceInTwoPay);
        }
        m_LastPayTime = now;
        CPlayerPrefs.SetString("PlayerLastPayTime", now.ToString(CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// When the promotion cycle last restarted; it starts at the first run.
    /// </summary>
    public DateTime PreviousPayMoneyTime
    {
        get
        {
            return m_PreviousPayMoneyTime;
        }
        set
        {
            m_PreviousPayMoneyTime = value;
            CPlayerPrefs.SetString("PreviousPayMoneyTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// The hint price as a multiple of the base price.
    /// </summary>
    public int HintDouble
    {
        get
        {
            return Math.Max(1, AppFacade.Instance.GetDataManager().SkillData.NormalHintCost / Const.HINT_COST);
        }
    }

    /// <summary>
    /// Taps on each shop product, by productId.
    /// </summary>
    public Dictionary<string, int> PlayerClickItems
    {
        get
        {
            return m_PlayerClickItems;
        }
    }

    public int PlayerClickItemTimes
    {
        get
        {
            int times = 0;
            foreach (int count in m_PlayerClickItems.Values)
            {
                times += count;
            }
            return times;
        }
    }

    public void SavePlayerClickItems()
    {
        CPlayerPrefs.SetString("PlayerClickItems", JsonConvert.SerializeObject(m_PlayerClickItems));
    }
}
