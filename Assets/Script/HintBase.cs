/*
 * Hint button base holding the half-price component and count and coin UI, with no-op InitStatus
 * and zero-countdown CheckHintHalf hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class HintBase : SkillBase
{
    public HintHalfComp _hintHalfComp;

    public Text _remainCount;
    public GameObject _skillCountObject;
    public GameObject _coinsObject;

    public virtual void InitStatus() { }

    public virtual TimeSpan CheckHintHalf()
    {
        return TimeSpan.Zero;
    }
}
