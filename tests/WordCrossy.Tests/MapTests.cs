// Tests for the home screen, the world map and its sidebar.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public class MapTests
    {
        /// <summary>
        /// Play opens the map of the word library's sub-worlds with the player's progress; a sub-world's button
        /// plays its opening (its name shows); a locked node loads nothing, an unlocked one sets its level and loads PlayScene.
        /// </summary>
        [Fact]
        public void PlayOpensMapAndNodeStartsLevel() => Sandbox.Run(() =>
        {
            var host = Game.Map(4);
            host.Wait(2);
            Assert.Equal("Sunrise", Object.FindObjectOfType<MapView>().WorldName.text);
            Assert.NotNull(host.Find("SubWorld0_4"));
            Assert.NotNull(host.Find("Level84"));
            Assert.Null(host.Find("Level85"));
            Assert.NotNull(host.Find("Level5/curLevelParticlePrefab(Clone)"));
            Assert.Null(host.Find("Level5/lockedRender"));
            Assert.NotNull(host.Find("Level6/lockedRender"));
            var solved = host.Find("Level3").GetComponent<MapNormalLevel>();
            Assert.Same(solved.solvedSprite, solved.unlockedRender.sprite);
            var subWorld = host.Find("SubWorld0_1").GetComponent<MapSubWorldButton>();
            Assert.True(host.Click("SubWorld0_1"));
            Assert.True(subWorld.animator.GetCurrentAnimatorStateInfo(0).IsName("ClickSubworld"));
            Assert.Equal(1f, subWorld.text.color.a);

            var loaded = new List<string>();
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            LevelData level = Game.Progress;
            host.Click("Level6");
            host.Wait(2);
            Assert.Empty(loaded);
            Assert.Equal(4, level.CurrentLevel);
            Game.NoExceptions();

            host.Click("Level3");
            Game.RunUntil(() => Game.Scene == "PlayScene");
            Assert.Equal(LevelData.GameMode.Classic, level.gameMode);
            Assert.Equal((0, 0, 2), (level.CurrentWorld, level.CurrentSubWorld, level.CurrentLevel));
        });

        /// <summary>The daily sign opens by itself on the first visit and its click layer closes it; a sidebar tab opens its panel (the worlds with the player's progress, 5 of 84 levels), a second click closes it.</summary>
        [Fact]
        public void SidebarOpensPanels() => Sandbox.Run(() =>
        {
            var host = Game.Map(4);
            Game.RunUntil(() => host.Find("SlideCase/DailySignController(Clone)") != null, 5);
            Assert.True(host.Click("ClickLayerButton"));
            Game.RunUntil(() => host.Find("SlideCase/DailySignController(Clone)") == null, 5);
            host.Wait(2);

            Assert.True(host.Click("SidebarButton0"));
            host.Wait(3);
            var card = Object.FindObjectOfType<WorldsInfoCard>();
            Assert.Equal(("Sunrise", "5%"), (card.worldNameText.text, card.progressText.text));
            host.Click("SidebarButton0");
            host.Wait(1);
            Assert.Null(host.Find("WorldsPanel(Clone)"));
            Game.NoExceptions();
        });

        /// <summary>Past level 15 the event tab (its click logged) lists the timed events; GO on a row (ClickGoID 0) plays the furthest level.</summary>
        [Fact]
        public void EventRowGoPlaysTheFurthestLevel() => Sandbox.Run(() =>
        {
            var logs = new List<string>();
            Application.logMessageReceived += (message, stack, type) => logs.Add(message);
            var host = Game.Map(4, 1, signSeen: true);
            host.Wait(2);
            Assert.True(host.Click("eventwindow"));
            host.Wait(1);
            Assert.Contains("[Analytics] Map_Activity_buttun type=Events_buttun", logs);
            Assert.True(host.Click("GoButton"));
            Game.RunUntil(() => Game.Level?.levelName.text == "LEVEL 17");
            Game.NoExceptions();
        });
    }
}
