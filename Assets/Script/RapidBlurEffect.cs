using UnityEngine;

/// <summary>
/// Blur image effect on the background camera; the blur grows with BlurSpreadSize and
/// DownSampleRate (BackgroundBlur drives both from 0 to 8).
/// </summary>
public class RapidBlurEffect : MonoBehaviour
{
    public float BlurSpreadSize;
    public float DownSampleRate;
}
