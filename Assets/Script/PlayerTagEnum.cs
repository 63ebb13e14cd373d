using UnityEngine;

/// <summary>
/// 玩家分层的层级类型
/// </summary>
public enum PlayerTagEnum
{
    /// <summary>
    /// Member names are lowercase tags. user_free is 0 and the default.
    /// </summary>
    user_free,//free层级
    campaign,//campaign层级
    highiap,//highiap层级
    superhighiap,//superhighiaps层级
    lowcampaign//lowcampaign层级
};
