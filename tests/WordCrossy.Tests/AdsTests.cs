// Tests for reward videos, interstitials and the banner; the ad bridge stand-in plays every video to its end.
using System.Linq;
using UnityEngine;
using UnityEngine.Android;
using Xunit;

namespace WordCrossy.Tests
{
    public class AdsTests
    {
        static PlayerData Player => Game.Data.PlayerData;

        static GameObject TV => Object.FindObjectOfType<LevelMaster>().gameTV.gameObject;

        /// <summary>The bridge's full-screen ads of the placement (11: AdManager's interstitial, 12: the win panel's own).</summary>
        static int FullScreenAds(string placement) => UnityCallAug.Calls.Count(c => c.StartsWith("showFullAd ") && c.EndsWith(", " + placement));

        /// <summary>Banner room on the home screen: how far AdjustLoginUI moved the Play button up.</summary>
        static float LoginBannerShift => Object.FindObjectOfType<AdjustLoginUI>().playObj.transform.localPosition.y;

        /// <summary>
        /// A returning player on level index (world 0, sub-world 0) goes from Login (where atLogin looks) through the map
        /// into that level.
        /// </summary>
        static GameHost StartLevel(int level, System.Action atLogin = null)
        {
            var host = Game.Login(level, settle: 5);
            atLogin?.Invoke();
            Game.ToMap(host);
            host.Wait(2);
            Assert.True(host.Click("Level" + (level + 1)));
            Game.RunUntil(() => Game.Scene == "PlayScene");
            return host;
        }

        /// <summary>Wins the level (Game.Win), then clicks Next on the win screen.</summary>
        static void WinAndNext(GameHost host)
        {
            Game.Win(host);
            host.Wait(5);
            Assert.True(host.Click("Btn_Next"));
        }

