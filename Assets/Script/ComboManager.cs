using UnityEngine;
using FenbeTor;
using UnityEngine.UI;

/// <summary>
/// Tracks the run of consecutive combos, shows praise while the run is above 1, and awards extra
/// score when a single call covers several combos.
/// </summary>
public class ComboManager : MonoBehaviour
{
    public Compliment _compliment;
    public ComboBGEffect _comboBGEffect;

    private int _comboNum;
    private bool isComboStatus;

    public void Combo()
    {
        Combo(1);
    }

    public void Combo(int times)
    {
        // With times = 3 and a previous count of 2, _comboNum becomes 5. The loop then adds
        // tempValue 2 and 3, giving acceptCount 5 and an extra score of 2 + 5 = 7. Each tempValue
        // is capped at 6.
        _comboNum += times;
        if (_comboNum > 1)
        {
            isComboStatus = true;
            _compliment.Show(_comboNum);
            _compliment.showComboNum(_comboNum);
            _comboBGEffect.ShowComboBGEffect(true, _comboNum);
        }

        if (times > 1)                          //列数不大于1的时候不加分
        {
            int exCount = times - 1;
            int acceptCount = 0;
            for (int i = 0; i < times- 1; i++)
            {
                int tempValue = _comboNum - times + i;

                if (tempValue > 6)
                    tempValue = 6;

                acceptCount += tempValue;
            }

            PlayerScore.GetExtraScores(exCount+acceptCount);
        }

        // On the first combo this passes -1 and on the second 0, because the progress is _comboNum
        // - 2.
        AppFacade.Instance.GetDataManager().CurrentActivityData.PlayerIncreaseActivityProgress(ActivityEnum.Combo, _comboNum - 2);
        ReportDataManager.Combo(_comboNum);
    }

    /// <summary>
    /// The praise of the current run: Good for two words in a row up to Outstanding.
    /// </summary>
    public complimentPack.Type animIndex
    {
        get { return (complimentPack.Type)Mathf.Clamp(_comboNum - 2, 0, (int)complimentPack.Type.Outstanding); }
    }

    /// <summary>
    /// Shows the praise for a run of the given length without counting it; a single word shows
    /// nothing.
    /// </summary>
    public void Show(int times)
    {
        if (times > 1)
        {
            _compliment.Show(times);
        }
    }

    public bool IsComboStatus()
    {
        return isComboStatus;
    }

    public void BreakCombo()
    {
        isComboStatus = false;
        _comboNum = 0;
        _comboBGEffect.ShowComboBGEffect(false, 0);
    }
}
