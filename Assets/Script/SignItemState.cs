/// <summary>
/// 枚举：签到项的当前状态
/// </summary>
public enum SignItemState
{
    // 已经领取
    claimed,
    // 可以领取
    to_claim,
    // 等待领取
    wait_claim,
    // 暂时无法领取
    none
}
