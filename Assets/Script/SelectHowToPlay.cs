/*
 * Menu of three button handlers, each opening one help dialog through DialogController's default
 * show mode.
 */
using UnityEngine;

public class SelectHowToPlay : Dialog
{
    public void OpenHowToPlayDialog()
    {
        DialogController.instance.ShowDialog(DialogType.HowtoPlay);
    }
    public void OpenSpecialLevelDialog()
    {
        DialogController.instance.ShowDialog(DialogType.SpecialLevelDialog);
    }
    public void OpenBonusWorldDialog()
    {
        DialogController.instance.ShowDialog(DialogType.BonusWordDialog);
    }
}
