/*
 * Keeps the player's coin balance in memory and mirrors every change to CPlayerPrefs under
 * "coins". Initilize must run first to load the balance. Credits and debits then go through
 * SetBalance, raise OnBalanceChanged, and credits also add to the COIN event quest.
 */
using System;
using TalvoZa;

public class CurrencyData : IData
{
    //余额发生改变的回调
    public Action OnBalanceChanged;
    private int m_CurrentBalance;

    public void Initilize()
    {
        m_CurrentBalance = CPlayerPrefs.GetInt("coins", Const.DEFAULT_CURRENCY);
    }

    public int CurrentBalance
    {
        get { return m_CurrentBalance; }
    }

    //直接设置余额方法
    public void SetBalance(int value)
    {
        m_CurrentBalance = value;
        CPlayerPrefs.SetInt("coins", value);
        CPlayerPrefs.Save();
    }
    //存入
    public void CreditBalance(int value)
    {
        SetBalance(m_CurrentBalance + value);
        if (OnBalanceChanged != null)
        {
            OnBalanceChanged();
        }
        AppFacade.Instance.GetEventQuestManager().AddItemNum(Const.EventQuestType.COIN, value);
    }
    public bool DebitBalance(int value)
    {
        // A debit larger than the balance changes nothing and returns false; for example, a
        // balance of 30 with a debit of 50 returns false.
        if (m_CurrentBalance < value)
        {
            return false;
        }
        SetBalance(m_CurrentBalance - value);
        if (OnBalanceChanged != null)
        {
            OnBalanceChanged();
        }
        return true;
    }
}
