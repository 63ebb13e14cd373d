/*
 * Per-login bookkeeping: reports the login, increments the persisted open-game count, and uploads
 * rank info with false.
 */
using DG.Tweening;
using UnityEngine;

public class LoginPerTime
{
    public static void Init()
    {
        //统计数据
        ReportDataManager.TaggingPlayerPerLogin();

        //统计登陆计数
        AppFacade.Instance.GetDataManager().PlayerData.PlaerOpenGameTimes += 1;

        AppFacade.Instance.GetDataManager().RankData.UpLoadInfos(false);
    }
}
