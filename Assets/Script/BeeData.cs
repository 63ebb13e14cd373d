using UnityEngine;
/// <summary>
/// 付费提示类型
/// </summary>
public enum HintPayType
{
    /// <summary>
    /// COSTCOINS is 0, so an unset pay type reads as paying coins.
    /// </summary>
    COSTCOINS,//花金币
    SALE,//广告
    FREE,//免费提示
    /// <summary>
    /// Another name for COSTCOINS: the hint is paid with coins.
    /// </summary>
    NEED_COIN = COSTCOINS
}

public enum HintType
{
    None, //不提示
    NormalHint,//普通提示
    SpecificHint,//给一个具体提示
    MultiHint,//几个文字相重叠提示
}
