/*
 * Minimap marker for a player unit that keeps the unit icon's blinking and health bar but blends
 * the icon with white instead of a team color.
 */
namespace SoulcraftArena.UI.InGame
{
    using Delta.UserInterface.Materials;
    using Delta.Utilities.Datatypes;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Multiplayer;

    public class MiniMapIconPlayer : MiniMapIconUnit
    {
        public MiniMapIconPlayer(Material material, Point position, BasePlayer setPlayer, bool showHealthBar)
            : base(material, position, setPlayer, showHealthBar)
        {
        }

        protected override Color IconColorByTeam()
        {
            return Color.White;
        }
    }
}
