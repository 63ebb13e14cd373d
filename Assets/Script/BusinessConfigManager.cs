using System;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Loads the business config (tiers, shop, ads, rewards) from the local config bundle into
/// BusinessData.ConfigData.
/// </summary>
public class BusinessConfigManager : MonoBehaviour
{
    private bool loaded;

    /// <summary>
    /// Loads the config now. Its listeners (PurchaserManager) are added later in start-up, so the
    /// result is announced with DataManagerInitFinish, once every manager is in place.
    /// </summary>
    public void Initilize()
    {
        string bundle = string.Format("{0}/{1}", Const.ConfigBundleFolder, Const.BusinessAssetName);
        TextAsset asset = AppFacade.Instance.GetResourceManager().LoadLocalAsset<TextAsset>(bundle, Const.BusinessAssetName);
        try
        {
            UserLevelConfigResponse response = JsonConvert.DeserializeObject<UserLevelConfigResponse>(asset.text);
            UserConfigData config = new UserConfigData();
            config.Initilize();
            config.UserLevelConfigData = response.data;
            AppFacade.Instance.GetDataManager().BusinessData.ConfigData = config;
            loaded = true;
        }
        catch (Exception e)
        {
            TalvoZa.Log.Exception(e);
        }
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.DataManagerInitFinish, Announce);
    }

    private void Announce()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.DataManagerInitFinish, Announce);
        EventUtil.EventDispatcher.TriggerEvent(loaded ? GlobalEvents.BusinessConfigDataRequestSuccess : GlobalEvents.BusinessConfigDataRequestFail);
    }

    void OnDestroy()
    {
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.DataManagerInitFinish, Announce);
    }
}
