/*
 * Narrows a unit list to the unit remembered under a key in the caster's short-term memory. A
 * player whose AlternativePlayer is the remembered unit is checked first. Failing that, the
 * remembered unit itself is kept if it is in the list. If neither matches, or there is no caster,
 * the input list is returned unchanged. Key is saved as an XML attribute and streamed only in
 * ServerMessage mode.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ShortTermMemoryFilter : BaseFilter
    {
        private const string KeyProperty = "Key";
        public ParameterString Key { get; set; }

        public ShortTermMemoryFilter()
        {
            Key = new ParameterString();
        }

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            var caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (caster == null)
                return unitList;

            var resultList = new List<BaseUnit>();
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            var key = ParameterString.GetValue(Key, ComponentProperties, String.Empty);
            foreach (var unit in unitList)
            {
                // Non-player units can never match in this loop.
                var player = unit as BasePlayer;
                if (player == null)
                    continue;

                // Matches a player standing in for the remembered unit. For example, if memory
                // holds X and B.AlternativePlayer is X, the list [A, B] yields [B].
                if (player.AlternativePlayer == null || memoryModule.ReflectFirstObject<BaseUnit>(key) != player.AlternativePlayer)
                    continue;
                    
                resultList.Add(player);
                // Returns on the first such player, so this path yields at most one unit.
                return resultList;
            }

            // Reached only when no player matched. For a stored X and the list [A, X], the result
            // is [X].
            var storedUnit = memoryModule.ReflectFirstObject<BaseUnit>(key);
            if (storedUnit != null && unitList.Contains(storedUnit))
            {
                resultList.Add(storedUnit);
            }
            else
            {
                // With no match there is no narrowing: the same list object that came in is
                // returned.
                return unitList;
            }

            return resultList;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            node.AddAttribute(KeyProperty, Key.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.ReadFromStream(reader, mode);
        }

        public override BaseFilter Clone()
        {
            var filter = base.Clone() as ShortTermMemoryFilter;
            filter.Key = Key.Clone() as ParameterString;

            return filter;
        }
    }
}
