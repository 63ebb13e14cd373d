using UnityEngine;

/// <summary>
/// item在关卡中出现的类型  
/// </summary>
public enum ItemType {
    /// <summary>
    /// star is 0 and the default for an unset item type.
    /// </summary>
    star,
    butterfly
}
