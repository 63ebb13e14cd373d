/*
 * Steps the player through the specific-hint skill with three boards and a pointing hand.
 * ButtonClick uses the hint, closes the first board and opens the second. The SelectACell event
 * then closes the second board, opens the third, blocks the confirm dialog's cancel button and
 * points the hand at its yes button. CloseBaseBoard finally closes the third board and deactivates
 * the guide. Disabling restores the cancel button, rechecks the hint-half state and shows the
 * skill count again when charges remain.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// v.0.5.2 - Specific hint功能新手引导
/// </summary>
public class GuideSpecificHint : NoviceGuide
{
    public GameObject firstBoard;//第一个框
    public GameObject secondBoard;
    public GameObject thirdBoard;
    public GameObject hand;
    public Button GuideButton;
    public Button _confirmCancelButton;
    public RawImage _rawImage;

    public SkillManager _skillManager;

    public Transform _confirmBoxYesTrans;
    public Transform _specificHintTrans;

    private void Start()
    {
        // The guide listens for cell selection from Start until OnDisable.
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.SelectACell,OnSelectACell);
    }

    private void OnDisable()
    {
        _confirmCancelButton.interactable = true;
        _skillManager._specificHint.CheckHintHalfStatus();
        int specificHintCount = AppFacade.Instance.GetDataManager().SkillData.SpecificHintRemainCount;
        if (specificHintCount > 0)
        {
            _skillManager._specificHint._skillCountObject.SetActive(true);
        }
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.SelectACell, OnSelectACell);
    }

    //收回第三个Guide框
    public override void CloseBaseBoard()
    {
        thirdBoard.GetComponent<Animator>().SetTrigger("close");
        
        hand.SetActive(false);
        
        // The guide deactivates after hidingAnimation's length so the close animation can finish
        // first.
        Timer.Schedule(this, hidingAnimation.length, () =>
        {
            gameObject.SetActive(false);
        });
    }

    public void InitData()
    {
        // The hint-half view and the count badge are hidden while the guide runs; OnDisable shows
        // the badge again if any charges remain.
        _skillManager._specificHint._hintHalfComp.HideHintHalf();
        _skillManager._specificHint._skillCountObject.SetActive(false);
    }

    private void OnSelectACell()
    {
        // Unity's object check skips a board that is unassigned or destroyed.
        if (secondBoard)
        {
            secondBoard.GetComponent<Animator>().SetTrigger("close");
            
            Timer.Schedule(this, hidingAnimation.length, () =>
            {
                secondBoard.SetActive(false);
            });
        }
        
        if (thirdBoard)
        {
            thirdBoard.SetActive(true);
            _confirmCancelButton.interactable = false;
            
            hand.SetActive(true);
            hand.transform.position = _confirmBoxYesTrans.position;
        }
    }
    
    public void ButtonClick()
    {
        // freeTime is raised just before SpecificHintClick runs. GuideButton is then disabled so
        // the guided click can happen only once.
        _skillManager._specificHint.freeTime = true;
        _skillManager._specificHint.SpecificHintClick(); 
        GuideButton.interactable = false;
        
        //只剩两个框了
        if (firstBoard)
        {
            firstBoard.GetComponent<Animator>().SetTrigger("close");
            
            Timer.Schedule(this, hidingAnimation.length, () =>
            {
                firstBoard.SetActive(false);
            });
            hand.SetActive(false);
        }

        if (secondBoard)
        {
            _rawImage.enabled = false;
            secondBoard.SetActive(true);
        }
        ReportDataManager.Hint2_teach_use();
    }
}
