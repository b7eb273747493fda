/*
 * Checks the galaxy map, the planet atmosphere particle effects, the darkness and colour visuals
 * and the beat grid. It reads component state and the text dump of the screen. Helpers build a
 * two-system galaxy in code, give the scene's single atmosphere a new resource, read an effect's
 * particle group through its serialized field, and filter screen lines by a substring. Tests that
 * need a playing planet start from the main scene. The others use an empty scene and add only the
 * component under test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ColorSystem;
using ConductorSystem;
using MapSystem;
using Particulars;
using TemporalSystem;
using ThrumSystem;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace BellaLix.Tests
{
    /// <summary>
    /// The galaxy map, the planet atmosphere effects, the colour and darkness visuals and the beat
    /// grid.
    /// </summary>
    public class MapEffectsTests
    {
        /// <summary>The screen lines of the map overlay named so.</summary>
        static string Overlay(string name)
        {
            // Cuts the dump at each overlay instance and returns the first piece naming that
            // label. First throws when no piece has the name.
            return Player.Screen().Split("CelestialMapNodeOverlay(Clone)").First(b => b.Contains("nameLabel \"" + name + "\""));
        }

        static MapPlanetData Planet(string id, int starsToUnlock)
        {
            // The name is the id in upper case; starsToUnlock is the only value that the lock
            // tests vary.
            return new MapPlanetData { id = id, name = id.ToUpper(), color1 = "#112233", color2 = "#445566", starsToUnlock = starsToUnlock };
        }

        /// <summary>
        /// Dawn holds a and b, which need 6 and 10 stars, and Ember holds c, which needs 3. The
        /// lock and star-sum tests depend on these counts.
        /// </summary>
        static MapGalaxyResource Galaxy()
        {
            return new MapGalaxyResource(new MapGalaxyData
            {
                id = "galaxy", name = "Galaxy", color1 = "#B39DDB", color2 = "#1A237E",
                solarSystems = new List<MapSolarSystemData>
                {
                    new MapSolarSystemData { id = "dawn", name = "Dawn", color1 = "#81D4FA", color2 = "#FFD54F", planets = new List<MapPlanetData> { Planet("a", 6), Planet("b", 10) } },
                    new MapSolarSystemData { id = "ember", name = "Ember", color1 = "#FF8A65", color2 = "#4E342E", planets = new List<MapPlanetData> { Planet("c", 3) } },
                }
            });
        }

        static PlanetAtmosphere Atmosphere(string[] stratospheres, string[] weathers)
        {
            // Reuses the atmosphere already in the scene, so a second call replaces the resource
            // on the same component instead of adding another.
            var atmosphere = Object.FindObjectOfType<PlanetAtmosphere>() ?? new GameObject("atmosphere").AddComponent<PlanetAtmosphere>();
            atmosphere.resource = new PlanetAtmosphereResource(new PlanetAtmosphereData { stratospheres = stratospheres.ToList(), weathers = weathers.ToList() });
            return atmosphere;
        }

        /// <summary>The particle group of an effect (for the nebula: its clouds).</summary>
        static ParticleGroup Group<T>() where T : Component
        {
            var effect = Object.FindObjectOfType<T>();
            // The nebula keeps its cloud particles under a different field name from the other
            // effects.
            return Game.Field<ParticleGroup>(effect, effect is NebulaPlanetAtmosphereStratosphere ? "_cloudsParticleGroup" : "_particleGroup");
        }

        static List<string> Lines(string what)
        {
            return Player.Screen().Split('\n').Where(line => line.Contains(what)).Select(line => line.Trim()).ToList();
        }

        [Fact]
        public void GalaxyMapShowsProgressAndUnlocksWithStars()
        {
            Game.Start();
            MapManager.instance.Show();
            Player.RunFrames(70);
            Assert.Contains("canvasGroup alpha=1", Overlay("Odyssey"));
            Assert.Contains("lockedGroup alpha=1", Overlay("Ember"));
            // Cinder asks for 6 stars, and setting the inventory to 6 below unlocks it.
            Assert.Contains("lockedLabel \"EARN 6\"", Overlay("Cinder"));
            Assert.Equal("#B39DDB".FromHTML(), Object.FindObjectOfType<GalaxyMapNodeBody>().color1);

            Flow.Save("planet.02", 4);
            InventoryManager.instance.starsEarned = 6;

            // The labels reflect the saved record and the inventory with no frames run: 4 stars
            // saved on planet.02 read 4/15 on Odyssey and 4/10 on Dawn.
            Assert.Contains("progressLabel \"4/15\"", Overlay("Odyssey"));
            Assert.Contains("progressLabel \"4/10\"", Overlay("Dawn"));
            Assert.Contains("unlockedGroup alpha=1", Overlay("Cinder"));
        }

        /// <summary>
        /// With 0 stars, Dawn is locked and needs 6, while the galaxy is locked and needs 3, the
        /// fewest of any of its planets. With 3 stars Ember's planet opens, so the galaxy is
        /// unlocked and reports 0. With 6 stars Dawn opens too.
        /// </summary>
        [Theory]
        [InlineData(0, true, 6, true, 3)]
        [InlineData(3, true, 3, false, 0)]
        [InlineData(6, false, 0, false, 0)]
        public void MapNodeIsLockedWhileAllChildrenAreAndNeedsTheFewestStarsOfAny(int stars, bool dawnLocked, int dawnToUnlock, bool galaxyLocked, int galaxyToUnlock)
        {
            Game.Empty();
            InventoryManager.instance.starsEarned = stars;
            var galaxy = Galaxy();
            Assert.Equal(dawnLocked, galaxy.solarSystems[0].GetLocked());
            Assert.Equal(dawnToUnlock, galaxy.solarSystems[0].GetStarsToUnlock());
            Assert.Equal(galaxyLocked, galaxy.GetLocked());
            Assert.Equal(galaxyToUnlock, galaxy.GetStarsToUnlock());
        }

        [Fact]
        public void MapNodeStarsAreTheSumOfItsPlanets()
        {
            Game.Empty();
            // Saved stars of 2, 1 and 5 give 3 for Dawn and 8 for the galaxy; the three planets
            // can earn 15, five each.
            Flow.Save("a", 2);
            Flow.Save("b", 1);
            Flow.Save("c", 5);
            var galaxy = Galaxy();
            Assert.Equal(3, galaxy.solarSystems[0].GetStarsEarned());
            Assert.Equal(8, galaxy.GetStarsEarned());
            Assert.Equal(15, galaxy.GetStarsEarnable());
        }

        [Fact]
        public void GalaxyAndSolarSystemDataReadBack()
        {
            // Rebuilds the galaxy from its own serialized data and compares ids, names, parsed
            // colours and the order of the planets.
            var galaxy = new MapGalaxyResource((MapGalaxyData)Galaxy().Serialize());
            var dawn = galaxy.solarSystems[0];
            Assert.Equal(("galaxy", "Galaxy", "#B39DDB".FromHTML(), "#1A237E".FromHTML()), (galaxy.id, galaxy.name, galaxy.color1, galaxy.color2));
            Assert.Equal(("dawn", "Dawn", "#81D4FA".FromHTML(), "#FFD54F".FromHTML()), (dawn.id, dawn.name, dawn.color1, dawn.color2));
            Assert.Equal(new[] { "a", "b" }, dawn.planets.Select(planet => planet.id));
        }

        [Fact]
        public void PlanetAtmosphereEffectsFollowColoursTimeThrumAndTempo()
        {
            Game.Start();
            Flow.Save("planet.01", 1);
            Flow.Play("planet.02");
            // Full night and a stopped conductor fix the inputs, so each effect's values can be
            // compared with known numbers.
            TemporalManager.instance.nightScale = 1f;
            Conductor.instance.Stop();
            Player.RunFrames(1);

            var thrum = ThrumManager.instance.Intensity();
            var stars = Group<ShootingStarsPlanetAtmosphereStratosphere>();
            var streaks = Group<StreaksPlanetAtmosphereWeather>();
            var clouds = Group<NebulaPlanetAtmosphereStratosphere>().particleRenderer.material;
            // At full night the clouds are tinted white taken 85% toward black.
            Assert.Equal(Color.Lerp(Color.white, Color.black, 0.85f), clouds.GetColor("_TintColor"));
            // Shooting stars emit 30 and scale by 1 + 0.2 × thrum. Streaks emit 100, move at 120
            // and scale by 1 + 0.5 × thrum.
            Assert.Equal((30f, 1f + thrum * 0.2f), (stars.emissionRateOverTime, stars.sizeScale));
            Assert.Equal((100f, 120f, 1f + thrum * 0.5f), (streaks.emissionRateOverTime, streaks.forwardVelocity, streaks.sizeScale3D.x));
            Assert.Equal("#EF6C00".FromHTML(), streaks.particleSystem.colorBySpeed.color.gradient.colorKeys[1].color);
        }

        [Fact]
        public void NightDarkensSkyAndImageWhileBlurTakesThePlanetColour()
        {
            Game.Start();
            Flow.Play("planet.01");
            TemporalManager.instance.nightScale = 1f;
            // The darkness amount is copied by hand from TemporalEffectsManager into the camera's
            // effect before the frame is run.
            Camera.main.GetComponent<DarknessImageEffect>().amount = TemporalEffectsManager.instance.darknessScale;
            Player.RunFrames(1);

            var blue = "#4FC3F7".FromHTML();
            Assert.Equal(Color.Lerp(blue, Color.black, 0.85f), RenderSettings.skybox.GetColor("_Tint"));
            // The darkness at full night is 0.85, the same factor that darkens the skybox tint.
            Assert.Equal(0.85f, Player.display.blitMaterial.GetFloat("_Darkness"), 4);
            // The static blur takes the planet's blue halfway toward white.
            Assert.Contains("staticBlurImage " + Color.Lerp(blue, Color.white, 0.5f).ToHTML(), Player.Screen());
        }

        [Fact]
        public void BeatGridFollowsTheConductorAndLeavesWithTheLevel()
        {
            Game.Start();
            Flow.Play("planet.01");
            Conductor.instance.Stop();
            Player.RunFrames(1);

            var beat = (float)Conductor.instance.beat;
            var lines = Lines("GridLine");
            // The beat is the third space-separated word of a line such as GridLine(Clone) beat 2
            // highlighted.
            var beats = lines.Select(line => double.Parse(line.Split(' ')[2])).ToList();
            // Thirty-four lines are expected, each with a beat from one before to sixteen after
            // the conductor's beat. The lines on multiples of 4 are exactly the highlighted ones.
            Assert.Equal(34, lines.Count);
            Assert.All(beats, b => Assert.InRange(b, beat - 1, beat + 16));
            Assert.Equal(beats.Where(b => b % 4 == 0).Count(), lines.Count(line => line.EndsWith("highlighted")));

            // Exiting the level removes every grid line within one frame.
            LevelManager.instance.ExitLevel();
            Player.RunFrames(1);
            Assert.Empty(Lines("GridLine"));
        }

        [Theory]
        [InlineData(0f, 0f, 0.35f)]
        [InlineData(0.5f, 0f, 0.2625f)]
        public void DarknessIsTheBaselineWithoutDayOrNightElseTheirWeightedMean(float day, float night, float darkness)
        {
            Game.Empty();
            var effects = new GameObject().AddComponent<TemporalEffectsManager>();
            TemporalManager.instance.dayScale = day;
            TemporalManager.instance.nightScale = night;
            Assert.Equal(darkness, effects.darknessScale, 4);
        }

        [Theory]
        [InlineData(-0.5f, 0f)]
        [InlineData(0.4f, 0.4f)]
        [InlineData(2f, 1f)]
        public void DarknessEffectClampsItsAmountIntoItsOwnMaterialCopy(float amount, float applied)
        {
            Game.Empty();
            var camera = Camera.main.gameObject;
            // The camera is inactive while the effect is added, so its shared material can be
            // taken before the first frame. Afterwards the blit uses a different material, while
            // the shared one keeps _Darkness at 0.
            camera.SetActive(false);
            var effect = camera.AddComponent<DarknessImageEffect>();
            var shared = Game.Field<Material>(effect, "_material");
            camera.SetActive(true);
            // The amount is clamped into 0 to 1: -0.5 applies 0, 0.4 applies 0.4 and 2 applies 1.
            effect.amount = amount;
            Player.RunFrames(1);
            Assert.Equal(applied, Player.display.blitMaterial.GetFloat("_Darkness"));
            Assert.NotSame(shared, Player.display.blitMaterial);
            Assert.Equal(0f, shared.GetFloat("_Darkness"));
        }

        [Fact]
        public void SkyboxGetsItsTintBackWhenTheColourSkyboxIsDestroyed()
        {
            Game.Empty();
            var original = RenderSettings.skybox.GetColor("_Tint");
            var skybox = new GameObject().AddComponent<ColorSkybox>();
            ColorManager.instance.primaryColor1 = new Color(1f, 0f, 0f, 1f);
            Assert.NotEqual(original, RenderSettings.skybox.GetColor("_Tint"));
            Object.Destroy(skybox.gameObject);
            // Destroying the colour skybox restores the original tint, and later colour changes no
            // longer reach it.
            Assert.Equal(original, RenderSettings.skybox.GetColor("_Tint"));
            ColorManager.instance.primaryColor1 = new Color(0f, 0f, 1f, 1f);
            Assert.Equal(original, RenderSettings.skybox.GetColor("_Tint"));
        }

        [Fact]
        public void GridHighlightsMeasureStartsAndGivesBackAllLines()
        {
            Game.Empty();
            var grid = new GameObject().AddComponent<Grid>();
            grid.CreateElementsInRange(0f, 4f);
            Assert.Equal(4, Lines("highlighted").Count);
            // Changing beatsPerMeasure rehighlights the lines that already exist without creating
            // new ones: with 2, only beats 0 and 2 stay highlighted.
            grid.beatsPerMeasure = 2;
            Assert.Equal(new[] { "GridLine(Clone) beat 0 highlighted", "GridLine(Clone) beat 2 highlighted" }, Lines("highlighted"));
            // OnOwnerReclaim gives every line back, leaving none on the screen.
            grid.OnOwnerReclaim();
            Assert.Empty(Lines("GridLine"));
        }

        [Fact]
        public void AtmosphereHasOneEffectPerNameAndGivesBackThoseItReplaces()
        {
            Game.Empty();
            Atmosphere(new[] { "Nebula", "ShootingStars" }, new[] { "Fireflies", "Streaks" });
            Assert.Equal(new[] { "Nebula(Clone)", "ShootingStars(Clone)", "Fireflies(Clone)", "Streaks(Clone)" }, Lines("(Clone)"));
            // A second call with fewer names removes the effects that are no longer named and
            // keeps a single Nebula rather than two.
            Atmosphere(new[] { "Nebula" }, new string[0]);
            Assert.Equal(new[] { "Nebula(Clone)" }, Lines("(Clone)"));
        }

        [Fact]
        public void NebulaCloudsTakeThePaletteDarkened()
        {
            Game.Empty();
            Atmosphere(new[] { "Nebula" }, new string[0]);
            TemporalManager.instance.nightScale = 1f;
            ColorManager.instance.primaryColor2 = new Color(1f, 0f, 0f, 1f);
            // At full night with primaryColor2 red, the first gradient key is white and the second
            // is the palette red, each taken 85% toward black.
            var keys = Group<NebulaPlanetAtmosphereStratosphere>().particleSystem.colorOverLifetime.color.gradient.colorKeys;
            Assert.Equal(Color.Lerp(Color.white, Color.black, 0.85f), keys[0].color);
            Assert.Equal(Color.Lerp(new Color(1f, 0f, 0f, 1f), Color.black, 0.85f), keys[1].color);
        }

        [Theory]
        [InlineData(0.9f, 0.1f, 0.3f, 85.75f, 0.001f)]
        [InlineData(0.1f, 0.9f, 24.3f, 85.75f, 0.081f)]
        public void ShootingStarsEmitTowardNightOtherWeatherByTheStrongerOfDayAndNight(float day, float night, float starsRate, float weatherRate, float firefliesNoise)
        {
            Game.Empty();
            Atmosphere(new[] { "ShootingStars" }, new[] { "Fireflies", "Streaks" });
            TemporalManager.instance.dayScale = day;
            TemporalManager.instance.nightScale = night;
            Assert.Equal(starsRate, Group<ShootingStarsPlanetAtmosphereStratosphere>().emissionRateOverTime, 3);
            Assert.Equal(weatherRate, Group<FirefliesPlanetAtmosphereWeather>().emissionRateOverTime, 3);
            Assert.Equal(weatherRate, Group<StreaksPlanetAtmosphereWeather>().emissionRateOverTime, 3);
            Assert.Equal(firefliesNoise, Group<FirefliesPlanetAtmosphereWeather>().noiseStrength, 4);
        }

        [Fact]
        public void PooledEffectsSubscribeOnceHoweverOftenTheyAreSpawned()
        {
            Game.Empty();
            for (var i = 0; i < 3; i++)
            {
                Atmosphere(new[] { "Nebula", "ShootingStars" }, new[] { "Fireflies", "Streaks" });
                // Spawning the same four effects three times keeps exactly four OnTimeChanged
                // handlers, so reusing a pooled effect adds no further handler.
                Assert.Equal(4, Game.Field<Delegate>(TemporalManager.instance, "OnTimeChanged").GetInvocationList().Length);
            }
        }
    }
}
