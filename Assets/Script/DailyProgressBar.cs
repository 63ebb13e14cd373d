/*
 * Tracks today's catch count for a daily level as a fill bar with three star thresholds, and saves
 * the count per day in CPlayerPrefs. Init sets the thresholds from the level's answer count and
 * places the stars along the bar. It then loads today's count and shows the stars already earned.
 * Each CatchedButterfly call saves the new count and starts a coroutine that animates the fill.
 * When the fill ends, the coroutine calls CheckUnlockStarts, which unlocks at most one star per
 * call and awards score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DailyProgressBar : MonoBehaviour
{
    private static DailyProgressBar _instance;

    public GameObject DailyGameObject;
    /// <summary>
    /// Today's catch count, loaded from and written back under todayKey.
    /// </summary>
    public int CurrentLenth = 0; //当前捕捉到的昆虫数量
    public Image picImage;

    /// <summary>
    /// Number of stars unlocked so far; it also indexes the next threshold in ThreeInts and the
    /// next image in stars.
    /// </summary>
    public int getStars = 0;

    public AddScoreSprite addScoreSprite;
    public Sprite threeScoreSprite;

    private string todayKey = string.Empty;//今日key

    public float MaxNums = 6f;//当前题数

    /// <summary>
    /// Catch counts at which the first, second and third star unlock, in ascending order.
    /// </summary>
    public int[] ThreeInts = new int[3];//给的奖励数量区间
    public Animator GetFlower;
    public GameObject dailyStarCanvasObj;
    public ScorePack scorePack;
    public Transform scoreFlowerTrans;
    public Image[] stars;
    public Image[] starts_bac;

    //初始化数据
    public void Init(GameLevelData gameleveldata)
    {
        DailyGameObject.transform.localScale = Vector3.one;
        //当前题数被加载进来
        SetLength(gameleveldata.answerList.Count);
    }

    public void Win()
    {
        // Clears only the in-memory counters; the value saved under todayKey is not touched here.
        CurrentLenth = 0;
        getStars = 0;
        CheckUnlockStarts();
    }

    //根据加载数据的题数区间分不同的奖励
    private void SetLength(int answers)
    {
        // Counts below 7 or above 15 fall through to the last branch and get thresholds 3, 6, 9.
        MaxNums = answers;
        //题数范围在7到9时3颗星挑选区间为2，4，6
        if (MaxNums >= 7 && MaxNums <= 9)
        {
            ThreeInts = new int[] { 2, 4, 6 };
        }//题数范围在10到12时3颗星挑选区间为3，6，9
        else if (MaxNums >= 10 && MaxNums <= 12)
        {
            ThreeInts = new int[] { 3, 6, 9 };
        }//题数范围在13到15时3颗星挑选区间为4，8，12
        else if (MaxNums >= 13 && MaxNums <= 15)
        {
            ThreeInts = new int[] { 4, 8, 12 };
        }//其他情况与第二条一样
        else {
            ThreeInts = new int[] { 3, 6, 9 };
        }
        SetStarsPosition();
    }
    //根据题数设置星星的位置
    private void SetStarsPosition() {
        for (int i = 0; i < 3; i++)
        {
            // Maps a threshold onto a bar 400 units wide centred on 0: with MaxNums 9 and
            // thresholds 2, 4, 6 the x positions are about -111, -22 and 67, and MaxNums being
            // float keeps the division from truncating.
            stars[i].transform.localPosition = new Vector3(ThreeInts[i] / MaxNums * 400 - 200, stars[i].transform.localPosition.y, 0);
            starts_bac[i].transform.localPosition = new Vector3(ThreeInts[i] / MaxNums * 400 - 200, starts_bac[i].transform.localPosition.y, 0);
        }
        SetDailyLevel(DateTime.Now);
    }
    public int getLengthA() {
        return CurrentLenth;
    }
    //根据今日日期初始化当前状态
    private void SetDailyLevel(DateTime today)
    {
        // Year and month are appended unpadded and the day is padded to two digits, so each
        // calendar day gets its own key and the count starts at 0 on a new day.
        todayKey = "PB" + today.Year + "" + today.Month + "" + today.Day.ToString("00");
        CurrentLenth = CPlayerPrefs.GetInt(todayKey, 0);
        picImage.fillAmount = CurrentLenth / MaxNums;
        // Adds one to getStars for each threshold already reached, so a count of 5 against 2, 4, 6
        // gives two stars.
        SubGetStars();
        ShowStart();
    }

    //当前增加捕捉到的昆虫数量
    public void CatchedButterfly(int num = 1)
    {
        CurrentLenth = CurrentLenth + num;
        // Init must have run first, since todayKey is built in SetDailyLevel.
        CPlayerPrefs.SetInt(todayKey, CurrentLenth);
        StartCoroutine(Doprogressbar(picImage.fillAmount, CurrentLenth / MaxNums));
    }
    //检查解锁星星
    public void CheckUnlockStarts(bool addScore=true)
    {
        if (getStars>=3) {
            return;
        }
        //如果当前捕捉到的题数大于等于该次加载题目所要达到的数量
        if (CurrentLenth >= ThreeInts[getStars])
        {
			//开启星星解锁动画
			stars [getStars].gameObject.SetActive (true);
			if (addScore)
            {
                AddScoreSprite addscore = Instantiate(addScoreSprite, dailyStarCanvasObj.transform);
                addscore.ShowComboNum(this);
                //解锁得分的logic
                PlayerScore.DailyGetAStar();
            }
            

            if (getStars < 3) {
                getStars++;
            }
        }
    }

    //根据当前捕捉到的昆虫数量设计当前星星被捕达状态
    void SubGetStars() {
        for (int i = 0; i < ThreeInts.Length; i++)
        {
            if (CurrentLenth >= ThreeInts[i])
            {
                getStars += 1;
            }
        }
    }
    //显示初始的星星状态
    void ShowStart() {
        for (int i = 0; i < getStars; i++)
        {
            stars[i].gameObject.SetActive(true);
        }
    }
    //获得现在已经捕捉到的数量
    public int GetCurrentCatchedNums()
    {
        // Returns the unlocked star count, not the catch count.
        return getStars;
    }
    //捕捉到蝴蝶，进度条改变
    IEnumerator Doprogressbar(float old, float newprogress)
    {
        float temp = old;
        bool bol = true;
        while (bol)
        {
            // The fill rises 0.01 every 0.03 s, so going from 0 to 1/9 takes about 12 steps, and
            // the last step snaps to the exact target.
            yield return new WaitForSeconds(0.03f);
            temp += 0.01f;
            picImage.fillAmount = temp;
            if (temp >= newprogress)
            {
                picImage.fillAmount = newprogress;
                bol = false;
            }
        }

        // Waits half a second after the bar stops before testing for a new star.
        yield return new WaitForSeconds(0.5f);
        CheckUnlockStarts();
        yield return null;
    }

    public void GetFlowerEffect() {
        GetFlower.SetTrigger("getFlower");
    }



}
