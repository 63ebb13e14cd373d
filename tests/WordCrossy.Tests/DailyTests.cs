// Tests for the daily sign-in, daily gift, activities and quests, on the Map of a returning player.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class DailyTests
    {
        /// <summary>
        /// On the Map the due sign-in panel opens by itself; its claim pays day 1 of the business config (50 coins)
        /// and shows the gift dialog, whose close asks for notifications (SignFinished). The same day nothing is claimable;
        /// the panel's help opens and closes. With the last claim a day back (as the debug console's roll-back sets it), the
        /// reopened panel pays day 2 (80 coins).
        /// </summary>
        [Fact]
        public void SignInPaysEachDayOnce() => Sandbox.Run(() =>
        {
            var host = Game.Map(1);
            Game.RunUntil(() => host.Find("Claim") != null);
            int coins = Game.Coins;
            Assert.True(host.Click("Claim"));
            Assert.Equal(coins + 50, Game.Coins);
            Assert.IsType<DailyGiftDialog>(DialogController.instance.current);
            host.Wait(1);
            Assert.True(host.Click("DailyGiftDialog(Clone)/CloseButton"));
            Assert.IsType<PushDialog>(DialogController.instance.current);
            host.Wait(1);
            Assert.True(host.Click("PushDialog(Clone)/CloseButton"));
            Assert.True(host.Click("ClickLayerButton"));
            host.Wait(2);

            Assert.True(host.Click("SidebarButton6"));
            host.Wait(1);
            Assert.NotNull(host.Find("DailySignController(Clone)"));
            Assert.Null(host.Find("Claim"));
            Assert.True(host.Click("HelpButton"));
            Assert.IsType<DailySignHelpDialog>(DialogController.instance.current);
            host.Wait(1);
            Assert.True(host.Click("DailySignHelpDialog(Clone)/CloseButton"));
            Assert.Null(DialogController.instance.current);
            host.Wait(1);
            Assert.True(host.Click("SidebarButton6"));
            host.Wait(2);

            Game.Data.PlayerData.LastDailySignClaimDate = DateTime.Now.AddDays(-1);
            Assert.True(host.Click("SidebarButton6"));
            host.Wait(1);
            Assert.True(host.Click("Claim"));
            Assert.Equal(coins + 130, Game.Coins);
            Assert.Equal(2, Game.Data.PlayerData.DailySignClaimCount);
            Game.NoExceptions();
        });

        /// <summary>
        /// Login's daily gift (flower) picks its dialog by the main config's Rate_HintHalf: at 100 the half-price hint
        /// dialog, whose claim turns "HintHalf" on and closes it; at 0 the coin dialog, whose close button gives Login's
        /// back key (the quit dialog) back. Each click saves the time and schedules the answer notification.
        /// </summary>
        [Fact]
        public void DailyGiftPicksDialogByRate() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            var config = Game.Data.SourceData.dailyRewardData;
            LocalNotification.Scheduled.Clear();

            config.Rate_HintHalf = "100";
            Assert.True(host.Click("DailyGiftButton"));
            var costLess = Assert.IsType<DailyRewardCostLessDialog>(DialogController.instance.current);
            Assert.True(CPlayerPrefs.HasKey("DailyRewardTime"));
            Assert.Contains(LocalNotification.Scheduled, n => n.Tag == "Answer");
            Assert.False(CPlayerPrefs.GetBool("HintHalf", false));
            Assert.True(host.Click("ClaimButton"));
            Assert.True(CPlayerPrefs.GetBool("HintHalf", false));
            Assert.False(costLess.IsShowing());

            config.Rate_HintHalf = "0";
            Assert.True(host.Click("DailyGiftButton"));
            Assert.IsType<DailyRewardDialog>(DialogController.instance.current);
            host.Wait(1);
            Assert.True(host.Click("CloseButton"));
            host.Wait(1);
            host.Key(KeyCode.Escape);
            Assert.IsType<QuitDialog>(DialogController.instance.current);
            Game.NoExceptions();
        });

        /// <summary>
        /// The activity config (the game server's initConfig answering the activity form, ver 11) runs a level
        /// activity on the Map: its button shows the time left and opens the level panel, whose Go plays the newest level.
        /// Winning it counts one level; from the next level the settings' back button returns to the Map, where the panel
        /// opens by itself, pays the one-level gear (50 coins) with the reward dialog, whose close closes the panel, and a
        /// reopened panel pays nothing more.
        /// Each activity panel's rule button shows its rule, which closes; the coin panel's Go opens the shop; each closes.
        /// </summary>
        [Fact]
        public void LevelActivityPaysAtTarget() => Sandbox.Run(() =>
        {
            var host = Game.Map(1, signSeen: true);
            host.Wait(1);
            Assert.Contains(GameServer.GameServer.Received, r => r.Url.Contains("puzzlehost.example/api/wordMania/initConfig") && r.Fields["ver"] == "11");
            Assert.EndsWith("Days Left", host.Find("levelTimeShowText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(host.Click("levelButton"));
            host.Wait(1);
            Assert.True(host.Click("GoButton"));
            Game.RunUntil(() => Game.Scene == "PlayScene");
            Game.Win(host);
            host.Wait(6);
            var gear = CUtils.GetNecessaryData(ActivityEnum.Level).SelfProgress.GearDictionary[1];
            Assert.True(gear.Finish);
            Assert.False(gear.rewarded);

            Assert.True(host.Click("Btn_Next"));
            host.Wait(4);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(host.Click("bottomButton"));
            Game.RunUntil(() => Game.Scene == "Map");
            int coins = Game.Coins;
            Game.RunUntil(() => DialogController.instance.current is ActivitysRewardDialog);
            Assert.Equal(coins + 50, Game.Coins);
            Assert.True(gear.rewarded);
            host.Wait(1);
            Assert.True(host.Click("ActivitysRewardDialog(Clone)/CloseButton"));
            host.Wait(3);
            Assert.Null(host.Find("LevelPanel(Clone)"));
            Assert.True(host.Click("levelButton"));
            host.Wait(3);
            Assert.NotNull(host.Find("LevelPanel(Clone)"));
            Assert.Null(DialogController.instance.current);
            Assert.Equal(coins + 50, Game.Coins);
            Assert.True(host.Click("CloseButton"));
            host.Wait(2);

            foreach (var (button, panel, rule) in new[] { ("levelButton", "LevelPanel", "Pass new levels"), ("coinButton", "CoinsPanel", "Collect coins"), ("comobButton", "CombPanel", "Make combos") })
            {
                Assert.True(host.Click(button));
                host.Wait(2);
                Assert.True(host.Click("RuleButton"));
                host.Wait(1);
                Assert.Equal(rule + " to win rewards.", host.Find("ActivitysHelpDialog(Clone)/des").GetComponent<UnityEngine.UI.Text>().text);
                Assert.True(host.Click("ActivitysHelpDialog(Clone)/CloseButton"));
                host.Wait(1);
                Assert.Null(DialogController.instance.current);
                if (panel == "CoinsPanel")
                {
                    Assert.True(host.Click("GoButton"));
                    Assert.IsType<StoreDialog>(DialogController.instance.current);
                    host.Wait(1);
                    host.Key(KeyCode.Escape);
                    host.Wait(1);
                }
                Assert.True(host.Click(panel + "(Clone)/CloseButton"));
                host.Wait(2);
                Assert.Null(host.Find(panel + "(Clone)"));
            }
            Game.NoExceptions();
        });

        /// <summary>
        /// The daily quests shown on the Map count the coins credited ("Collect 100 coins" finishes at 100); the
        /// quest window opens the quest panel, where its row reads CLAIM, and logs the quest tab's click. The row's button pays its reward (one hint) and
        /// takes it off the list, which the panel lists anew without it, so it cannot be claimed again.
        /// </summary>
        [Fact]
        public void QuestCountsCoinsAndPaysOnce() => Sandbox.Run(() =>
        {
            var logs = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, stack, type) => logs.Add(message);
            var host = Game.Map(1, signSeen: true);
            host.Wait(1);
            var quests = AppFacade.Instance.GetEventQuestManager();
            QuestItem coinQuest = quests.GetCurrentDailyQuest().Single(q => q.itemType == Const.EventQuestType.COIN);
            var currency = Game.Data.CurrencyData;
            currency.CreditBalance(60);
            Assert.Equal(60, coinQuest.CurrentSubTaskFinishCount);
            Assert.False(coinQuest.EventQuestItemFinished());
            currency.CreditBalance(40);
            Assert.True(coinQuest.EventQuestItemFinished());
            Assert.True(quests.HasDailyFinished());

            Assert.True(host.Click("questWindow"));
            host.Wait(1);
            Assert.Contains("[Analytics] Map_Activity_buttun type=Quests_buttun", logs);
            int row = quests.GetCurrentDailyQuest().IndexOf(coinQuest) + 1;
            Assert.Contains($"des#{row} \"Collect 100 coins\"\nbuttonBG#{row} [click]\nButtonDes#{row} \"CLAIM\"", host.Look());
            var skills = Game.Data.SkillData;
            int hints = skills.NormalHintRemainCount;
            Assert.True(host.Click("buttonBG#" + row));
            Assert.Equal(hints + 1, skills.NormalHintRemainCount);
            Assert.IsType<ActivitysRewardDialog>(DialogController.instance.current);
            Assert.DoesNotContain(coinQuest, quests.GetCurrentDailyQuest());
            Assert.DoesNotContain("\"" + coinQuest.itemID + "\"", CPlayerPrefs.GetString("currentShowDailyQuest"));
            Assert.False(coinQuest.EventQuestItemFinished());
            host.Wait(1);
            Assert.DoesNotContain("Collect 100 coins", host.Look());
            Assert.DoesNotContain("CLAIM", host.Look());
            Game.NoExceptions();
        });
    }
}
