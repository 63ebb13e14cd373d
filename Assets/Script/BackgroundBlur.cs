/*
 * Blurs or unblurs the screen when another part of the program raises a global blur event that
 * carries a BlurType and a completion callback. It listens from Start until OnDestroy. The instant
 * variants set both blur values to 8 or 0 straight away. The gradual variants run a coroutine that
 * moves both values by blurSpeed each frame, clamps them, then invokes the callback.
 */
using System;
using System.Collections;
using UnityEngine;

public class BackgroundBlur : MonoBehaviour
{
    public RapidBlurEffect blurEffectScript;
    public float blurSpeed;

    void Start ()
    {
        EventUtil.EventDispatcher.AddEventListener<BlurType, Action>(GlobalEvents.BlurEffect, BlurEffectOpt);
    }

    void OnDestroy ()
    {
        EventUtil.EventDispatcher.RemoveEventListener<BlurType, Action>(GlobalEvents.BlurEffect, BlurEffectOpt);
    }

    /// <summary>
    /// Any BlurType other than the four listed is ignored. The two instant variants never call
    /// OptComplete.
    /// </summary>
    private void BlurEffectOpt (BlurType type, Action OptComplete)
    {
        if (type == BlurType.Blur) {
            SetBlur (OptComplete);
        } else if (type == BlurType.DisBlur) {
            DisBlur (OptComplete);
        } else if (type == BlurType.BlurAtOnce) {
            SetBlurAtOnce ();
        } else if (type == BlurType.DisBlurAtOnce) {
            DisBlurAtOnce ();
        }
    }

    /// <summary>
    /// 设置模糊度
    /// </summary>
    /// <param name="act">模糊效果退出的后执行的委托</param>
    public void SetBlur (Action act)
    {
        GetComponent<RapidBlurEffect> ().enabled = true;
        StartCoroutine (BlurProgress (act));
    }

    /// <summary>
    /// 设置模糊度
    /// </summary>
    public void SetBlurAtOnce ()
    {
        GetComponent<RapidBlurEffect> ().enabled = true;
        blurEffectScript.DownSampleRate = 8;
        blurEffectScript.BlurSpreadSize = 8;
    }

    /// <summary>
    /// 去掉模糊效果
    /// </summary>
    public void DisBlurAtOnce ()
    {
        GetComponent<RapidBlurEffect> ().enabled = false;
        blurEffectScript.DownSampleRate = 0;
        blurEffectScript.BlurSpreadSize = 0;
    }

    /// <summary>
    /// 模糊效果协程
    /// </summary>
    IEnumerator BlurProgress (Action act)
    {
        // Spread and downsample rise together by blurSpeed each frame, so blurSpeed must be
        // positive or the loop never ends. For example, from 0 at 0.5 per frame it takes 16
        // frames.
        while (blurEffectScript.BlurSpreadSize < 8) {
            blurEffectScript.BlurSpreadSize += blurSpeed;
            blurEffectScript.DownSampleRate += blurSpeed;
                yield return null;
        }
        // Clamps any overshoot before the callback. At a speed of 3, for example, the values reach
        // 9 and are reset to 8.
        blurEffectScript.BlurSpreadSize = 8;
        blurEffectScript.DownSampleRate = 8;
        if (act != null) {
            act ();
        }
    }

    /// <summary>
    /// 去掉模糊效果
    /// </summary>
    /// <param name="act">去掉模糊效果后执行的委托</param>
    public void DisBlur (Action act)
    {
        StartCoroutine (DisBlurProgress (act));
    }

    /// <summary>
    /// 模糊效果协程
    /// </summary>
    IEnumerator DisBlurProgress (Action act)
    {
        // Starts from the current spread, so a partly blurred screen fades out from where it is.
        // For example, at 8 with speed 2 the values go 6, 4, 2, 0.
        float progress = blurEffectScript.BlurSpreadSize;
        while (blurEffectScript.BlurSpreadSize > 0) {
            progress -= blurSpeed;
            blurEffectScript.BlurSpreadSize = progress;
            blurEffectScript.DownSampleRate = progress;
            yield return null;
        }
        blurEffectScript.BlurSpreadSize = 0;
        blurEffectScript.DownSampleRate = 0;
        if (act != null) {
            act ();
        }
    }
}
