// A plain stand-in for the game server's API, not the server's own code: only what the mod and the
// example call. On a real server the server's assemblies take the place of everything in stubs/.
using System;

namespace Eco.Core.Controller
{
    public class AutogenClassAttribute : Attribute { }
    public class SyncToViewAttribute : Attribute { }
    public class AutogenAttribute : Attribute { }

    public class RangeAttribute : Attribute
    {
        public float Min { get; }
        public float Max { get; }
        public RangeAttribute(float min, float max) { Min = min; Max = max; }
    }

    public class ViewDisplayNameAttribute : Attribute
    {
        public string Name { get; }
        public ViewDisplayNameAttribute(string name) { Name = name; }
    }
}

namespace Eco.Core.Plugins.Interfaces
{
    public interface IModKitPlugin { string GetStatus(); }
    public interface IServerPlugin { }
    public interface IInitializablePlugin { void Initialize(Eco.Core.Utils.TimedTask timer); }
}

namespace Eco.Core.Utils
{
    /// <summary>The server's handle on a plugin's start; the host hands one to Initialize.</summary>
    public class TimedTask { }
}

namespace Eco.Core.Items { }
namespace Eco.Core.Serialization { }
