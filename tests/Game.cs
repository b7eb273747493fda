using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BellaLix.Tests
{
    /// <summary>
    /// A fresh scene and saved data for each test: the main scene as the host loads it, or an
    /// empty one.
    /// </summary>
    public static class Game
    {
        public static void Empty()
        {
            var path = Path.Combine(Path.GetTempPath(), "bellalix-tests", Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("BELLALIX_DATA_PATH", path);
            Time.timeScale = 1f;
            AudioListener.pause = false;
            Player.NewScene();
        }

        public static void Start()
        {
            Empty();
            Host.MainScene.Load();
            Player.RunFrames(1);
        }

        /// <summary>What the game logs while the action runs.</summary>
        public static string Logged(Action action)
        {
            var console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        /// <summary>The value of a serialized (protected) field, as the inspector shows it.</summary>
        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
