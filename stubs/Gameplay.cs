// A plain stand-in for the game server's API, not the server's own code: only what the mod and the
// example call. On a real server the server's assemblies take the place of everything in stubs/.
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.Gameplay.Housing.PropertyValues;
using Eco.Gameplay.Items;
using Eco.Gameplay.Players;
using Eco.Gameplay.Skills;
using Eco.Shared.Localization;
using Eco.Shared.Math;
using Eco.Shared.Services;

namespace Eco.Gameplay.Objects
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponentAttribute : Attribute
    {
        public Type ComponentType { get; }
        public RequireComponentAttribute(Type componentType) { ComponentType = componentType; }
    }

    public class WorldObjectComponent { }

    public class WorldObject
    {
        private readonly List<WorldObjectComponent> components = new List<WorldObjectComponent>();
        protected bool isFirstInitialization;

        public Vector3 Position { get; set; }
        /// <summary>The block that holds Position.</summary>
        public Vector3i Position3i => new Vector3i((int)Math.Floor(Position.x), (int)Math.Floor(Position.y), (int)Math.Floor(Position.z));
        public Quaternion Rotation { get; set; }
        /// <summary>The last value set for each animated state, as the client would be sent it.</summary>
        public Dictionary<string, float> AnimatedStates { get; } = new Dictionary<string, float>();
        public virtual LocString DisplayName => Localizer.DoStr(GetType().Name);

        public T GetComponent<T>() where T : WorldObjectComponent { return components.OfType<T>().FirstOrDefault(); }
        public void SetAnimatedState(string name, float value) { AnimatedStates[name] = value; }
        protected virtual void Initialize() { }
        protected virtual void PostInitialize() { }
        protected virtual void OnCreate(User user) { }
        public virtual void Tick() { }

        /// <summary>
        /// The server's placing of a new object: one of each component that its RequireComponent
        /// attributes name, then Initialize, OnCreate and PostInitialize.
        /// </summary>
        public static T Place<T>(User user, Vector3 position, Quaternion rotation) where T : WorldObject, new()
        {
            T obj = new T { Position = position, Rotation = rotation };
            obj.isFirstInitialization = true;
            foreach (Type type in typeof(T).GetCustomAttributes(typeof(RequireComponentAttribute), true).Select(a => ((RequireComponentAttribute)a).ComponentType).Distinct())
                obj.components.Add((WorldObjectComponent)Activator.CreateInstance(type));
            obj.Initialize();
            obj.OnCreate(user);
            obj.PostInitialize();
            return obj;
        }
    }
}

namespace Eco.Gameplay.Components
{
    using Eco.Gameplay.Objects;

    public class MinimapComponent : WorldObjectComponent
    {
        public LocString Category { get; private set; }
        public void Initialize(LocString category) { Category = category; }
    }

    public class HousingComponent : WorldObjectComponent
    {
        public HousingValue HomeValue { get; private set; }
        public void Set(HousingValue value) { HomeValue = value; }
    }

    public class CraftingComponent : WorldObjectComponent
    {
        /// <summary>The recipes of each crafting table, by the table's type.</summary>
        public static readonly Dictionary<Type, List<Recipe>> Recipes = new Dictionary<Type, List<Recipe>>();

        public static void AddRecipe(Type tableType, Recipe recipe)
        {
            if (!Recipes.TryGetValue(tableType, out List<Recipe> list)) Recipes[tableType] = list = new List<Recipe>();
            list.Add(recipe);
        }
    }
}

namespace Eco.Gameplay.Components.Auth
{
    public class PropertyAuthComponent : Eco.Gameplay.Objects.WorldObjectComponent { }
}

namespace Eco.Gameplay.Housing.PropertyValues
{
    public class HousingValue
    {
        public string Category;
        public float Val;
        public string TypeForRoomLimit;
        public float DiminishingReturnPercent;
    }
}

namespace Eco.Gameplay.Items
{
    public interface IRepresentsItem { Type RepresentedItemType { get; } }

    public class Item
    {
        private static readonly Dictionary<Type, Item> instances = new Dictionary<Type, Item>();
        public virtual LocString DisplayName => Localizer.DoStr(GetType().Name);
        public virtual LocString DisplayDescription => DisplayName;

        /// <summary>The one instance of the item type T.</summary>
        public static T Get<T>() where T : Item, new()
        {
            if (!instances.TryGetValue(typeof(T), out Item item)) instances[typeof(T)] = item = new T();
            return (T)item;
        }
    }

    public class WorldObjectItem<T> : Item where T : Eco.Gameplay.Objects.WorldObject { }

    public class CraftingElement
    {
        public Type ItemType { get; protected set; }
        public float Quantity { get; protected set; }
    }

    public class CraftingElement<T> : CraftingElement where T : Item
    {
        public CraftingElement(float quantity) { ItemType = typeof(T); Quantity = quantity; }
        /// <summary>Keeps the base quantity; the skill, strategy and talent scale it only for a crafter who has them.</summary>
        public CraftingElement(Type skillType, float quantity, ModificationStrategy strategy, Type talentType) : this(quantity) { }
    }

    public class Recipe
    {
        public LocString DisplayName { get; private set; }
        public CraftingElement[] Products;
        public CraftingElement[] Ingredients;
        public float ExperienceOnCraft;
        public float CraftMinutes;

        /// <summary>The craft time in minutes: the base minutes, which the skill and talents shorten only for a crafter who has them.</summary>
        protected static float CreateCraftTimeValue(Type recipeType, LocString itemLink, float baseMinutes, Type skillType, params Type[] talentTypes) { return baseMinutes; }
        public void Initialize(LocString displayName, Type recipeType) { DisplayName = displayName; }
    }
}

namespace Eco.Gameplay.Systems.TextLinks
{
    using Eco.Gameplay.Items;

    public static class TextLinkExtensions
    {
        /// <summary>A link text for the item, as chat and tooltips show it.</summary>
        public static LocString UILink(this Item item) { return Localizer.DoStr("[" + item.DisplayName + "]"); }
    }
}

namespace Eco.Gameplay.Skills
{
    public class ModificationStrategy { }

    public class RequiresSkillAttribute : Attribute
    {
        public Type SkillType { get; }
        public int Level { get; }
        public RequiresSkillAttribute(Type skillType, int level) { SkillType = skillType; Level = level; }
    }
}

namespace Eco.Gameplay.Players
{
    public class User { }

    public class Player
    {
        /// <summary>The messages this player was sent, oldest first.</summary>
        public List<string> Messages { get; } = new List<string>();

        public void SendTemporaryMessage(LocString message, ChatCategory category)
        {
            Messages.Add(message.ToString());
            Console.WriteLine($"[{category}] {message}");
        }
    }
}

namespace Eco.Gameplay.Systems.Chat
{
    public interface IChatCommandHandler { }
}

namespace Eco.Gameplay.Systems.Tooltip
{
    public class TooltipChildrenAttribute : Attribute { }
}

namespace Eco.Gameplay.Components.Nutrition { }
namespace Eco.Gameplay.Housing { }
namespace Eco.Gameplay.Interactions { }
namespace Eco.Gameplay.Interactions.Interactors { }
namespace Eco.Gameplay.Minimap { }
namespace Eco.Gameplay.Modules.GameplaySystemChanges { }
namespace Eco.Gameplay.Property { }
