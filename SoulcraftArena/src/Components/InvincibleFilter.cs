namespace SoulcraftArena.Components
{
    using Delta.Utilities.Xml;
    using SoulcraftArena.AttributeModifiers;
    using SoulcraftArena.Entities.Units;
    using System.Collections.Generic;

    /// <summary>This filter returns all units which are invincible.</summary>
    public class InvincibleFilter : BaseFilter
    {
        /// <summary>Filters the specified unit list.</summary>
        /// <param name="unitList">The unit list.</param>
        /// <returns>List of filtered units.</returns>
        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            // A new list is always returned, and the input list is left untouched. An empty input
            // gives an empty result.
            IList<BaseUnit> newUnitList = new List<BaseUnit>();
            foreach (BaseUnit unit in unitList)
            {
                foreach (AttributeModifier buff in unit.ActiveBuffs)
                {
                    StaticBuff statBuff = buff as StaticBuff;
                    // Only static buffs of type DamageImmune count as invincibility. Other
                    // modifier kinds are ignored.
                    if (statBuff != null && statBuff.Type == BuffType.DamageImmune)
                    {
                        newUnitList.Add(unit);
                        break;
                    }
                }
            }

            return newUnitList;
        }
    }
}
