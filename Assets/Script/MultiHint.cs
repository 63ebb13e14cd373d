/*
 * Drives the button that reveals one cell of every unfound answer at once. InitStatus and the
 * Check methods sync the lock, free-count, coin-cost and half-price UI from SkillData.
 * MultiHintClick pays with a free use first and coins otherwise, marks the revealed cells and
 * hands them to the game as one list. When neither coins nor free uses are available it sends the
 * player to a promote or shop dialog. HintHalfComp polls CheckHintHalf, which ends the sale once
 * its time has passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiHint : HintBase
{
    public LevelMaster _levelMaster;
    public Transform _hintTrans;
    public GameObject _hintClickEffect;

    public Text _hint_Cost;
    public Color unlockColor;

    public UnityEngine.UI.Image unlockImage;
    public UnityEngine.UI.Image hintImage;

    /// <summary>
    /// Cells revealed by the latest click; cleared at the start of each click and passed to
    /// HintCellOpt.
    /// </summary>
    List<Cell> tempCellList = new List<Cell>();
    /// <summary>
    /// Fetched from the game on each successful click, keyed by answer index.
    /// </summary>
    Dictionary<int, List<Cell>> cellsDictionary = null;
    List<int> answerHasFindIndex = null;
    private int _hintCount = 0;

    public override void InitStatus()
    {
        base.InitStatus();
        var cost = AppFacade.Instance.GetDataManager().SkillData.MultiHintCost;
        _hint_Cost.text = cost.ToString();
        _hintHalfComp.hintCost = cost;

        // Locked skill: show the lock image and tint the icon; a click then opens the guide dialog
        // instead of paying.
        if (!AppFacade.Instance.GetDataManager().SkillData.MultiHintUnlock)
        {
            unlockImage.enabled = true;
            hintImage.color = unlockColor;

        }


        int remainCount = AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount;
        if (remainCount < 1)
        {   
            WithoutRemainCountStatus();
        }
        else
        {
            InitRemainCount();
        }
    }

    /// <summary>
    /// Free uses left: hide the coin price, then set the count text when unlocked or hide the count
    /// as well while locked.
    /// </summary>
    private void InitRemainCount()
    {
        _coinsObject.SetActive(false);

        if (AppFacade.Instance.GetDataManager().SkillData.MultiHintUnlock)
        {
            _remainCount.text = AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount.ToString();
        }
        else
        {
            _skillCountObject.SetActive(false);
        }

    }

    /// <summary>
    /// No free uses: the coin price shows only once unlocked, the count is hidden, and the
    /// half-price badge may be turned on.
    /// </summary>
    private void WithoutRemainCountStatus()
    {
        if (AppFacade.Instance.GetDataManager().SkillData.MultiHintUnlock)
        {
            _coinsObject.SetActive(true);
        }
        else
        {
            _coinsObject.SetActive(false);
        }

        _skillCountObject.SetActive(false);

        CheckHintHalfStatus();
    }

    /// <summary>
    /// Runs when free uses are granted; shows the count again when above zero and refreshes the
    /// cost in both texts.
    /// </summary>
    public void CheckRemainCount()
    {
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount;
        if (remainCount > 0)
        {
            _skillCountObject.SetActive(true);
            _remainCount.text = remainCount.ToString();
            _coinsObject.SetActive(false);
        }
        var cost = AppFacade.Instance.GetDataManager().SkillData.MultiHintCost;
        _hintHalfComp.hintCost = cost;
        _hint_Cost.text = cost.ToString();
    }

    /// <summary>
    /// Enables the badge only during a sale with no free uses left; enabling starts HintHalfComp's
    /// countdown polling. It also refreshes the cost texts.
    /// </summary>
    public void CheckHintHalfStatus()
    {
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount;
        if (AppFacade.Instance.GetDataManager().SkillData.IsMultiHintHalfTime()
            && remainCount < 1)
        {
            _hintHalfComp.enabled = true;
        }

        var cost = AppFacade.Instance.GetDataManager().SkillData.MultiHintCost;
        _hint_Cost.text = cost.ToString();
        _hintHalfComp.hintCost = cost;
    }
    public void MultiHintClick()
    {
        var payType = HintPayType.COSTCOINS;


        //解锁
        if (!AppFacade.Instance.GetDataManager().SkillData.MultiHintUnlock)
        {
            // Locked: only the guide dialog opens; nothing is paid and the closing click sound is
            // skipped too.
            DialogController.instance.ShowDialog(DialogType.MultiHintGuideDialog);
            return;
        }

        int hintCoin = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        var price = AppFacade.Instance.GetDataManager().SkillData.MultiHintCost;

        // SALE only labels the report; the coins checked and charged are still MultiHintCost as
        // read above.
        if (AppFacade.Instance.GetDataManager().SkillData.IsMultiHintHalfTime())
        {
            payType = HintPayType.SALE;
        }

        _hint_Cost.text = price.ToString();
        tempCellList.Clear();
        // Free uses are enough on their own, for example 0 coins with 1 free use still reveals,
        // and the free use is spent instead of coins.
        if (hintCoin >= price || AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount > 0)
        {
            cellsDictionary = _levelMaster.gamePtr.GetCellsDictionary();
            answerHasFindIndex = _levelMaster.gamePtr.GetAnswerHasFindIndex();

            _hintCount++;

            _hintClickEffect.SetActive(true);

            Timer.Schedule(this, 2f, () =>
            {
                _hintClickEffect.SetActive(false);
            });

            // Assumes dictionary keys run 0..Count-1. Each answer not yet found gets its first
            // unshown cell revealed, and the break limits it to one cell per answer, so three
            // unfound answers reveal up to three cells.
            for (int i = 0; i < cellsDictionary.Count; i++)
            {
                if (!answerHasFindIndex.Contains(i))
                {
                    foreach (var cell in cellsDictionary[i])
                    {
                        if (!cell.isShown)
                        {
                            cell.ShowHint(_hintTrans, HintType.MultiHint);
                            cell.SetHintShown();
                            tempCellList.Add(cell);
                            break;
                        }
                    }
                }
            }

            // Free uses are spent before coins; when the last one goes, the button switches to the
            // coin-price view.
            if (AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount > 0)
            {
                payType = HintPayType.FREE;

                AppFacade.Instance.GetDataManager().SkillData.RemoveMultiHintCount(1);

                int aaaCount = AppFacade.Instance.GetDataManager().SkillData.MultiHintRemainCount;

                if (aaaCount < 1)
                {
                    WithoutRemainCountStatus();
                }
                _remainCount.text = aaaCount.ToString();
            }
            else
            {
                AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(price);
            }

            // Answers whose cells are all shown add nothing, so the list can be empty.
            if (tempCellList.Count > 0)
            {
                _levelMaster.gamePtr.HintCellOpt(tempCellList);
            }
            ReportDataManager.PostUseHint_new(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString(), "hint3");
            ReportDataManager.GamePlayBtnHintMulti(tempCellList.Count, payType);
        }
        else
        {
            // Out of coins and free uses: free-tag players may get a promote dialog first, and the
            // shop opens only if none was shown.
            CPlayerPrefs.SetBool("shop_open_hint", true);

            bool isPromoteShow = false;
            bool isNormal = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag.Equals(PlayerTagEnum.user_free.ToString());
            if (isNormal)
            {
                isPromoteShow = PromoteController.Instance.ShowPromoteDialog();
            }

            if (!isPromoteShow)
                DialogController.instance.ShowDialog(DialogType.Shop);

            ReportDataManager.FirstNoCoin();
        }

        // Reached after both the paid and the out-of-coins branches.
        Sound.instance.Play(Sound.Others.MultiHint);
    }

    /// <summary>
    /// Remaining sale time is the end time minus now. A positive span shows the badge. A zero or
    /// negative span restores the full cost, hides and disables the badge, and clears the stored
    /// time. The span is returned for HintHalfComp's clock.
    /// </summary>
    public override System.TimeSpan CheckHintHalf()
    {
        var nowTime = System.DateTime.Now;
        var hintTime = AppFacade.Instance.GetDataManager().SkillData.MultiHintHalfTime;

        var timeSpan = hintTime.Subtract(nowTime);
        if (timeSpan.TotalSeconds > 0)
        {
            _hintHalfComp.ShowHintHalf();
        }
        else
        {
            var cost = AppFacade.Instance.GetDataManager().SkillData.MultiHintCost;
            _hintHalfComp.hintCost = cost;
            _hint_Cost.text = cost.ToString();

            _hintHalfComp.HideHintHalf();
            AppFacade.Instance.GetDataManager().SkillData.ClearMultiHintHalfTime();
        }

        return timeSpan;
    }
}
