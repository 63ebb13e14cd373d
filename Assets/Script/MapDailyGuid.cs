/*
 * Handlers for the map daily guide: one hides it and records it as seen, and the other broadcasts
 * MapSceneDailyShow false to activity listeners.
 */
using UnityEngine;

public class MapDailyGuid : MonoBehaviour
{
    public void MapDailyGuidClose()
    {
        AppFacade.Instance.GetDataManager().PlayerData.MapDailyGuidIsShowed = true;
        gameObject.SetActive(false);
        MonoSingleton<StaticUI>.Instance.isUserGuideShowing = false;
    }

    public void MapDailyGuidCloseShowActivity()
    {
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.MapSceneDailyShow, false);
    }
}
