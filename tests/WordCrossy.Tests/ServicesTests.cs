// Tests for the background services: config, word bank, server time, reports, console.
using System;
using System.IO;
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

        /// <summary>The main config comes from initConfig (with initConfigV3's DES-encoded initUrl decoded); refused, the local AdsConfig stays.</summary>
        [Fact]
        public void MainConfigFromServerElseLocal()
        {
            Sandbox.Run(FromServer);
            Sandbox.Run(ServerDown);
        }

        static void FromServer()
        {
            Game.Start("PlayScene");
            Game.RunUntil(BankChecked);
            DataManager data = Game.Data;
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
            DataManager data = Game.Data;
            Assert.False(data.ProcessData.GetMainConfig);
            Assert.Equal("40,30,30", data.SourceData.FileInit.ENWordABCLibprobability);
            Game.NoExceptions();
        }

        /// <summary>A group-B player gets the B libraries; the server's newer bank is saved with the bundles and used.</summary>
        [Fact]
        public void NewerWordBankDownloadedAndUsed() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetString("PlayerWordGroup", "B");
            Game.Start("PlayScene");
            DataManager data = Game.Data;
            Game.RunUntil(() => data.WordData.WordInfo.wordVersion == 2);
            Assert.NotNull(data.WordData.AttatchWordInfo);
            Assert.Contains(GameServer.GameServer.Received, r => r.Url == "http://files.cdn.example/WordCrossy_ABC_Android/wordlib0_B.json");
            Assert.Equal("CAT", DESEncrypt.DesDecrypt(data.WordData.WordInfo.GetGameLevel(0, 0, 0).word));
            Game.NoExceptions();
        });

        /// <summary>
        /// When the local config arrives (AppsflyerManager) an English player of a non-organic channel draws the word
        /// group from the A/B/C odds (pinned here to C) and gets the C library; a stored group (B) is kept under the same
        /// odds; a French player is set to A.
        /// </summary>
        [Fact]
        public void WordGroupFromChannelOdds()
        {
            Sandbox.Run(() => Grouped(null, 0, "C", "wordlib0_C"));
            Sandbox.Run(() => Grouped("B", 0, "B", "wordlib0_B"));
            Sandbox.Run(() => Grouped(null, 1, "A", "wordlib0_fr_A"));
        }

        /// <summary>A non-organic player (stored group, language choice) starts with the local config's A/B/C odds set to 0,0,100.</summary>
        static void Grouped(string stored, int language, string group, string library)
        {
            CPlayerPrefs.SetString("channel_organic", "Non-organic");
            CPlayerPrefs.SetString("channel_conversion", "Facebook Ads");
            if (stored != null)
            {
                CPlayerPrefs.SetString("PlayerWordGroup", stored);
            }
            CPlayerPrefs.SetInt("Player_Languages_info_word", language);
            EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LoadLocalJson, () => Game.Data.SourceData.FileInit.ENWordABCLibprobability = "0,0,100");
            Game.Start("PlayScene");
            Game.RunUntil(BankChecked);
            Assert.Equal(group, Game.Data.PlayerData.PlayerWordGroup);
            Assert.Equal(library, Game.Data.WordData.WordInfo.name);
            Game.NoExceptions();
        }

        /// <summary>
        /// On Wi-Fi the start downloads the onlineimg list's backgrounds named "1_..." into the data folder and sets
        /// "downloadbackground"; the Map's background 1_1 gets its snow effect. A start with that flag set downloads none,
        /// and neither does one on mobile data.
        /// </summary>
        [Fact]
        public void BackgroundsDownloadOnceOnWiFi()
        {
            Sandbox.Run(() =>
            {
                var host = Game.Start("PlayScene");
                Game.RunUntil(() => Game.Data.PlayerData.Downloadbackground);
                Assert.Equal(new[] { "1_1.jpg", "1_1_1.jpg", "1_1_2.jpg", "1_1_3.jpg", "1_2.jpg", "1_3.jpg" },
                    Directory.GetFiles(Application.persistentDataPath, "*.jpg").Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
                Assert.True(CPlayerPrefs.GetBool("downloadbackground", false));
                host.Key(KeyCode.Escape);
                host.Wait(1);
                Assert.True(host.Click("bottomButton"));
                Game.RunUntil(() => host.Find("BackgroundChanger/snow(Clone)") != null);
                Game.NoExceptions();
            });
            Sandbox.Run(() => NoBackgrounds(NetworkReachability.ReachableViaLocalAreaNetwork, true));
            Sandbox.Run(() => NoBackgrounds(NetworkReachability.ReachableViaCarrierDataNetwork, false));
        }

        /// <summary>A start on network (with the flag as an earlier start left it) fetches the list but downloads none of its backgrounds.</summary>
        static void NoBackgrounds(NetworkReachability network, bool downloaded)
        {
            Application.internetReachability = network;
            CPlayerPrefs.SetBool("downloadbackground", downloaded);
            var host = Game.Start("PlayScene");
            Game.RunUntil(() => Game.Data.ListBackgroundData != null);
            host.Wait(3);
            // Only the level's own background (BackgroundChanger) is fetched.
            Assert.Equal(new[] { "1_1_1.jpg" }, GameServer.GameServer.Received.Where(r => r.Url.Contains("/puzzlebg/")).Select(r => Path.GetFileName(r.Url)).Distinct());
            Game.NoExceptions();
        }

        /// <summary>CheckCurTime's time (not the device's) becomes the activities' server time and RetentionLogic's first-open time.</summary>
        [Fact]
        public void ServerTimeReachesTimers() => Sandbox.Run(() =>
        {
            GameServer.GameServer.Now = () => new DateTime(2031, 5, 6, 12, 0, 0, DateTimeKind.Utc);
            Game.Start("PlayScene");
            CurrentActivityData activity = Game.Data.CurrentActivityData;
            Game.RunUntil(() => activity.ServerTimeSynchroed && CPlayerPrefs.HasKey("uFirstOpenApp"));
            Assert.Equal(new DateTime(2031, 5, 6), activity.ServerTime.Date);
            Assert.Equal(new DateTime(2031, 5, 6), DateTime.FromBinary(CPlayerPrefs.GetLong("uFirstOpenApp")).Date);
            Game.NoExceptions();
        });

        /// <summary>
        /// Winning the first level posts insertlevel with its level number, and (getListWordInit.json: levels 1-20
        /// report) insertwordlist with the word found (CAT; ACT revealed itself) and the level's letters.
        /// </summary>
        [Fact]
        public void FinishedLevelReportsLevel() => Sandbox.Run(() =>
        {
            GameHost host = Game.Start("PlayScene");
            Game.Win(host);
            Game.RunUntil(() => GameServer.GameServer.Received.Any(r => r.Url.EndsWith("/insertlevel")));
            JObject row = JObject.Parse(GameServer.GameServer.Received.Single(r => r.Url.EndsWith("/insertlevel")).Fields["row"]);
            Assert.Equal(1, (int)row["levelNum"]);
            Assert.Equal("normal", (string)row["levelType"]);
            row = JObject.Parse(GameServer.GameServer.Received.Single(r => r.Url.EndsWith("/insertwordlist")).Fields["row"]);
            Assert.Equal(("CAT", "CAT", 1), ((string)row["wordN"], (string)row["word"], (int)row["levelNum"]));
            Game.NoExceptions();
        });

        /// <summary>
        /// A debug start (WORDCROSSY_CONSOLE="AppIsRelease=false") shows the settings' console button, which opens
        /// ConsoleDialog, whose Addcoin command adds coins and whose Showanswer shows the next level's letters in its cells;
        /// a release start (the default) shows no console button.
        /// </summary>
        [Fact]
        public void ConsoleOnlyInADebugStart()
        {
            Sandbox.Run(() => ConsoleStart(true));
            Sandbox.Run(() => ConsoleStart(false));
        }

        static void ConsoleStart(bool debug)
        {
            Environment.SetEnvironmentVariable("WORDCROSSY_CONSOLE", debug ? "AppIsRelease=false" : null);
            GameHost host;
            try
            {
                host = Game.Login(1);
            }
            finally
            {
                Environment.SetEnvironmentVariable("WORDCROSSY_CONSOLE", null);
            }
            Assert.True(host.Click("SettingButtonScript"));
            host.Wait(1);
            Assert.True(StaticUI.Instance.IsSettingShowing());
            Assert.Equal(debug, host.Click("ConsoleEntryGameObject"));
            if (debug)
            {
                host.Wait(1);
                Assert.IsType<ConsoleDialog>(DialogController.instance.current);
                int coins = Game.Coins;
                Assert.Equal("", host.Execute("type CommandInput Addcoin,100"));
                Assert.True(host.Click("CommandButton"));
                Assert.Equal(coins + 100, Game.Coins);
                host.Wait(1);
                Assert.True(host.Click("ConsoleEntryGameObject"));
                host.Wait(1);
                Assert.Equal("", host.Execute("type CommandInput Showanswer"));
                Assert.True(host.Click("CommandButton"));
                CUtils.Go(0);
                Game.RunUntil(() => Game.Scene == "PlayScene");
                host.Wait(2);
                Assert.NotEmpty(Game.Level.GetCellsHad());
                Assert.All(Game.Level.GetCellsHad(), cell => Assert.Equal(cell.letter, cell.letterText.text));
            }
            Game.NoExceptions();
        }
    }
}
