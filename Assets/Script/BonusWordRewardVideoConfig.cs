using UnityEngine;

/// <summary>
/// Bonus奖励的广告数据
/// </summary>
public class BonusWordRewardVideoConfig : BaseRewardVideoConfig {


}
