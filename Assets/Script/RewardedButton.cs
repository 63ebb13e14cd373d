/*
 * On click, asks the ad manager for the rewarded video that matches buttonType, then disables the
 * reward button and closes the current dialog. The button is disabled right after the request, so
 * one dialog cannot request a video twice.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedButton : MonoBehaviour {

	public enum RewardVideoType {
		ShopVideo,
		PromoteVideo,
	};

	public GameObject rewardButton;

	public RewardedButton.RewardVideoType buttonType;

    public void OnClick()
	{
		switch (buttonType) {

		case RewardVideoType.ShopVideo:
			AppFacade.Instance.GetAdManager ().ShowShopRewardVideo ();
			break;
		case RewardVideoType.PromoteVideo:
			AppFacade.Instance.GetAdManager ().ShowLackCoinRewardVideo ();
			break;
		}
		rewardButton.GetComponent<Button> ().interactable = false;
		DialogController.instance.CloseCurrentDialog();
	}

}
