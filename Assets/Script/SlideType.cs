using UnityEngine;

// 滑动模块的类型 世界、排行、信箱、签到
/// <summary>
/// Slide type.
/// </summary>
public enum SlideType {
    /// <summary>
    /// World is 0 and the default for an unset slide type.
    /// </summary>
    World,// 世界模块
    Rank, // 排行模块
    Inbox,// 信箱模块
    Task // 签到模块
}
