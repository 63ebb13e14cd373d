// Tests for the daily puzzle and butterfly mode.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace WordCrossy.Tests
{
    public class ModesTests
    {
        /// <summary>A returning player at the given level of world 0 (the daily sign already seen) goes from Login to the Map.</summary>
        static GameHost OpenMap(int subWorld, int level)
        {
            var host = Game.Map(level, subWorld, signSeen: true);
            host.Wait(2);
            return host;
        }

        /// <summary>The daily entry of the sidebar's event panel opens the daily panel.</summary>
        static void OpenDailyPanel(GameHost host)
        {
            Assert.True(host.Click("eventwindow"));
            host.Wait(1);
            Assert.True(host.Click("DailyItem(Clone)"));
            host.Wait(1);
        }

        /// <summary>
        /// At level 22 the Map's daily guide shows; its click closes it, and Escape opens the settings again.
        /// The daily panel's play loads today's daily level (DayOfYear % 7) with the butterfly on the first word; each word
        /// found under it catches it (5 coins) and it moves on to the next word. Six catches of seven words record three
        /// stars for today; Next pays 25 and the Map shows today as played with its stars.
        /// </summary>
        [Fact]
        public void DailyPuzzlePaysAndRecordsTheDay() => Sandbox.Run(() =>
        {
            var host = OpenMap(1, 9);
            Assert.Equal(22, Game.Progress.CurrentAbsUnlockLevel);
            Assert.True(host.Click("MapDailyGuid"));
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Assert.True(StaticUI.Instance.IsSettingShowing());
            host.Key(KeyCode.Escape);
            host.Wait(1);
            OpenDailyPanel(host);
            Assert.True(StaticUI.Instance.isMapDailyShowing);
            Assert.True(host.Click("PlayButtonGameObject"));
            Game.RunUntil(() => Game.Scene == "DailyGameScene");
            host.Wait(1);
            Assert.Equal(LevelData.GameMode.Daily, Game.Progress.gameMode);
            Assert.Equal(DateTime.Today.DayOfYear % 7, Game.Progress.DailyLevelIndex);
            GameLevel today = Game.Data.WordData.DailyWordInfo.GetGameLevel(0, 0, Game.Progress.DailyLevelIndex);
            Assert.Equal(today.word, Game.Progress.gameLevelData.word);
            var game = UnityEngine.Object.FindObjectOfType<DailyGame>();
            var words = Game.Progress.gameLevelData.answerList;
            Assert.Equal(7, words.Count);
            Assert.True(game.GetCellsDictionary()[0][0].hasButterfly);
            Assert.Equal("Play the word " + words[0] + " to collect a flower!", host.Find("DailyWord/text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.True(host.Click("GotItButton"));

            int coins = Game.Coins;
            for (int i = 0; i < 6; i++)
            {
                Game.Spell(host, words[i]);
                Assert.Equal(coins + 5 * (i + 1), Game.Coins);
                Assert.True(i == 5 || game.GetCellsDictionary()[i + 1].Any(c => c.hasButterfly && !c.isShown));
                host.Wait(2);
            }
            Game.RunUntil(() => game.dailyWinDialog.gameObject.activeSelf, 10);
            DateTime now = DateTime.Now;
            Assert.Equal(3, CUtils.GetDailyStars(now.Year, now.Month, now.Day));
            Assert.True(CUtils.GetTodayisnotPlayed(now.Year, now.Month, now.Day)); // true: played
            Assert.Equal(3, CUtils.DailyChallengeStarts);
            host.Wait(5);
            Assert.True(host.Click("dailyNextButton"));
            Game.RunUntil(() => Game.Scene == "Map");
            Assert.Equal(coins + 30 + 25, Game.Coins);

            host.Wait(4);
            Assert.True(StaticUI.Instance.isMapDailyShowing);
            Assert.Null(host.Find("PlayButtonGameObject"));
            Assert.Equal(3, Enumerable.Range(0, 3).Count(i => host.Find("TodayGameObject/TodayStar" + i) != null));
            Assert.Equal("3", host.Find("AllstarsText").GetComponent<UnityEngine.UI.Text>().text);
            Game.NoExceptions();
        });

        /// <summary>At level 21 the daily entry only tells when the daily puzzle unlocks; the panel stays closed.</summary>
        [Fact]
        public void DailyStaysLockedBelowLevel22() => Sandbox.Run(() =>
        {
            var host = OpenMap(1, 8);
            OpenDailyPanel(host);
            Assert.False(StaticUI.Instance.isMapDailyShowing);
            Assert.Equal("The daily puzzle unlocks at level 22.", Toast.instance.messageText.text);
            Assert.True(Toast.instance.messageText.gameObject.activeSelf);
            Game.NoExceptions();
        });

        /// <summary>
        /// The panel's stones unlock by the total of daily stars (5 stars: the first); an unlocked stone opens
        /// StoneDialog with its theme, which closes; a locked one opens nothing; the previous month shows last month's name,
        /// the next brings this month back; help opens SpecialLevelDialog.
        /// </summary>
        [Fact]
        public void StonesUnlockByStarsAndHelpOpens() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("DialyChallengeStars", 5);
            var host = OpenMap(1, 9);
            OpenDailyPanel(host);
            Assert.Equal("5", host.Find("AllstarsText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("Deer", host.Find("Stone0/Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("", host.Find("Stone1/Text").GetComponent<UnityEngine.UI.Text>().text);

            Assert.True(host.Click("Stone1"));
            Assert.Null(DialogController.instance.current);
            Assert.True(host.Click("Stone0"));
            var stone = Assert.IsType<StoneClickDialog>(DialogController.instance.current);
            Assert.Equal(DialogType.StoneDialog, stone.dialogType);
            Assert.Equal("PEACE", stone.textTheme.text);
            host.Wait(1);
            Assert.True(host.Click("StoneClickDialog(Clone)/CloseButton"));
            Assert.Null(DialogController.instance.current);
            host.Wait(1);

            string Month(int months) => DateTime.Now.AddMonths(months).ToString("MMMM", System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(host.Click("LastMonthButton"));
            Assert.Equal(Month(-1), host.Find("monthNameText").GetComponent<UnityEngine.UI.Text>().text.Trim());
            Assert.True(host.Click("NextMonthButton"));
            Assert.Equal(Month(0), host.Find("monthNameText").GetComponent<UnityEngine.UI.Text>().text.Trim());

            Assert.True(host.Click("DailyHelpButton"));
            Assert.Equal(DialogType.SpecialLevelDialog, Assert.IsType<HowToPlayDialog>(DialogController.instance.current).dialogType);
            Game.NoExceptions();
        });

        /// <summary>
        /// The Map's butterfly test button sets the mode and loads level 1 of the butterfly library (GARDEN, 6 moves)
        /// with its items on their cells: butterflies at (3,1) and (0,1), a PreCell at (5,0).
        /// </summary>
        [Fact]
        public void ButterflyModeLoadsItsLevelWithItems() => Sandbox.Run(() =>
        {
            var host = OpenMap(0, 4);
            Assert.True(host.Click("TestButterFly"));
            Game.RunUntil(() => Game.Scene == "ButterFlyGameScene");
            host.Wait(1);
            Assert.Equal(LevelData.GameMode.ButterFly, Game.Progress.gameMode);
            GameLevelData level = Game.Progress.gameLevelData;
            Assert.Equal(("GARDEN", 6), (DESEncrypt.DesDecrypt(level.word), level.moves));
            Assert.Equal(new[] { "GARDEN", "DANGER", "RANGE", "GRAND", "DEAR" }, level.answerList);
            (int, int) At(Cell cell) => (cell.row, cell.col);
            var butterflies = UnityEngine.Object.FindObjectsOfType<ButterFly>();
            Assert.Equal(new[] { (0, 1), (3, 1) }, butterflies.Select(b => At(b.AttachedCell)).OrderBy(p => p).ToArray());
            Assert.All(butterflies, b => Assert.Same(b.AttachedCell.transform, b.transform.parent));
            PreCell pre = Assert.Single(UnityEngine.Object.FindObjectsOfType<PreCell>());
            Assert.Equal((5, 0), At(pre.AttachedCell));
            Assert.Same(pre.AttachedCell.transform, pre.transform.parent);
            Game.NoExceptions();
        });
    }
}
