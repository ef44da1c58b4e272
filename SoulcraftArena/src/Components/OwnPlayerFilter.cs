/*
 * Keeps only the units that report being the local player's multiplayer character or titan. It
 * always returns a new list and leaves the input unchanged, and an empty input gives an empty
 * list.
 */
using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class OwnPlayerFilter : BaseFilter
    {
        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            IList<BaseUnit> filteredList = new List<BaseUnit>();
            foreach (BaseUnit unit in unitList)
            {
                if (unit.IsOwnMultiplayerCharacterOrTitan)
                {
                    filteredList.Add(unit);
                }
            }
            return filteredList;
        }
    }
}
