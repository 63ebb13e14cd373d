/*
 * Attached to each recycled row of a UIWarpContent. Setting Index moves the row to that index's
 * position, renames it and calls onInitializeItem, while ReInit calls onItemChange for the current
 * index.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 挂在循环项目上
/// </summary>
[DisallowMultipleComponent]
public class UIWarpContentItem : MonoBehaviour {
    private int index;
    private UIWarpContent warpContent;

    private void OnDestroy() {
        warpContent = null;
    }

    /// <summary>
    /// 该方法只能在初始化的时候调用，配合initializeItem使用
    /// </summary>
    public UIWarpContent WarpContent {
        set { this.warpContent = value; }
    }

    /// <summary>
    /// 重新初始化
    /// </summary>
    public void ReInit() {
        //该对象已经出现了，重新出现时候需要重新判断
        if (warpContent.onItemChange != null) {
            warpContent.onItemChange(this.gameObject, index);
        }
    }

    public int Index {
        get { return index; }
        // WarpContent must be assigned before Index, because the setter reads it.
        set {
            index = value;

            transform.localPosition = warpContent.getLocalPositionByIndex(index);
            // Indexes below ten get a leading zero, so 7 becomes "07" while 12 stays "12".
            name = index >= 10 ? "" + index : "0" + index;
            // A negative index still moves and renames the row but skips the fill callback.
            if (warpContent.onInitializeItem != null && index >= 0) {
                warpContent.onInitializeItem(this.gameObject, index);
            }
        }
    }

    IEnumerator ChangeName() {
        yield return new WaitForSeconds(0.04f);
        transform.localPosition = warpContent.getLocalPositionByIndex(index);
        name = index >= 10 ? "" + index : "0" + index;
    }

}
