// A plain stand-in for the game server's API, not the server's own code: only what the mod and the
// example call. On a real server the server's assemblies take the place of everything in stubs/.
using System.Collections.Generic;
using Eco.Shared.Math;

namespace Eco.World
{
    public class Block
    {
        private readonly string name;
        public Block(string name) { this.name = name; }
        public override string ToString() { return name; }
    }

    public static class World
    {
        private static readonly Dictionary<Vector3i, Block> blocks = new Dictionary<Vector3i, Block>();
        private static readonly Block empty = new Block("Empty");

        public static Block GetBlock(Vector3i position) { return blocks.TryGetValue(position, out Block block) ? block : empty; }
        /// <summary>The host builds the world: sets the block at a position.</summary>
        public static void SetBlock(Vector3i position, Block block) { blocks[position] = block; }
    }
}

namespace Eco.Simulation.Time
{
    public static class WorldTime
    {
        /// <summary>The game's time of day in hours, 0 to 24 (15.5 is half past three in the afternoon); the host sets it.</summary>
        public static float TimeOfDay { get; set; }
    }
}
