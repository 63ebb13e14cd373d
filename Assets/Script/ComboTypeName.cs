/*
 * Six combo grades in declared order, Good first and Outstanding last.
 */
using UnityEngine;

/// <summary>
/// 连击来的type
/// </summary>
public enum ComboTypeName
{
    Good,
    Great,
    Excellent,
    Amazing,
    Unbelievable,
    Outstanding
}
