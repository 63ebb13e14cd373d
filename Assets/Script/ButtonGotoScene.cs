/*
 * Loads a scene by build index, optionally through the screen fader. This happens on click, or
 * when the chosen key is pressed while no dialog is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonGotoScene : MyButton
{
    public int sceneIndex;
    public bool useScreenFader;
    public bool useKeyCode;
    public KeyCode keyCode;

    public override void OnButtonClick()
    {
        base.OnButtonClick();

        CUtils.LoadScene(sceneIndex, useScreenFader);
    }

    void Update()
    {
        if (useKeyCode && Input.GetKeyDown(keyCode) && !DialogController.instance.IsDialogShowing())
        {
            OnButtonClick();
        }
    }
}
