/*
 * Shared base for activity panels. RewardGifts walks gearTargetList and grants each entry's two
 * reward slots through CUtils, skipping any slot whose id is -1. ResetIphonexView adds
 * IphoneAddYNum to the local Y of each listed transform. It adds rather than sets, so every call
 * shifts them again. CloseButton needs SetMapActivityCanvas to have been called first.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class ActivityPanel : BasePanel
{
    protected MapActivityCanvas MapActivityCanvas;
    protected  float IncreaseDistanceTime=0.04f;
    protected  int IncreaseDistance=3;
    public Transform[] IphonexReViewTransforms;//适配Iphonex
    protected List<ActivityItemGearData> gearTargetList = new List<ActivityItemGearData>();
    public int IphoneAddYNum;

    /// <summary>
    /// 领取挡位
    /// </summary>
    protected void RewardGifts()
    {
        for (var i = 0; i < gearTargetList.Count; i++)
        {
            // Each entry's two slots are checked independently, so either one may be empty while
            // the other is granted.
            if (gearTargetList[i].gearReward1 != -1)
            {
                CUtils.ActivitysRewardGifts(gearTargetList[i].gearReward1, gearTargetList[i].gearReward1Num);
            }
            if (gearTargetList[i].gearReward2 != -1)
            {
                CUtils.ActivitysRewardGifts(gearTargetList[i].gearReward2, gearTargetList[i].gearReward2Num);

            }
        }
    }
    protected void ResetIphonexView()
    {
        for(int i = 0; i < IphonexReViewTransforms.Length; i++)
        {
            IphonexReViewTransforms[i].localPosition += new Vector3(0, IphoneAddYNum, 0);
        }
    }


    public void SetMapActivityCanvas(MapActivityCanvas MapActivityCanvas)
    {
        this.MapActivityCanvas = MapActivityCanvas;
    }

    public void CloseButton()
    {
        MapActivityCanvas.ClosePanel();
    }
}
