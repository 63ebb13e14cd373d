// Tests for the settings panel, the email gift and gift codes, rating and comments, local notifications.
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class SettingsTests
    {
        static string ToastText => Toast.instance.messageText.gameObject.activeSelf ? Toast.instance.messageText.text : null;

        /// <summary>A returning player (level 2) on the home screen with the settings panel open.</summary>
        static GameHost OpenSettings()
        {
            var host = Game.Login(1);
            Assert.True(host.Click("SettingButtonScript"));
            host.Wait(1);
            Assert.True(StaticUI.Instance.IsSettingShowing());
            return host;
        }

        static void Type(GameHost host, string field, string text) => Assert.Equal("", host.Execute("type " + field + " " + text));

        /// <summary>
        /// The settings' sound toggle mutes the scene's Sound and keeps "sound_enabled" off; the next scene's
        /// fresh Sound reads it back muted.
        /// </summary>
        [Fact]
        public void SoundOffKeptAcrossSceneLoad() => Sandbox.Run(() =>
        {
            var host = OpenSettings();
            Sound login = Sound.instance;
            Assert.False(login.audioSource.mute);
            Assert.True(host.Click("SoundToggle"));
            Assert.True(login.audioSource.mute);
            Assert.True(host.Click("SettingCloseButton"));
            host.Wait(1);

            Game.ToMap(host);
            host.Wait(1);
            Assert.NotSame(login, Sound.instance);
            Assert.True(Sound.instance.audioSource.mute);
            Assert.False(CPlayerPrefs.GetBool("sound_enabled", true));
            Game.NoExceptions();
        });

        /// <summary>
        /// A stored French choice ("Player_Languages_info_word" 1) switches the text tables and the word library:
        /// the Login's answer notification is French and names level 2's answer in the French library.
        /// </summary>
        [Fact]
        public void StoredFrenchSwitchesTables() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("Player_Languages_info_word", 1);
            var host = Game.Login(1);
            Assert.Equal("FR", Language.settings.defaultLangCode);
            var answer = LocalNotification.Scheduled.Single(e => e.Id == 1);
            Assert.Equal(("Besoin d'un indice ?", "Bloqué ? Essayez le mot « RAT » !"), (answer.Subtitle, answer.Message));
            Game.NoExceptions();
        });

        /// <summary>
        /// With an email kept, the settings' email gift opens the code dialog; a valid code (codes.json: 500 coins)
        /// pays through the gift dialog. After a restart (the server outlives the app) the same code and an unknown code get
        /// the server's refusal and pay nothing.
        /// </summary>
        [Fact]
        public void GiftCodePaysOnce() => Sandbox.Run(true, () =>
        {
            CPlayerPrefs.SetString("UserEmail", "player@example.com");
            var host = OpenSettings();
            int coins = Game.Coins;
            ClaimCode(host, "WELCOME500");
            Assert.True(host.Click("GiftDialog(Clone)/claimButton"));
            host.Wait(2);
            Assert.Equal(coins + 500, Game.Coins);
            Game.NoExceptions();
        }, () =>
        {
            var host = OpenSettings();
            int coins = Game.Coins;
            ClaimCode(host, "WELCOME500");
            Assert.Equal("This code has already been used!", ToastText);
            ClaimCode(host, "NOPE42");
            Assert.Equal("Invalid code!", ToastText);
            Assert.Equal(coins, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>The settings' email gift with code typed in the code dialog, claimed.</summary>
        static void ClaimCode(GameHost host, string code)
        {
            Assert.True(host.Click("EmailGift"));
            Type(host, "CodeEditor", code);
            Assert.True(host.Click("ClaimButton"));
            host.Wait(1);
        }

        /// <summary>
        /// The email gift refuses an address typed differently the second time (nothing kept or sent); typed the
        /// same, it is kept, sent to userEmail and pays the email gift's 1000 coins.
        /// </summary>
        [Fact]
        public void EmailTypedTwice() => Sandbox.Run(() =>
        {
            var host = OpenSettings();
            int coins = Game.Coins;
            Assert.True(host.Click("EmailGift"));
            Type(host, "Email1Editor", "player@example.com");
            Type(host, "Email2Editor", "player@exmaple.com");
            Assert.True(host.Click("ConfirmButton"));
            Assert.Equal("Different eMail address, please check!", ToastText);
            Assert.Equal("", AppFacade.Instance.GetEmailGatherManager().GetEmail());

            Type(host, "Email2Editor", "player@example.com");
            Assert.True(host.Click("ConfirmButton"));
            host.Wait(1);
            Assert.Equal("player@example.com", AppFacade.Instance.GetEmailGatherManager().GetEmail());
            var sent = GameServer.GameServer.Received.Single(r => r.Url.EndsWith("/userEmail"));
            Assert.Equal("player@example.com", (string)JObject.Parse(sent.Fields["row"])["email"]);
            Assert.True(host.Click("GiftDialog(Clone)/claimButton"));
            host.Wait(2);
            Assert.Equal(coins + 1000, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>The settings' rate button opens the rate dialog; rating pays the configured 50 coins once, through RateGiftDialog.</summary>
        [Fact]
        public void RatePaysOnce() => Sandbox.Run(() =>
        {
            var host = OpenSettings();
            int coins = Game.Coins;
            Assert.True(host.Click("rateButton"));
            host.Wait(1);
            Assert.Equal("x50", host.Find("OldRateDialog(Clone)/rateNumber").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(host.Click("OldRateDialog(Clone)/RateButton"));
            host.Wait(1);
            Assert.True(host.Click("RateGiftDialog(Clone)/claimButton"));
            host.Wait(2);
            Assert.Equal(coins + 50, Game.Coins);
            Assert.True(Game.Data.PlayerData.RateGame);

            Assert.True(host.Click("rateButton"));
            host.Wait(1);
            Assert.Null(host.Find("OldRateDialog(Clone)/rewardCoins"));
            Assert.True(host.Click("OldRateDialog(Clone)/RateButton"));
            host.Wait(2);
            Assert.Null(host.Find("RateGiftDialog(Clone)"));
            Assert.Equal(coins + 50, Game.Coins);
            Game.NoExceptions();
        });

        /// <summary>
        /// On Login the answer notification names the first answer of the unlocked level that progress shows
        /// unsolved (DOG found, GOD not); opened from that notification (notify 1), the level shows the same answer in
        /// AnswerDialog and logs local_notice_click; the dialog's claim button closes it.
        /// </summary>
        [Fact]
        public void AnswerNotificationNamesFirstUnsolved() => Sandbox.Run(() =>
        {
            var logs = new System.Collections.Generic.List<string>();
            Application.logMessageReceived += (message, stack, type) => logs.Add(message);
            CryptoPlayerPrefsX.SetStringArray("level_progress", new[] { "111", "100" });
            var host = Game.Login(1);
            var answer = LocalNotification.Scheduled.Single(e => e.Id == 1);
            Assert.Equal("Stuck? Try the word \"GOD\"!", answer.Message);

            Assert.Equal("", host.Execute("notify 1"));
            Game.ToMap(host);
            host.Wait(2);
            Assert.True(host.Click("Level2"));
            Game.RunUntil(() => host.Find("AnswerDialog(Clone)/answerText") != null, 10);
            Assert.Equal("GOD", host.Find("AnswerDialog(Clone)/answerText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Contains("[Analytics] local_notice_click", logs);
            Assert.True(host.Click("AnswerDialog(Clone)/ClaimButton"));
            host.Wait(1);
            Assert.Null(host.Find("AnswerDialog(Clone)"));
            Game.NoExceptions();
        });
    }
}
