using System;

/// <summary>
/// Events of the native ad bridge.
/// </summary>
public static class IronSourceEvents
{
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    /// <summary>An ad view covered the game.</summary>
    public static event Action onUnityViewDisAppearEvent;
    /// <summary>The game is visible again after an ad.</summary>
    public static event Action onUnityViewDidAppearEvent;

    /// <summary>
    /// The bridge reports whether a reward video is ready (AdManager, around each video).
    /// </summary>
    public static void RewardedVideoAvailabilityChanged(bool available)
    {
        if (onRewardedVideoAvailabilityChangedEvent != null)
        {
            onRewardedVideoAvailabilityChangedEvent(available);
        }
    }
}
