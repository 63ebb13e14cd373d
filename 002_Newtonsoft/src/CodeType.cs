using UnityEngine;

public enum CodeType
{
    /// <summary>
    /// This is the only member, so every CodeType value, including the default, is coins.
    /// </summary>
    coins
}
