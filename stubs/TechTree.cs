// A plain stand-in for the game server's content that the mod's recipes name, not the server's own
// code. On a real server the server's assemblies take the place of everything in stubs/.
using Eco.Gameplay.Items;
using Eco.Gameplay.Objects;
using Eco.Gameplay.Skills;

namespace Eco.Mods.TechTree
{
    public class GlassItem : Item { }
    public class IronIngotItem : Item { }
    public class GearItem : Item { }
    public class LumberItem : Item { }
    public class GoldIngotItem : Item { }

    public class BasicEngineeringSkill
    {
        public static readonly ModificationStrategy MultiplicativeStrategy = new ModificationStrategy();
    }

    public class BasicEngineeringLavishResourcesTalent { }
    public class BasicEngineeringFocusedSpeedTalent { }
    public class BasicEngineeringParallelSpeedTalent { }

    public class MachinistTableObject : WorldObject { }
}
