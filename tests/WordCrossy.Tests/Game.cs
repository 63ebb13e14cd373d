// Shared steps of the job tests: start the game through the start's host and run it until a condition holds.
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
            RunUntil(() => SceneManager.GetActiveScene().name == until);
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
    }
}
