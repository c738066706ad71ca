/*
 * Clock times come in two forms: server world time cached for five seconds, and real UTC time
 * shifted by a per-clock offset. Each is returned as a three-float array of hour, fraction of the
 * hour and fraction of a 12-hour dial. A server plugin calls Init at startup to create the
 * stopwatch and cache that GetWorldTime depends on. WiseClockComponent stores each clock's mode
 * and offset and flags changes so the clock redraws.
 */
using System;
using System.Diagnostics;
using Eco.Core.Controller;
using Eco.Core.Plugins.Interfaces;
using Eco.Core.Utils;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Shared.Localization;
using Eco.Shared.Math;
using Eco.Shared.Networking;
using Eco.Shared.Serialization;
using Eco.Simulation.Time;
using Eco.Shared.Services;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Items;
using Eco.Gameplay.Components;
using Eco.Gameplay.Housing;
using Eco.Gameplay.Systems.TextLinks;
using Eco.Gameplay.Components.Nutrition;
using Eco.Gameplay.Interactions;
using Eco.World;
using Eco.Gameplay.Housing.PropertyValues;

namespace WiseClocks
{
    public class ClockUtils
    {
        /// <summary>
        /// Milliseconds between refreshes of the shared world-time cache.
        /// </summary>
        private static readonly long interval = 5000;
        public static long lastTick;
        public static Stopwatch stopwatch;
        /// <summary>
        /// Shared by every clock in Eco-time mode; the same array is returned to all callers.
        /// </summary>
        public static float[] worldTime;
        private static DateTime dt;

        public static void Init() {
            stopwatch = new Stopwatch();
            worldTime = new float[3]; //3 parameters: therefore 0=HH.dd 1=mm.dd 2=Percent
            stopwatch.Start();
        }
        public static float[] GetWorldTime() {
            // Until the first five seconds pass the array holds zeros, so clocks read 0 at first;
            // a call within the interval returns the cached values.
            if (ClockUtils.stopwatch.ElapsedMilliseconds > interval) {  
                float hour = Eco.Simulation.Time.WorldTime.TimeOfDay; 
                worldTime[0] = hour; 
                // e.g. hour 15.5 gives [1]=0.5, then hour becomes 3.5 and [2]=3.5/12≈0.292.
                worldTime[1] = hour % 1;
                if (hour > 12) { hour -= 12; } 
                worldTime[2] = hour/12;
                stopwatch.Restart();
            }
            return worldTime;
        }
        public static float[] GetRealTime(float timezoneOffset) {
            // A fresh array on each call, so callers never share it.
            float[] real = new float[3];
            dt = DateTime.UtcNow.AddHours(timezoneOffset);
            float hour = dt.Hour;
            real[0] = hour;
            // Only whole minutes are used, e.g. offset 2 at 13:45 UTC gives 15:45: [0]=15,
            // [1]=0.75, [2]=3/12+0.75/12=0.3125.
            real[1] = (dt.Minute/60f);
            if (dt.Hour >= 12) { hour -= 12; } 
            real[2] = hour/12  + real[1]/12;
            return real;
        }
        public static float getUTCoff() {
            // The server's offset in hours with its minutes, so a +5:30 zone gives 5.5.
            return (float)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours;
        }
    }



    public class Init {
        public class WiseClocksModInit : IModKitPlugin, IServerPlugin, IInitializablePlugin {
            public string GetStatus() { return "";  }
            public void Initialize(TimedTask timer) {
                // Must run before any clock ticks in Eco-time mode, because GetWorldTime reads the
                // stopwatch and array created here.
                ClockUtils.Init();
            }
        }
    }

    [Eco.Core.Controller.AutogenClass]
    [Serialized]
    [ViewDisplayName("Clock Settings")]
    public class WiseClockComponent : WorldObjectComponent, IChatCommandHandler {
        [Serialized] private float TZ;
        [Serialized, Eco.Core.Controller.SyncToView, Eco.Core.Controller.Autogen, Eco.Shared.Networking.AutoRPC, Eco.Core.Controller.Range(-12, 14)]
        public float TimeZoneOffset { get=>TZ; set { TZ=value; settingsChanged = true; } }
        [Serialized] public bool EcoTime;
        /// <summary>
        /// Not serialized; the clock clears it after redrawing.
        /// </summary>
        public bool settingsChanged;
        /// <summary>
        /// Switches the clock to real time; settingsChanged forces a redraw on the next tick.
        /// </summary>
        [RPC, Autogen] public void DisplayRealTime(Player player) {
            player.SendTemporaryMessage(Localizer.DoStr("The clock shows a Real world time"), ChatCategory.Debug);
            EcoTime = false;
            settingsChanged=true;
        }
        [RPC, Autogen] public void DisplayGameTime(Player player) {
            player.SendTemporaryMessage(Localizer.DoStr("The clock shows a Eco world time"), ChatCategory.Debug);
            EcoTime = true;
            settingsChanged=true;
        }
    }
}
