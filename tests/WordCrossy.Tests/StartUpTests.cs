// Job tests for the start-up chain (JOBS.md section A).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace WordCrossy.Tests
{
    public class StartUpTests
    {
        /// <summary>Job 1: the splash (Skip.Start) loads Init asynchronously, with no error logged up to Init's load.</summary>
        [Fact]
        public void Job01_SplashLoadsInit() => Sandbox.Run(() =>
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
            Assert.Equal("Init", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { "SplashScene", "Init" }, loaded);
            Assert.True(errorsAtInit.Length == 0, string.Join("\n", errorsAtInit));
        });
    }
}
