/*
 * Start is overridden empty, so the Dialog base Start never runs here.
 */
using UnityEngine;

public class DailySignHelpDialog : Dialog
{
    protected override void Start()
    {
    }
}
