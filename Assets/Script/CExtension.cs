/*
 * Static extension helpers for Unity UI text, graphics and transforms. Each setter reads a struct
 * property, changes one component and assigns the whole value back, so the other components stay
 * as they were. The text helpers write formatted strings, and GetMiddlePoint forwards to CUtils.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public static class CExtension
{
    /// <summary>
    /// Does nothing if the object has no Text component.
    /// </summary>
    public static void SetText(this GameObject obj, string value)
    {
        Text text = obj.GetComponent<Text>();
        if (text != null)
        {
            text.text = value;
        }
    }

    public static void SetText(this Text objText, string value)
    {
		objText.text = value;
	}
		
    /// <summary>
    /// time is in seconds and hours are dropped. For example, 3725 shows preFix plus "02:05".
    /// </summary>
    public static void SetTimeText(this Text text, string preFix, int time)
    {
        // Minutes and Seconds are parts of the span, not totals, so whole hours are dropped
        // instead of being added to the minutes. D2 pads each part to two digits.
        TimeSpan timeSpan = TimeSpan.FromSeconds(time);
        text.text = preFix + string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
    }

    public static void SetColorAlpha(this Graphic graphic, float alpha)
    {
        // Color is a struct, so the change takes effect only once the changed copy is assigned
        // back to graphic.color.
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    public static void SetLocalX(this Transform transform, float x)
    {
        // Same copy-and-assign pattern as SetColorAlpha, because Vector3 is a struct returned by
        // value.
        Vector3 position = transform.localPosition;
        position.x = x;
        transform.localPosition = position;
    }

    public static void SetLocalY(this Transform transform, float y)
    {
        Vector3 position = transform.localPosition;
        position.y = y;
        transform.localPosition = position;
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        Vector3 scale = transform.localScale;
        scale.x = x;
        transform.localScale = scale;
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        Vector3 scale = transform.localScale;
        scale.y = y;
        transform.localScale = scale;
    }

    public static void SetRectTransformLocalX(this RectTransform rectTransform, float x)
    {
        // Uses anchoredPosition, which is measured from the anchors, unlike the localPosition used
        // by SetLocalX.
        Vector2 position = rectTransform.anchoredPosition;
        position.x = x;
        rectTransform.anchoredPosition = position;
    }

    /// <summary>
    /// See CUtils.GetMiddlePoint.
    /// </summary>
    public static Vector3 GetMiddlePoint(this Vector3 begin, Vector3 end, float delta = 0f)
    {
        return CUtils.GetMiddlePoint(begin, end, delta);
    }
}
