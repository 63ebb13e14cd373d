/*
 * Button handler that quits the application; Application.Quit has no effect in the editor.
 */
using UnityEngine;

public class QuitDialog : Dialog
{
    public void OnQuit()
    {
        Application.Quit();
    }
}
