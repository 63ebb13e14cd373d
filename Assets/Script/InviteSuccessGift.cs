/*
 * Shows the five invite-reward tiers and their state. Start reads comma-separated thresholds and
 * coin rewards from facebookScoreData, fills each tier's labels, then compares the Firebase
 * manager's invitedSuccessCount with every threshold to disable tiers not yet reached or already
 * claimed; OnClickRewardButton grants a tier and stores the claim in Prefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteSuccessGift : MonoBehaviour {

    public int[] inviteCount;
    public int[] coinCount;
    public Button[] buttons;
    public Text[] buttonValue;
    public Text[] buttonDes;
    public GameObject[] check;
    public Text value;

    private string test1 = "5,10,20,40,80";
    private string test2 = "25,50,80,100,250"; 

    void Start () {
        test1 = "5,10,20,40,80";
        test2 = "25,50,80,100,250";

        
        try
        {
            if (AppFacade.Instance.GetDataManager().SourceData == null)
            {
                TalvoZa.Log.Info("SourceData is null");
                SetAllbuttonGray();
                return;
            }

            if (AppFacade.Instance.GetDataManager().SourceData.facebookScoreData == null)
            {
                TalvoZa.Log.Info("facebookScoreData is null");
                SetAllbuttonGray();
                return;
            }


            if (AppFacade.Instance.GetDataManager().SourceData.facebookScoreData != null)
            {
                // Entry i of each comma list pairs with button i; a list with fewer than five
                // entries throws, which the catch logs and reports, and the button states below
                // are still set.
                for (int i = 0; i < 5; i++)
                {
                    inviteCount[i] = int.Parse(AppFacade.Instance.GetDataManager().SourceData.facebookScoreData.InviteFriendCount.Split(',')[i]);
                    coinCount[i] = int.Parse(AppFacade.Instance.GetDataManager().SourceData.facebookScoreData.InviteFriendReward.Split(',')[i]);



                    buttonValue[i].text = coinCount[i].ToString();
                    buttonDes[i].text = string.Format(Language.Get("Invite_count"), inviteCount[i].ToString());
                }
            }
        }
        catch (System.Exception e)
        {
            TalvoZa.Log.Error(e.StackTrace);
            ReportDataManager.PostUseExceptoin_new("InviteSuccessGift", e.StackTrace);

        }





        value.text = string.Format(Language.Get("Invite_count_current"), "<color=#CE4949FF>" + AppFacade.Instance.GetFireBaseManager().invitedSuccessCount.ToString() + "</color>");

        for (int i = 0; i < buttons.Length; i++)
        {
            //can get
            if (AppFacade.Instance.GetFireBaseManager().invitedSuccessCount >= inviteCount[i])
            {
                // With thresholds 5,10,20,40,80 and a count of 12, tiers 0 and 1 are reached: a
                // claimed one is grayed with its check shown, an unclaimed one stays clickable,
                // and tiers 2 to 4 are grayed without a check.
                if (Prefs.GetInviteComplete(i))
                {
                    SetGray(i, true);
                }
            }
            else
            {
                SetGray(i, false);
            }
        }
    }

    void SetAllbuttonGray()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            SetGray(i, false);
        }
    }

    public void OnClickRewardButton(int index)
    {
        DialogController.instance.ShowDialog(DialogType.Gift,DialogShow.REPLACE_CURRENT, new DialogData(coinCount[index]));
        Sound.instance.Play(Sound.Others.GetCoin);
        SetGray(index, true);
        ReportDataManager.FBTotalGift(inviteCount[index].ToString());

        Prefs.SetInviteComplete(index);
    }

    /// <summary>
    /// Disables and grays the button in every case; complete only decides whether the check mark is
    /// visible.
    /// </summary>
    void SetGray(int index, bool complete)
    {
        buttons[index].interactable = false;
        buttons[index].image.color = Color.gray;
        check[index].SetActive(complete);
    }
}
