// Test isolation: the game keeps static state (singletons), so each test body runs in a fresh, collectible load context with its own data folder.
using System;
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

        /// <summary>The current test's data folder (Application.persistentDataPath reads it from WORDCROSSY_DATA_PATH).</summary>
        public static string DataFolder => Environment.GetEnvironmentVariable("WORDCROSSY_DATA_PATH");

        /// <summary>
        /// Runs body (a static method or a lambda that captures nothing from outside) in a new load context holding
        /// fresh copies of the test, game and stand-in assemblies, with a new empty data folder.
        /// </summary>
        public static void Run(Action body)
        {
            string folder = Path.Combine(Path.GetTempPath(), "wordcrossy-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("WORDCROSSY_DATA_PATH", folder);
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
                Environment.SetEnvironmentVariable("WORDCROSSY_DATA_PATH", null);
                try
                {
                    Directory.Delete(folder, true);
                }
                catch (IOException)
                {
                }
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
