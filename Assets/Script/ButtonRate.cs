/*
 * Adds nothing to the shared click handling of the base button.
 */
using UnityEngine;

public class ButtonRate : MyButton
{
    public override void OnButtonClick()
    {
        base.OnButtonClick();
    }
}
