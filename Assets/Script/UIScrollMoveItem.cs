/*
 * Hides this object's children while it is scrolled off screen. On each scroll of the nearest
 * ScrollRect, it sets every child active or inactive according to XUtils.IsOutOfScreen for this
 * position with a margin of 100. The children are updated only on scroll events, not at Start.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIScrollMoveItem : MonoBehaviour
{
    private ScrollRect _scrollRect;
    // Use this for initialization
    void Start()
    {
        // GetComponentInParent searches this GameObject too before its ancestors.
        _scrollRect = GetComponentInParent<ScrollRect>();
        if (_scrollRect != null)
        {
            _scrollRect.onValueChanged.AddListener(OnValueChanged);
        }
    }
 
    void OnDestroy()
    {
        if (_scrollRect != null)
        {
            // Unsubscribing stops a ScrollRect that outlives this item from calling into a
            // destroyed item.
            _scrollRect.onValueChanged.RemoveListener(OnValueChanged);
        }
    }
 
    public void OnValueChanged(Vector2 value)
    {
        // A destroyed transform evaluates false through Unity's bool conversion, so the position
        // is not read.
        if (transform)
        {
            SetChildActive(!XUtils.IsOutOfScreen(transform.position, 100));
        }
    }
 
    void SetChildActive(bool isActive)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            // Every child receives the same state; this object itself stays active.
            transform.GetChild(i).gameObject.SetActive(isActive);
        }
    }
}
