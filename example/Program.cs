// Does the game server's part for the mod, step by step, and prints what each step gives.
// dotnet run --project example -- <game time of day in hours> <time-zone offset in hours>
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Eco.Core.Utils;
using Eco.Gameplay.Components;
using Eco.Gameplay.Items;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Players;
using Eco.Gameplay.Skills;
using Eco.Mods.TechTree;
using Eco.Shared.Math;
using Eco.Simulation.Time;
using Eco.World;
using WiseClocks;

namespace WiseClocksExample
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 without touching the mod when the argument count is wrong, and 0 after all
        /// five steps. A value that float.Parse cannot read throws instead of returning a code.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 2) {
                Console.WriteLine("usage: dotnet run --project example -- <game time of day in hours> <time-zone offset in hours>");
                return 2;
            }
            // InvariantCulture makes the decimal separator a point on every machine, so "15.5"
            // reads as fifteen and a half hours whatever the local culture.
            float timeOfDay = float.Parse(args[0], CultureInfo.InvariantCulture);
            float offset = float.Parse(args[1], CultureInfo.InvariantCulture);

            Console.WriteLine("1. The server loads the mod's plugin.");
            new Init.WiseClocksModInit().Initialize(new TimedTask());

            Console.WriteLine("2. The server constructs the mod's recipes. At the machinist table:");
            // The instances are dropped at once. The loop below relies on their construction
            // having filled CraftingComponent.Recipes, whose indexer throws KeyNotFoundException
            // if no recipe was registered for MachinistTableObject.
            foreach (Type type in typeof(WiseClockObject).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Recipe))))
                Activator.CreateInstance(type);
            foreach (Recipe recipe in CraftingComponent.Recipes[typeof(MachinistTableObject)]) {
                // GetCustomAttribute returns null for a recipe without RequiresSkill, and the
                // skill.SkillType read below would then throw. So every recipe at this table must
                // carry the attribute.
                RequiresSkillAttribute skill = recipe.GetType().GetCustomAttribute<RequiresSkillAttribute>();
                Console.WriteLine($"   {recipe.DisplayName}: {Elements(recipe.Ingredients)} -> {Elements(recipe.Products)}; "
                    + $"{recipe.CraftMinutes} min, {recipe.ExperienceOnCraft} xp; needs {skill.SkillType.Name} level {skill.Level}");
            }

            Console.WriteLine("3. A wall block at (0, 0, -1); a player places a Simple Wall Clock with its back to it and an Oldstyle Clock in open ground.");
            // The wall clock's Position3i is (0, 0, 0), so this block is the one directly behind
            // it in -z under the identity rotation. The Oldstyle Clock's block, (4, 0, 4), is left
            // empty.
            World.SetBlock(new Vector3i(0, 0, -1), new Block("StoneWall"));
            // Place adds one component per RequireComponent attribute, then runs Initialize,
            // OnCreate and PostInitialize in that order, so the components read below are already
            // set.
            WiseClockObject[] clocks = {
                WorldObject.Place<WM_WallClockObject>(new User(), new Vector3(0.5f, 0, 0.5f), Quaternion.Identity),
                WorldObject.Place<WM_OldstyleClockObject>(new User(), new Vector3(4.5f, 0, 4.5f), Quaternion.Identity) };
            foreach (WiseClockObject clock in clocks) {
                WiseClockComponent settings = clock.GetComponent<WiseClockComponent>();
                Vector3 p = clock.Position;
                Console.WriteLine($"   {clock.DisplayName} at ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}); minimap: {clock.GetComponent<MinimapComponent>().Category}; "
                    + $"housing value: {clock.GetComponent<HousingComponent>().HomeValue.Val}; offset: {settings.TimeZoneOffset} h; game time: {settings.EcoTime}");
            }

            Console.WriteLine($"4. The game's time of day is {timeOfDay} h; after ClockUtils' 5 s refresh the server ticks both clocks.");
            WorldTime.TimeOfDay = timeOfDay;
            // Waits 5100 ms, just past the 5 s refresh the step's message names, so that the tick
            // uses the time of day set just above.
            Thread.Sleep(5100);
            foreach (WiseClockObject clock in clocks) {
                // Tick writes the "h" and "m" animated states that PrintHands reads. Without it,
                // the dictionary indexer throws KeyNotFoundException for a key never set.
                clock.Tick();
                PrintHands(clock);
            }

            Console.WriteLine($"5. A player presses Display Real Time on the {clocks[0].DisplayName} and sets its offset to {offset} h.");
            Player player = new Player();
            WiseClockComponent first = clocks[0].GetComponent<WiseClockComponent>();
            first.DisplayRealTime(player);
            // The offset is set after the switch to real time, and the Tick below is what moves
            // the hands to match.
            first.TimeZoneOffset = offset;
            clocks[0].Tick();
            PrintHands(clocks[0]);
            // Read after the Tick, so at a minute boundary this line can be one minute ahead of
            // the hands.
            Console.WriteLine($"   UTC now is {DateTime.UtcNow:HH:mm}; plus {offset} h that is {DateTime.UtcNow.AddHours(offset):HH:mm}.");
            Console.WriteLine("   The player presses Display Game Time.");
            first.DisplayGameTime(player);
            clocks[0].Tick();
            PrintHands(clocks[0]);
            return 0;
        }

        private static string Elements(CraftingElement[] elements) {
            // For the Simple Wall Clock's ingredients this gives "1 GlassItem, 5 IronIngotItem, 2
            // GearItem".
            return string.Join(", ", elements.Select(e => $"{e.Quantity} {e.ItemType.Name}"));
        }

        private static void PrintHands(WiseClockObject clock) {
            // Both states are fractions of a full turn of the hand. For game time 15.5 h, h =
            // 0.2917 prints as 3.5 of 12 and m = 0.5 as 30 min.
            float h = clock.AnimatedStates["h"], m = clock.AnimatedStates["m"];
            Console.WriteLine($"   {clock.DisplayName}: h = {h:0.####} ({h * 12:0.##} of 12 on the dial), m = {m:0.####} ({m * 60:0} min)");
        }
    }
}
