// Job tests for playing a classic level (JOBS.md jobs 14-16 and 19): level data, the letter wheel, the answer check, the win screen.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public class PlayTests
    {
        static ClassicGame Level => Object.FindObjectOfType<ClassicGame>();

        static LevelData Progress => AppFacade.Instance.GetDataManager().LevelData;

        /// <summary>Swipes the word over the wheel's letters (Letter{i}_{L}), each letter used once.</summary>
        static void Spell(GameHost host, string word)
        {
            string letters = Progress.gameLevelData.word.ToUpper();
            var used = new bool[letters.Length];
            host.Drag(word.Select(ch =>
            {
                int i = Enumerable.Range(0, letters.Length).First(j => !used[j] && letters[j] == ch);
                used[i] = true;
                return "Letter" + i + "_" + ch;
            }).ToArray());
        }

        /// <summary>A returning player at level index `level` of the first sub-world: the start reaches Login, then the game's "continue" (CUtils.Go(0)) opens that level.</summary>
        static GameHost Continue(int level)
        {
            CPlayerPrefs.SetInt("unlocked_level", level);
            CPlayerPrefs.SetInt("current_level", level);
            PlayerPrefs.Save();
            var host = Game.Start("Login");
            host.Wait(3);
            CUtils.Go(0);
            Game.RunUntil(() => SceneManager.GetActiveScene().name == "PlayScene");
            return host;
        }

        static bool[] Shown(int answer) => Level.GetCellsDictionary()[answer].Select(c => c.isShown).ToArray();

        /// <summary>
        /// Jobs 14, 15 and 19: a new player's first level (CAT, ACT, extra AT) loads with its grid; a non-word counts as wrong,
        /// the extra word is taken, an answer reveals its cells, the same answer again is "exist"; the last word then shows
        /// itself, the win screen opens with the score (a point for CAT, one for AT) and level 2 is unlocked; Next loads level 2.
        /// </summary>
        [Fact]
        public void Job14_15_19_FirstLevelPlayedToTheNext() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            PlayerData player = AppFacade.Instance.GetDataManager().PlayerData;
            Assert.Equal("LEVEL 1", Level.levelName.text);
            Assert.Equal(new[] { "CAT", "ACT" }, Progress.gameLevelData.answerList);
            Assert.Equal(5, Level.GetCellsHad().Count);
            Assert.DoesNotContain(Level.GetCellsHad(), c => c.isShown);
            host.Wait(2);

            host.Drag("Letter2_T", "Letter0_C");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.DoesNotContain(Level.GetCellsHad(), c => c.isShown);
            Assert.Empty(Level.GetAnswerHasFindIndex());
            Spell(host, "AT");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.Equal(new[] { "AT" }, Level._extraWord.extraWords);
            host.Wait(3);
            Assert.True(host.Click("GotItButton"));

            Spell(host, "CAT");
            Assert.Equal(new[] { true, true, true }, Shown(0));
            Assert.Equal(new[] { 0 }, Level.GetAnswerHasFindIndex());
            Assert.Equal(0, player.WordWrongTimes);
            Spell(host, "CAT");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.Equal(new[] { 0 }, Level.GetAnswerHasFindIndex());

            Game.RunUntil(() => Level.winDialog.gameObject.activeSelf, 5);
            Assert.All(Level.GetCellsHad(), c => Assert.True(c.isShown && c.letterText.text == c.letter));
            Assert.Equal(2, Progress.CurrentAbsUnlockLevel);
            Assert.Equal(2, Progress.CurrentAbsLevel);
            host.Wait(5);
            Assert.Equal("2", Level.winDialog.TotalText.text);
            Assert.True(host.Click("Btn_Next"));
            Game.RunUntil(() => Object.FindObjectOfType<ClassicGame>()?.levelName.text == "LEVEL 2", 5);
            Assert.NotNull(host.Find("Letter0_D"));
            Game.NoExceptions();
        });

        /// <summary>
        /// Job 16: on a first try at a StarTag level (index 3: TEN, NET) the last word carries coins; once TEN is found NET
        /// reveals itself, each coin cell pays 1 and the coin word 100 more in a dialog whose claim completes the level.
        /// </summary>
        [Fact]
        public void Job16_CoinWordPaysAndCompletesTheLevel() => Sandbox.Run(() =>
        {
            var host = Continue(3);
            Assert.All(Level.GetCellsDictionary()[1], c => Assert.True(c.isCoin));
            host.Wait(2);
            Assert.True(host.Click("GotItButton"));
            int coins = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;

            Spell(host, "TEN");
            Game.RunUntil(() => DialogController.instance.current is ShopSuccessDialog, 5);
            Assert.False(Level.winDialog.gameObject.activeSelf);
            Assert.True(host.Click("claimButton"));
            Game.RunUntil(() => Level.winDialog.gameObject.activeSelf, 5);
            Assert.Equal(coins + 3 + 100, AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance);
            Assert.Equal(5, Progress.CurrentAbsUnlockLevel);
            Game.NoExceptions();
        });

        /// <summary>Job 19: Next on the last level of a sub-world pays 25 coins and goes to the map, with the next sub-world unlocked.</summary>
        [Fact]
        public void Job19_SubWorldEndPaysAndGoesToMap() => Sandbox.Run(() =>
        {
            var host = Continue(11);
            foreach (string answer in Progress.gameLevelData.answerList.Take(Progress.gameLevelData.answerList.Count - 1))
            {
                Spell(host, answer);
            }
            Game.RunUntil(() => Level.winDialog.gameObject.activeSelf, 5);
            Assert.Equal((0, 1, 0), (Progress.UnlockedWorld, Progress.UnlockedSubWorld, Progress.UnlockedLevel));
            int coins = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
            host.Wait(5);
            Assert.True(host.Click("Btn_Next"));
            Game.RunUntil(() => SceneManager.GetActiveScene().name == "Map", 5);
            Assert.Equal(coins + 25, AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance);
            Game.NoExceptions();
        });

        /// <summary>
        /// Job 14: the furthest level keeps its progress ("level_progress"): a level left with one of three words found opens
        /// again with that word shown and counted, and only that one.
        /// </summary>
        [Fact]
        public void Job14_HalfDoneLevelIsRestored() => Sandbox.Run(() =>
        {
            var host = Continue(2);
            host.Wait(1);
            Spell(host, "RAT");
            Assert.Equal(new[] { "111", "010", "100" }, Progress.LevelProgress);
            host.Wait(1);

            ClassicGame left = Level;
            CUtils.Go(0);
            Game.RunUntil(() => Level != null && !ReferenceEquals(Level, left));
            Assert.Equal(new[] { true, true, true }, Shown(0));
            Assert.Equal(new[] { 0 }, Level.GetAnswerHasFindIndex());
            Assert.Equal(4, Level.GetCellsHad().Count(c => !c.isShown));
            Game.NoExceptions();
        });
    }
}
