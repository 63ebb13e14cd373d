using System;
using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// 按钮音效
/// </summary>
public class ButtonSound : MonoBehaviour
{
    /// <summary>
    /// Clips for the button sounds chosen by Type.
    /// </summary>
    public AudioClip[] audioClips;

    /// <summary>
    /// 音效类型
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// Def is 0, the value an unset field takes.
        /// </summary>
        Def,
        Gratz,
    }
}
