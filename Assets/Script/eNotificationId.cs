/// <summary>
/// Ids are grouped by hundreds: 0–3, 101, 201–203, 301, 401.
/// </summary>
public enum eNotificationId
{
    // back
    EmptyBack = 0,

    AnswerOne = 1,

    AnswerTwo = 2,

    AnswerThree = 3,

    // Daily Challenge
    DailyChallenge = 101,//每日挑战

    //coin
    Coin = 201,//金币

    // 背包
    BackPackOne = 202,
    BackPackTwo = 203,

    // Daily Gift
    DailyGift = 301,//每日礼物

    // 小喇叭
    Text = 401
}
