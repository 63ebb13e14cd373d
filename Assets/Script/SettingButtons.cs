/*
 * Hides the Facebook button once the player is logged in. Login is first checked after the first
 * frame ends and again on each login-success event; on that event the button stays shown only if
 * the SDK reports no login.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
public class SettingButtons : MonoBehaviour
{

    public GameObject fbButton;

    void Start()
    {
        EventDispatcher.AddEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogineSuccessful);
        StartCoroutine(CheckFBbuttonState());
    }

    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.FaceBookLoginedSuccessful, OnFBLogineSuccessful);
    }


    IEnumerator CheckFBbuttonState()
    {
        // Waiting for the end of the first frame lets the check read the login state after other
        // Start calls have run.
        yield return new WaitForEndOfFrame();
        if (Facebook.Unity.FB.IsLoggedIn || AppFacade.Instance.GetDataManager().PlayerData.FbLogined)
        {
            OnFBLogined();
        }

    }

    void OnFBLogined()
    {
        fbButton.SetActive(false);
    }

    void OnFBLogineSuccessful()
    {
        fbButton.SetActive(!Facebook.Unity.FB.IsLoggedIn);
    }
}
