/*
 * Keeps three attribution strings from CPlayerPrefs in memory, and writes each change straight
 * back to storage through the property setters so the field and the stored value stay in step.
 * Initilize must run before the getters return stored data; until then the string fields are null.
 * IsHasGroupId is read once in Initilize and the ChannelGroupId setter does not update it, whereas
 * IsHasConversionData checks storage on every call.
 */
using UnityEngine;

public class AdvertisementData : IData
{
    private string m_ChannelGroupId;
    private string m_ChannelConversion;
    private bool m_IsHasGroupId;
    private string m_appsflyerAllData;
    public AdvertisementData()
    {

    }

    public void Initilize()
    {
        m_ChannelGroupId = CPlayerPrefs.GetString("channel_organic");
        m_ChannelConversion = CPlayerPrefs.GetString("channel_conversion");
        // Unlike the two channel keys, this value is read through CUtils.GetStringPlayerPrefs with
        // an explicit empty-string default.
        m_appsflyerAllData = CUtils.GetStringPlayerPrefs("AppsflyerAllData", string.Empty);
        
        // Checked after the read above, so it reports only whether the key existed when Initilize
        // ran.
        m_IsHasGroupId = CPlayerPrefs.HasKey("channel_organic");
    }

    #region Property
    public string ChannelGroupId
    {
        get
        {
            return m_ChannelGroupId;
        }

        set
        {
            m_ChannelGroupId = value;
            CPlayerPrefs.SetString("channel_organic", value);
        }
    }

    public string ChannelConversion
    {
        get
        {
            return m_ChannelConversion;
        }

        set
        {
            m_ChannelConversion = value;
            CPlayerPrefs.SetString("channel_conversion", value);
        }
    }

    
    public bool IsHasGroupId
    {
        get
        {
            return m_IsHasGroupId;
        }
    }

    /// <summary>
    /// This queries storage each time, so it turns true as soon as the ChannelConversion setter has
    /// stored a value.
    /// </summary>
    public bool IsHasConversionData
    {
        get
        {
            return CPlayerPrefs.HasKey("channel_conversion");
        }
    }

    public string AppsflyerAllData
    {
        get
        {
            return m_appsflyerAllData;
        }

        set
        {
            m_appsflyerAllData = value;
            CPlayerPrefs.SetString("AppsflyerAllData", value);
        }
    }
    #endregion
}
