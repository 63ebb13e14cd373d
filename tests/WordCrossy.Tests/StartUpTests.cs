// Tests for the start-up chain, scene navigation and the back key, and the log file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public class StartUpTests
    {
        /// <summary>The splash (Skip.Start) loads Init asynchronously, with no error logged up to Init's load.</summary>
        [Fact]
        public void SplashLoadsInit() => Sandbox.Run(() =>
        {
            var loaded = new List<string>();
            string[] errorsAtInit = null;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                loaded.Add(scene.name);
                if (scene.name == "Init")
                {
                    errorsAtInit = Engine.Errors.ToArray();
                }
            };
            var host = new GameHost();
            host.Start("SplashScene");
            for (int frame = 0; frame < 90 && errorsAtInit == null; frame++)
            {
                Engine.Step();
            }
            Assert.Equal("Init", Game.Scene);
            Assert.Equal(new[] { "SplashScene", "Init" }, loaded);
            Assert.True(errorsAtInit.Length == 0, string.Join("\n", errorsAtInit));
        });

        /// <summary>A new player's start counts the loading text up to 99% and lands in PlayScene on level 1 with its guide, with no exception for 10 s.</summary>
        [Fact]
        public void NewPlayerStartsInPlayScene() => Sandbox.Run(() =>
        {
            var texts = new List<string>();
            var host = new GameHost();
            host.Start();
            Game.RunUntil(() =>
            {
                if (Object.FindObjectOfType<Main>() is Main main)
                {
                    texts.Add(main.progressText.text);
                }
                return Game.Scene == "PlayScene";
            });
            Assert.Equal("99%", texts.Last());
            host.Wait(10);
            Assert.Equal("PlayScene", Game.Scene);
            Assert.Equal(1, Game.Progress.CurrentAbsLevel);
            Assert.Contains("Swipe the letters to make the word CAT.", host.Look());
            Game.NoExceptions();
        });

        /// <summary>A player who has unlocked level 5 lands in Login, with no exception for 10 s.</summary>
        [Fact]
        public void ReturningPlayerStartsInLogin() => Sandbox.Run(() =>
        {
            var host = Game.Login(4, settle: 10);
            Assert.Equal("Login", Game.Scene);
            Game.NoExceptions();
        });

        /// <summary>A piggy bank claim time saved in another region's date format (day first) still lets the player reach Login.</summary>
        [Fact]
        public void ClaimTimeSavedInAnotherRegionStillStarts() => Sandbox.Run(() =>
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                CPlayerPrefs.SetString("pb_c_2", "25/12/2025 10:00:00");
                Game.Login(4);
                Assert.Equal("Login", Game.Scene);
                Game.NoExceptions();
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        });

        /// <summary>The local config's arrival counts the login day and the opening, gives the version's 2 specific hints and uploads the rank info.</summary>
        [Fact]
        public void LocalConfigRunsLoginBookkeeping() => Sandbox.Run(() =>
        {
            var host = new GameHost();
            host.Start();
            Game.RunUntil(() => CPlayerPrefs.GetBool("give_update_reward"));
            DataManager data = Game.Data;
            Assert.Equal(1, data.PlayerData.LoginDays);
            Assert.Equal(1, data.PlayerData.PlaerOpenGameTimes);
            Assert.Equal(2, data.SkillData.SpecificHintRemainCount);
            host.Wait(1);
            Assert.Contains(GameServer.GameServer.Received, r => r.Url.Contains("uploadScore"));
            Assert.Contains(GameServer.GameServer.Received, r => r.Url.Contains("insertuser"));
        });

        /// <summary>
        /// Regaining focus at once keeps the scene; after more than two hours away the open dialog closes, Login
        /// loads, the main and activity configs are posted again and the per-login bookkeeping runs again (not the
        /// once-per-version gift).
        /// </summary>
        [Fact]
        public void FocusAfterTwoHoursResetsToLogin() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            host.Wait(5);
            Engine.Pause(true);
            Engine.Pause(false);
            host.Wait(2);
            Assert.Equal("PlayScene", Game.Scene);

            DataManager data = Game.Data;
            int before = GameServer.GameServer.Received.Count;
            DialogController.instance.ShowDialog(DialogType.QuitDialog);
            Dialog dialog = DialogController.instance.current;
            Engine.Pause(true);
            var reset = Object.FindObjectOfType<AppResetDataManager>();
            FieldInfo away = typeof(AppResetDataManager).GetField("playergoHomeDateTime", BindingFlags.Instance | BindingFlags.NonPublic);
            away.SetValue(reset, DateTime.Now.AddHours(-2.5));
            Engine.Pause(false);
            Game.RunUntil(() => Game.Scene == "Login");
            host.Wait(2);
            Assert.False(dialog.IsShowing());
            Assert.Equal(new[] { "http://game.online.example/api/wordMania/initConfig", "http://game.online.puzzlehost.example/api/wordMania/initConfig" },
                GameServer.GameServer.Received.Skip(before).Select(r => r.Url).Where(u => u.EndsWith("/initConfig")).OrderBy(u => u));
            Assert.Equal(2, data.PlayerData.PlaerOpenGameTimes);
            Assert.Equal(2, data.SkillData.SpecificHintRemainCount);
            Game.NoExceptions();
        });

        /// <summary>
        /// Login plays the menu music and Escape opens the quit dialog (Escape again closes it); PlayScene, loaded
        /// through SceneLoadManager, plays the sub-world's track and there Escape opens the settings and closes them
        /// again; back in Login the quit dialog's quit button ends the app.
        /// </summary>
        [Fact]
        public void SceneMusicAndBackKey() => Sandbox.Run(() =>
        {
            var host = Game.Login(4, settle: 5);
            Assert.Same(Music.instance.musicClips[(int)Music.Type.Menu], Music.instance.audioSource.clip);
            Assert.True(Music.instance.audioSource.isPlaying);
            host.Key(KeyCode.Escape);
            Assert.IsType<QuitDialog>(DialogController.instance.current);
            Assert.True(DialogController.instance.IsDialogShowing());
            host.Wait(1);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.False(DialogController.instance.IsDialogShowing());

            AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("PlayScene");
            Game.RunUntil(() => Game.Scene == "PlayScene");
            host.Wait(3);
            Assert.Same(Music.instance.musicClips[(int)Music.Type.Main_0], Music.instance.audioSource.clip);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(StaticUI.Instance.IsSettingShowing());
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.False(StaticUI.Instance.IsSettingShowing());

            AppFacade.Instance.GetSceneLoadManager().LoadScene("Login");
            Game.RunUntil(() => Game.Scene == "Login");
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Game.NoExceptions();
            Assert.True(host.Click("QuitButton"));
            Assert.True(host.HasQuit);
        });

        /// <summary>The game's log (TalvoZa.Log) goes to persistentDataPath/logs/log_yyyyMMdd.txt from the start on.</summary>
        [Fact]
        public void StartWritesLogFile() => Sandbox.Run(() =>
        {
            Game.Start("Init");
            Engine.Step();
            string file = Path.Combine(Application.persistentDataPath, "logs", "log_" + DateTime.Today.ToString("yyyyMMdd") + ".txt");
            using var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
            Assert.Contains("[INFO] <-----WordCrossy Start----->", reader.ReadToEnd());
        });
    }
}
