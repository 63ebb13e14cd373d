/*
 * Shows the reward coin amount from the subworld video config. On claim it disables the button and
 * flies ten coin sprites along a curve to the coin counter, crediting the reward once partway
 * through. It then closes and loads the Map scene.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinVideoRewardDialog : Dialog
{
    public Text DescriptionText;
    public GameObject rubyFly;
    public Transform coins;
    public Button ClaimButton;

    private int reward;
    private void Start()
    {
        base.Start();
        reward = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.ADsConfig.SubworldRewardVideoConfig.RewardCoin;
        DescriptionText.text = "Congratulations!You earned " + reward + " coins.";
    }

    public void ClaimButtonClick()
    {
        ClaimButton.interactable = false;
        StartCoroutine(CoinsFly());
    }

    IEnumerator CoinsFly()
    {
        // RubyBalanceSet is raised with true before the animation and with false after it,
        // bracketing the fly.
        EventUtil.EventDispatcher.TriggerEvent<bool, bool>(GlobalEvents.RubyBalanceSet, true, true);
        var endTransform = AdsOnSaleIconCtrl.instance.coinTransform;

        // The path bends through a midpoint offset by -0.4 between the reward icon and the
        // counter.
        var m = CUtils.GetMiddlePoint(coins.position, endTransform.position, -0.4f);
        Vector3[] nextPos = { coins.position, m, endTransform.position };
        for (int i = 0; i < 10; i++)
        {
            GameObject img = GameObject.Instantiate(rubyFly);
            // Each sprite is removed after one second, the same length as its one-second path.
            img.GetComponent<RubyFly>().DelayDestroy(1);
            img.transform.position = nextPos[0];
            img.transform.localScale = 0.2f * Vector3.one;
            Sound.instance.Play(Sound.Others.GetCoin);

            img.transform.DOScale(0.2f, 0.3f);
            img.transform.DOPath(nextPos, 1, PathType.Linear, PathMode.Full3D, 10);
            // Waits grow by 0.01 s per coin (0.06, 0.07 … 0.15), about 1.05 s for all ten.
            yield return new WaitForSeconds(0.06f + 0.01f * i);
            if (i == 5)
            {
                // Credits the full reward once, after the sixth coin's wait (i == 5), not once per
                // coin.
                AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(reward);
            }
        }

        Close();
        EventUtil.EventDispatcher.TriggerEvent<bool, bool>(GlobalEvents.RubyBalanceSet, false,false);
        // Show13UserGuid is set before the Map scene loads.
        AppFacade.Instance.GetDataManager().ProcessData.Show13UserGuid = true;
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Map", LoadSceneMode.Single);
    }
}
