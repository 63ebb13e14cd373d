/*
 * Drives the button that reveals a single cell of the first unfound answer. It syncs its UI from
 * SkillData like the multi-cell hint, but has no lock state and checks the sale countdown itself
 * when free uses run out. On a failed purchase it offers a coin reward video instead of the shop.
 * HintClick spends a free use before coins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NormalHint : HintBase
{
    public LevelMaster _levelMaster;
    public Transform _hintTrans;
    public Text _hint_Cost;

    Dictionary<int, List<Cell>> cellsDictionary = null;
    List<int> answerHasFindIndex = null;

    private int _hintCount = 0;

    public override void InitStatus()
    {
        base.InitStatus();
        var cost = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;
        _hint_Cost.text = cost.ToString();
        _hintHalfComp.hintCost = cost;

        int remainCount = 
        AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount;
        if (remainCount < 1)
        {
            WithoutRemainCountStatus();            
        } else
        {
            InitRemainCount();
        }
    }

    /// <summary>
    /// Free uses left: show the count and hide the coin price.
    /// </summary>
    private void InitRemainCount()
    {
        _remainCount.text
            = AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount.ToString();
        _coinsObject.SetActive(false);
    }

    /// <summary>
    /// CheckHintHalf shows or hides the badge at once, and hiding disables HintHalfComp.
    /// CheckHintHalfStatus then re-enables it only during a sale with no free uses.
    /// </summary>
    private void WithoutRemainCountStatus()
    {
        _coinsObject.SetActive(true);
        _skillCountObject.SetActive(false);
        CheckHintHalf();

        CheckHintHalfStatus();
    }

    /// <summary>
    /// Runs when free uses are granted; shows the count again when above zero and refreshes both
    /// cost texts.
    /// </summary>
    public void CheckRemainCount()
    {
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount;
        if (remainCount > 0)
        {
            _remainCount.text = remainCount.ToString();
            _skillCountObject.SetActive(true);
            _coinsObject.SetActive(false);
        }

        var cost = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;
        _hintHalfComp.hintCost = cost;
        _hint_Cost.text = cost.ToString();
    }

    public void CheckHintHalfStatus()
    {
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount;
        if (AppFacade.Instance.GetDataManager().SkillData.IsHintHalfTime()
            && remainCount < 1)
        {
            _hintHalfComp.enabled = true;
        }

        var cost = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;
        _hint_Cost.text = cost.ToString();
        _hintHalfComp.hintCost = cost;
    }

    public void HintClick()
    {
        var payType = HintPayType.COSTCOINS;
        int hintCoin = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        var price = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;

        if (AppFacade.Instance.GetDataManager().SkillData.IsHintHalfTime())
        {
            payType = HintPayType.SALE;
        }

        // Free uses alone are enough; coins are checked against NormalHintCost whether or not
        // payType is SALE.
        if (hintCoin >= price || AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount > 0)
        {
            cellsDictionary = _levelMaster.gamePtr.GetCellsDictionary();
            answerHasFindIndex = _levelMaster.gamePtr.GetAnswerHasFindIndex();

            _hintCount++;

            Cell hintCell = null;
            // Walks answers by index, with keys assumed to run 0..Count-1. The inner break only
            // leaves the foreach; the check below stops the outer loop at the first unfound answer
            // with an unshown cell. For example, if answer 0 is found and answer 1 is fully shown,
            // answer 2 is hinted.
            for (int i = 0; i < cellsDictionary.Count; i++)
            {
                if (!answerHasFindIndex.Contains(i))
                {
                    foreach (var temp in cellsDictionary[i])
                    {
                        if (!temp.isShown)
                        {
                            hintCell = temp;
                            break;
                        }
                    }
                }

                if (hintCell != null)
                {
                    hintCell.ShowHint(_hintTrans, HintType.NormalHint);
                    hintCell.SetHintShown();
                    // The single cell is passed on its own, not as a list.
                    _levelMaster.gamePtr.HintCellOpt(hintCell);
                    break;
                }
            }

            if (AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount > 0)
            {
                payType = HintPayType.FREE;

                // The prefix decrement on the property writes the lowered count back and yields
                // it. For example, 1 becomes 0 and switches the button to the coin view.
                int remainCount = --AppFacade.Instance.GetDataManager().SkillData.NormalHintRemainCount;
                if (remainCount < 1)
                {
                    WithoutRemainCountStatus();
                }
                _remainCount.text = remainCount.ToString();
            }
            else
            {
                AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(price);
            }

            // Logs the balance before this click and the price, also on free uses.
            AuditAnalys.PlayerConsume(hintCoin.ToString(), price.ToString());
            ReportDataManager.PostUseHint_new(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString(), "hint1");
            Sound.instance.Play(Sound.Others.Usehint);

            ReportDataManager.PlaySceneHintButtonClick(payType);
            // Counted for every successful hint, free or paid.
            PlayerInfoUtils.usehint_All++;
        }
        else
        {
            // Out of coins and free uses: free-tag players may get a promote dialog. Otherwise a
            // coins reward video replaces the current dialog.
            CPlayerPrefs.SetBool("shop_open_hint", true);

            bool isPromoteShow = false;
            bool isNormal = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag.Equals(PlayerTagEnum.user_free.ToString());
            if (isNormal)
            {
                isPromoteShow = PromoteController.Instance.ShowPromoteDialog();
            }

            if (!isPromoteShow)
            {
                Debug.Log("+++ NormalHintClick.Shop");
                AdVedioCallBack.videoType = AdVedioCallBack.Video.Coins;
                DialogController.instance.ShowDialog(DialogType.RewardVideoDialog, DialogShow.REPLACE_CURRENT);
            }
            ReportDataManager.FirstNoCoin();
            Sound.instance.PlayButton(Sound.Button.Default);
        }
    }

    /// <summary>
    /// Same countdown as the multi-cell hint, but for HintHalfTime. An expired sale is cleared
    /// before the full cost is restored and the badge hidden, and the returned span feeds
    /// HintHalfComp's clock.
    /// </summary>
    public override System.TimeSpan CheckHintHalf()
    {
        var nowTime = System.DateTime.Now;
        var hintTime = AppFacade.Instance.GetDataManager().SkillData.HintHalfTime;

        var timeSpan = hintTime.Subtract(nowTime);
        if (timeSpan.TotalSeconds > 0)
        {
            _hintHalfComp.ShowHintHalf();
        }
        else
        {
            AppFacade.Instance.GetDataManager().SkillData.ClearHintHalfTime();

            var cost = AppFacade.Instance.GetDataManager().SkillData.NormalHintCost;
            _hintHalfComp.hintCost = cost;
            _hint_Cost.text = cost.ToString();

            _hintHalfComp.HideHintHalf();
        }

        return timeSpan;
    }
}
