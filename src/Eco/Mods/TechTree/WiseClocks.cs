/*
 * Two craftable wall clocks have hands that follow either the in-game time of day or real UTC time
 * shifted by a per-clock offset. Each tick a clock object asks ClockUtils for a three-value time
 * array. WiseClockObject then sends the minute fraction and the 12-hour fraction to the "m" and
 * "h" animated states, but only when the array or the clock's settings have changed. The mode and
 * offset live in each clock's WiseClockComponent, and the item and recipe classes give the clocks
 * housing values and register them at the machinist table.
 */
using System;
using System.Linq;
using Eco.Core.Items;
using Eco.Core.Serialization;
using Eco.Gameplay.Components;
using Eco.Gameplay.Components.Auth;
using Eco.Gameplay.Housing.PropertyValues;
using Eco.Gameplay.Interactions.Interactors;
using Eco.Gameplay.Items;
using Eco.Gameplay.Minimap;
using Eco.Gameplay.Modules.GameplaySystemChanges;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Property;
using Eco.Gameplay.Skills;
using Eco.Gameplay.Systems.Tooltip;
using Eco.Shared.Localization;
using Eco.Shared.Math;
using Eco.Shared.Networking;
using Eco.Shared.Serialization;
using Eco.Shared.Utils;
using Vector3 = Eco.Shared.Math.Vector3;
using Eco.Core.Plugins.Interfaces;
using Eco.Core.Utils;
using Eco.Gameplay.Players;
using Eco.Gameplay.Systems.Chat;
using Eco.Core.Controller;
using Eco.Shared.Services;
using Eco.Simulation.Time;
using Eco.Gameplay.Systems.TextLinks;
using Eco.Gameplay.Components.Nutrition;
using Eco.Gameplay.Interactions;
using Eco.World;
using Eco.Gameplay.Housing;
using WiseClocks;

namespace Eco.Mods.TechTree
{
    /// <summary>
    /// Shared base of both clock objects; subclasses must assign clockSettings in Initialize,
    /// because PostInitialize and SetTime dereference it.
    /// </summary>
    public class WiseClockObject : WorldObject
    {
        /// <summary>
        /// Latest array from ClockUtils: [0] hour, [1] fraction of the hour, [2] fraction of a
        /// 12-hour turn; in Eco-time mode this is ClockUtils' shared static array, not a copy.
        /// </summary>
        protected float[] time;
        /// <summary>
        /// Values last sent to the animation, kept in a separate array so they can be compared
        /// against the next reading.
        /// </summary>
        protected float[] last;
        protected int lastTimeZone;
        protected WiseClockComponent clockSettings;

        public WiseClockObject() {
            time = new float[3]; last = new float[3]; 
        }
        protected override void PostInitialize() {
            // Defaults are applied only on first initialization, so a reloaded clock keeps its
            // serialized mode and offset; setting TimeZoneOffset here also raises settingsChanged,
            // so the first tick redraws.
            if (this.isFirstInitialization) {
                clockSettings.TimeZoneOffset=ClockUtils.getUTCoff();
                clockSettings.EcoTime=true;
            }
        }
        protected void SetTime() {
            // World time refreshes at most every five seconds in ClockUtils; real time changes
            // only when the minute does, since seconds are not used.
            if (clockSettings.EcoTime) time = ClockUtils.GetWorldTime();
            else  time = ClockUtils.GetRealTime(clockSettings.TimeZoneOffset); //+x timmar pga tidszon eller annat att ta med
            updateTime();
        }
        private void updateTime () {
            // Skipping unchanged values avoids resending animated states every tick;
            // settingsChanged forces a redraw after a mode or offset change even when the new
            // array equals the old one.
            if (!time.SequenceEqual(last) || clockSettings.settingsChanged) {
                this.SetAnimatedState("h", time[2]);
                this.SetAnimatedState("m", time[1]);
                // Copies the values rather than the reference: in Eco-time mode time is the shared
                // world-time array, and aliasing last to it would make every later comparison
                // equal and freeze the hands.
                Array.Copy(time, last, 3);
                clockSettings.settingsChanged = false;
            }
        }
    }

