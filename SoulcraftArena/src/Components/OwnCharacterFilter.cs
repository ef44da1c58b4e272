/*
 * Narrows a unit list to the local player's own character, as held by the multiplayer system, but
 * only when the component has a caster.
 */
using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class OwnCharacterFilter : BaseFilter
    {
        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            // With no caster, the input list itself is returned unfiltered rather than a copy.
            if (ComponentProperties.GetUnit(ComponentUnitType.Caster) == null)
            {
                return unitList;
            }

            // Otherwise a new list holds only entries equal to OwnCharacter. It is empty when that
            // unit is absent.
            IList<BaseUnit> filteredList = new List<BaseUnit>();
            foreach (BaseUnit unit in unitList)
            {
                if (unit == MultiplayerSystem.Instance.OwnCharacter)
                {
                    filteredList.Add(unit);
                }
            }
            return filteredList;
        }
    }
}
