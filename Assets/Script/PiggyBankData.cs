/*
 * Keeps piggy-bank state in fields mirrored to CPlayerPrefs. Initilize loads each value from its
 * key, and each property setter saves the new value at once, so changes persist only when made
 * through the properties. GetCurrentState classifies the balance against two thresholds the caller
 * gives. FlowerScore and CreditBalance are plain auto-properties that are never saved.
 */
using System;
using TalvoZa;
using Newtonsoft.Json;
using System.Collections.Generic;

public class PiggyBankData : IData
{
    private int m_CurrencyBalance;
    private int m_Level;
    private int m_PurchaseCount;
    private IapItem m_ShowingIap;
    private List<IapItem> m_ShowingIapList;
    private bool m_IsActive;
    private int m_AccountLevel;
    private int m_AccountAnimationLevel;
    private int m_FreeClaimTimes;
    private DateTime m_ClaimTime;

    /// <summary>
    /// Call this before reading any property, or the fields keep their type defaults. Absent keys
    /// load the defaults given here: 0 for level and counts, -10 for both account levels, and false
    /// for IsActive.
    /// </summary>
    public void Initilize()
    {
        this.m_CurrencyBalance = CPlayerPrefs.GetInt("pb_currency");
        this.m_Level = CPlayerPrefs.GetInt("pb_level", 0);
        this.m_AccountLevel = CPlayerPrefs.GetInt("pb_accountlevel", -10);
        this.m_AccountAnimationLevel = CPlayerPrefs.GetInt("pb_accountAnimationlevel", -10);
        this.m_FreeClaimTimes = CPlayerPrefs.GetInt("pb_c_1", 0);
        this.m_PurchaseCount = CPlayerPrefs.GetInt("pb_c_3", 0);
        this.m_IsActive = CPlayerPrefs.GetBool("pb_active", false);
        // Both JSON reads share one try block, so if the first throws, the second never runs and
        // the list stays null; the error is only logged.
        try{
            this.m_ShowingIap = JsonConvert.DeserializeObject<IapItem>(CPlayerPrefs.GetString("pb_s_iap"));
            this.m_ShowingIapList = JsonConvert.DeserializeObject<List<IapItem>>(CPlayerPrefs.GetString("pb_s_iaplist"));
        }catch(Exception e){
            Log.Exception(e, null);
        }
        // Without the key, or with text the current culture cannot read, ClaimTime stays at
        // default(DateTime). The text comes from the ClaimTime setter.
        if (CPlayerPrefs.HasKey("pb_c_2"))
        {
            this.m_ClaimTime = CUtils.ConvertTime(CPlayerPrefs.GetString("pb_c_2"), default(DateTime));
        }
        // The reset goes through the setters so the new values are saved, and deleting the key
        // makes it run once. Purchase count, free claims, claim time and the shown items are left
        // as loaded.
        if (CPlayerPrefs.HasKey("ab_purchase"))
        {
            this.CurrencyBalance = 50;
            this.Level = 0;
            this.AccountLevel = 0;
            this.AccountAnimationLevel = -10;
            this.IsActive = false;
            CPlayerPrefs.DeleteKey("ab_purchase");
        }
    }

    public int CurrencyBalance
    {
        get
        {
            return this.m_CurrencyBalance;
        }
        set
        {
            this.m_CurrencyBalance = value;
            CPlayerPrefs.SetInt("pb_currency", value);
        }
    }

    public int Level
    {
        get
        {
            return this.m_Level;
        }
        set
        {
            this.m_Level = value;
            CPlayerPrefs.SetInt("pb_level", value);
        }
    }
    public int PurchaseCount
    {
        get
        {
            return this.m_PurchaseCount;
        }
        set
        {
            this.m_PurchaseCount = value;
            CPlayerPrefs.SetInt("pb_c_3", value);
        }
    }

    public IapItem ShowingIap
    {
        get
        {
            return this.m_ShowingIap;
        }
        set
        {
            this.m_ShowingIap = value;
            // A null item is saved as an empty string, so the key is kept rather than deleted.
            CPlayerPrefs.SetString("pb_s_iap", this.m_ShowingIap != null ? JsonConvert.SerializeObject(value) : string.Empty);

        }
    }

    public List<IapItem> ShowingIapList
    {
        get
        {
            return this.m_ShowingIapList;
        }
        set
        {
            this.m_ShowingIapList = value;
            CPlayerPrefs.SetString("pb_s_iaplist", this.m_ShowingIapList != null ? JsonConvert.SerializeObject(value) : string.Empty);
        }
    }

    /// <summary>
    /// Not saved to CPlayerPrefs, so both start at 0 on every new instance.
    /// </summary>
    public int FlowerScore { set; get; }

    public int CreditBalance { set; get; }

    /// <summary>
    /// Checks run in order and the first hit wins. With adjustCoins 100 and full 500: 0 gives
    /// Empty, 60 gives Little, 100 and 499 give AboveLimit, and 500 gives Full. If adjustCoins
    /// exceeds full, balances between the two are Little, never AboveLimit.
    /// </summary>
    public PiggyBankData.State GetCurrentState(int adjustCoins, int full)
    {
        if (this.CurrencyBalance == 0)
        {
            return PiggyBankData.State.Empty;
        }
        else if (this.CurrencyBalance < adjustCoins)
        {
            return PiggyBankData.State.Little;
        }
        else if (this.CurrencyBalance < full)
        {
            return PiggyBankData.State.AboveLimit;
        }
        return PiggyBankData.State.Full;
    }

    public bool IsActive
    {
        get
        {
            return this.m_IsActive;
        }
        set
        {
            this.m_IsActive = value;
            CPlayerPrefs.SetBool("pb_active", value);
        }
    }

    /// <summary>
    /// Defaults to -10 when never saved; the one-time reset in Initilize sets this to 0 but sets
    /// AccountAnimationLevel back to -10.
    /// </summary>
    public int AccountLevel
    {
        get
        {
            return this.m_AccountLevel;
        }
        set
        {
            this.m_AccountLevel = value;
            CPlayerPrefs.SetInt("pb_accountlevel", value);
        }
    }

    public int AccountAnimationLevel
    {
        get
        {
            return this.m_AccountAnimationLevel;
        }
        set
        {
            this.m_AccountAnimationLevel = value;
            CPlayerPrefs.SetInt("pb_accountAnimationlevel", value);
        }
    }

    public enum State
    {
        Empty,
        Little,
        AboveLimit,
        Full
    }

    public int FreeClaimTimes
    {
        get
        {
            return this.m_FreeClaimTimes;
        }
        set
        {
            this.m_FreeClaimTimes = value;
            CPlayerPrefs.SetInt("pb_c_1", value);
        }
    }

    public DateTime ClaimTime
    {
        get
        {
            return this.m_ClaimTime;
        }
        set
        {
            this.m_ClaimTime = value;
            // Written as culture-dependent text and parsed back in
            // Initilize.
            CPlayerPrefs.SetString("pb_c_2", value.ToString());
        }
    }


}
