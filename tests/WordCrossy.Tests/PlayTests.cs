// Tests for playing a classic level: level data, the letter wheel, the answer check, the win screen.
using System.Linq;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class PlayTests
    {
        static bool[] Shown(int answer) => Game.Level.GetCellsDictionary()[answer].Select(c => c.isShown).ToArray();

        /// <summary>
        /// A new player's first level (CAT, ACT, extra AT) loads with its grid; a non-word counts as wrong,
        /// the extra word is taken, an answer reveals its cells, the same answer again is "exist"; the last word then shows
        /// itself, the win screen opens with the score (a point for CAT, one for AT) and level 2 is unlocked; Next loads level 2.
        /// </summary>
        [Fact]
        public void FirstLevelPlayedToTheNext() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            PlayerData player = Game.Data.PlayerData;
            Assert.Equal("LEVEL 1", Game.Level.levelName.text);
            Assert.Equal(new[] { "CAT", "ACT" }, Game.Progress.gameLevelData.answerList);
            Assert.Equal(5, Game.Level.GetCellsHad().Count);
            Assert.DoesNotContain(Game.Level.GetCellsHad(), c => c.isShown);
            host.Wait(2);

            host.Drag("Letter2_T", "Letter0_C");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.DoesNotContain(Game.Level.GetCellsHad(), c => c.isShown);
            Assert.Empty(Game.Level.GetAnswerHasFindIndex());
            Game.Spell(host, "AT");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.Equal(new[] { "AT" }, Game.Level._extraWord.extraWords);
            host.Wait(3);
            Assert.True(host.Click("GotItButton"));

            Game.Spell(host, "CAT");
            Assert.Equal(new[] { true, true, true }, Shown(0));
            Assert.Equal(new[] { 0 }, Game.Level.GetAnswerHasFindIndex());
            Assert.Equal(0, player.WordWrongTimes);
            Game.Spell(host, "CAT");
            Assert.Equal(1, player.WordWrongTimes);
            Assert.Equal(new[] { 0 }, Game.Level.GetAnswerHasFindIndex());

            Game.RunUntil(() => Game.Level.winDialog.gameObject.activeSelf, 5);
            Assert.All(Game.Level.GetCellsHad(), c => Assert.True(c.isShown && c.letterText.text == c.letter));
            Assert.Equal(2, Game.Progress.CurrentAbsUnlockLevel);
            Assert.Equal(2, Game.Progress.CurrentAbsLevel);
            host.Wait(5);
            Assert.Equal("2", Game.Level.winDialog.TotalText.text);
            Assert.Null(host.Find("videoCoinsText"));
            Assert.True(host.Click("Btn_Next"));
            Game.RunUntil(() => Object.FindObjectOfType<ClassicGame>()?.levelName.text == "LEVEL 2", 5);
            Assert.NotNull(host.Find("Letter0_D"));
            Game.NoExceptions();
        });

        /// <summary>The last word spelled while it shows itself counts once: level 1 completes once and unlocks only level 2.</summary>
        [Fact]
        public void LastWordSpelledDuringItsRevealCountsOnce() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            host.Wait(2);
            Game.Spell(host, "CAT");
            Game.Spell(host, "ACT");
            host.Wait(6);
            Assert.Equal(new[] { 0, 1 }, Game.Level.GetAnswerHasFindIndex());
            Assert.Equal(2, Game.Progress.CurrentAbsUnlockLevel);
            Game.NoExceptions();
        });

        /// <summary>
        /// On level 5 (SEAT) the wheel's shuffle button keeps the level's letters but moves them to other places on
        /// the wheel, and a swipe over the moved letters still finds the answer.
        /// </summary>
        [Fact]
        public void ShuffleMovesLettersAndSwipeStillWorks() => Sandbox.Run(() =>
        {
            var host = Game.Continue(4);
            host.Wait(2);
            var letters = Game.Level._pan.panLettersList.ToDictionary(l => l, l => l.transform.localPosition);
            Assert.True(host.Click("ShuffleButton"));
            host.Wait(1);
            Assert.Equal(letters.Keys.OrderBy(l => l.index), Game.Level._pan.panLettersList.OrderBy(l => l.index));
            Assert.Contains(letters, l => l.Key.transform.localPosition != l.Value);
            Game.Spell(host, "SEAT");
            Assert.Equal(new[] { 0 }, Game.Level.GetAnswerHasFindIndex());
            Game.NoExceptions();
        });

        /// <summary>
        /// On a first try at a StarTag level (index 3: TEN, NET) the last word carries coins; once TEN is found NET
        /// reveals itself, each coin cell pays 1 and the coin word 100 more in a dialog whose claim completes the level.
        /// </summary>
        [Fact]
        public void CoinWordPaysAndCompletesTheLevel() => Sandbox.Run(() =>
        {
            var host = Game.Continue(3);
            Assert.All(Game.Level.GetCellsDictionary()[1], c => Assert.True(c.isCoin));
            host.Wait(2);
            Assert.True(host.Click("GotItButton"));
            int coins = Game.Coins;

            Game.Spell(host, "TEN");
            Game.RunUntil(() => DialogController.instance.current is ShopSuccessDialog, 5);
            Assert.False(Game.Level.winDialog.gameObject.activeSelf);
            Assert.True(host.Click("claimButton"));
            Game.RunUntil(() => Game.Level.winDialog.gameObject.activeSelf, 5);
            Assert.Equal(coins + 3 + 100, Game.Coins);
            Assert.Equal(5, Game.Progress.CurrentAbsUnlockLevel);
            Game.NoExceptions();
        });

        /// <summary>
        /// Next on the last level of a sub-world (beside its video) pays 25 coins and goes to the map, with the
        /// next sub-world unlocked; there the new sub-world's guide shows, and its click opens level 13.
        /// </summary>
        [Fact]
        public void SubWorldEndPaysAndGoesToMap() => Sandbox.Run(() =>
        {
            var host = Game.Continue(11);
            Game.Win(host);
            Assert.Equal((0, 1, 0), (Game.Progress.UnlockedWorld, Game.Progress.UnlockedSubWorld, Game.Progress.UnlockedLevel));
            int coins = Game.Coins;
            host.Wait(5);
            Assert.True(host.Click("Btn_GroupNext"));
            Game.RunUntil(() => Game.Scene == "Map", 5);
            Assert.Equal(coins + 25, Game.Coins);
            Game.RunUntil(() => host.Click("SubGuideScript(Clone)"), 3);
            Game.RunUntil(() => Game.Level?.levelName.text == "LEVEL 13", 5);
            Game.NoExceptions();
        });

        /// <summary>
        /// The world's last level (84, sub-world 4's eighteenth) won, every level is passed and Next goes to the Map,
        /// where past the daily guide the level activity's panel counts the level; the next start opens Login, and its Play the Map.
        /// </summary>
        [Fact]
        public void LastLevelEndsTheWorld() => Sandbox.Run(true, () =>
        {
            var host = Game.Continue(17, 4);
            Assert.Equal("LEVEL 84", Game.Level.levelName.text);
            Game.Win(host);
            Assert.True(Game.Progress.HasPassAllLevel());
            Game.RunUntil(() => host.Click("Btn_Next"), 10);
            Game.RunUntil(() => host.Click("MapDailyGuid"));
            Assert.True(host.Click("levelButton"));
            host.Wait(1);
            Assert.Equal("1LV", host.Find("currentProgressText").GetComponent<UnityEngine.UI.Text>().text);
            Game.NoExceptions();
        }, () =>
        {
            Game.ToMap(Game.Start("Login"));
            Game.NoExceptions();
        });

        /// <summary>
        /// The furthest level keeps its progress ("level_progress"): a level left with one of three words found opens
        /// again with that word shown and counted, and only that one.
        /// </summary>
        [Fact]
        public void HalfDoneLevelIsRestored() => Sandbox.Run(() =>
        {
            var host = Game.Continue(2);
            host.Wait(1);
            Game.Spell(host, "RAT");
            Assert.Equal(new[] { "111", "010", "100" }, Game.Progress.LevelProgress);
            host.Wait(1);

            ClassicGame left = Game.Level;
            CUtils.Go(0);
            Game.RunUntil(() => Game.Level != null && !ReferenceEquals(Game.Level, left));
            Assert.Equal(new[] { true, true, true }, Shown(0));
            Assert.Equal(new[] { 0 }, Game.Level.GetAnswerHasFindIndex());
            Assert.Equal(4, Game.Level.GetCellsHad().Count(c => !c.isShown));
            Game.NoExceptions();
        });
    }
}
