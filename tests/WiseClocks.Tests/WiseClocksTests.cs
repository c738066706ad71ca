using System;
using System.Linq;
using System.Threading;
using Eco.Core.Utils;
using Eco.Gameplay.Components;
using Eco.Gameplay.Items;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Players;
using Eco.Mods.TechTree;
using Eco.Shared.Math;
using Eco.Simulation.Time;
using Eco.World;
using Xunit;

// ClockUtils, the world and the recipe lists are static and shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WiseClocks.Tests
{
    public class WiseClocksTests
    {
        /// <summary>
        /// Every clock sits at height 0 with the identity rotation; only x and z vary between
        /// tests.
        /// </summary>
        private static T Place<T>(float x, float z) where T : WiseClockObject, new() {
            return WorldObject.Place<T>(new User(), new Vector3(x, 0, z), Quaternion.Identity);
        }

        [Fact]
        public void LoadedModTurnsTheHandsToGameTime() {
            new Init.WiseClocksModInit().Initialize(new TimedTask());
            WM_WallClockObject clock = Place<WM_WallClockObject>(20.5f, 0.5f);
            WorldTime.TimeOfDay = 15.5f;
            Thread.Sleep(5100);
            clock.Tick();
            // 15.5 h is 3.5 on a 12-hour dial, so h = 3.5 / 12 ≈ 0.2917. The half hour gives m =
            // 0.5.
            Assert.Equal(3.5f / 12, clock.AnimatedStates["h"]);
            Assert.Equal(0.5f, clock.AnimatedStates["m"]);
        }

        [Fact]
        public void BothRecipesStandAtTheMachinistTable() {
            foreach (Type type in typeof(WiseClockObject).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Recipe))))
                Activator.CreateInstance(type);
            string Elements(CraftingElement[] elements) => string.Join(" ", elements.Select(e => e.Quantity + " " + e.ItemType.Name));
            // The array holds exactly two lines, so each recipe must be registered once in the
            // shared Recipes list.
            Assert.Equal(new[] {
                "Oldstyle Clock: 1 LumberItem 1 GlassItem 1 GoldIngotItem 2 GearItem -> 1 WM_OldstyleClockItem, 5 min, 10 xp",
                "Simple Wall Clock: 1 GlassItem 5 IronIngotItem 2 GearItem -> 1 WM_WallClockItem, 5 min, 10 xp" },
                CraftingComponent.Recipes[typeof(MachinistTableObject)]
                    .Select(r => $"{r.DisplayName}: {Elements(r.Ingredients)} -> {Elements(r.Products)}, {r.CraftMinutes} min, {r.ExperienceOnCraft} xp")
                    .OrderBy(line => line, StringComparer.Ordinal));
        }

        [Fact]
        public void PlacedClockMovesOntoAWallAndStartsInTheServersTime() {
            string tz = Environment.GetEnvironmentVariable("TZ");
            // On Linux and macOS, .NET reads TZ for the local zone, and ClearCachedData makes
            // TimeZoneInfo.Local pick up the change. Kolkata is UTC+5:30 with no daylight saving,
            // hence the expected 5.5.
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            TimeZoneInfo.ClearCachedData();
            try {
                World.SetBlock(new Vector3i(3, 0, -1), new Block("StoneWall"));
                WM_WallClockObject onWall = Place<WM_WallClockObject>(3.5f, 0.5f);
                WM_OldstyleClockObject inOpen = Place<WM_OldstyleClockObject>(6.5f, 0.5f);
                // The wall at (3, 0, -1) stands behind the clock's block (3, 0, 0), so z is
                // expected to be 0.12 to five places. The open-ground clock at x 6.5 has no wall
                // behind it and keeps its position.
                Assert.Equal(0.12f, onWall.Position.z, 5);
                Assert.Equal(new Vector3(6.5f, 0, 0.5f), inOpen.Position);
                WiseClockComponent settings = onWall.GetComponent<WiseClockComponent>();
                Assert.Equal(5.5f, settings.TimeZoneOffset);
                Assert.True(settings.EcoTime);
                Assert.Equal("Clocks", onWall.GetComponent<MinimapComponent>().Category.ToString());
                Assert.Equal(WM_WallClockItem.HousingVal.Val, onWall.GetComponent<HousingComponent>().HomeValue.Val);
                Assert.Equal(WM_OldstyleClockItem.HousingVal.Val, inOpen.GetComponent<HousingComponent>().HomeValue.Val);
            } finally {
                // Restores TZ even when an assertion fails; a null value removes the variable.
                Environment.SetEnvironmentVariable("TZ", tz);
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void PlayerSwitchesTheClockToRealTimeAndBack() {
            new Init.WiseClocksModInit().Initialize(new TimedTask());
            WM_OldstyleClockObject clock = Place<WM_OldstyleClockObject>(9.5f, 0.5f);
            WiseClockComponent settings = clock.GetComponent<WiseClockComponent>();
            Player player = new Player();
            settings.DisplayRealTime(player);
            settings.TimeZoneOffset = 5.5f;
            while (DateTime.UtcNow.Second == 59) Thread.Sleep(100);
            // The wait loop above keeps the minute from rolling over between this Tick and the
            // clock read on the next line.
            clock.Tick();
            DateTime now = DateTime.UtcNow.AddHours(5.5);
            Assert.Equal(now.Minute / 60f, clock.AnimatedStates["m"], 5);
            // At 14:30 after the offset, h = (2 + 0.5) / 12 ≈ 0.2083 and m = 0.5.
            Assert.Equal((now.Hour % 12 + now.Minute / 60f) / 12, clock.AnimatedStates["h"], 5);
            settings.DisplayGameTime(player);
            clock.Tick();
            Assert.Equal(ClockUtils.worldTime[2], clock.AnimatedStates["h"]);
            // The messages are checked oldest first, one per switch.
            Assert.Equal(new[] { "The clock shows a Real world time", "The clock shows a Eco world time" }, player.Messages);
        }
    }
}
