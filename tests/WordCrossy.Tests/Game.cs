// Shared steps of the tests: start the game through the start's host, set up a returning player, play a level.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public static class Game
    {
        /// <summary>Starts the game at scene and runs frames until that scene's successor named until is active.</summary>
        public static GameHost Start(string until, string scene = "SplashScene")
        {
            var host = new GameHost();
            host.Start(scene);
            RunUntil(() => Scene == until);
            return host;
        }

        /// <summary>Runs frames until done holds; fails after the given simulated seconds.</summary>
        public static void RunUntil(Func<bool> done, float seconds = 30)
        {
            for (float t = 0; !done(); t += Time.deltaTime)
            {
                Assert.True(t < seconds, "timed out; errors:\n" + string.Join("\n", Engine.Errors));
                Engine.Step();
            }
        }

        /// <summary>Logged exceptions (Engine.Errors holds "Error: ..." and "Exception: ..." entries).</summary>
        public static string[] Exceptions => Engine.Errors.Where(e => e.StartsWith("Exception")).ToArray();

        public static void NoExceptions() => Assert.True(Exceptions.Length == 0, string.Join("\n", Exceptions));

        /// <summary>The active scene's name.</summary>
        public static string Scene => SceneManager.GetActiveScene().name;

        /// <summary>The game's data (AppFacade's DataManager).</summary>
        public static DataManager Data => AppFacade.Instance.GetDataManager();

        /// <summary>The player's coins (CurrencyData).</summary>
        public static int Coins => Data.CurrencyData.CurrentBalance;

        /// <summary>The player's progress and the open level's data (LevelData).</summary>
        public static LevelData Progress => Data.LevelData;

        /// <summary>The open classic level (PlayScene's ClassicGame).</summary>
        public static ClassicGame Level => UnityEngine.Object.FindObjectOfType<ClassicGame>();

        /// <summary>Prefs of a returning player: level index level of world 0's sub-world subWorld unlocked and current.</summary>
        public static void Returning(int level, int subWorld = 0)
        {
            foreach (string key in new[] { "unlocked", "current" })
            {
                CPlayerPrefs.SetInt(key + "_world", 0);
                CPlayerPrefs.SetInt(key + "_sub_world", subWorld);
                CPlayerPrefs.SetInt(key + "_level", level);
            }
            PlayerPrefs.Save();
        }

        /// <summary>A returning player (Returning) starts and stays settle seconds on Login (configs and word library loaded).</summary>
        public static GameHost Login(int level, int subWorld = 0, float settle = 3)
        {
            Returning(level, subWorld);
            var host = Start("Login");
            host.Wait(settle);
            return host;
        }

        /// <summary>Login's Play button, then frames until the Map is active.</summary>
        public static void ToMap(GameHost host)
        {
            Assert.True(host.Click("PlayButton"));
            RunUntil(() => Scene == "Map");
        }

        /// <summary>A returning player (Returning; signSeen: the daily sign panel shown before) goes from Login, settled for 5 s, to the Map.</summary>
        public static GameHost Map(int level, int subWorld = 0, bool signSeen = false)
        {
            if (signSeen)
            {
                CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 1);
            }
            var host = Login(level, subWorld, 5);
            ToMap(host);
            return host;
        }

        /// <summary>A returning player (Returning) opens the current level from Login through the game's "continue" (CUtils.Go(0)).</summary>
        public static GameHost Continue(int level, int subWorld = 0)
        {
            var host = Login(level, subWorld);
            CUtils.Go(0);
            RunUntil(() => Scene == "PlayScene");
            return host;
        }

        /// <summary>Swipes word over the wheel's letters (Letter{i}_{L}), each letter used once.</summary>
        public static void Spell(GameHost host, string word)
        {
            string letters = DESEncrypt.DesDecrypt(Progress.gameLevelData.word).ToUpper();
            var used = new bool[letters.Length];
            host.Drag(word.Select(ch =>
            {
                int i = Enumerable.Range(0, letters.Length).First(j => !used[j] && letters[j] == ch);
                used[i] = true;
                return "Letter" + i + "_" + ch;
            }).ToArray());
        }

        /// <summary>Wins the open classic level: after 2 s spells its answers but the last (which then shows itself), then runs until the win screen shows.</summary>
        public static void Win(GameHost host)
        {
            host.Wait(2);
            foreach (string word in Progress.gameLevelData.answerList.SkipLast(1).ToArray())
            {
                Spell(host, word);
                host.Wait(1);
            }
            RunUntil(() => Level.winDialog.gameObject.activeSelf, 5);
        }
    }
}
