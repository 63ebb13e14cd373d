/// <summary>
/// 地图界面支线关卡奖励的广告数据
/// </summary>
public class SubworldRewardVideoConfig : BaseRewardVideoConfig {


}
