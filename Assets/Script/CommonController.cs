/*
 * Base for quest controllers: AddItemNum maps a quest event type to one of the empty virtual
 * hooks, which subclasses override to track progress.
 */
using UnityEngine;

public class CommonController
{

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {

    }
    #region overrides
    protected virtual void PassedLevel()
    {
    }
    protected virtual void FinishAcombo(ComboTypeName typeName)
    {
    }
    protected virtual void GetBonus() { }
    protected virtual void GetCoin(int coinCount)
    {
    }
    protected virtual void InviteFriend(int count) { }
    protected virtual void GetScore(int scoreCount) { }
    #endregion
    public virtual void AddItemNum( Const.EventQuestType type, int num)
    {
      
        
        // COIN and SCORE pass num as an amount, COMBO reinterprets it as a ComboTypeName, LEVEL
        // and BOUNS ignore it, and any other type does nothing.
        switch (type)
        {
            case Const.EventQuestType.COIN:
               GetCoin(num);
                break;
            case Const.EventQuestType.LEVEL:
                PassedLevel();
                break;
            case Const.EventQuestType.COMBO:
                // Here num carries the enum's underlying value, not a count.
                FinishAcombo((ComboTypeName)num);
                break;
            case Const.EventQuestType.BOUNS:
                GetBonus();
                break;
            case Const.EventQuestType.SCORE:
                GetScore(num);
                break;
            case Const.EventQuestType.INVITEDFRIENDS:
                InviteFriend(num);
                break;
            default:
                break;
        }
    }
}
