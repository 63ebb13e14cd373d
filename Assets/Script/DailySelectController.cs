/*
 * Runs the daily-challenge calendar screen. Start caches the grid's day labels and star holders
 * and the stone labels, draws the month, and colours the stones by total daily stars. GetShowMonth
 * picks the month that lies monthNum months from now and starts GetSelfDate. GetSelfDate fills
 * every slot with trailing days of the previous month, the shown month's days with their saved
 * stars, or leading days of the next month. It also marks today and chooses between the play
 * button and today's star panel. NestMonth and LastMonth shift monthNum and redraw, and
 * DoGetStarEffect animates won stars into the total while the exit button is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class DailySelectController : BaseController
{
    public Button exitButton;
    public Text[] texts;
    public GameObject textcontent;
    public GameObject Imagecontent;

    int year;
    int month;
    int day;
    int lastMonthDays;
    /// <summary>
    /// Day number shown in each grid slot; sized to texts.Length in Start.
    /// </summary>
    int[] currentmonth = new int[0];
    /// <summary>
    /// 1 for slots in the shown month, 0 for neighbouring-month slots; drives the grey colouring.
    /// </summary>
    int[] currentMonthColor = new int[0];
    /// <summary>
    /// Index 0 is empty so DateTime.Month (1–12) can index the array directly.
    /// </summary>
    string[] monthName = new string[] {
		string.Empty,
        "January",
        "February",
        "March",
        "April",
        "May ",
        "June ",
        "July",
        "August ",
        "September",
        "October ",
        "November",
        "December"
    };

    /// <summary>
    /// Read in parallel with stoneTexts: stone i shows name i once unlocked.
    /// </summary>
    string[] stoneNames = new string[] {
        "Deer",
        "Fox",
        "Bear",
        "Coyote",
        "Eagle",
        "Lizard",
        "Owl",
        "Beaver",
        "Wolf",
        "Cougar",
        "Rabbit",
        "Elk",
        "Squirrel",
        "Horse",
        "Otter",
        "Spider",
        "Buffalo",
        "Frog",
        "Raven",
        "Hawk",
        "Moose",
        "Dolphine",
        "Crane",
        "Dragonfly",
        "Orca",
        "Ram",
        "Snake",
        "Thunderbird",
        "Turtle",
        "Shark",
    };



    int unlockStones;
    bool isShowingStoneToast;
    System.DateTime currentDateTime;
    /// <summary>
    /// Month offset from the current month; only 0 gets today highlighted and the cursor shown.
    /// </summary>
    int monthNum;
    public Text monthNameText;
    /// <summary>
    /// One star holder per grid slot, filled in Start from child i of Imagecontent, so slot i of
    /// texts and starsTransform refer to the same day.
    /// </summary>
    public Transform[] starsTransform = new Transform[42];
    public GameObject curser;
    public Sprite[] Today_zero_one_two_three;
    public GameObject PlayButtonGameObject;
    public Image TodayGameObject;
    public Text AllstarsText;
    public CanvasGroup StoneUnlockToast;
    public GameObject StoneGameObject;
    public Text[] stoneTexts;


    static DailySelectController _instance;
    public static DailySelectController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DailySelectController>();
            }
            return _instance;
        }
    }


    void Start()
    {
        texts = textcontent.GetComponentsInChildren<Text>();

        stoneTexts = new Text[StoneGameObject.transform.childCount];

        for (int i = 0; i < starsTransform.Length; i++)
        {
            starsTransform[i] = Imagecontent.transform.GetChild(i).GetChild(0);
        }
        for (int i = 0; i < StoneGameObject.transform.childCount; i++)
        {
            stoneTexts[i] = StoneGameObject.transform.GetChild(i).Find("Text").GetComponent<Text>();
        }

        currentmonth = new int[texts.Length];
        currentMonthColor = new int[texts.Length];
        GetShowMonth();
        CheckStone();

        SetPlayerLogin();
    }

    void SetPlayerLogin()
    {
        int pastday = CPlayerPrefs.GetInt("PlayerLogin_Daily", 0);
        System.DateTime time = System.DateTime.Now;
        // Day key is Year*365 + DayOfYear, so it grows by one each day within a year.
        int currentDay = time.Year * 365 + System.DateTime.Now.DayOfYear;
        //如果第二天清空登录
        if (currentDay > pastday)
        {
            // The stored key only moves forward, to today's key.
            CPlayerPrefs.SetInt("PlayerLogin_Daily", System.DateTime.Now.Year * 365 + System.DateTime.Now.DayOfYear);
        }
    }

    public bool GetCanPlay()
    {
        int pastday = CPlayerPrefs.GetInt("PlayerLogin_Daily", 0);
        System.DateTime time = System.DateTime.Now;
        int currentDay = time.Year * 365 + System.DateTime.Now.DayOfYear;
        // SetPlayerLogin has already stored today's key on Start, so this is false only if the
        // stored key is later than today.
        if (currentDay >= pastday)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public override void ReActive()
    {
        TalvoZa.Log.Info("DailySelectController ReActive");
        GetShowMonth();
        CheckStone();
    }

    public override void CloseNeedDo()
    {

    }

    private void CheckStone()
    {
        int haveStars = CUtils.DailyChallengeStarts;
        AllstarsText.text = haveStars.ToString();
        // The thresholds: below 5 stars gives 0 stones, 5–14 gives 1, 15–24 gives 2, and 25 or
        // more gives stars/25 + 2, e.g. 60 stars gives 2 + 2 = 4 stones.
        int num = (haveStars ) / 25;
        if (haveStars <5)
        {
            num = 0;
        }
        else if (haveStars >=5 && haveStars < 15)
        {
            num = 1;
        }
        else if (haveStars >= 15 && haveStars < 25)
        {
            num = 2;
        }
        else if (haveStars >= 25)
        {
            num = haveStars / 25;
            num = num + 2;
        }
            unlockStones = num;
        for (int i = 0; i < stoneTexts.Length; i++)
        {
            // The first unlockStones stones get their name and a fully opaque image; the rest get
            // a grey tint at half alpha and keep their existing text.
            if (i <= num-1)
            {
                stoneTexts[i].text = stoneNames[i];
                stoneTexts[i].transform.parent.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            else
            {
                stoneTexts[i].transform.parent.Find("Image").GetComponent<Image>().color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 128f / 255f);
            }
        }
    }

    private void GetShowMonth()
    {
        // DateTime.AddMonths clamps the day to the target month's length, so day is only used for
        // highlighting when monthNum is 0.
        currentDateTime = System.DateTime.Now.AddMonths(monthNum);
        year = currentDateTime.Year;
        month = currentDateTime.Month;
        day = currentDateTime.Day;
        monthNameText.text = monthName[month];
        // The previous month's length numbers the leading slots.
        lastMonthDays = System.DateTime.DaysInMonth(currentDateTime.AddMonths(-1).Year, currentDateTime.AddMonths(-1).Month);
        StartCoroutine(GetSelfDate(year, month, lastMonthDays));
    }

    IEnumerator GetSelfDate(int year, int month, int lastedMonthDays)
    {
        int daysNum = System.DateTime.DaysInMonth(year, month);
        System.DateTime date = new System.DateTime(year, month, 1);
        // DayOfWeek counts Sunday as 0, so weekNum leading slots belong to the previous month.
        int weekNum = (int)date.DayOfWeek;
        yield return new WaitForEndOfFrame();
        for (int i = 0; i < texts.Length; i++)
        {
            if (i >= weekNum)
            {
                if ((i - weekNum + 1) <= daysNum)
                {
                    // Example: the month starts on a Wednesday (weekNum 3), has 30 days, and the
                    // previous month has 31. Slots 0–2 show 29, 30 and 31; slot 3 shows 1; slot 32
                    // shows 30; slot 33 shows 1 of the next month.
                    currentmonth[i] = i - weekNum + 1;
                    currentMonthColor[i] = 1;
                    //取出相应数据进行设置分数
                    SetStarNums(starsTransform[i], CUtils.GetDailyStars(year, month, currentmonth[i]), true);
                }
                else
                {
                    currentmonth[i] = i - weekNum + 1 - daysNum;
                    currentMonthColor[i] = 0;
                    SetStarNums(starsTransform[i], 0, false);
                }
            }
            else
            {
                currentmonth[i] = lastedMonthDays - weekNum + i + 1;
                currentMonthColor[i] = 0;
                SetStarNums(starsTransform[i], 0, false);
            }
        }
        for (int j = 0; j < texts.Length; j++)
        {
            texts[j].text = currentmonth[j].ToString();
            // Neighbouring-month days are grey, today is white only while monthNum is 0, and other
            // days are black.
            if (currentMonthColor[j] == 0)
            {
                texts[j].color = Color.gray;
            }
            else if (monthNum == 0 && currentmonth[j] == day)
            {
                texts[j].color = Color.white;
                curser.transform.localScale = Vector3.one * 0.9f;
                // The cursor is moved into today's slot, raised 20 units and made the first
                // sibling so it draws behind the slot's other children.
                curser.transform.SetParent(starsTransform[j].transform.parent, false);
                curser.transform.localPosition = new Vector3(0, 20, 0);
                curser.transform.SetSiblingIndex(0);
                // A true result shows the star panel with today's saved stars; a false one shows
                // the play button when GetCanPlay allows it.
                if (CUtils.GetTodayisnotPlayed(year, month, currentmonth[j]))//判断今天是否玩过
                {
                    Debug.Log("没玩过");
                    SetTodayState(false);
                    SetToadyStars(TodayGameObject, CUtils.GetDailyStars(year, month, currentmonth[j]));
                }
                else
                {
                    if (GetCanPlay())
                    {
                        SetTodayState(true);
                    }
                    else
                    {
                        SetTodayState(false);
                    }
                }
            }
            else
            {
                texts[j].color = Color.black;
                if (monthNum != 0)
                {
                    // The cursor is hidden by zero scale in other months; GetSelfDate does not
                    // hide it for the current month.
                    curser.transform.localScale = Vector3.zero;
                }
            }
        }



    }
    void SetTodayState(bool yeOrNo)
    {
        // The play button and its parent's image switch together, and the today star panel always
        // takes the opposite state.
        PlayButtonGameObject.transform.parent.GetComponent<Image>().enabled = yeOrNo;
        PlayButtonGameObject.SetActive(yeOrNo);
        TodayGameObject.gameObject.SetActive(!yeOrNo);
    }


    public void NestMonth()
    {
        monthNum++;
        GetShowMonth();
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public void LastMonth()
    {
        monthNum--;
        GetShowMonth();
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    /// <summary>
    /// When enable is false it returns without touching the images. Otherwise the first nums stars
    /// are enabled and the rest disabled.
    /// </summary>
    void SetStarNums(Transform starTrans, int nums, bool enable)
    {
        if (enable)
        {
            for (int i = 0; i < starTrans.childCount; i++)
            {
                if (i < nums)
                {
                    starTrans.GetChild(i).GetChild(0).GetComponent<Image>().enabled = true;
                }
                else
                {
                    starTrans.GetChild(i).GetChild(0).GetComponent<Image>().enabled = false;
                }
            }
        }
    }

    void SetToadyStars(Image starImage, int nums)
    {
        MapDailyTodayStars mapDaily = starImage.GetComponent<MapDailyTodayStars>();
        if (mapDaily)
        {
            mapDaily.ShowStars(nums);
        }
    }

    public void PlayClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        ReportDataManager.playerClickPlay();
        CUtils.PlayerFirstPlayDaily();
        AppFacade.Instance.GetDataManager().LevelData.gameMode = LevelData.GameMode.Daily;
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("DailyGameScene");
        ReportDataManager.PlayerPlayDaily();
    }

    public void PlayerWinThisLevel()
    {
        // The date is always today, whichever month is shown.
        System.DateTime currentDateTimes = System.DateTime.Now;
        // Today's stars are the caught count from the DailyProgressBar in the scene.
        CUtils.SetDailyStars(currentDateTimes.Year, currentDateTimes.Month, currentDateTimes.Day, FindObjectOfType<DailyProgressBar>().GetCurrentCatchedNums());
        GlobalGameValue.instance.isDailyLevel = false;
    }

    public void ClickBack()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        MyCanvasController.instance.ShowCanvas(MyCanvasType.Home);
    }

    public Sprite CurrentClickSprite;
    public int CurrentClickNum;
    public void ClickStone(int num)
    {
        // Clicking a locked stone fades the toast in for 0.3 s, holds it 2 s, then fades it out
        // for 0.3 s. The flag ignores further clicks until the fade-out completes.
        if (num > unlockStones - 1)
        {
            if (isShowingStoneToast)
            {
                return;
            }
            isShowingStoneToast = true;
            StoneUnlockToast.DOFade(1, 0.3f).OnComplete(() =>
            {
                StoneUnlockToast.DOFade(0, 0.3f).SetDelay(2).OnComplete(() =>
                {
                    isShowingStoneToast = false;
                });
            });
        }
        else
        {
            // Set before ShowDialog, so these fields hold the clicked stone when the dialog opens.
            CurrentClickSprite = stoneTexts[num].transform.parent.Find("Image").GetComponent<Image>().sprite;
            CurrentClickNum = num;
            DialogController.instance.ShowDialog(DialogType.StoneDialog);
            Sound.instance.PlayButton(Sound.Button.Default);
        }
    }

    public GameObject FlyStarGameObject;
    IEnumerator DoGetStarEffects(int stars)
    {
        // The incoming stars are subtracted from the shown total first, so the flying stars appear
        // to add them back. Each arrival then shows the stored total. This needs AllstarsText to
        // hold an integer, which CheckStone sets.
        AllstarsText.text = (int.Parse(AllstarsText.text) - stars).ToString();
        yield return new WaitForSeconds(1);
        for (int i = 0; i < stars; i++)
        {
            var star = GameObject.Instantiate(FlyStarGameObject);
            star.transform.SetParent(TodayGameObject.transform, false);
            // Star i starts at the child "pos" + (i+1) of the today panel, so the panel needs one
            // such child per star.
            star.transform.position = TodayGameObject.transform.Find("pos" + (i + 1)).position;
            star.transform.DOMove(
                AllstarsText.gameObject.transform.parent.Find("Image").position,
                1).SetDelay(1).OnComplete(() =>
                {
                    Destroy(star);
                    AllstarsText.text = CUtils.DailyChallengeStarts.ToString();
                });
            // A star is spawned every 0.3 s, and each one waits 1 s and then flies for 1 s.
            yield return new WaitForSeconds(0.3f);
        }
        // The last star lands 2 s after its spawn, and this fires 2.3 s after it, so the exit
        // button comes back once all stars have landed.
        Timer.Schedule(this, 2, () =>
        {
            exitButton.interactable = true;
        });
    }

    /// <summary>
    /// The exit button stays disabled from here until the scheduled callback in DoGetStarEffects
    /// runs.
    /// </summary>
    public void DoGetStarEffect(int stars)
    {
        exitButton.interactable = false;
        StartCoroutine(DoGetStarEffects(stars));
    }

    private void OnDestroy()
    {
        // Clears the shared flag when this screen is destroyed.
        StaticUI.Instance.isMapDailyShowing = false;
    }
}
