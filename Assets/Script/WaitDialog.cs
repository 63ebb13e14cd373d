/*
 * A blocking wait dialog. StartWait optionally sets its text and stacks it through
 * DialogController. Close does nothing until EndWait sets endWait, so calling Close earlier leaves
 * it open.
 */
using UnityEngine;
using UnityEngine.UI;


public class WaitDialog : Dialog
{
    public Text LoadText;
    bool endWait = false;

    public override void Close()
    {
        if (endWait)
        {
            if (IsShowing())
            {
                base.Close();
            }
            else
            {
                // If it is not showing, it closes directly and still notifies onDialogClosed.
                DoClose();
                if (onDialogClosed != null)
                {
                    onDialogClosed(this);
                }
            }
        }
    }

    public void StartWait(string text = null)
    {
        if (LoadText != null && text != null)
        {
            LoadText.text = text;
            LoadText.gameObject.SetActive(true);
        }
        endWait = false;
        DialogController.instance.ShowDialog(this, DialogShow.STACK);
    }

    public void EndWait()
    {
        endWait = true;
        Close();
    }
}
