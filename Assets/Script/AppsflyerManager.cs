using UnityEngine;

/// <summary>
/// Install attribution. An install the tracker has no conversion data for counts as organic;
/// the player's word group is then drawn, once the main config with the group odds is loaded.
/// </summary>
public class AppsflyerManager : MonoBehaviour
{
    void Awake()
    {
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LoadLocalJson, OnConfigLoaded);
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LoadLocalJson, OnConfigLoaded);
    }

    void OnConfigLoaded()
    {
        DataManager dataManager = AppFacade.Instance.GetDataManager();
        if (!dataManager.AdData.IsHasConversionData)
        {
            dataManager.AdData.ChannelConversion = "Organic";
        }
        if (dataManager.PlayerData.PlayerWordGroup.Equals(Const.DefaultWordGroups))
        {
            WordStockUtils.HandlePlayerWordGroup();
        }
    }
}
