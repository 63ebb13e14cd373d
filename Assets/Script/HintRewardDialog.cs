/*
 * Grants one normal hint through SkillData each time the dialog starts.
 */
using UnityEngine;
using UnityEngine.UI;
using EventUtil;

public class HintRewardDialog : Dialog
{
    void Start()
    {
        AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(1);
    }
}
