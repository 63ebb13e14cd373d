/*
 * Three vertical placements for a toast: high, middle or low.
 */
using UnityEngine;

public enum ToastPositionEnum
{
    high,
    middle,
    low,
}