        /// <summary>
        /// At level 6 (the game video begins at 5) the TV button shows; its video pays the config's 25 coins once,
        /// through the reward dialog's claim, and counts one video; the button hides and comes back after the 60 s wait
        /// (VideoWaitTime), at the next 10 s check.
        /// </summary>
        [Fact]
        public void TVVideoPaysOnceAndCounts() => Sandbox.Run(() =>
        {
            var host = StartLevel(5);
            Game.RunUntil(() => TV.activeSelf, 3);
            int coins = Game.Coins;
            Assert.True(host.Click("gameTV"));
            Assert.False(TV.activeSelf);
            Game.RunUntil(() => host.Find("ClaimButton") != null, 2);
            Assert.Equal(coins, Game.Coins);
            Assert.True(host.Click("ClaimButton"));
            host.Wait(3);
            Assert.Equal(coins + 25, Game.Coins);
            Assert.Equal(1, Player.VideoShowTimes);
            Assert.Null(host.Find("ClaimButton"));
            Assert.False(TV.activeSelf);
            // The next 10 s check after the 60 s wait shows it again.
            Game.RunUntil(() => TV.activeSelf, 71);
            Assert.Equal(coins + 25, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>On the last level of a sub-world the win screen's video pays the config's 150 coins through its claim, then the Map loads.</summary>
        [Fact]
        public void SubWorldVideoPaysAndGoesToMap() => Sandbox.Run(() =>
        {
            var host = Game.Continue(11);
            Game.Win(host);
            host.Wait(5);
            int coins = Game.Coins;
            Assert.True(host.Click("Btn_Video"));
            Game.RunUntil(() => host.Click("ClaimButton"), 2);
            Game.RunUntil(() => Game.Scene == "Map", 5);
            Assert.Equal(coins + 150, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>
        /// The video limits: the config's 10th video of the cycle (VideoMaxCount) hides the TV button, and the check forced by
        /// WrongTimes (5) wrong words, which ignores the wait, keeps it hidden; once the cycle began 8 hours ago
        /// (VideoCycleHours) the count starts again and the next forced check shows the button.
        /// </summary>
        [Fact]
        public void DailyLimitAndCycleReset() => Sandbox.Run(() =>
        {
            // Nine videos in a cycle begun an hour ago, by a player last seen an hour ago (LoginPerDay's 8 hours not up).
            CPlayerPrefs.SetInt("shop_video_showtimes", 9);
            CPlayerPrefs.SetString("Info_playernearloginPayTime", System.DateTime.Now.AddHours(-1).ToString());
            CPlayerPrefs.SetString("ResetRewardVideoTime", System.DateTime.Now.AddHours(-1).ToString(System.Globalization.CultureInfo.InvariantCulture));
            var host = StartLevel(5);
            Game.RunUntil(() => TV.activeSelf, 3);
            Assert.True(host.Click("gameTV"));
            Game.RunUntil(() => host.Click("ClaimButton"), 2);
            Assert.Equal(10, Player.VideoShowTimes);
            for (int i = 0; i < 5; i++)
            {
                host.Drag("Letter1_T", "Letter0_S");
            }
            host.Wait(2);
            Assert.False(TV.activeSelf);

            Player.ResetVideoTime = System.DateTime.Now.AddHours(-8);
            host.Drag("Letter1_T", "Letter0_S");
            Assert.True(TV.activeSelf);
            Assert.Equal(0, Player.VideoShowTimes);
            Game.NoExceptions();
        });

        /// <summary>
        /// The win screen shows the native 50-coin video icon (look gives its rectangle); a tap outside it does
        /// nothing, a tap inside plays the video, which pays 50 coins and hides the icon.
        /// </summary>
        [Fact]
        public void WinScreenVideoIconPaysFiftyCoins() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            Game.Win(host);
            Game.RunUntil(() => UnityCallAug.VideoIcon != null, 5);
            host.Wait(2);
            Assert.Contains("video icon (native, over the screen): x 50-650, y 98-338 [tap]", host.Look());
            int coins = Game.Coins;
            Assert.Equal("", host.Execute("tap 10 10"));
            host.Wait(1);
            Assert.Equal(coins, Game.Coins);
            Assert.DoesNotContain(UnityCallAug.Calls, c => c.StartsWith("showVideo "));
            Assert.Equal("", host.Execute("tap 300 200"));
            host.Wait(1);
            Assert.Equal(coins + 50, Game.Coins);
            Assert.Null(UnityCallAug.VideoIcon);
            Game.NoExceptions();
        });

        /// <summary>
        /// With fewer coins than LackCoins (50), closing an offer for the CloseTimes-th time (2) opens the low-balance
        /// video offer (PromoteVideoDialog); its claim plays the video and pays that offer's reward (50), not the shop video's.
        /// </summary>
        [Fact]
        public void LowBalanceOfferVideoPaysItsOwnReward() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("coins", 20);
            CPlayerPrefs.SetInt("LackCoinsClose", 1);
            Game.Returning(8);
            var host = Game.Start("Login");
            Game.RunUntil(() => DialogController.instance.current is PromoteDialog);
            host.Wait(1);
            Assert.True(host.Click("CloseButton"));
            Game.RunUntil(() => DialogController.instance.current is RewardVideoDialog, 5);
            Assert.True(host.Click("PromoteVideoDialog(Clone)/claimButton"));
            Game.RunUntil(() => host.Find("RewardedVideoDialog(Clone)/ClaimButton") != null, 5);
            Assert.True(host.Click("RewardedVideoDialog(Clone)/ClaimButton"));
            host.Wait(2);
            Assert.Equal(70, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>
        /// Next on the win screen shows AdManager's interstitial only from the config's InterstitialBeginLevel (12):
        /// none on unlocking level 11, one on unlocking level 12; the banner's room is made from BannerBeginLevel (5).
        /// </summary>
        [Fact]
        public void InterstitialAfterWinFollowsLevelRules() => Sandbox.Run(() =>
        {
            var host = StartLevel(9, () => Assert.Equal(50f, LoginBannerShift));
            WinAndNext(host);
            Assert.Equal(11, Game.Progress.CurrentAbsUnlockLevel);
            Assert.Equal(0, FullScreenAds("11"));
            Game.RunUntil(() => DESEncrypt.DesDecrypt(Game.Progress.gameLevelData.word) == "GARDEN" && Game.Level != null, 5);
            WinAndNext(host);
            Assert.Equal(12, Game.Progress.CurrentAbsUnlockLevel);
            Assert.Equal(1, FullScreenAds("11"));
            Game.NoExceptions();
        });

        /// <summary>A player who bought remove-ads (remove_ads) gets no TV video, no banner room and no full-screen ad after a win.</summary>
        [Fact]
        public void RemoveAdsStopsAds() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetBool("remove_ads", true);
            var host = StartLevel(10, () => Assert.Equal(0f, LoginBannerShift));
            WinAndNext(host);
            Assert.False(TV.activeSelf);
            Assert.Equal(12, Game.Progress.CurrentAbsUnlockLevel);
            Assert.DoesNotContain(UnityCallAug.Calls, c => c.StartsWith("showFullAd "));
            Game.NoExceptions();
        });

        /// <summary>
        /// Through the injected bridge (Adunion4Unity) a reward video plays and reaches AdVedioCallBack's callback
        /// once, while a payment stays unpaid and never reaches AdPayCallback's callback.
        /// </summary>
        [Fact]
        public void BridgeVideoRewardsPaymentStaysUnpaid() => Sandbox.Run(() =>
        {
            var host = Game.Start("Init");
            int rewarded = 0, paid = 0;
            AdVedioCallBack.Instance.SetCallback(() => rewarded++);
            AdUnionPlugin.Adunion4Unity.Instance.ShowVideoAd("12");
            AdPayCallback.Instance.SetCallback(id => paid++);
            AdUnionPlugin.Adunion4Unity.Instance.Pay(74);
            host.Wait(1);
            Assert.Equal((1, 0), (rewarded, paid));
            Assert.Equal("doCharge 1", PayCalls.Calls.Last());
            Game.NoExceptions();
        });
    }
}
