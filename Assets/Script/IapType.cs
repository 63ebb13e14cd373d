/// <summary>
/// Purchase kinds; the first seven count from 0 to 6, then explicit values 7, 50, 51, 99 and 100
/// follow.
/// </summary>
public enum IapType
{
    e_Normal, e_NoAds, e_Promotion, e_Promotion_NoAds, e_Promotion_HalfHint, e_Promotion_FreeHint, e_Subscription,

    e_Coupon = 7,//优惠券

    e_MaxSale = 50,//超大优惠

    e_MoreItemsSale = 51,//超多多

    e_PiggyBank = 99,//我的存钱罐

    e_LimitSale = 100//限时促销
}
