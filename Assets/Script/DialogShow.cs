using UnityEngine;

public enum DialogShow {
    /// <summary>
    /// This value is 0, so an unset field uses this mode.
    /// </summary>
    DONT_SHOW_IF_OTHERS_SHOWING, //当前已经有一个弹出框出来了， 不显示

    REPLACE_CURRENT, //替换当前弹出框

    STACK, // 放在栈顶，当放弃后，继续显示放弃的界面

    SHOW_PREVIOUS, /** Hides the current dialog and shows the previous (stored) dialog. */

    OVER_CURRENT  // 覆盖当前弹出
}
