/*
 * Carries a Cell reference in AttachedCell, hidden from the Inspector, for objects handed out by
 * ItemPool.
 */
using UnityEngine;
using DG.Tweening;

public class PreCell : MonoBehaviour
{
    [HideInInspector]
    public Cell AttachedCell;
}
