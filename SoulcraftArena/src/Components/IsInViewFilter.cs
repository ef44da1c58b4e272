/*
 * Filters a unit list down to the units whose short-term memory holds the caster as a BasePlayer
 * entry. Outside the editor, a new list is built, keeping the input order.
 */
namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArenaServerDatatypes;
    using System.Collections.Generic;

    /// <summary>This filter returns all units which have the caster in view.</summary>
    public class IsInViewFilter : BaseFilter
    {
        /// <summary>Filters the specified unit list.</summary>
        /// <param name="unitList">The unit list.</param>
        /// <returns>List of filtered units.</returns>
        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            // In the editor game mode no filtering happens, and the same list instance is handed
            // back, not a copy.
            if (MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.Editor)
            {
                return unitList;
            }

            IList<BaseUnit> newUnitList = new List<BaseUnit>();
            BaseUnit caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster the result is an empty list, not the input.
            if (caster != null)
            {
                foreach (BaseUnit unit in unitList)
                {
                    // The lookup passes 2 together with the caster; a unit is kept only if this
                    // returns true.
                    if (unit.ShortTermMemory.ContainsObject<BasePlayer>(2, caster))
                    {
                        newUnitList.Add(unit);
                    }
                }
            }

            return newUnitList;
        }
    }
}
