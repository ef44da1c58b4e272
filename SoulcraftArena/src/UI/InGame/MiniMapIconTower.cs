/*
 * Minimap marker for a tower whose tint fades from its team color toward gray as the tower's
 * energy drains; a null tower or a team other than Team0 or Team1 gets white.
 */
using Delta.UserInterface.Materials;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.UI.InGame
{
    public class MiniMapIconTower : MiniMapIconUnit
    {
        private BaseTower tower;

        public MiniMapIconTower(Material material, Point position, BaseTower setTower, bool showHealthBar)
            : base(material, position, setTower, showHealthBar)
        {
            tower = setTower;
        }

        protected override Color IconColorByTeam()
        {
            if (tower == null)
            {
                return Color.White;
            }

            // relativeEnergy is the spent share: 0 at full energy and 1 when empty. At half energy
            // Team0 gets (104, 129, 191) and Team1 gets (191, 63, 63); both reach (127, 127, 127)
            // when empty.
            var relativeEnergy = (1 - tower.Energy / tower.StatProperties.GetStat(StatType.Energy));

            switch (tower.Team)
            {
                case UnitTeam.Team0:
                    return Color.FromIntRGB(82 + (int)(45 * relativeEnergy), 131 - (int)(4 * relativeEnergy), 255 - (int)(128 * relativeEnergy));
                case UnitTeam.Team1:
                    return Color.FromIntRGB(255 - (int)(128 * relativeEnergy), (int)(127 * relativeEnergy), (int)(127 * relativeEnergy));
            }

            return base.IconColorByTeam();
        }
    }
}
