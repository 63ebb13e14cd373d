// Job tests for Facebook login, sharing, the leaderboard and cloud save (JOBS.md section E), against the Facebook, Firebase and GameServer stand-ins.
using System;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class SocialTests
    {
        /// <summary>
        /// Job 36: the settings panel's Facebook button logs in through the stand-in; the first login brings the login gift
        /// (Const.FBLogin_REWARD coins, paid on claim), the player's record goes to Firebase; a second login pays nothing.
        /// </summary>
        [Fact]
        public void Job36_LoginPaysGiftOnce() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            int coins = CPlayerPrefs.GetInt("coins", 200);
            Assert.True(host.Click("SettingButtonScript"));
            host.Wait(1);
            Assert.True(host.Click("SettingFacebookButton"));
            Game.RunUntil(() => DialogController.instance.current is GiftDialog, 2);
            Assert.True(Facebook.Unity.FB.IsLoggedIn);
            Assert.True(Game.Data.PlayerData.FbLogined);
            Assert.True(host.Click("claimButton"));
            host.Wait(2);
            Assert.Equal(coins + Const.FBLogin_REWARD, CPlayerPrefs.GetInt("coins", 0));
            Assert.Null(DialogController.instance.current);
            // FBGraph's player load put the player's record (FireBaseData answers "+++" for the id) with their level.
            Assert.Equal("1", FirebaseDatabase.DefaultInstance.GetReference("androidUserInfo/+++/level").GetValueAsync().Result.Value);

            Assert.True(host.Click("SettingFacebookButton"));
            host.Wait(2);
            Assert.Null(DialogController.instance.current);
            Assert.Equal(coins + Const.FBLogin_REWARD, CPlayerPrefs.GetInt("coins", 0));
            Game.NoExceptions();
        });

        /// <summary>
        /// Job 37: inviting 120 friends sends app requests in batches of at most 50, each next batch after the answer to the
        /// last; every invited id is kept, locally and under the player's Firebase record.
        /// </summary>
        [Fact]
        public void Job37_InviteGoesOutInBatches() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            FBGraph.InvitaFriendWithIDs(Enumerable.Range(0, 120).Select(i => "friend" + i).ToList());
            host.Wait(1);
            var kept = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(CPlayerPrefs.GetString("FBInvitedFriends", "[]"));
            Assert.Equal(Enumerable.Range(0, 120).Select(i => "friend" + i), kept);
            Assert.Equal(120, ((System.Collections.IList)FirebaseDatabase.DefaultInstance.GetReference("androidUserInfo/+++/Friends").GetValueAsync().Result.Value).Count);
            Game.NoExceptions();
        });

        /// <summary>
        /// Job 39: the score gained since the last upload (120) is uploaded at start (LoadRankRefreshTime) and comes back in
        /// the global rank list (the Map's rank button) in its place between two other players, as rank 2.
        /// </summary>
        [Fact]
        public void Job39_UploadedScoreRanksInGlobalList() => Sandbox.Run(() =>
        {
            // The server's week starts Monday 2026-12-14 00:00 UTC (1797206400), the week this player last saw.
            GameServer.GameServer.Now = () => new DateTime(2026, 12, 16, 12, 0, 0, DateTimeKind.Utc);
            CPlayerPrefs.SetString("PlayerRefreshRewardTimes", "1797206400");
            CPlayerPrefs.SetInt("PlayerGetedRewardWeeks", 1);
            CPlayerPrefs.SetBool("PlayerInitRankScore", true);
            CPlayerPrefs.SetString("PlayerPreviousScore", "0");
            CPlayerPrefs.SetInt("All_PlayerScore", 120);
            foreach (var (id, score) in new[] { ("rival-a", 500), ("rival-b", 50) })
            {
                string row = "{\"deviceId\":\"" + id + "\",\"fbName\":\"\",\"tempName\":\"" + id + "\",\"headUrl\":\"\",\"score\":\"" + score + "\"}";
                GameServer.GameServer.Handle("POST", "https://scores.example/uploadScore", new System.Collections.Generic.Dictionary<string, string> { ["row"] = row }, null);
            }
            var host = Game.Login(1);
            host.Wait(2);
            Assert.Equal("120", Game.Data.RankData.PreviousScore);
            Game.ToMap(host);
            host.Wait(2);
            Assert.True(host.Click("RankButton"));
            host.Wait(2);
            Assert.Equal("My Rank: 2", host.Find("myRankText").GetComponent<UnityEngine.UI.Text>().text);
            string Cell(string path) => host.Find("List/content/" + path).GetComponent<UnityEngine.UI.Text>().text;
            Assert.Equal(new[] { "rival-a", "500", "+++", "120", "2", "rival-b", "50" }, new[] { Cell("00/name"), Cell("00/score"), Cell("01/name"), Cell("01/score"), Cell("01/RankText"), Cell("02/name"), Cell("02/score") });
            Game.NoExceptions();
        });

        /// <summary>
        /// Job 38: the level win's Facebook share takes the screenshot and asks Storage for it. The code never puts the file in
        /// Storage (FireBaseGragh.UploadFileFirebaseStorage only asks the object's metadata), so the answer is "error" and the
        /// share ends with the "Share Faill" toast, the button free again; FB.ShareLink is never reached (its link format,
        /// FireBaseConfig.ShareURL, is never set either).
        /// </summary>
        [Fact]
        public void Job38_WinShareEndsAtStorage() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            Game.Win(host);
            host.Wait(3);
            Assert.True(host.Click("ShareButton"));
            host.Wait(1);
            Assert.Single(System.IO.Directory.GetFiles(Application.persistentDataPath, "*.png"));
            Assert.Equal("Share Faill", Toast.instance.messageText.text);
            Assert.True(Toast.instance.messageText.gameObject.activeSelf);
            Assert.Null(host.Find("ShareButton/loading"));
            Game.NoExceptions();
        });

        /// <summary>The Firebase stand-in's database (persistentDataPath/firebase-db.json) carried from one device's run to the next: the cloud.</summary>
        static string Cloud => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "wordcrossy-social-cloud-" + Environment.ProcessId + ".json");

        /// <summary>
        /// Job 40: a player who chose their save before logs in and completes level 2; the level's sync (OnCompleteLevel, the
        /// uploadAndroidSyncData function) stores it at AndroidSyncData/&lt;id&gt;. A fresh player data set on another device
        /// (level 1 played, the same cloud) is asked at its first Login (OnAppStart) and takes the online data: level 3 is
        /// unlocked there and the choice is kept.
        /// </summary>
        [Fact]
        public void Job40_CompletedLevelSyncsToFreshData()
        {
            Sandbox.Run(() =>
            {
                CPlayerPrefs.SetBool("UserChooseOver", true);
                var host = Game.Login(1);
                Assert.True(host.Click("SettingButtonScript"));
                Assert.True(host.Click("SettingFacebookButton"));
                Game.RunUntil(() => Facebook.Unity.FB.IsLoggedIn, 1);
                CUtils.Go(0);
                Game.RunUntil(() => Game.Scene == "PlayScene");
                Game.Win(host);
                Game.RunUntil(() => GameServer.GameServer.Received.Any(r => r.Url.EndsWith("uploadAndroidSyncData")), 5);
                host.Wait(1);
                var saved = FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/+++").GetValueAsync().Result;
                Assert.Equal(2L, ((System.Collections.Generic.IDictionary<string, object>)saved.Value)["UnlockedLevel"]);
                System.IO.File.Copy(System.IO.Path.Combine(Application.persistentDataPath, "firebase-db.json"), Cloud, true);
                Game.NoExceptions();
            });
            Sandbox.Run(() =>
            {
                System.IO.File.Move(Cloud, System.IO.Path.Combine(Sandbox.DataFolder, "firebase-db.json"));
                var host = Game.Login(1);
                Game.RunUntil(() => DialogController.instance.current is ChooseSyncDataDialog, 5);
                Assert.Equal("3", host.Find("WebLevel").GetComponent<UnityEngine.UI.Text>().text);
                Assert.Equal("2", host.Find("LocalLevel").GetComponent<UnityEngine.UI.Text>().text);
                Assert.True(host.Click("OnlineButton"));
                Assert.True(host.Click("ConfirmButton"));
                host.Wait(3);
                LevelData progress = Game.Progress;
                Assert.Equal(3, progress.CurrentAbsUnlockLevel);
                Assert.Equal(2, CPlayerPrefs.GetInt("unlocked_level", 0));
                Assert.True(CPlayerPrefs.GetBool("UserChooseOver", false));
                Assert.Null(DialogController.instance.current);
                Game.NoExceptions();
            });
        }

        /// <summary>
        /// Job 40's start rule for a player who chose before: the further progress wins. Online further (level 5) is applied
        /// without asking; local further replaces the online copy.
        /// </summary>
        [Fact]
        public void Job40_StartKeepsTheFurtherProgress()
        {
            Sandbox.Run(() => StartWithOnlineLevel(4));
            Sandbox.Run(() => StartWithOnlineLevel(0));
        }

        /// <summary>Jobs 10 and 40: Play pressed while Login asks which save to keep leaves the back key working on the Map.</summary>
        [Fact]
        public void Job40_PlayDuringTheChoiceKeepsTheBackKey() => Sandbox.Run(() =>
        {
            FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/+++").SetRawJsonValueAsync("{\"UserId\":\"+++\",\"SyncDateTime\":\"1797206400\",\"UnlockedLevel\":4,\"UnlockedMapLevel\":4,\"LastDailySignClaimDate\":\"\"}");
            CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 1);
            var host = Game.Login(1);
            Game.RunUntil(() => DialogController.instance.current is ChooseSyncDataDialog, 5);
            Game.ToMap(host);
            host.Wait(2);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(StaticUI.Instance.IsSettingShowing());
            Game.NoExceptions();
        });

        /// <summary>A player who chose before (at level index 1) starts with the online copy at level index online.</summary>
        static void StartWithOnlineLevel(int online)
        {
            CPlayerPrefs.SetBool("UserChooseOver", true);
            FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/+++").SetRawJsonValueAsync("{\"UserId\":\"+++\",\"SyncDateTime\":\"1797206400\",\"UnlockedLevel\":" + online + ",\"UnlockedMapLevel\":" + online + ",\"LastDailySignClaimDate\":\"\"}");
            var host = Game.Login(1);
            host.Wait(2);
            Assert.Null(DialogController.instance.current);
            Assert.Equal(Math.Max(online, 1), Game.Progress.UnlockedLevel);
            Assert.Equal((long)Math.Max(online, 1), FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/+++/UnlockedLevel").GetValueAsync().Result.Value);
            // The purchase records' sync (BusinessDataSyncManager.DoSync) found none online and put the local one.
            Assert.True(FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/+++_Business").GetValueAsync().Result.Exists);
            Game.NoExceptions();
        }
    }
}
