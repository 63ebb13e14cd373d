using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Horizontal pages side by side in content, one page as wide as this view.
/// </summary>
public class PageView : MonoBehaviour
{
    public RectTransform content;
    public Action<int> OnPageChanged;

    /// <summary>
    /// Shows the page at once.
    /// </summary>
    public void pageTo(int index)
    {
        content.localPosition = new Vector3(GetPageX(index), content.localPosition.y, content.localPosition.z);
        if (OnPageChanged != null)
        {
            OnPageChanged(index);
        }
    }

    public void PageToAnimation(int index, float duration)
    {
        content.DOLocalMoveX(GetPageX(index), duration);
    }

    private float GetPageX(int index)
    {
        return -index * ((RectTransform)transform).rect.width;
    }
}
