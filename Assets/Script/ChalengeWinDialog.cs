/*
 * Dialog with only the base start behaviour; OnContinue does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChalengeWinDialog : Dialog
{
    protected override void Start()
    {
        base.Start();
    }

    public void OnContinue()
    {

    }
}
