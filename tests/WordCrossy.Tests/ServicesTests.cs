// Job tests for the background services (JOBS.md jobs 3-7, 43, 44): config, word bank, server time, reports, console.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class ServicesTests
    {
        /// <summary>The word bank check (AppResources.Check) runs once the server config, bundles and FB init are done.</summary>
        static bool BankChecked() => GameServer.GameServer.Received.Any(r => r.Url.EndsWith("/version.json"));

        /// <summary>Job 3: the main config comes from initConfig (with initConfigV3's DES-encoded initUrl decoded); refused, the local AdsConfig stays.</summary>
        [Fact]
        public void Job03_MainConfigFromServerElseLocal()
        {
            Sandbox.Run(FromServer);
            Sandbox.Run(ServerDown);
        }

        static void FromServer()
        {
            Game.Start("PlayScene");
            Game.RunUntil(BankChecked);
            DataManager data = AppFacade.Instance.GetDataManager();
            var main = GameServer.GameServer.Received.Single(r => r.Url == "http://game.online.example/api/wordMania/initConfig");
            Assert.Equal(new[] { "android", "9" }, new[] { main.Fields["platform"], main.Fields["ver"] });
            Assert.True(data.ProcessData.GetMainConfig);
            Assert.Equal("40,30,30", data.SourceData.FileInit.ENWordABCLibprobability);
            Assert.Equal("http://game.online.example/api/wordMania/initConfig", data.NetData.data.initUrl);
            Assert.Equal("0", data.ShopData.GroupId);
            Game.NoExceptions();
        }

        static void ServerDown()
        {
            GameServer.GameServer.Refused.Add("initConfig");
            Game.Start("PlayScene");
            Game.RunUntil(BankChecked);
            DataManager data = AppFacade.Instance.GetDataManager();
            Assert.False(data.ProcessData.GetMainConfig);
            Assert.Equal("40,30,30", data.SourceData.FileInit.ENWordABCLibprobability);
            Game.NoExceptions();
        }

        /// <summary>Jobs 4 and 5: a group-B player gets the B libraries; the server's newer bank is saved with the bundles and used.</summary>
        [Fact]
        public void Job04_NewerWordBankDownloadedAndUsed() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetString("PlayerWordGroup", "B");
            Game.Start("PlayScene");
            DataManager data = AppFacade.Instance.GetDataManager();
            Game.RunUntil(() => data.WordData.WordInfo.wordVersion == 2);
            Assert.NotNull(data.WordData.AttatchWordInfo);
            Assert.Contains(GameServer.GameServer.Received, r => r.Url == "http://files.cdn.example/WordCrossy_ABC_Android/wordlib0_B.json");
            Assert.Equal("CAT", data.WordData.WordInfo.GetGameLevel(0, 0, 0).word);
            Game.NoExceptions();
        });

        /// <summary>Job 7: checkCurTime's time (not the device's) becomes the activities' server time and RetentionLogic's first-open time.</summary>
        [Fact]
        public void Job07_ServerTimeReachesTimers() => Sandbox.Run(() =>
        {
            GameServer.GameServer.Now = () => new DateTime(2031, 5, 6, 12, 0, 0, DateTimeKind.Utc);
            Game.Start("PlayScene");
            CurrentActivityData activity = AppFacade.Instance.GetDataManager().CurrentActivityData;
            Game.RunUntil(() => activity.ServerTimeSynchroed && CPlayerPrefs.HasKey("uFirstOpenApp"));
            Assert.Equal(new DateTime(2031, 5, 6), activity.ServerTime.Date);
            Assert.Equal(new DateTime(2031, 5, 6), DateTime.FromBinary(CPlayerPrefs.GetLong("uFirstOpenApp")).Date);
            Game.NoExceptions();
        });

        /// <summary>Job 43: winning the first level posts insertlevel with its level number.</summary>
        [Fact]
        public void Job43_FinishedLevelReportsLevel() => Sandbox.Run(() =>
        {
            GameHost host = Game.Start("PlayScene");
            Game.RunUntil(() => host.Find("Letter2_T") != null);
            host.Drag("Letter0_C", "Letter1_A", "Letter2_T");
            host.Wait(2);
            host.Drag("Letter1_A", "Letter0_C", "Letter2_T");
            Game.RunUntil(() => GameServer.GameServer.Received.Any(r => r.Url.EndsWith("/insertlevel")));
            JObject row = JObject.Parse(GameServer.GameServer.Received.Single(r => r.Url.EndsWith("/insertlevel")).Fields["row"]);
            Assert.Equal(1, (int)row["levelNum"]);
            Assert.Equal("normal", (string)row["levelType"]);
            Game.NoExceptions();
        });

        /// <summary>Job 44: in a non-release build the settings' console entry opens ConsoleDialog, whose Addcoin command adds coins.</summary>
        [Fact]
        public void Job44_ConsoleAddsCoins() => Sandbox.Run(() =>
        {
            ConsoleManager._instacne.AppIsRelease = false;
            Game.Start("PlayScene");
            Game.RunUntil(BankChecked);
            SettingPanel settings = StaticUI.Instance.settingPanel;
            Assert.True(settings.ConsoleEntryGameObject.activeSelf);
            settings.ClickCommondButton();
            Engine.Step();
            var console = (ConsoleDialog)DialogController.instance.current;
            int coins = CPlayerPrefs.GetInt("coins", 200);
            console.commondText.text = "Addcoin,100";
            console.ClickCommond();
            Assert.Equal(coins + 100, CPlayerPrefs.GetInt("coins", 200));
            Game.NoExceptions();
        });
    }
}
