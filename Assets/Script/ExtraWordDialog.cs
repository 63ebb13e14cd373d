/*
 * Shows the bonus words the player found on the current level and a progress bar toward a
 * bonus-word target, and pays a coin reward once that target is reached. Start lists the words,
 * then InitCountData reads progress and target from PlayerData, picks the reward for that target
 * and refreshes the bar and claim button. Targets climb a ladder set in config: first, second,
 * third, then the normal target over and over. Claiming subtracts the target from progress, moves
 * to the next rung, plays a coin flight that credits the balance partway through, and closes the
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class ExtraWordDialog : Dialog
{
    public Text BonusWordListText;
    public Text ProgressText;
    public Text RewardCoinText;
    public Button ClaimButton;

    public Image SlideFillImage;
    public RectTransform WordAreaRect;

    public Animator CoinsAni;
    public GameObject BonusWordEffect;

    public Transform coins;
    public GameObject rubyFly;

    private int ProgressCount;
    private int TargetCount;

    private List<string> extraWords = new List<string>();
    /// <summary>
    /// Default reward; InitCountData always overwrites it before it is shown or paid.
    /// </summary>
    private int reward = 25;
    protected override void Start()
    {
        base.Start();
        Debug.LogError(AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount + "   here is the online config");
        InitWords();
        InitCountData();
    }

    void InitWords()
    {
        int base1 = AppFacade.Instance.GetDataManager().LevelData.CurrentWorld;
        int base2 = AppFacade.Instance.GetDataManager().LevelData.CurrentSubWorld;
        int base3 = AppFacade.Instance.GetDataManager().LevelData.CurrentLevel;
        // World, sub-world and level together select which level's extra words are listed.
        extraWords = AppFacade.Instance.GetDataManager().PlayerData.GetExtraWords(base1, base2, base3).ToList<string>();
        string text = string.Empty;

        // One 50-unit row per word plus one spare row, so 3 words give a height of 200 and an
        // empty list gives 50.
        WordAreaRect.sizeDelta = new Vector2(0, 50 * (extraWords.Count + 1));

        if (extraWords.Count != 0)
        {
            foreach (var item in extraWords)
            {
                //把首字母换成大写的 其他的变成小写
                text += item.Substring(0, 1).ToUpper() + item.Substring(1).ToLower();
                text += '\n';
            }
        }

        BonusWordListText.text = text;
    }

    /// <summary>
    /// The reward tier is chosen by which config target the current target equals, checked first,
    /// second, then third; a target matching none of them pays NormalReward.
    /// </summary>
    void InitCountData()
    {
        ProgressCount = AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress;
        TargetCount = AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget;

        // A player with no saved "extra_target" key, or with a saved target of 0, starts at the
        // first target, so the fill division below never uses a stored target of 0.
        if (!CPlayerPrefs.HasKey("extra_target"))
        {
            TargetCount = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount;
            AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = TargetCount;
        }

        if (AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget == 0)
        {
            TargetCount = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount;
            AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = TargetCount;
        }

        if (TargetCount == AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount)
        {
            reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstReward;
        }
        else if (TargetCount == AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount)
        {
            reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondReward;
        }
        else if (TargetCount == AppFacade.Instance.GetDataManager().SourceData.extraWordData.ThirdTargetCount)
        {
            reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.ThirdReward;
        }
        else
        {
            reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.NormalReward;
        }

        RewardCoinText.text = "+" + reward;

        CheckClaimButton();

        // The cast to float avoids integer division: progress 6 of target 10 gives a fill of 0.6
        // and the text "6/10".
        SlideFillImage.fillAmount = ProgressCount / (float)TargetCount;
        ProgressText.text = ProgressCount.ToString() + "/" + TargetCount.ToString();
    }

    void CheckClaimButton()
    {
        // Reads PlayerData directly rather than the cached fields, so it sees values changed by a
        // claim; the button is enabled once progress is at or above the target.
        bool active = AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress >= AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget ? true : false;
        CoinsAni.SetBool("Full", active);
        ClaimButton.interactable = active;
        BonusWordEffect.SetActive(active);
    }

    public void ClickClaimButton()
    {
        int Index = AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget;
        // Surplus progress carries over: progress 12 with target 10 leaves 2 toward the next
        // target.
        AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress -= Index;

        // Next target: first leads to second, second leads to third, and anything else (third or
        // normal) leads to the normal target.
        if (Index == AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount)
        {
            AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount;
        }
        else if (Index == AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount)
        {
            AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.ThirdTargetCount;
        }
        else
        {
            AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.NormalTargetCount;
        }

        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ClaimBonusWordReward);
        // reward is passed by value before InitCountData recomputes it for the new target, so the
        // coins paid are those of the target just claimed.
        StartCoroutine(CoinsFly(reward));
        InitCountData();
        ReportDataManager.GetExtraWordReward(Index + "");
        Sound.instance.Play(Sound.Others.ExtraGet);
    }

    IEnumerator CoinsFly(int reward)
    {
        Transform adsTrans = AdsOnSaleIconCtrl.instance.coinTransform;
        Vector3 middlePoint = CUtils.GetMiddlePoint(coins.position, adsTrans.position, -0.4f);
        Vector3[] paths = new Vector3[] { coins.position, middlePoint, adsTrans.position };

        // Ten coins leave at growing intervals (0.06 s, 0.07 s, up to 0.15 s, 1.05 s in all). Each
        // follows a one-second curved path from the coins anchor through a middle point to the
        // coin counter.
        for (int i = 0; i < 10; i++)
        {
            GameObject gameObj = GameObject.Instantiate(rubyFly);
            gameObj.GetComponent<RubyFly>().DelayDestroy(1f);
            gameObj.transform.position = paths[0];
            gameObj.transform.localScale = 0.2f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin);
            gameObj.transform.DOScale(0.2f, 0.3f);
            gameObj.transform.DOPath(paths, 1f);
            yield return new WaitForSeconds(0.06f + 0.01f * i);
            // The balance is credited once, after the sixth coin's wait, about 0.51 s in, so the
            // counter updates while coins are still arriving.
            if (i == 5)
            {
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(reward);
            }
        }
        // The dialog closes only after every coin has been launched.
        Close();
    }
}
