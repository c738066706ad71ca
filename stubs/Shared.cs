// A plain stand-in for the game server's API, not the server's own code: only what the mod and the
// example call. On a real server the server's assemblies take the place of everything in stubs/.
using System;

namespace Eco.Shared.Localization
{
    public struct LocString
    {
        private readonly string text;
        public LocString(string text) { this.text = text; }
        public override string ToString() { return text; }
    }

    public static class Localizer
    {
        public static LocString DoStr(string text) { return new LocString(text); }
    }
}

namespace Eco.Shared.Math
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public float X => x;
        public float Z => z;
    }

    public record struct Vector3i(int X, int Y, int Z);

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static readonly Quaternion Identity = new Quaternion(0, 0, 0, 1);
        /// <summary>The unit x axis turned by this rotation.</summary>
        public Vector3 Right => new Vector3(1 - 2 * (y * y + z * z), 2 * (x * y + w * z), 2 * (x * z - w * y));
    }
}

namespace Eco.Shared.Serialization
{
    public class SerializedAttribute : Attribute { }
}

namespace Eco.Shared.Networking
{
    public class RPCAttribute : Attribute { }
    public class AutoRPCAttribute : Attribute { }
}

namespace Eco.Shared.Services
{
    public enum ChatCategory { Debug }
}

namespace Eco.Shared.Utils { }
