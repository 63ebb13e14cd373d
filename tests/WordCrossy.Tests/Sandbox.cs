// Test isolation: the game keeps static state (singletons), so each test body runs in a fresh, collectible load context with its own data and server folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WordCrossy.Tests
{
    public static class Sandbox
    {
        static readonly string[] Isolated = { "WordCrossy.Tests", "Player", "WordCrossy", "Stubs", "Newtonsoft.Json" };

        /// <summary>The current test's server folder (the stand-ins' server side reads it from WORDCROSSY_SERVER_PATH).</summary>
        public static string ServerFolder => Environment.GetEnvironmentVariable("WORDCROSSY_SERVER_PATH");

        /// <summary>
        /// Runs body (a static method or a lambda that captures nothing from outside) in a new load context holding
        /// fresh copies of the test, game and stand-in assemblies, with a new empty data folder and server folder.
        /// </summary>
        public static void Run(Action body) => Run(false, body);

        /// <summary>
        /// Runs the bodies one after another as Run does, each a new start of the game, all with one server folder (the
        /// cloud): on one device (one data folder) when sameDevice, else each on a device of its own.
        /// </summary>
        public static void Run(bool sameDevice, params Action[] bodies) => Run(bodies.Select((b, i) => sameDevice ? 0 : i).ToArray(), bodies);

        /// <summary>Runs the bodies as Run does, body i on device devices[i] (bodies with one number share a data folder).</summary>
        public static void Run(int[] devices, params Action[] bodies)
        {
            var folders = new List<string>();
            var data = new Dictionary<int, string>();
            void NewFolder(string variable)
            {
                string folder = Path.Combine(Path.GetTempPath(), "wordcrossy-test-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(folder);
                folders.Add(folder);
                Environment.SetEnvironmentVariable(variable, folder);
            }
            try
            {
                NewFolder("WORDCROSSY_SERVER_PATH");
                for (int i = 0; i < bodies.Length; i++)
                {
                    if (!data.ContainsKey(devices[i]))
                    {
                        NewFolder("WORDCROSSY_DATA_PATH");
                        data[devices[i]] = folders.Last();
                    }
                    Environment.SetEnvironmentVariable("WORDCROSSY_DATA_PATH", data[devices[i]]);
                    RunInContext(bodies[i]);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("WORDCROSSY_DATA_PATH", null);
                Environment.SetEnvironmentVariable("WORDCROSSY_SERVER_PATH", null);
                Environment.SetEnvironmentVariable("WORDCROSSY_FACEBOOK", null);
                foreach (string folder in folders)
                {
                    try
                    {
                        Directory.Delete(folder, true);
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        static void RunInContext(Action body)
        {
            var context = new Context(Path.GetDirectoryName(typeof(Sandbox).Assembly.Location));
            try
            {
                Assembly tests = context.LoadFromAssemblyName(typeof(Sandbox).Assembly.GetName());
                Type type = tests.GetType(body.Method.DeclaringType.FullName, true);
                MethodInfo method = type.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Single(m => m.Name == body.Method.Name && m.GetParameters().Length == 0);
                object target = method.IsStatic ? null : Activator.CreateInstance(type, true);
                try
                {
                    method.Invoke(target, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            finally
            {
                context.Unload();
            }
        }

        sealed class Context : AssemblyLoadContext
        {
            readonly string folder;

            public Context(string folder) : base(isCollectible: true) => this.folder = folder;

            /// <summary>Only the isolated assemblies load here; xunit and the framework are shared with the runner.</summary>
            protected override Assembly Load(AssemblyName name) =>
                Isolated.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(folder, name.Name + ".dll")) : null;
        }
    }
}
