/*
 * Hosts the ranking screen and switches between the global and local boards. Each switch destroys
 * the current child panel and instantiates the chosen prefab under this transform. tempRankInfo is
 * written by the global panel after a parse and read back by its next instance, so switching tabs
 * can skip the request. Opening plays the show trigger and hides the banner; Close plays hide and
 * closes the activity canvas after 0.5 seconds, and OnDestroy shows the banner again.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 1v1  好友排行
/// </summary>
public class GlobalRankPanel : ActivityPanel
{


    [SerializeField]
    GameObject gloPanel = null;

    [SerializeField]
    GameObject localPanel = null;

    [SerializeField]
    Transform content = null;

    GameObject currentPanel;

    [SerializeField]
    Toggle[] toggles = null;

    [SerializeField]
    GameObject[] buttons = null;

    int currentpanelNum = -1;


    MapSidebar mapSidebar;

    /// <summary>
    /// Starts at 0 to match the panel Start creates, so selecting the first tab at once rebuilds
    /// nothing.
    /// </summary>
    int currentIndex;

    //跟随界面变化而变
    public string tempRankInfo = string.Empty;
    public Animator anim = null;

    /// <summary>
    /// Reads the toggle states rather than the change argument; a tab is rebuilt only when it
    /// differs from currentIndex.
    /// </summary>
    public void ClickGlobleRank(bool change)
    {
        if (toggles[0].isOn)
        {
            if (currentIndex != 0)
            {
                currentIndex = 0;
                SetGloPanel(0);
            }

        }
        if (toggles[1].isOn)
        {
            if (currentIndex != 1)
            {
                currentIndex = 1;
                SetGloPanel(1);
            }
        }

    }

    public override void SetNecessaryElement(MapSidebar mapsidebar)
    {
        mapSidebar = mapsidebar;
    }

    // Use this for initialization
    void Start()
    {

        SetGloPanel(0);

        ReportDataManager.RankDialogPop();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);

        anim.SetTrigger("show");
    }


    void SetGloPanel(int index)
    {
        if (currentpanelNum != index)
        {
            if (currentPanel)
            {
                Destroy(currentPanel);
            }
            // Only the local prefab receives the sidebar, and it must carry LocalFriendsPanel.
            if (index == 0)
            {
                currentPanel = Instantiate(gloPanel);
            }
            else
            {
                currentPanel = Instantiate(localPanel);
                currentPanel.GetComponent<LocalFriendsPanel>().SetNecessary(mapSidebar);
            }
            currentPanel.transform.SetParent(this.transform, false);

        }
    }

    public void ClickToggle(int buttonindex)
    {
        // Activates only the button whose index matches; every other one is hidden.
        for (int i = 0; i < buttons.Length; i++)
        {
            if (buttonindex == i)
            {
                buttons[i].SetActive(true);
            }
            else
            {
                buttons[i].SetActive(false);

            }
        }
    }
    public void Close()
    {
        anim.SetTrigger("hide");

        Sound.instance.Play(Sound.Others.PanelClose);

        CUtils.ShowBanner();

        // The delay lets the hide animation finish before the canvas closes the panel.
        Timer.Schedule(this, 0.5f, () =>
        {
            MapActivityCanvas canvas = FindObjectOfType<MapActivityCanvas>();
            if (canvas)
            {
                canvas.ClosePanel();
            }
        });

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Pairs with the HideBanner event sent in Start.
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
    }
}
