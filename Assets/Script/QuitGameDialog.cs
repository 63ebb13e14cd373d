/*
 * Routes the Yes button of the inherited yes/no dialog to quitting the application.
 */
using UnityEngine;

public class QuitGameDialog : YesNoDialog
{
    protected override void Start()
    {
        base.Start();
        onYesClick = Quit;
    }

    private void Quit() {
        Application.Quit();
    }
}
