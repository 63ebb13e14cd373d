/*
 * Coordinates the three hint buttons. InitStatus sets them up. Global events for sale time or
 * added free uses are routed to the matching button's CheckHintHalfStatus or CheckRemainCount.
 * Listeners added in Start are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using EventUtil;

public class SkillManager : MonoBehaviour
{
    public NormalHint _normalHint;
    public SpecificHint _specificHint;
    public MultiHint _multiHint;

    public GameObject BackSkill;

    private bool skillReady;

    private void Start()
    {
        EventDispatcher.AddEventListener(GlobalEvents.AddHintHalfTime, OnAddHintHalfTime);
        EventDispatcher.AddEventListener(GlobalEvents.AddSpecificHintHalfTime, OnSpecificHintHalfTime);
        EventDispatcher.AddEventListener(GlobalEvents.AddMultiHintHalfTime, OnMultiHintHalfTime);
        EventDispatcher.AddEventListener(GlobalEvents.AddNormalHintCount, OnAddNormalHintCount);
        EventDispatcher.AddEventListener(GlobalEvents.AddSpecificHintCount, OnAddSpecificHintCount);
        EventDispatcher.AddEventListener(GlobalEvents.AddMultiHintCount, OnAddMultiHintCount);
        EventDispatcher.AddEventListener<bool>(GlobalEvents.HideSkills, HideSkills);
    }

    /// <summary>
    /// Removes the same seven listeners so events raised after destruction don't reach this object.
    /// </summary>
    private void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.AddHintHalfTime, OnAddHintHalfTime);
        EventDispatcher.RemoveEventListener(GlobalEvents.AddSpecificHintHalfTime, OnSpecificHintHalfTime);
        EventDispatcher.RemoveEventListener(GlobalEvents.AddMultiHintHalfTime, OnMultiHintHalfTime);
        EventDispatcher.RemoveEventListener(GlobalEvents.AddNormalHintCount, OnAddNormalHintCount);
        EventDispatcher.RemoveEventListener(GlobalEvents.AddSpecificHintCount, OnAddSpecificHintCount);
        EventDispatcher.RemoveEventListener(GlobalEvents.AddMultiHintCount, OnAddMultiHintCount);
        EventDispatcher.RemoveEventListener<bool>(GlobalEvents.HideSkills, HideSkills);
    }

    public void InitStatus()
    {
        _normalHint.InitStatus();
        // The specific and multi hints appear from unlock level 4 on; at 3 or below they are
        // deactivated and not initialised.
        if (AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel > 3)
        {
            _specificHint.InitStatus();
            _multiHint.InitStatus();
        }
        else
        {
            _specificHint.gameObject.SetActive(false);
            _multiHint.gameObject.SetActive(false);
        }
        // Set last, so SkillReady stays false until the buttons have been set up or hidden.
        skillReady = true;
    }

    /// <summary>
    /// True once InitStatus has set up the hint buttons.
    /// </summary>
    public bool SkillReady()
    {
        return skillReady;
    }

    /// <summary>
    /// Sale-time events only re-check whether the badge should be enabled; the badge then reads the
    /// end time itself.
    /// </summary>
    private void OnAddHintHalfTime()
    {
        _normalHint.CheckHintHalfStatus();
    }

    private void OnSpecificHintHalfTime()
    {
        _specificHint.CheckHintHalfStatus();
    }

    private void OnMultiHintHalfTime()
    {
        _multiHint.CheckHintHalfStatus();
    }

    /// <summary>
    /// Count events refresh the free-use display and the cost texts.
    /// </summary>
    private void OnAddNormalHintCount()
    {
        _normalHint.CheckRemainCount();
    }

    private void OnAddSpecificHintCount()
    {
        _specificHint.CheckRemainCount();
    }

    private void OnAddMultiHintCount()
    {
        _multiHint.CheckRemainCount();
    }

    /// <summary>
    /// The flag is passed straight through: true shows BackSkill, false hides it.
    /// </summary>
    private void HideSkills(bool showOrDisable)
    {
        BackSkill.SetActive(showOrDisable);
    }
}
