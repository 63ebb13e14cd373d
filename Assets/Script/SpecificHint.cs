/*
 * Runs a hint mode in which the player picks one unshown cell and, after confirming, has it
 * revealed. The use is paid from a stored use count, from coins, or not at all during freeTime.
 * SpecificHintClick opens the mode: it locks line drawing, fades in an overlay and highlights the
 * unshown cells from the game's cell list. SpecificHintSelect marks one cell and shows the confirm
 * box, and YesButtonClick charges for and reveals it. Yes, No (outside freeTime) and Escape all
 * end in CancelSpecificStatus, which restores input, the overlay and cell materials. The cost
 * display switches between the remaining count, the coin price and a half-price component, all
 * read from SkillData, and a static hintFlag lets other code queue a display refresh for the next
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpecificHint : HintBase
{
    #region Parameters
    public LevelMaster _levelMaster;
    public Transform specificHintPack;
    public Transform wordRegion;
    public GameObject _confirmBox;
    public RawImage _rawImage;
    public RawImage _rawImageslice;
    public Text _chooseALetter;
    public Text _hint_Cost;
    public Material HighLightMaterial;
    public Transform _hintTrans;
    public GameObject SpecificHintEffect;
    public bool freeTime;
    private Cell selectedCell;
    private System.Collections.Generic.List<Cell> cellsHad = new System.Collections.Generic.List<Cell>();
    private Tweener rawImageFadeTween;
    public bool isActive = false;
    private GameObject specificSelectEffect = null;
    #endregion

    /// <summary>
    /// Reads and writes the remaining use count directly in SkillData; the setter also updates the
    /// count label, so decrementing through this property keeps the label and the data in step.
    /// </summary>
    private int _hintCount
    {
        get
        {
            return AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount;
        }
        set
        {
            AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount = value;
            _remainCount.text = value.ToString();
        }
    }

    /// <summary>
    /// Polled and cleared in Update, which then calls CheckRemainCount, so setting it true anywhere
    /// queues exactly one refresh on the next frame.
    /// </summary>
    public static bool hintFlag =false;

    /// <summary>
    /// Fills the cost fields from SkillData, then chooses the display: with no uses left it shows
    /// the coin or half-price state, otherwise the count with coins hidden.
    /// </summary>
    public override void InitStatus()
    {
        base.InitStatus();
        int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
        _hintHalfComp.coinCost.text = cost.ToString();
        _hintHalfComp.hintCost = cost;
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount;
        if (remainCount<1)
        {
            //现金
            WithoutRemainCountStatus();
        }
        else
        {
            //次数
            InitRemainCount();
        }
    }

    /// <summary>
    /// Only the label and the coin object change here; _skillCountObject keeps whatever visibility
    /// it already has.
    /// </summary>
    private void InitRemainCount()
    {
        _remainCount.text = AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount.ToString();
        _coinsObject.SetActive(false);
    }

    /// <summary>
    /// Swaps the count display for the coin display, then lets CheckHintHalfStatus decide whether
    /// the half-price component replaces the plain coin price.
    /// </summary>
    private void WithoutRemainCountStatus()
    {
        _coinsObject.SetActive(true);
        _skillCountObject.SetActive(false);
        CheckHintHalfStatus();
    }

    public void CheckRemainCount()
    {
        Debug.Log("+++ CheckRemainCount");
        int remainCount = AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount;
        // This hides the coin display and shows the count. With no uses left it leaves the current
        // display as it is.
        if (remainCount > 0)
        {
            _remainCount.text = remainCount.ToString();
            _coinsObject.SetActive(false);
            _skillCountObject.SetActive(true);
        }

        // The cost fields are refreshed whatever the count is, so a price change in SkillData
        // shows up even while the count display is visible.
        int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
        _hintHalfComp.hintCost = cost;
        _hint_Cost.text = cost.ToString();
    }

    public void CheckHintHalfStatus()
    {
        Debug.Log("+++ CheckHintHalfStatus");
        // Coins are hidden first and shown again below only outside half-price time when no uses
        // remain.
        _coinsObject.SetActive(false);

        int remainCount = AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount;
        bool isHalfTime=AppFacade.Instance.GetDataManager().SkillData.IsSpecificHintHalfTime();
        // Half price applies only when no stored uses are left; for example, remainCount 2 during
        // half-price time disables the half component and shows the normal cost text.
        if (isHalfTime && remainCount < 1)
        {
            _hintHalfComp.enabled = true;
            _hintHalfComp.ShowHintHalf();
        }
        else
        {
            _hintHalfComp.enabled = false;
            _coinsObject.SetActive(remainCount < 1);
        }

        int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
        // The empty cost text leaves the price display to the half-price component.
        _hint_Cost.text = (isHalfTime && remainCount < 1) ? "" : cost.ToString();
        _hintHalfComp.hintCost = cost;
    }

    #region CONFIRM
    /// <summary>
    /// Relies on SpecificHintSelect having set selectedCell, which the confirm box being visible
    /// implies, since selectedCell is used without a null check.
    /// </summary>
    public void YesButtonClick()
    {
        Debug.Log("+++ YesButtonClick");
        // Starts as COSTCOINS, becomes SALE during half-price time, then FREE if a stored use is
        // spent; during freeTime nothing is charged, but the report still gets COSTCOINS or SALE.
        HintPayType payType = HintPayType.COSTCOINS;
        StatusHighLight(false);
        Sound.instance.PlayButton(Sound.Button.Default);

        int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
        //如果是半价就改变下报表内容
        if (AppFacade.Instance.GetDataManager().SkillData.IsSpecificHintHalfTime())
        {
            payType = HintPayType.SALE;
        }
        //如果不是第一次使用，次数大于0 或者coins大于价钱
        if (!freeTime)
        {
            if (AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount > 0)
            {
                payType = HintPayType.FREE;
                // Goes through the _hintCount setter so the label updates too; when the count
                // reaches 0 the button switches to the coin or half-price display.
                _hintCount -= 1;
                if (_hintCount < 1)
                {
                    WithoutRemainCountStatus();
                }
            }
            else
            {
                // With no stored uses, SpecificHintCost is debited from the coin balance.
                AppFacade.Instance.GetDataManager().CurrencyData.DebitBalance(cost);
            }
        }
        ReportDataManager.GamePlayBtnHintConfirm(payType);
        ReportDataManager.Hint2_teach_confirm();
        
        Sound.instance.Play(Sound.Others.Usehint, 1);
        // The hint animation plays toward _hintTrans, then the cell is marked shown and passed to
        // the game, and only afterwards is the mode closed, because closing clears selectedCell.
        selectedCell.ShowHint(_hintTrans, HintType.SpecificHint);
        selectedCell.SetHintShown();
        LevelMaster.instance.gamePtr.HintCellOpt(selectedCell);
        CancelSpecificStatus();
    }

    /// <summary>
    /// During freeTime the mode stays open, so the player has to confirm; outside it, the mode
    /// closes.
    /// </summary>
    public void NoButtonClick()
    {
        Debug.Log("+++ NoButtonClick");
        StatusHighLight(false);
        Sound.instance.PlayButton(Sound.Button.Default);
        if (!freeTime)
        {
            CancelSpecificStatus();
        }
    }
    #endregion
    /// <summary>
    /// Undoes what SpecificHintClick and SpecificHintSelect set up, and also runs on Escape and on
    /// a second click of the hint button.
    /// </summary>
    private void CancelSpecificStatus()
    {
        StatusHighLight(false);
        // At absolute level 4, closing the mode also resets the user guide and clears freeTime, so
        // the free use lasts for that one opening only.
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel == 4)
        {
            LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.None);
            freeTime = false;
        }
        if (selectedCell != null)
        {
            if (specificSelectEffect != null)
            {
                ObjectPool.instance.SpecificSelectEffectPool.Recycle(specificSelectEffect);
                specificSelectEffect = null;
            }
            selectedCell = null;
        }
        isActive = false;
        _levelMaster.gamePtr._pan.lineDrawer.canControl = true;

        _chooseALetter.enabled = false;
        SpecificHintEffect.SetActive(false);
        _rawImage.enabled = false;
        // If the fade-in is still running, it is killed and the overlay is set to 0.588 alpha, so
        // the fade-out always starts from the same value.
        if (rawImageFadeTween != null)
        {
            rawImageFadeTween.Kill(false);
            _rawImageslice.SetColorAlpha(0.588f);
            _rawImageslice.enabled = true;
        }
        // The overlay is disabled once it is fully transparent; the tween is kept so a later open
        // can kill it.
        rawImageFadeTween = _rawImageslice.DOFade(0, 0.8f).OnComplete(delegate { _rawImageslice.enabled = false; });
        _confirmBox.SetActive(false);
        // Resets every cell in the last opened list, including cells that were never highlighted,
        // by clearing their material.
        foreach (var item in cellsHad)
        {
            item.ExitSpecificHintStatus();
            item.image.material = null;
        }
        StaticUI.Instance.isSpecialHintShowing=false;
    }

    /// <summary>
    /// Acts as a toggle: a click while active closes the mode. StatusHighLight(true) runs first in
    /// every case, and on the close path CancelSpecificStatus undoes it.
    /// </summary>
    public void SpecificHintClick()
    {
        StatusHighLight(true);
        if (isActive)
        {
            isActive = false;
            CancelSpecificStatus();
            return;
        }
        int Coin = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
        // Opens only with freeTime or a stored use; with exactly zero uses it instead shows the
        // reward-video dialog for unlocking a hint.
        if (freeTime || AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount > 0)
        {
            isActive = true;
            _chooseALetter.enabled = true;
            _levelMaster.gamePtr._pan.lineDrawer.canControl = false;
            _rawImage.enabled = true;
            // Mirrors the cancel path: a running fade-out is killed and the overlay reset to
            // transparent before it fades in to 0.588 over 0.3 s.
            if (rawImageFadeTween != null)
            {
                rawImageFadeTween.Kill(false);
                _rawImageslice.SetColorAlpha(0f);
                _rawImageslice.enabled = false;
            }
            _rawImageslice.enabled = true;
            rawImageFadeTween = _rawImageslice.DOFade(0.588f, .3f);

            SpecificHintEffect.SetActive(true);

            // Refreshed on every open. Select and Cancel iterate this list; before the first open it
            // is empty.
            cellsHad = _levelMaster.gamePtr.GetCellsHad();
            foreach (var item in cellsHad)
            {
                // Only unshown cells enter selection state and get the highlight material.
                if (!item.isShown)
                {
                    item.EnterSpecificStatus();
                    item.image.material = HighLightMaterial;
                }
            }
            Sound.instance.Play(Sound.Others.SpecificHint, 1);
            ReportDataManager.PostUseHint_new(AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel.ToString(), "hint2");
        }
        else if (AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount == 0)
        {
            AdVedioCallBack.videoType = AdVedioCallBack.Video.UnlockHint;
            DialogController.instance.ShowDialog(DialogType.RewardVideoDialog, DialogShow.REPLACE_CURRENT, null);
            Sound.instance.PlayButton(Sound.Button.Default);
        }
        ReportDataManager.GamePlayBtnHintSpecific();
        // Set on both branches, so Update's Escape check treats the mode as showing until
        // CancelSpecificStatus clears the flag.
        StaticUI.Instance.isSpecialHintShowing = true;
    }

    /// <summary>
    /// Moves the word region and the hint pack into the group drawn above the overlay, or returns
    /// them to the base group.
    /// </summary>
    private void StatusHighLight(bool isHighLight)
    {
        if (isHighLight)
        {
            _levelMaster.JoinPriorUIGroup(wordRegion);
            _levelMaster.JoinPriorUIGroup(specificHintPack);
        }
        else
        {
            _levelMaster.JoinBaseUIGroup(wordRegion);
            _levelMaster.JoinBaseUIGroup(specificHintPack);
        }
    }

    /// <summary>
    /// When the selection changes, the previous cell goes back into selection state and its marker
    /// is recycled before the new cell is set up.
    /// </summary>
    public void SpecificHintSelect(Cell cell)
    {
        if (selectedCell != null)
        {
            selectedCell.EnterSpecificStatus();
            if (specificSelectEffect != null)
            {
                specificSelectEffect.SetActive(false);
                ObjectPool.instance.SpecificSelectEffectPool.Recycle(specificSelectEffect);
                specificSelectEffect = null;
            }
        }
        foreach (var item in cellsHad)
        {
            item.ActiveSpecificEffect(false);
        }
        _chooseALetter.enabled = false;
        selectedCell = cell;
        cell.ExitSpecificHintStatus();
        specificSelectEffect = ObjectPool.instance.SpecificSelectEffectPool.Allocate();
        specificSelectEffect.transform.SetParent(cell.transform);
        specificSelectEffect.transform.localPosition = Vector3.zero;
        // Scales the marker relative to an 80-unit cell; for example, a _cellSize of 160 gives a
        // scale of 2.
        specificSelectEffect.transform.localScale = Vector3.one * (cell._cellSize / 80);
        specificSelectEffect.SetActive(true);
        _confirmBox.SetActive(true);
        Sound.instance.Play(Sound.Others.SpecificChangeCell,1);
    }

    /// <summary>
    /// Returns the time left until SpecificHintHalfTime, for example 90 s if it ends 90 s from now.
    /// A positive value keeps the half-price component shown; otherwise the full price is restored
    /// and the stored end time is cleared.
    /// </summary>
    public override System.TimeSpan CheckHintHalf()
    {
        System.DateTime CurrentTime=System.DateTime.Now;
        System.DateTime AverageTime = AppFacade.Instance.GetDataManager().SkillData.SpecificHintHalfTime;
        System.TimeSpan HalfRemindTime=AverageTime.Subtract(CurrentTime);
        if(HalfRemindTime.TotalSeconds>0)
        {
            _hintHalfComp.ShowHintHalf();
        }
        else
        {
            int cost = AppFacade.Instance.GetDataManager().SkillData.SpecificHintCost;
            _hintHalfComp.hintCost = cost;
            _hint_Cost.text = cost.ToString();
            _hintHalfComp.HideHintHalf();
            AppFacade.Instance.GetDataManager().SkillData.ClearSpecificHintHalfTime();
        }
        return HalfRemindTime;
    }

    private void Update()
    {
        
        // Escape closes the mode only while it is flagged as showing, and it is ignored while the
        // user guide is showing.
        if (StaticUI.Instance.isSpecialHintShowing && Input.GetKeyDown(KeyCode.Escape) && StaticUI.Instance.isUserGuideShowing == false) 
        {
            CancelSpecificStatus();
        }
        if (hintFlag) 
        {
            hintFlag = false;
            CheckRemainCount();
        }
    }
}
