using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A found extra word that flies to the bonus box (see ExtraWordComponent.TextFly).
/// </summary>
public class FlyText : MonoBehaviour
{
    public Text wordText;
    public GameObject effects;

    /// <summary>
    /// Shows the word, scaled down when its letters (about one font size wide each) would be wider
    /// than maxWidth.
    /// </summary>
    public void SetWord(string word, float maxWidth)
    {
        wordText.text = word.ToUpper();
        float width = word.Length * wordText.fontSize;
        if (width > maxWidth && maxWidth > 0f)
        {
            wordText.transform.localScale = Vector3.one * (maxWidth / width);
        }
        effects.SetActive(false);
    }

    /// <summary>
    /// Moves to the middle of its parent, then calls onCenter and onLeave.
    /// </summary>
    public void DoGoCenter(Action onCenter, Action onLeave)
    {
        transform.DOLocalMove(Vector3.zero, 0.4f).OnComplete(() =>
        {
            onCenter();
            onLeave();
        });
    }

    public void ShowEffects()
    {
        effects.SetActive(true);
    }

    public void EffectDoRotate()
    {
        effects.transform.DORotate(new Vector3(0f, 0f, 360f), 0.6f, RotateMode.FastBeyond360);
    }

    /// <summary>
    /// Shrinks away at the end of the flight and is destroyed.
    /// </summary>
    public void EffectDoScaleZero()
    {
        transform.DOScale(0f, 0.2f).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
