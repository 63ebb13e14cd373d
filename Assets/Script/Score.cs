/*
 * Shows the total player score in this object's Text and refreshes it on every PlayerScoreChanged
 * event. When the player is logged into Facebook with a stored user ID longer than two characters,
 * each change also uploads the score. The listener is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using EventUtil;
using Facebook.Unity;

public class Score : MonoBehaviour
{
    Text txt;
    void Start() {
        EventDispatcher.AddEventListener(GlobalEvents.PlayerScoreChanged, OnValueChanged);

        txt = this.GetComponent<Text>();
        if(txt) {
            txt.text = PlayerScore.All_PlayerScore.ToString();
        }
    }

    void OnValueChanged() {
        if (txt) {
            txt.text = PlayerScore.All_PlayerScore.ToString();
        }
        if (FB.IsLoggedIn && AppFacade.Instance.GetDataManager().FireBaseData.FBUserID.Length>2)
        {
            AppFacade.Instance.GetFireBaseManager().UploadScore(PlayerScore.All_PlayerScore.ToString());
        }
    }

    protected virtual void OnDestroy() {
        EventDispatcher.RemoveEventListener(GlobalEvents.PlayerScoreChanged, OnValueChanged);
    }
}
