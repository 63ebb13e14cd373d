// Stands in for the claim button's RewardedButton setting in the two dialog prefabs DialogController makes from RewardVideoDialog (the shop's and PromoteVideoDialog's).
using UnityEngine;

public class VideoOfferButton : MonoBehaviour
{
    /// <summary>The RewardedButton beside it, set to the video of the dialog it is in, then clicked.</summary>
    public void OnClick()
    {
        var button = GetComponent<RewardedButton>();
        bool promote = GetComponentInParent<RewardVideoDialog>().dialogType == DialogType.PromoteVideoDialog;
        button.buttonType = promote ? RewardedButton.RewardVideoType.PromoteVideo : RewardedButton.RewardVideoType.ShopVideo;
        button.OnClick();
    }
}
