/*
 * Moves the second extra-word icon onto the real icon's position when the guide starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BonusGuide : NoviceGuide
{
    public Transform extraWordIconTrans;
    public Transform fakeExtraWordIconTrans;
    
    public void InitGuide()
    {
        fakeExtraWordIconTrans.position = extraWordIconTrans.position;
    }


}
