using System;
using UnityEngine;

/// <summary>
/// A tab button of the map sidebar. ChangeButtonStatus flips toggle and tells the window on the
/// same object whether it is now the open tab (act_onfouce) or not (act_normal).
/// </summary>
public class SlideCaseButton : MonoBehaviour
{
    public bool toggle;

    public event Action act_normal;
    public event Action act_onfouce;

    public void ChangeButtonStatus()
    {
        toggle = !toggle;
        if (toggle)
        {
            if (act_onfouce != null)
            {
                act_onfouce();
            }
        }
        else if (act_normal != null)
        {
            act_normal();
        }
    }
}
