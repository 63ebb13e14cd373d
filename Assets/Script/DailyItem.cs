/*
 * Map-screen entry for the daily feature: Start sets its lock and New markers from the unlock
 * level, and Go opens the daily panel through the scene's MapDailySlider.
 */
using System;

using UnityEngine.UI;

using UnityEngine;
using TalvoZa;

public class DailyItem : MonoBehaviour {

    public GameObject New;

    public GameObject Lock;
    public GameObject UnLock;
	// Use this for initialization
	void Start () {
        // Below level 22 UnLock shows; from 22 on Lock shows, and New appears when
        // GetTodayisnotPlayed returns false.
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel < 22)
        {
            UnLock.SetActive(true);
            Lock.SetActive(false);
        }
        else
        {
            UnLock.SetActive(false);
            Lock.SetActive(true);
            New.SetActive(!CUtils.GetTodayisnotPlayed(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day));
        }
	}
    public void Go()
    {
        MapDailySlider slider = FindObjectOfType<MapDailySlider>();
        
        if (slider)
        {
            MapSidebar mapsider= FindObjectOfType<MapSidebar>();
            if (mapsider)
            {
                mapsider.HidePanel();
            }
            slider.ShowDailyPanel();
        }
        
    }
}