    [Serialized]
    public class WM_WallClockItem : WorldObjectItem<WM_WallClockObject>
    {
        public override LocString DisplayName { get { return Localizer.DoStr("Simple Wall clock"); } }
        public override LocString DisplayDescription { get { return Localizer.DoStr("Simple Wall clock."); } }

        static WM_WallClockItem()
        {
        }
        /// <summary>
        /// A new HousingValue is built on each read and applied to the object through
        /// HousingComponent.Set in Initialize; both clock items use TypeForRoomLimit "Clock", with
        /// this one scoring 2 and the oldstyle clock 3.
        /// </summary>
        [TooltipChildren] public HousingValue HousingTooltip { get { return HousingVal; } }
        [TooltipChildren] public static HousingValue HousingVal { get { return new HousingValue { 
			Category = "General", 
			Val = 2, 
			TypeForRoomLimit = "Clock", 
			DiminishingReturnPercent = 0.1f }; } }
    }
    
    [Serialized]
    public class WM_OldstyleClockItem : WorldObjectItem<WM_OldstyleClockObject>
    {
        public override LocString DisplayName { get { return Localizer.DoStr("Oldstyle wall clock"); } }
        public override LocString DisplayDescription { get { return Localizer.DoStr("Oldstyle wall clock."); } }

        static WM_OldstyleClockItem()
        {
        }

        [TooltipChildren] public HousingValue HousingTooltip { get { return HousingVal; } }
        [TooltipChildren] public static HousingValue HousingVal { get { return new HousingValue { 
			Category = "General", 
			Val = 3, 
			TypeForRoomLimit = "Clock", 
			DiminishingReturnPercent = 0.1f }; } }
    }

    [Serialized] [RequireComponent(typeof(PropertyAuthComponent))] [RequireComponent(typeof(MinimapComponent))]
    [RequireComponent(typeof(HousingComponent))] [RequireComponent(typeof(WiseClockComponent))]
    public class WM_WallClockObject : WiseClockObject, IRepresentsItem
    {
        public override LocString DisplayName { get { return Localizer.DoStr("Simple Wall Clock"); } }
        public virtual Type RepresentedItemType => typeof(WM_WallClockItem);

        /// <summary>
        /// clockSettings fetched here has to be set before PostInitialize or Tick use it.
        /// </summary>
        protected override void Initialize()
        {
            this.GetComponent<MinimapComponent>().Initialize(Localizer.DoStr("Clocks"));
            this.GetComponent<HousingComponent>().Set(WM_WallClockItem.HousingVal);
            clockSettings = GetComponent<WiseClockComponent>();
        }
        protected override void OnCreate(User user) {
            base.OnCreate(user);
            // Probes the block one step along Right turned a quarter turn (X takes Right.Z, Z
            // takes minus Right.X), e.g. Right (1,0,0) probes z-1; the int casts truncate, so only
            // axis-aligned rotations give a nonzero step.
            Vector3 clockPos = this.Position; Vector3i wall = this.Position3i; wall.X += (int) Rotation.Right.Z; wall.Z -= (int) Rotation.Right.X; 
            // Any block whose ToString contains "Wall" counts; the clock then moves 0.38 toward
            // it, e.g. Right (1,0,0) shifts z by -0.38.
            if (World.World.GetBlock(wall).ToString().Contains("Wall")) {
                clockPos.x += 0.38f*(int)Rotation.Right.Z;
                clockPos.z -= 0.38f*(int)Rotation.Right.X;
                Position=clockPos;
            }
        }
        public override void Tick()
        {
            // SetTime runs every tick, but animated states are sent only when updateTime sees a
            // change.
            base.Tick();
            SetTime();
        }
    }

    [Serialized] [RequireComponent(typeof(PropertyAuthComponent))] [RequireComponent(typeof(MinimapComponent))]
    [RequireComponent(typeof(HousingComponent))] [RequireComponent(typeof(WiseClockComponent))]
    public class WM_OldstyleClockObject : WiseClockObject, IRepresentsItem
    {
        public override LocString DisplayName { get { return Localizer.DoStr("Oldstyle Clock"); } }
        public virtual Type RepresentedItemType => typeof(WM_OldstyleClockItem);

