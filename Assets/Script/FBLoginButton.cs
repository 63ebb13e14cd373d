/*
 * Shows the Facebook login button only while the player is logged in neither through the SDK nor
 * in the saved player data. While it is shown, a reward marker appears until the login gift flag
 * is set. The state is checked again at Start, on each login-success event and whenever the app
 * regains focus. The listener added in Start is removed in OnDestroy.
 */
using UnityEngine;
using EventUtil;
[RequireComponent(typeof(UIButton))]
public class FBLoginButton : MonoBehaviour {

    public GameObject reward;

	void Start () {
        
        EventDispatcher.AddEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogined);
        UpdateButton();
	}

    void Update()
    {

    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogined);
    }

    void OnFBLogined()
    {
        UpdateButton();
    }

    /// <summary>
    /// Both login sources are checked, so a login saved in player data hides the button even when
    /// the SDK session is not active.
    /// </summary>
    void UpdateButton()
    {
        if(Facebook.Unity.FB.IsLoggedIn || AppFacade.Instance.GetDataManager().PlayerData.FbLogined)
        {
            gameObject.SetActive(false);
            enabled = false;
        }
        else
        {
            enabled = true;
            gameObject.SetActive(true);
            if (!CPlayerPrefs.GetBool("GetFacebookLoginGift", false))
            {
                reward.SetActive(true);
            }
            else
            {
                reward.SetActive(false);
            }
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus == true)
        {
            UpdateButton();
        }
    }

    /// <summary>
    /// The login itself is handed to the Facebook manager; the button refreshes when the
    /// login-success event arrives.
    /// </summary>
    public void OnButtonClick()
    {
        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
        Sound.instance.PlayButton(Sound.Button.Default);
    }

}
