// Tests for Facebook login, sharing, the leaderboard and cloud save, against the Facebook, Firebase and GameServer stand-ins.
using System;
using System.Linq;
using Firebase.Database;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class SocialTests
    {
        /// <summary>The Facebook stand-in's one local player.</summary>
        const string Me = "100000000000001";

        static string Text(GameHost host, string path) => host.Find(path).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>On Login, the settings' Facebook button logs in; the login gift is claimed.</summary>
        static void LogIn(GameHost host)
        {
            Assert.True(host.Click("SettingButtonScript"));
            host.Wait(1);
            Assert.True(host.Click("SettingFacebookButton"));
            Game.RunUntil(() => host.Find("GiftDialog(Clone)") != null, 2);
            Assert.True(host.Click("GiftDialog(Clone)/claimButton"));
            host.Wait(2);
        }

        /// <summary>Login's Play opens the Map; the daily sign that opens by itself the first time is closed.</summary>
        static void ToMap(GameHost host)
        {
            Assert.True(host.Click("PlayButton"));
            Game.RunUntil(() => host.Find("SlideCase/DailySignController(Clone)") != null);
            Assert.True(host.Click("ClickLayerButton"));
            host.Wait(2);
        }

        /// <summary>On the Map, the sidebar's rank tab, then its friends tab.</summary>
        static void FriendsTab(GameHost host)
        {
            Assert.True(host.Click("SidebarButton1"));
            host.Wait(2);
            Assert.True(host.Click("FriendsToggle"));
            host.Wait(2);
        }

        /// <summary>
        /// Logged out, the Map's friends tab shows the sign-in prompt; its invite asks to check the connection, its
        /// login logs in through the stand-in. The first login brings the login gift (Const.FBLogin_REWARD coins, paid on
        /// claim), the player's record goes to Firebase; a second login (the settings panel's Facebook button) pays nothing.
        /// </summary>
        [Fact]
        public void LoginPaysGiftOnce() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            ToMap(host);
            int coins = CPlayerPrefs.GetInt("coins", 200);
            FriendsTab(host);
            Assert.True(host.Click("InviteButton"));
            Assert.Equal("Please check your network connection.", Toast.instance.messageText.text);
            Assert.True(host.Click("FBLoginPanel/LoginButton"));
            Game.RunUntil(() => DialogController.instance.current is GiftDialog, 2);
            Assert.True(Facebook.Unity.FB.IsLoggedIn);
            Assert.True(Game.Data.PlayerData.FbLogined);
            Assert.True(host.Click("claimButton"));
            host.Wait(2);
            Assert.Equal(coins + Const.FBLogin_REWARD, CPlayerPrefs.GetInt("coins", 0));
            Assert.Null(DialogController.instance.current);
            // FBGraph's player load put the player's record with their level.
            Assert.Equal("1", FirebaseDatabase.DefaultInstance.GetReference("androidUserInfo/" + Me + "/level").GetValueAsync().Result.Value);

            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(host.Click("SettingFacebookButton"));
            host.Wait(2);
            Assert.False(DialogController.instance.current is GiftDialog);
            Assert.Equal(coins + Const.FBLogin_REWARD, CPlayerPrefs.GetInt("coins", 0));
            Game.NoExceptions();
        });

        /// <summary>
        /// From the second day Login prompts a player who never logged in to sign in; its login button logs
        /// in and brings the login gift, and its close button closes it.
        /// </summary>
        [Fact]
        public void DayTwoSignInPromptLogsIn() => Sandbox.Run(() =>
        {
            // Installed yesterday.
            PlayerPrefs.SetString("FirstPlayInstall", "not");
            CPlayerPrefs.SetString("FirstInstallDay", DateTime.Now.AddDays(-1).ToString(System.Globalization.CultureInfo.InvariantCulture));
            var host = Game.Login(1);
            int coins = Game.Coins;
            Assert.True(host.Click("FBSignInDialog(Clone)/FBLoginButton"));
            Game.RunUntil(() => host.Click("GiftDialog(Clone)/claimButton"), 2);
            host.Wait(2);
            Assert.Equal(coins + Const.FBLogin_REWARD, Game.Coins);
            Assert.True(Facebook.Unity.FB.IsLoggedIn);
            Assert.True(host.Click("FBSignInDialog(Clone)/CloseButton"));
            host.Wait(1);
            Assert.Null(DialogController.instance.current);
            Game.NoExceptions();
        });

        /// <summary>
        /// A player logged in to Facebook opens the Map's inbox (empty: the invite prompt, no rows); claim-all,
        /// with nothing to claim, hides itself; the invite button closes the inbox.
        /// </summary>
        [Fact]
        public void FacebookPlayerOpensEmptyInbox() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            LogIn(host);
            ToMap(host);
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.True(host.Find("InboxPanel(Clone)/InviteGameObject").activeSelf);
            Assert.Null(UnityEngine.Object.FindObjectOfType<InBoxItem>());
            Assert.True(host.Click("ClaimAllGameObject"));
            Assert.Null(host.Find("ClaimAllGameObject"));
            Assert.True(host.Click("InviteButton"));
            host.Wait(2);
            Assert.Null(host.Find("InboxPanel(Clone)"));
            Game.NoExceptions();
        });

        /// <summary>The Facebook stand-in's players (WORDCROSSY_FACEBOOK): Ann and Bob are friends; Carl, Ann's contact, is invitable.</summary>
        const string Ann = "200000000000001=Ann,200000000000002=Bob,AVkQ3sLr9xZ0Invitable0Contact0Token0Carl=Carl", Bob = "200000000000002=Bob,200000000000001=Ann";

        /// <summary>Signs in as the first of people at Login (kept from an earlier run when login is false), with score; opens the Map's friends rank.</summary>
        static GameHost FriendsRank(string people, int score, bool login)
        {
            Environment.SetEnvironmentVariable("WORDCROSSY_FACEBOOK", people);
            CPlayerPrefs.SetInt("All_PlayerScore", score);
            var host = Game.Login(1);
            if (login)
            {
                LogIn(host);
                ToMap(host);
            }
            else
            {
                Game.ToMap(host);
                host.Wait(2);
            }
            FriendsTab(host);
            Assert.Equal(new[] { "Bob", "30", "Ann", "10", "Carl", "0" }, Enumerable.Range(0, 3).SelectMany(i => new[] { "_name", "_score" }.Select(f => Text(host, "LocalFriendsPanel(Clone)/List/content/0" + i + "/" + f))));
            return host;
        }

        /// <summary>
        /// Two devices on one cloud: Bob logs in on B. Ann logs in on A; her friends rank lists Bob, her and
        /// her invitable contact Carl. Send on Bob's card posts sendGift, a second Send tells when sending resets; Carl's
        /// card invites him, and the invite is kept. Ann's restart (the kept login) lists the same. Cid and Dan, on devices
        /// of their own, send Bob a gift each. Bob's restart: the inbox shows Ann's gift first and its claim pays
        /// FileInit.FaceBookSendCoin (20); claim-all pays the two others in one gift dialog (40) and empties the inbox.
        /// </summary>
        [Fact]
        public void FriendsSendGiftAndInvite() => Sandbox.Run(new[] { 0, 1, 1, 2, 3, 0 }, () =>
        {
            Environment.SetEnvironmentVariable("WORDCROSSY_FACEBOOK", Bob);
            CPlayerPrefs.SetInt("All_PlayerScore", 30);
            LogIn(Game.Login(1));
            Game.NoExceptions();
        }, () =>
        {
            var host = FriendsRank(Ann, 10, true);
            Assert.True(host.Click("00/SendButton"));
            host.Wait(1);
            Assert.Equal("Send Successful", Toast.instance.messageText.text);
            Assert.True(host.Click("00/SendButton"));
            Assert.StartsWith("Send coins!Resets in 05:59:", Toast.instance.messageText.text);
            Assert.True(host.Click("02/SendButton"));
            host.Wait(1);
            Assert.Equal("[\"AVkQ3sLr9xZ0Invitable0Contact0Token0Carl\"]", CPlayerPrefs.GetString("FBInvitedFriends", ""));
            Game.NoExceptions();
        }, () =>
        {
            FriendsRank(Ann, 10, false);
            Game.NoExceptions();
        }, () => SendToTop("200000000000003=Cid,200000000000002=Bob"), () => SendToTop("200000000000004=Dan,200000000000002=Bob"), () =>
        {
            Environment.SetEnvironmentVariable("WORDCROSSY_FACEBOOK", Bob);
            var host = Game.Login(1);
            ToMap(host);
            int coins = Game.Coins;
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.Equal(("Ann", "Sent you 20"), (Text(host, "NameText#1"), Text(host, "DesText#1")));
            Assert.True(host.Click("ClaimButton#1"));
            Game.RunUntil(() => DialogController.instance.current is GiftDialog, 3);
            Assert.True(host.Click("claimButton"));
            host.Wait(2);
            Assert.Equal(coins + 20, Game.Coins);
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<InBoxItem>().Length);
            Assert.True(host.Click("ClaimAllGameObject"));
            Game.RunUntil(() => DialogController.instance.current is GiftDialog, 3);
            Assert.True(host.Click("claimButton"));
            host.Wait(2);
            Assert.Equal(coins + 60, Game.Coins);
            Assert.Null(DialogController.instance.current);
            Assert.False(FirebaseDatabase.DefaultInstance.GetReference("androidGift/200000000000002").GetValueAsync().Result.Exists);
            Game.NoExceptions();
        });

        /// <summary>Signs in as the first of people and sends a gift from the top card of his friends rank.</summary>
        static void SendToTop(string people)
        {
            Environment.SetEnvironmentVariable("WORDCROSSY_FACEBOOK", people);
            var host = Game.Login(1);
            LogIn(host);
            ToMap(host);
            FriendsTab(host);
            Assert.True(host.Click("00/SendButton"));
            host.Wait(1);
            Assert.Equal("Send Successful", Toast.instance.messageText.text);
            Game.NoExceptions();
        }

        /// <summary>
        /// A player logged in to Facebook invites 120 friends: app requests go out in batches of at most 50, each
        /// next batch after the answer to the last; every invited id is kept, locally and under the player's Firebase record.
        /// </summary>
        [Fact]
        public void InviteGoesOutInBatches() => Sandbox.Run(() =>
        {
            var host = Game.Login(1);
            LogIn(host);
            FBGraph.InvitaFriendWithIDs(Enumerable.Range(0, 120).Select(i => "friend" + i).ToList());
            host.Wait(1);
            var kept = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(CPlayerPrefs.GetString("FBInvitedFriends", "[]"));
            Assert.Equal(Enumerable.Range(0, 120).Select(i => "friend" + i), kept);
            Assert.Equal(120, ((System.Collections.IList)FirebaseDatabase.DefaultInstance.GetReference("androidUserInfo/" + Me + "/Friends").GetValueAsync().Result.Value).Count);
            Game.NoExceptions();
        });

        /// <summary>
        /// The score gained since the last upload (120) is uploaded at start (LoadRankRefreshTime) and comes back in
        /// the global rank list (the Map's rank button) in its place between two other players, as rank 2. The weekly reward
        /// preview lists RankRewardCoins by rank and closes.
        /// </summary>
        [Fact]
        public void UploadedScoreRanksInGlobalList() => Sandbox.Run(() =>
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
            Assert.Equal(new[] { "rival-a", "500", Game.Data.RankData.TempName, "120", "2", "rival-b", "50" }, new[] { Cell("00/name"), Cell("00/score"), Cell("01/name"), Cell("01/score"), Cell("01/RankText"), Cell("02/name"), Cell("02/score") });
            Assert.True(host.Click("PreviewRewardsButton"));
            host.Wait(1);
            Assert.Equal(new[] { "x1000", "x800", "x600" }, new[] { 1, 2, 3 }.Select(i => host.Find("Rank" + i + "/Reward_0").GetComponent<UnityEngine.UI.Text>().text));
            Assert.True(host.Click("PreViewRewardPanel/CloseButton"));
            host.Wait(1);
            Assert.Null(host.Find("Rank1/Reward_0"));
            Game.NoExceptions();
        });

        /// <summary>
        /// A new rank week (the server's week after the one the player last saw) puts last week's reward (not ranked:
        /// RankRewardCoins' last entry, 25 coins) in the inbox at start; left unclaimed, it is still there after a restart,
        /// and its claim pays it. The rank tab's next look at the weeks (GloFriendsPanel) gives nothing more.
        /// </summary>
        [Fact]
        public void NewWeekPaysRankRewardOnce() => Sandbox.Run(true, () =>
        {
            GameServer.GameServer.Now = () => new DateTime(2026, 12, 23, 12, 0, 0, DateTimeKind.Utc);
            CPlayerPrefs.SetString("PlayerRefreshRewardTimes", "1797206400");
            CPlayerPrefs.SetInt("PlayerGetedRewardWeeks", 1);
            var host = Game.Login(1);
            ToMap(host);
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<InboxRankPanelItem>());
            Game.NoExceptions();
        }, () =>
        {
            GameServer.GameServer.Now = () => new DateTime(2026, 12, 23, 12, 0, 0, DateTimeKind.Utc);
            var host = Game.Login(1);
            Game.ToMap(host);
            host.Wait(2);
            int coins = Game.Coins;
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.True(host.Click("InboxRankPanelItem(Clone)/ClaimButton"));
            host.Wait(2);
            Assert.Equal(coins + 25, Game.Coins);
            Assert.True(DialogController.instance.current is ActivitysRewardDialog);
            host.Key(KeyCode.Escape);
            host.Wait(2);
            Assert.True(host.Click("SidebarButton1"));
            host.Wait(3);
            Assert.True(host.Click("SidebarButton2"));
            host.Wait(2);
            Assert.Null(UnityEngine.Object.FindObjectOfType<InboxRankPanelItem>());
            Assert.Equal(coins + 25, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>
        /// The level win's Facebook share takes the screenshot, uploads it to Storage (the server's folder) and shares
        /// the link FireBaseConfig.ShareURL makes of the stored image's address through FB.ShareLink.
        /// </summary>
        [Fact]
        public void WinShareLinksUploadedImage() => Sandbox.Run(() =>
        {
            var shared = ShareLinks();
            var host = Game.Start("PlayScene");
            Game.Win(host);
            host.Wait(3);
            Assert.True(host.Click("ShareButton"));
            host.Wait(1);
            Assert.Equal(StoredImageLinks(), shared);
            Assert.Equal("Share Success", Toast.instance.messageText.text);
            Game.NoExceptions();
        });

        /// <summary>The links FB.ShareLink is given from now on.</summary>
        static System.Collections.Generic.List<string> ShareLinks()
        {
            var shared = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (text, stack, type) =>
            {
                if (text.StartsWith("FB.ShareLink "))
                {
                    shared.Add(text.Substring("FB.ShareLink ".Length));
                }
            };
            return shared;
        }

        /// <summary>The share link (FireBaseConfig.ShareURL) of the one image in Storage (the server's folder).</summary>
        static string[] StoredImageLinks() => new[] { new Uri(string.Format(FireBaseConfig.ShareURL, new Uri(System.IO.Directory.GetFiles(System.IO.Path.Combine(Sandbox.ServerFolder, "firebase-storage")).Single()))).ToString() };

        /// <summary>
        /// Login's score share dialog's help opens the good-score how-to-play page; the dialog closes. The global
        /// rank's Share button on the player's own row opens ShareRankDialog, whose share uploads the screenshot and shares
        /// its link, and which closes; the friends rank's own card (Share) opens the dialog too.
        /// </summary>
        [Fact]
        public void RankShareLinksUploadedImage() => Sandbox.Run(() =>
        {
            var shared = ShareLinks();
            var host = Game.Login(1);
            Assert.True(host.Click("ScoreButton"));
            Assert.True(host.Click("HelpButton"));
            Assert.Equal(DialogType.HowToPlayGoodScoreDialog, Assert.IsType<HowToPlayDialog>(DialogController.instance.current).dialogType);
            host.Wait(1);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(host.Click("ShareScoreDialog(Clone)/CloseButton"));
            host.Wait(1);
            Assert.Null(DialogController.instance.current);
            LogIn(host);
            ToMap(host);
            Assert.True(host.Click("RankButton"));
            host.Wait(2);
            Assert.True(host.Click("00/Share"));
            host.Wait(1);
            Assert.True(DialogController.instance.current is ShareRankDialog);
            Assert.True(host.Click("ShareButton"));
            host.Wait(1);
            Assert.Equal(StoredImageLinks(), shared);
            Assert.True(host.Click("ShareRankDialog(Clone)/CloseButton"));
            Assert.Null(DialogController.instance.current);
            host.Wait(1);
            FriendsTab(host);
            Assert.True(host.Click("00/SendButton"));
            host.Wait(1);
            Assert.True(DialogController.instance.current is ShareRankDialog);
            Game.NoExceptions();
        });

        /// <summary>
        /// Two devices (data folders) on one cloud (server folder). Device A, a player at level 2 logged in to Facebook,
        /// wins level 2; the win's sync (the uploadAndroidSyncData function) stores its progress at AndroidSyncData/&lt;id&gt;.
        /// Device B, at level 2, logs in to Facebook, is offered A's progress (level 3 against its level 2), takes it and opens
        /// level 3 from the Map.
        /// </summary>
        [Fact]
        public void SecondDeviceTakesFirstDevicesProgress() => Sandbox.Run(false, () =>
        {
            var host = Game.Login(1);
            LogIn(host);
            ToMap(host);
            Assert.True(host.Click("Level2"));
            Game.RunUntil(() => Game.Scene == "PlayScene");
            host.Wait(2);
            Game.Win(host);
            host.Wait(2);
            var saved = FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/" + Me).GetValueAsync().Result;
            Assert.Equal(2L, ((System.Collections.Generic.IDictionary<string, object>)saved.Value)["UnlockedLevel"]);
            Game.NoExceptions();
        }, () =>
        {
            var host = Game.Login(1);
            LogIn(host);
            Game.RunUntil(() => DialogController.instance.current is ChooseSyncDataDialog, 5);
            Assert.Equal(("3", "2"), (Text(host, "WebLevel"), Text(host, "LocalLevel")));
            Assert.True(host.Click("OnlineButton"));
            Assert.True(host.Click("ConfirmButton"));
            Game.RunUntil(() => Game.Scene == "Login");
            host.Wait(2);
            ToMap(host);
            Assert.True(host.Click("Level3"));
            Game.RunUntil(() => Game.Scene == "PlayScene");
            host.Wait(2);
            Assert.Equal("LEVEL 3", Text(host, "levelName"));
            Game.NoExceptions();
        });

        /// <summary>
        /// The start's sync rule, for a player whose Facebook login is kept from an earlier run: one who chose before gets the
        /// further online progress without being asked; one who never chose is asked, and Play pressed during that choice
        /// leaves the back key working on the Map.
        /// </summary>
        [Fact]
        public void StartSyncsAKeptLogin() => Sandbox.Run(true, () =>
        {
            var host = Game.Login(1);
            LogIn(host);
            FirebaseDatabase.DefaultInstance.GetReference("AndroidSyncData/" + Me).SetRawJsonValueAsync("{\"UserId\":\"" + Me + "\",\"SyncDateTime\":\"1797206400\",\"UnlockedLevel\":4,\"UnlockedMapLevel\":4,\"LastDailySignClaimDate\":\"\"}");
            CPlayerPrefs.SetBool("UserChooseOver", true);
        }, () =>
        {
            var host = Game.Login(1);
            Assert.Null(DialogController.instance.current);
            Assert.Equal(4, Game.Progress.UnlockedLevel);
            CPlayerPrefs.SetBool("UserChooseOver", false);
            Game.Returning(1);
        }, () =>
        {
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
    }
}
