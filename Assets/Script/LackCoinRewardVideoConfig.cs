using UnityEngine;

/// <summary>
/// 金币不足时候的广告数据
/// </summary>
public class LackCoinRewardVideoConfig : BaseRewardVideoConfig
{
    /// <summary>
    /// 看完激励视频可补充的金币数量
    /// </summary>
    public int LackCoins;

    /// <summary>
    /// 金币不足次数阈值
    /// </summary>
    public int CloseTimes;

   
}
