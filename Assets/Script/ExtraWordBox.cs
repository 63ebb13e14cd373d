/*
 * Shows the bonus-word reward panel when it is called. It takes the current extra-word target off
 * the player's progress, picks the reward and the next target from a tiered table, and starts a
 * coroutine. That coroutine dims the screen, plays the panel animation, flies five coin icons to
 * the balance, credits the reward, and then reveals the close and watch-video buttons. The
 * coroutine turns off line drawing after 0.4 seconds, so both exits, Close and WatchVideo, turn it
 * back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
public class ExtraWordBox : MonoBehaviour
{

    public Animator ani;
    public ParticleSystem ExtraBoxPar;
    public Transform coinsStartTrans;

    public Transform rubyBalance;
    public GameObject rubyFly;
    public Image Cover;
    public Text videoCoinText;
    public Text coinText;
    public Button watchButton;
    public Button closeButton;
    public CanvasGroup totalCanvasGroup;

    public void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    /// <summary>
    /// Visibility, alpha and the watch button are reset on every call because Close fades
    /// totalCanvasGroup to zero and WatchVideo disables the button.
    /// </summary>
    public void GetExtraWordReward()
    {
        SetActive(true);
        totalCanvasGroup.alpha = 1f;
        watchButton.interactable = true;
        int targetCount = AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget;
        // Subtracting instead of zeroing carries any surplus forward: progress 27 against a target
        // of 25 leaves 2.
        AppFacade.Instance.GetDataManager().PlayerData.ExtraProgress -= targetCount;
        int reward = 0;
        // Without source data the reward stays 0 and ExtraTarget is left unchanged, so the same
        // target applies again.
        if (AppFacade.Instance.GetDataManager().SourceData != null && AppFacade.Instance.GetDataManager().SourceData.extraWordData != null)
        {
            // The tiers are matched by value, so if the first and second targets are equal the
            // first branch wins. For example, with first 10 and second 20, a target of 10 pays
            // FirstReward and sets the next target to 20.
            if (targetCount == AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstTargetCount)
            {
                reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.FirstReward;
                AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount;
            }
            else if (targetCount == AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondTargetCount)
            {
                reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.SecondReward;
                AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.ThirdTargetCount;
            }
            else
            {
                reward = AppFacade.Instance.GetDataManager().SourceData.extraWordData.ThirdReward;
                AppFacade.Instance.GetDataManager().PlayerData.ExtraTarget = AppFacade.Instance.GetDataManager().SourceData.extraWordData.NormalTargetCount;
            }
        }

        StartCoroutine(RewardFinish(reward));
        coinText.text = reward.ToString();
        // This shows the configured coin reward for the bonus-word video, which does not depend on
        // the reward chosen above.
        videoCoinText.text = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.BonusWordRewardVideoConfig.RewardCoin.ToString();
        ReportDataManager.GetExtraWordReward(targetCount + string.Empty);
        Sound.instance.Play(Sound.Others.ExtraGet);
    }

    /// <summary>
    /// Timeline: the cover fades to 0.558 over 0.8s. At 0.4s drawing is locked and Show is
    /// triggered, at 0.9s the particles start, and at 2.9s the coins begin to fly.
    /// </summary>
    IEnumerator RewardFinish(int reward)
    {
        Cover.SetColorAlpha(0);
        Cover.DOFade(0.558f, 0.8f);
        yield return new WaitForSeconds(0.4f);
        LevelMaster.instance.gamePtr._pan.lineDrawer.canControl = false;
        ani.SetTrigger("Show");

        yield return new WaitForSeconds(0.5f);
        ExtraBoxPar.gameObject.SetActive(true);


        yield return new WaitForSeconds(2f);

        Vector3 middle = coinsStartTrans.position.GetMiddlePoint(rubyBalance.position, -0.4f);
        Vector3[] paths = new Vector3[] { coinsStartTrans.position, middle, rubyBalance.position };
        // The gaps between the five coins grow as 0.06, 0.07, 0.08, 0.09 and 0.10s. Each coin
        // takes 1s along a three-point curve, shrinks to 0.2 scale within 0.3s, and is destroyed
        // on arrival.
        for (int i = 0; i < 5; ++i)
        {
            GameObject gameObj = Instantiate(rubyFly);
            gameObj.transform.position = paths[0];
            gameObj.transform.localScale = 0.5f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin);
            gameObj.transform.DOPath(paths, 1f).SetEase(AdsOnSaleIconCtrl.instance.CoinAnimCurve).OnComplete(() =>
            {
                Destroy(gameObj);
            });
            gameObj.transform.DOScale(0.2f, 0.3f);

            yield return new WaitForSeconds(0.06f + 0.01f * i);
        }

        // The balance is credited after the last coin is spawned, while the coins are still in
        // flight.
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(reward);
        yield return new WaitForSeconds(0.2f);

        closeButton.GetComponent<CanvasGroup>().DOFade(1, 0.5f);

        // The watch button only fades in when a video is ready; otherwise a video load is
        // requested.
        if (AppFacade.Instance.GetAdManager().BonusWordVideoIsAvailable())
        {
            watchButton.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        }
        else
        {
            AppFacade.Instance.GetAdManager().LoadRewardVideo();
        }
    }

    public void Close()
    {
        // Drawing control is restored and the panel is deactivated only when the 0.8s fade
        // finishes.
        totalCanvasGroup.DOFade(0, 0.8f).OnComplete(() =>
        {
            LevelMaster.instance.gamePtr._pan.lineDrawer.canControl = true;
            SetActive(false);
        });
    }

    public void WatchVideo()
    {
        LevelMaster.instance.gamePtr._pan.lineDrawer.canControl = true;
        // Disabling the button blocks repeat taps, and the panel hides whether or not a video was
        // shown.
        watchButton.interactable = false;
        Sound.instance.PlayButton(Sound.Button.Default);
        if (AppFacade.Instance.GetAdManager().BonusWordVideoIsAvailable())
        {
            AppFacade.Instance.GetAdManager().ShowBonusWordRewardVideo();
        }
        SetActive(false);
    }
}
