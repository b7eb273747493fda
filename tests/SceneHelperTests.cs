/*
 * Tests for the small scene components and the inspector's refresh event. The first test checks
 * that subscribers to the static OnForceRefresh event get the flag passed to Refresh until they
 * unsubscribe. The others build objects in an empty scene and run frames. They then check LOD
 * visibility, billboard facing, planet spin, the platform switches and the benchmark labels.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AdvancedInspector;
using TMPro.Examples;
using UnityEngine;
using Xunit;

namespace BellaLix.Tests
{
    /// <summary>
    /// The small scene components (LOD, billboard, planet spin, platform switches, the TextMesh Pro
    /// benchmark) and the inspector refresh.
    /// </summary>
    public class SceneHelperTests
    {
        [Fact]
        public void InspectorRefreshReachesEachHandlerWithItsFlagUntilRemoved()
        {
            var kept = new List<bool>();
            var removed = new List<bool>();
            AdvancedInspectorForceRefresh keep = rebuild => kept.Add(rebuild);
            AdvancedInspectorForceRefresh remove = rebuild => removed.Add(rebuild);
            AdvancedInspectorAttribute.OnForceRefresh += keep;
            AdvancedInspectorAttribute.OnForceRefresh += remove;
            // Both handlers get true here. After remove is unsubscribed, the parameterless Refresh
            // reaches only keep, and passes false.
            AdvancedInspectorAttribute.Refresh(true);
            AdvancedInspectorAttribute.OnForceRefresh -= remove;
            AdvancedInspectorAttribute.Refresh();
            // keep is removed as well, because a handler left on this static event would still be
            // attached in later tests.
            AdvancedInspectorAttribute.OnForceRefresh -= keep;
            Assert.Equal(new[] { true, false }, kept);
            Assert.Equal(new[] { true }, removed);
        }

        [Fact]
        public void SceneHelpersShowByLodFaceTheCameraSpinAndSwitchOffOnlyOnTheirPlatform()
        {
            Game.Empty();
            Camera.main.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
            new GameObject("near").AddComponent<LodLevel>();
            // Level 0 on far is expected to hide its target child, while near keeps the default
            // level and shows it.
            new GameObject("far").AddComponent<LodLevel>().level = 0f;
            var billboard = new GameObject("billboard").AddComponent<FaceCamera>();
            var planet = new GameObject("planet").AddComponent<RotatePlanet>();
            // The final check expects forward to be turned onto Vector3.right, a quarter turn,
            // after 60 frames at speed 90.
            planet.speed = 90f;

            // Both objects start inactive, so the platform flags are set before their components
            // first run. Activating them afterwards lets the flags act.
            var android = new GameObject("android");
            android.SetActive(false);
            android.AddComponent<DisableForPlatform>()._disableOnAndroid = true;
            var stopped = new GameObject("stopped");
            stopped.SetActive(false);
            stopped.AddComponent<RotatePlanet>();
            var switcher = stopped.AddComponent<DisableComponentForPlatform>();
            // The Android flag on DisableComponentForPlatform is not public, so it is set through
            // reflection.
            typeof(DisableComponentForPlatform).GetField("_disableOnAndroid", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(switcher, true);
            android.SetActive(true);
            stopped.SetActive(true);
            Player.RunFrames(60);

            var screen = Player.Screen();
            Assert.Contains("near\n  target\n", screen);
            Assert.DoesNotContain("far\n  target\n", screen);
            Assert.True(Vector3.Distance(Camera.main.transform.rotation * Vector3.forward, billboard.transform.rotation * Vector3.forward) < 0.001f);
            Assert.True(Vector3.Distance(Vector3.right, planet.transform.rotation * Vector3.forward) < 0.001f);
            // The test runs off Android, so neither switch acts: the object stays active and
            // RotatePlanet stays enabled.
            Assert.True(android.activeSelf);
            Assert.True(stopped.GetComponent<RotatePlanet>().enabled);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void BenchmarkSpawnsItsLabels(int spawnType)
        {
            Game.Empty();
            var benchmark = new GameObject().AddComponent<Benchmark03>();
            benchmark.SpawnType = spawnType;
            benchmark.NumberOfNPC = 3;
            Player.RunFrames(1);
            // For both spawn types, each of the three NPCs is expected to add one line showing
            // "@".
            Assert.Equal(3, Player.Screen().Split('\n').Count(line => line.Contains("\"@\"")));
        }
    }
}
