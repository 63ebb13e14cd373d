using EventUtil;
using UnityEngine;

/// <summary>
/// Base of the layouts that make room for the banner ad: ShowAd moves the items up when the banner
/// shows (at start or on ShowBanner, when AdManager has one), RemoveAd moves them back when it hides.
/// </summary>
public class AdjustUI : MonoBehaviour
{
    /// <summary>
    /// Height of the banner in canvas units.
    /// </summary>
    public float bannerHeight = 100f;

    private bool adShown;

    protected virtual void Start()
    {
        EventDispatcher.AddEventListener(GlobalEvents.ShowBanner, OnShowBanner);
        EventDispatcher.AddEventListener(GlobalEvents.HideBanner, OnHideBanner);
        DoSthWhenStart();
        OnShowBanner();
    }

    protected virtual void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.ShowBanner, OnShowBanner);
        EventDispatcher.RemoveEventListener(GlobalEvents.HideBanner, OnHideBanner);
    }

    protected virtual void DoSthWhenStart()
    {
    }

    public virtual bool ShowAd()
    {
        return false;
    }

    public virtual void RemoveAd()
    {
    }

    private void OnShowBanner()
    {
        if (!adShown && AppFacade.Instance.GetAdManager().IsBannerAvailable())
        {
            adShown = ShowAd();
        }
    }

    private void OnHideBanner()
    {
        if (adShown)
        {
            RemoveAd();
            adShown = false;
        }
    }

    /// <summary>
    /// Moves an item in the middle of the screen half the banner up (with ad) or back down.
    /// </summary>
    protected void adjustItemHeight(GameObject item, bool hasAd)
    {
        item.transform.localPosition += new Vector3(0f, (hasAd ? 0.5f : -0.5f) * bannerHeight, 0f);
    }

    /// <summary>
    /// Moves an item at the bottom of the screen the whole banner up (with ad) or back down;
    /// returns the move.
    /// </summary>
    protected float adjustBottom(GameObject item, bool hasAd)
    {
        float offset = hasAd ? bannerHeight : -bannerHeight;
        item.transform.localPosition += new Vector3(0f, offset, 0f);
        return offset;
    }
}
