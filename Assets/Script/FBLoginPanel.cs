/*
 * Shows a Facebook login prompt whose title depends on the caller: SetFrom(1) shows the rank
 * heading and stores type 1, any other id shows the inbox heading. LoginFB starts the login, sends
 * a home-friend report only for type 1, and hides the linked sidebar if one was supplied.
 */
using UnityEngine;
using UnityEngine.UI;
using TalvoZa;
using Facebook.Unity;

public class FBLoginPanel : BasePanel
{
    public GameObject reward;
    public Text TitleText;
    public MapSidebar MapSidebar;
    int type = 0;

    private void Start()
    {
        base.Start();
        // The reward badge stays visible while the stored flag is false, including when it was
        // never saved.
        if (!CPlayerPrefs.GetBool("GetFacebookLoginGift", false))
        {
            reward.SetActive(true);
        }
        else
        {
            reward.SetActive(false);
        }
    }

    public void SetFrom(int id)
    {
        if (id == 1)
        {
            TitleText.text = Language.Get("RANK");
        }
        else
        {
            TitleText.text = Language.Get("INBOX");
        }
        this.type = id;
    }

    public void SetNecessaryElement(MapSidebar MapSidebar)
    {
        this.MapSidebar = MapSidebar;
    }


    public void LoginFB()
    {
        AppFacade.Instance.GetFaceBookManager().OnLoginClick();
        if (type == 1)
        {
            ReportDataManager.FacebookHomeFriend();
        }

        if (MapSidebar)
        {
            MapSidebar.HidePanel();
        }
    }
}
