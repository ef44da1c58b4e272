/*
 * Narrows a unit list to allies and/or enemies of the caster by comparing each unit's Team with
 * the caster's. KeepAllies and KeepEnemies are parameter booleans resolved against the component
 * properties for every unit, and each defaults to false when unresolved. Both are saved to XML as
 * attributes and written to network streams in the fixed order KeepAllies then KeepEnemies, which
 * the read must match.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TeamFilter : BaseFilter
    {
        private const string KeepAlliesProperty = "KeepAllies";
        private const string KeepEnemiesProperty = "KeepEnemies";

        public ParameterBoolean KeepAllies { get; set; }
        public ParameterBoolean KeepEnemies { get; set; }

        public TeamFilter()
        {
            KeepAllies = new ParameterBoolean();
            KeepEnemies = new ParameterBoolean();
        }

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster there is no team to compare against, so the input list itself is
            // returned unfiltered.
            if(caster == null)
            {
                return unitList;
            }

            IList<BaseUnit> filteredUnitList = new List<BaseUnit>();

            // Input order is kept. Example: with the caster on team 1, units on teams 1, 2, 1,
            // KeepAllies true and KeepEnemies false, the result is the first and third units. With
            // both false the result is empty, and with both true every unit is kept. The caster is
            // on its own team, so it survives whenever KeepAllies is set.
            foreach(BaseUnit unit in unitList)
            {
                if(ParameterBoolean.GetValue(KeepAllies, ComponentProperties, false) && unit.Team == caster.Team)
                {
                    filteredUnitList.Add(unit);
                }
                else if(ParameterBoolean.GetValue(KeepEnemies, ComponentProperties, false) && unit.Team != caster.Team)
                {
                    filteredUnitList.Add(unit);
                }
            }

            return filteredUnitList;
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(KeepAlliesProperty, KeepAllies.ToString());
            xmlNode.AddAttribute(KeepEnemiesProperty, KeepEnemies.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            KeepAllies = ParameterBoolean.Parse(node.GetAttribute(KeepAlliesProperty, false));
            KeepEnemies = ParameterBoolean.Parse(node.GetAttribute(KeepEnemiesProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                KeepAllies.WriteToStream(writer, mode);
                KeepEnemies.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                KeepAllies.ReadFromStream(reader, mode);
                KeepEnemies.ReadFromStream(reader, mode);
            }
        }

        public override BaseFilter Clone()
        {
            TeamFilter cloned = base.Clone() as TeamFilter;
            cloned.KeepAllies = KeepAllies.Clone() as ParameterBoolean;
            cloned.KeepEnemies = KeepEnemies.Clone() as ParameterBoolean;

            return cloned;
        }

        #endregion
    }
}
