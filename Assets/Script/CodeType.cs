using UnityEngine;

public enum CodeType
{
    /// <summary>
    /// The default value.
    /// </summary>
    coins,
    /// <summary>
    /// A gift code was accepted.
    /// </summary>
    Success
}
