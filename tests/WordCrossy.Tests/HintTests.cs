// Tests for hints, extra words, combos and the tutorials inside a level.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace WordCrossy.Tests
{
    public class HintTests
    {
        static Cell[] Shown => Game.Level.GetCellsHad().Where(c => c.isShown).ToArray();

        /// <summary>
        /// A returning player with the given coins at level index 4 of the first sub-world (SEAT: SEAT, EAST, EAT, SEA, TEA;
        /// extra SAT, SET, ATE, EATS, TEAS), opened through the game's "continue" (Game.Continue).
        /// </summary>
        static GameHost Continue(int coins)
        {
            CPlayerPrefs.SetInt("coins", coins);
            var host = Game.Continue(4);
            host.Wait(2);
            return host;
        }

        /// <summary>The hint clicked with 20 coins left: the shown cells stay shown, the coins are kept and dialog T opens instead.</summary>
        static void RefusedOpens<T>(GameHost host, string hint, int shown) where T : Dialog
        {
            host.Click(hint);
            Assert.Equal(shown, Shown.Length);
            Assert.Equal(20, Game.Coins);
            Assert.IsType<T>(DialogController.instance.current);
        }

        /// <summary>
        /// The normal hint spends a free count first (coins kept), then 50 coins; each reveals the first hidden cell
        /// of the first unfound word, whose letter lands on the grid. With 20 coins left it reveals nothing, keeps the coins
        /// and offers the reward video instead.
        /// </summary>
        [Fact]
        public void NormalHintUsesCountThenCoinsThenOffersVideo() => Sandbox.Run(() =>
        {
            CPlayerPrefs.SetInt("normalhint_remain_count", 1);
            var host = Continue(70);
            Assert.True(host.Click("NormalHint"));
            Assert.Equal(new[] { Game.Level.GetCellsDictionary()[0][0] }, Shown);
            Assert.Equal((70, 0), (Game.Coins, Game.Data.SkillData.NormalHintRemainCount));

            host.Click("NormalHint");
            Assert.Equal(Game.Level.GetCellsDictionary()[0].Take(2), Shown);
            Assert.Equal(20, Game.Coins);
            host.Wait(1);
            Assert.Equal("SE", string.Concat(Shown.Select(c => c.letterText.text)));

            RefusedOpens<RewardVideoDialog>(host, "NormalHint", 2);
            Game.NoExceptions();
        });

        /// <summary>
        /// An hour of half-price hints (as a purchase or a daily gift grants) shows the badge with its countdown
        /// and the price 25, which the next hint costs.
        /// </summary>
        [Fact]
        public void HalfPriceHintShowsCountdownAndCostsHalf() => Sandbox.Run(() =>
        {
            var host = Continue(100);
            Assert.Null(host.Find("NormalHint/_hintHalfComp/hintHalfObject"));
            Game.Data.SkillData.AddHintHalfTime(1);
            host.Wait(1);
            Assert.StartsWith("00:59:", host.Find("NormalHint/_hintHalfComp/hintHalfObject/hintHalfTime").GetComponent<Text>().text);
            Assert.Equal("25", host.Find("NormalHint/_hint_Cost").GetComponent<Text>().text);
            host.Click("NormalHint");
            Assert.Equal(75, Game.Coins);
            Assert.Single(Shown);
            Game.NoExceptions();
        });

        /// <summary>
        /// The specific hint highlights the hidden cells; No after picking one reveals nothing, Yes after picking a
        /// cell reveals that cell and spends one of the two counts a new player gets, not coins.
        /// </summary>
        [Fact]
        public void SpecificHintRevealsThePickedCell() => Sandbox.Run(() =>
        {
            var host = Continue(200);
            Assert.Equal(2, Game.Data.SkillData.SpecificHintRemainCount);
            host.Click("SpecificHint");
            Assert.True(host.Click("Cell0_2"));
            Assert.True(host.Click("NoButton"));
            Assert.Empty(Shown);
            Assert.Equal(2, Game.Data.SkillData.SpecificHintRemainCount);

            host.Click("SpecificHint");
            host.Click("Cell0_2");
            Assert.True(host.Click("YesButton"));
            Assert.Equal(new[] { "Cell0_2" }, Shown.Select(c => c.name));
            host.Wait(1);
            Assert.Equal("T", host.Find("Cell0_2/letterText").GetComponent<Text>().text);
            Assert.Equal((200, 1), (Game.Coins, Game.Data.SkillData.SpecificHintRemainCount));
            Game.NoExceptions();
        });

        /// <summary>
        /// With no counts left the specific hint offers its video, and Escape there cancels without an error; once the last
        /// count is spent the hint shows its 100-coin price, and a count given back shows again.
        /// </summary>
        [Fact]
        public void SpecificHintWithoutCountsShowsItsPrice() => Sandbox.Run(() =>
        {
            var host = Continue(200);
            SkillData skills = Game.Data.SkillData;
            SpecificHint hint = Object.FindObjectOfType<SpecificHint>();
            skills.SpecificHintRemainCount = 0;
            host.Click("SpecificHint");
            Assert.IsType<RewardVideoDialog>(DialogController.instance.current);
            host.Key(KeyCode.Escape);
            host.Wait(1);
            Game.NoExceptions();

            skills.AddSpecificHintCount(1);
            host.Click("SpecificHint");
            host.Click("Cell0_2");
            Assert.True(host.Click("YesButton"));
            host.Wait(1);
            Assert.Equal((0, true, "100"), (skills.SpecificHintRemainCount, hint._coinsObject.activeSelf, hint._hint_Cost.text));
            skills.AddSpecificHintCount(1);
            host.Wait(1);
            Assert.True(hint._skillCountObject.activeSelf);
            Game.NoExceptions();
        });

        /// <summary>
        /// A locked multi hint opens its guide dialog and spends nothing; once unlocked it reveals one cell in each
        /// of the five unfound words for 280 coins; with 20 coins left it reveals nothing and opens the shop.
        /// </summary>
        [Fact]
        public void MultiHintLockedSpendsNothingUnlockedRevealsEachWord() => Sandbox.Run(() =>
        {
            var host = Continue(300);
            Assert.True(host.Click("MultiHint"));
            Assert.IsType<MultiHintGuideDialog>(DialogController.instance.current);
            Assert.Empty(Shown);
            Assert.Equal(300, Game.Coins);

            host.Wait(1);
            Assert.True(host.Click("CloseButton"));
            Assert.Null(DialogController.instance.current);
            Game.Data.SkillData.MultiHintUnlock = true;
            host.Wait(1);
            host.Click("MultiHint");
            Assert.Equal(5, Shown.Length);
            Assert.All(Game.Level.GetCellsDictionary().Values, word => Assert.Contains(word, c => c.isShown));
            Assert.Equal(20, Game.Coins);

            RefusedOpens<StoreDialog>(host, "MultiHint", 5);
            Game.NoExceptions();
        });

        /// <summary>
        /// The first extra word opens the bonus guide, which Got it closes, and counts once;
        /// the same word again does not count. The fifth pays the first target's 25 coins through the reward box and the
        /// target moves to 10; the ExtraWord dialog lists the words found and the new progress, and closes.
        /// </summary>
        [Fact]
        public void ExtraWordCountsOnceAndTargetPays() => Sandbox.Run(() =>
        {
            var host = Continue(100);
            Game.Spell(host, "SAT");
            Assert.Equal(1, Game.Data.PlayerData.ExtraProgress);
            host.Wait(1);
            Assert.NotNull(host.Find("Bonus"));
            Assert.True(host.Click("GotItButton"));
            host.Wait(1);
            Assert.Null(host.Find("Bonus"));

            Game.Spell(host, "SAT");
            Assert.Equal(1, Game.Data.PlayerData.ExtraProgress);
            foreach (string word in new[] { "SET", "ATE", "EATS", "TEAS" })
            {
                Game.Spell(host, word);
                host.Wait(2);
            }
            Game.RunUntil(() => Game.Coins == 125, 10);
            Assert.Equal((0, 10), (Game.Data.PlayerData.ExtraProgress, Game.Data.PlayerData.ExtraTarget));
            host.Wait(1);
            Assert.True(host.Click("closeButton"));
            host.Wait(1);
            Assert.True(host.Click("extraWordButton"));
            host.Wait(1);
            Assert.Equal("Sat\nSet\nAte\nEats\nTeas\n", host.Find("BonusWordListText").GetComponent<Text>().text);
            Assert.Equal("0/10", host.Find("ProgressText").GetComponent<Text>().text);
            Assert.True(host.Click("ExtraWordDialog(Clone)/CloseButton"));
            Assert.Null(DialogController.instance.current);
            Game.NoExceptions();
        });

        /// <summary>A second bonus target reached in the same level shows its reward popup again, over the closed first one.</summary>
        [Fact]
        public void SecondExtraWordTargetShowsItsPopup() => Sandbox.Run(() =>
        {
            var host = Continue(100);
            Game.Spell(host, "SAT");
            host.Wait(1);
            Assert.True(host.Click("GotItButton"));
            Game.Data.PlayerData.ExtraProgress = 4;
            Game.Spell(host, "SET");
            Game.RunUntil(() => Game.Coins == 125, 10);
            host.Wait(1);
            Assert.True(host.Click("closeButton"));
            host.Wait(2);
            Game.Data.PlayerData.ExtraProgress = 9;
            Game.Spell(host, "ATE");
            Game.RunUntil(() => Game.Coins == 150, 10);
            Assert.Equal(1f, Object.FindObjectOfType<ExtraWordBox>().totalCanvasGroup.alpha);
            Game.NoExceptions();
        });

        /// <summary>
        /// A right word scores 1; a second right word in a row makes a combo ("Good") worth one more point on the
        /// furthest level; a wrong word breaks it, so the next right word scores 1 alone.
        /// </summary>
        [Fact]
        public void TwoRightWordsMakeAComboAWrongOneBreaksIt() => Sandbox.Run(() =>
        {
            var host = Continue(100);
            var combo = Object.FindObjectOfType<ComboManager>();
            Game.Spell(host, "SEAT");
            Assert.False(combo.IsComboStatus());
            Game.Spell(host, "EAST");
            Assert.True(combo.IsComboStatus());
            Assert.Equal(complimentPack.Type.Good, combo.animIndex);
            host.Wait(4);
            Assert.Equal(3, PlayerScore.Playerscore);

            Game.Spell(host, "TAE");
            Assert.False(combo.IsComboStatus());
            Game.Spell(host, "EAT");
            host.Wait(4);
            Assert.False(combo.IsComboStatus());
            Assert.Equal(4, PlayerScore.Playerscore);
            Game.NoExceptions();
        });

        /// <summary>
        /// A new player's first level shows the first-word guide (CAT); once CAT is made it gives way to the
        /// second-word guide (ACT). Once the level is passed, level 1 played again shows no guide, not even after a wrong word.
        /// </summary>
        [Fact]
        public void FirstLevelGuideShowsUntilPassed() => Sandbox.Run(() =>
        {
            var host = Game.Start("PlayScene");
            host.Wait(2);
            Assert.Equal("Swipe the letters to make the word CAT.", host.Find("FirstWord/Hand").GetComponent<Text>().text);
            Assert.True(StaticUI.Instance.isUserGuideShowing);
            Game.Spell(host, "CAT");
            Assert.Equal("Now make the word ACT.", host.Find("FirstWord/Hand").GetComponent<Text>().text);
            Game.RunUntil(() => Game.Level.winDialog.gameObject.activeSelf, 5);
            host.Wait(1);

            ClassicGame passed = Game.Level;
            Game.Progress.CurrentLevel = 0;
            AppFacade.Instance.GetSceneLoadManager().LoadScene("PlayScene");
            Game.RunUntil(() => Game.Level != null && !ReferenceEquals(Game.Level, passed));
            host.Wait(2);
            Game.Spell(host, "TA");
            host.Wait(2);
            Assert.Equal("LEVEL 1", Game.Level.levelName.text);
            Assert.Null(host.Find("FirstWord"));
            Game.NoExceptions();
        });
    }
}