        protected override void Initialize()
        {
            this.GetComponent<MinimapComponent>().Initialize(Localizer.DoStr("Clocks"));
            this.GetComponent<HousingComponent>().Set(WM_OldstyleClockItem.HousingVal);
            clockSettings = GetComponent<WiseClockComponent>();
        }
        protected override void OnCreate(User user) {
            base.OnCreate(user);
            // Same wall probe and 0.38 shift as the simple wall clock.
            Vector3 clockPos = this.Position; Vector3i wall = this.Position3i; wall.X += (int) Rotation.Right.Z; wall.Z -= (int) Rotation.Right.X; 
            if (World.World.GetBlock(wall).ToString().Contains("Wall")) {
                clockPos.x += 0.38f*(int)Rotation.Right.Z;
                clockPos.z -= 0.38f*(int)Rotation.Right.X;
                Position=clockPos;
            }
        }
        public override void Tick()
        {
            base.Tick();
            SetTime();
        }
    }

    /// <summary>
    /// Needs Basic Engineering level 3; the oldstyle recipe needs level 4.
    /// </summary>
    [RequiresSkill(typeof(BasicEngineeringSkill), 3)]
    class WM_WallClockRecipe : Recipe
    {
        public WM_WallClockRecipe()
        {
			this.Products = new CraftingElement[] { new CraftingElement<WM_WallClockItem > (1) };
            // Iron ingots (base 5) scale with Basic Engineering through the multiplicative
            // strategy and the lavish resources talent; glass and gears stay fixed.
            this.Ingredients = new CraftingElement[]
            {       new CraftingElement<GlassItem>                                   (1),
                    new CraftingElement<IronIngotItem>      (typeof(BasicEngineeringSkill), 5,  BasicEngineeringSkill.MultiplicativeStrategy,   typeof(BasicEngineeringLavishResourcesTalent)),
                    new CraftingElement<GearItem>                                     (2)
			}; 
            this.ExperienceOnCraft = 10; 
            // Five base craft minutes, reduced by Basic Engineering and its focused and parallel
            // speed talents.
            this.CraftMinutes       = CreateCraftTimeValue   (    typeof(WM_WallClockRecipe),         Item.Get     <WM_WallClockItem>().UILink(), 5,   typeof(BasicEngineeringSkill),
                                                                                                                    typeof(BasicEngineeringFocusedSpeedTalent), typeof(BasicEngineeringParallelSpeedTalent)); 
            this.Initialize(Localizer.DoStr("Simple Wall Clock"), typeof(WM_WallClockRecipe));
            // Registers the recipe with the machinist table so it can be crafted there.
            CraftingComponent.AddRecipe(typeof(MachinistTableObject), this);
        }
    }


    [RequiresSkill(typeof(BasicEngineeringSkill), 4)]
    class WM_OldstyleClockRecipe : Recipe
    {
        public WM_OldstyleClockRecipe()
        {
			this.Products = new CraftingElement[] { new CraftingElement<WM_OldstyleClockItem >   (1) };
            // Only the gold ingot (base 1) scales with skill and talent; lumber, glass and gears
            // are fixed.
            this.Ingredients = new CraftingElement[]
            {       new CraftingElement<LumberItem>                                   (1),
                    new CraftingElement<GlassItem>                                    (1),
                    new CraftingElement<GoldIngotItem>      (typeof(BasicEngineeringSkill), 1,  BasicEngineeringSkill.MultiplicativeStrategy,   typeof(BasicEngineeringLavishResourcesTalent)),
                    new CraftingElement<GearItem>                                     (2)
			};
            this.ExperienceOnCraft = 10; 
            this.CraftMinutes       = CreateCraftTimeValue   (   typeof(WM_OldstyleClockRecipe),         Item.Get    <WM_OldstyleClockItem>().UILink(), 5,   typeof(BasicEngineeringSkill),
                                                                                                                    typeof(BasicEngineeringFocusedSpeedTalent), typeof(BasicEngineeringParallelSpeedTalent)); 
            this.Initialize(Localizer.DoStr("Oldstyle Clock"), typeof(WM_OldstyleClockRecipe));
            CraftingComponent.AddRecipe(typeof(MachinistTableObject), this);
        }
    }
}
