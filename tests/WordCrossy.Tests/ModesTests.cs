// Job tests for the daily puzzle and butterfly mode (JOBS.md jobs 20 and 21).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public class ModesTests
    {
        static GameHost OpenMap(int subWorld, int level)
        {
            CPlayerPrefs.SetInt("unlocked_sub_world", subWorld);
            CPlayerPrefs.SetInt("unlocked_level", level);
            CPlayerPrefs.SetInt("current_world", 0);
            CPlayerPrefs.SetInt("current_sub_world", subWorld);
            CPlayerPrefs.SetInt("current_level", level);
            CPlayerPrefs.SetInt("PlayerDailySignPanelShowTimes", 1);
            PlayerPrefs.Save();
            var host = Game.Start("Login");
            host.Wait(5);
            Assert.True(host.Click("PlayButton"));
            Game.RunUntil(() => SceneManager.GetActiveScene().name == "Map");
            return host;
        }

        static void Spell(GameHost host, string word)
        {
            string letters = AppFacade.Instance.GetDataManager().LevelData.gameLevelData.word.ToUpper();
            var used = new bool[letters.Length];
            host.Drag(word.Select(ch =>
            {
                int i = Enumerable.Range(0, letters.Length).First(j => !used[j] && letters[j] == ch);
                used[i] = true;
                return "Letter" + i + "_" + ch;
            }).ToArray());
        }

        [Fact]
        public void Explore() => Sandbox.Run(() =>
        {
            var host = OpenMap(1, 9);
            host.Wait(3);
            Console.WriteLine(host.Look());
            Console.WriteLine("CLICK7 " + host.Click("eventwindow"));
            host.Wait(2);
            Console.WriteLine(host.Look());
            Console.WriteLine("CLICKDAILY " + host.Click("DailyItem(Clone)"));
            host.Wait(2);
            Console.WriteLine(host.Look());
            Console.WriteLine("CLICKPLAY " + host.Click("PlayButtonGameObject"));
            Game.RunUntil(() => SceneManager.GetActiveScene().name == "DailyGameScene");
            host.Wait(3);
            Console.WriteLine(host.Look());
            var wd = AppFacade.Instance.GetDataManager().WordData;
            host.Click("GotItButton");
            host.Wait(1);
            var game = UnityEngine.Object.FindObjectOfType<DailyGame>();
            var data = AppFacade.Instance.GetDataManager().LevelData.gameLevelData;
            for (int n = 0; n < 20 && !game.IsGameFinish(); n++)
            {
                var dict = game.GetCellsDictionary();
                int i = Enumerable.Range(0, dict.Count).FirstOrDefault(k => dict[k].Any(c => c.hasButterfly) && dict[k].Any(c => !c.isShown), -1);
                if (i < 0) i = Enumerable.Range(0, dict.Count).First(k => dict[k].Any(c => !c.isShown));
                Console.WriteLine("SPELL " + data.answerList[i] + " coins " + AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance + " catched " + game._dailyProgressComp.CurrentLenth);
                Spell(host, data.answerList[i]);
                host.Wait(2);
            }
            host.Wait(8);
            Console.WriteLine(host.Look());
            Console.WriteLine("CLICKNEXT " + host.Click("dailyNextButton") + " coins " + AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance);
            Game.RunUntil(() => SceneManager.GetActiveScene().name == "Map");
            host.Wait(4);
            Console.WriteLine(host.Look());
            Console.WriteLine("coins " + AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance);
            Console.WriteLine(string.Join("\n", Engine.Errors.Where(e => e.StartsWith("Exception"))));
            Console.WriteLine("DAILY " + (wd.DailyWordInfo == null ? "null" : wd.DailyWordInfo.worldName[0]) + " word " + AppFacade.Instance.GetDataManager().LevelData.gameLevelData.word + " idx " + AppFacade.Instance.GetDataManager().LevelData.DailyLevelIndex);
        });
    }
}
