using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>A fresh stand-in world per test: an empty data folder, no objects, no cached save bundles or settings.</summary>
    public abstract class World : IDisposable
    {
        /// <summary>
        /// A unique folder per test keeps each test's files apart; Dispose deletes it.
        /// </summary>
        protected readonly string data = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));

        /// <summary>What the stand-in printed: each clip played is a line "[audio] name".</summary>
        protected readonly StringWriter console = new StringWriter();

        protected World()
        {
            // Set before Restart so that output printed during setup is captured too.
            Console.SetOut(console);
            Restart();
        }

        /// <summary>A new run of the game on the same data folder.</summary>
        protected void Restart()
        {
            Host.Reset(data);
            // Every static field except constants is nulled, which drops cached bundles and
            // settings; SetValue cannot change a const. This shared static state is why tests run
            // one at a time.
            foreach (Type type in new[] { typeof(BundlePackage), typeof(Setting) })
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(field => !field.IsLiteral))
                    field.SetValue(null, null);
            FileDialog.answers.Clear();
            Scenes.Register();
        }

        /// <summary>Loads a scene of the example and lets it settle.</summary>
        protected static void Load(string scene)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Example.Program.Settle();
        }

        protected static T Find<T>(string name) where T : Component => Host.Find(name).GetComponent<T>();

        /// <summary>Runs frames with the given inputs, as the example does.</summary>
        protected static void Input(params string[] inputs)
        {
            foreach (string input in inputs)
                Example.Program.Run(input);
        }

        public void Dispose()
        {
            // Fails the test on any exception recorded while it ran.
            Assert.Empty(Host.exceptions);
            Directory.Delete(data, true);
        }
    }
}
