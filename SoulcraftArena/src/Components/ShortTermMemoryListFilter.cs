/*
 * Narrows a candidate list to the units remembered under a key on the caster. A player also counts
 * as remembered when its AlternativePlayer was remembered. Filter reads every unit stored under
 * the key at once, then walks the candidates in order, so the result keeps their original
 * ordering. Key is the only setting; it is saved to XML, streamed in server messages and cloned on
 * Clone.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Keeps only candidates that appear among all units remembered under the key.
    /// </summary>
    public class ShortTermMemoryListFilter : BaseFilter
    {
        private const string KeyProperty = "Key";
        public ParameterString Key { get; set; }

        public ShortTermMemoryListFilter()
        {
            Key = new ParameterString();
        }

        public override IList<BaseUnit> Filter(IList<BaseUnit> unitList)
        {
            var caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster there is no memory to check, so every candidate passes.
            if (caster == null)
                return unitList;
            
            var resultList = new List<BaseUnit>();
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // All entries under the key are read together, so every unit added by repeated list
            // applies counts.
            var storedUnits = memoryModule.ReflectAllObjects<BaseUnit>(ParameterString.GetValue(Key, ComponentProperties, String.Empty));
            // With nothing remembered, the result is empty rather than unfiltered, unlike
            // ShortTermMemoryFilter.
            if (storedUnits == null)
                return resultList;
            
            // Example: A is remembered and the candidates are [P, A, B], where P.AlternativePlayer
            // is A. The result is [P, A], and B is dropped.
            foreach (var unit in unitList)
            {
                var player = unit as BasePlayer;
                
                // If whatever the player is cloning is present, player is allowed to be representing whatever the player is cloning.
                if (player != null)
                {
                    var alternativePlayer = player.AlternativePlayer;
                    // A player passes if it or its AlternativePlayer was remembered, and the
                    // player itself is what gets returned.
                    if (storedUnits.Contains(alternativePlayer) || storedUnits.Contains(player))
                    {
                        resultList.Add(player);
                    }
                }

                else if (storedUnits.Contains(unit))
                {
                    resultList.Add(unit);
                }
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
            // Only server messages carry the key. ReadFromStream skips it under the same
            // condition, so writer and reader stay aligned.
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
            // The key is cloned, so the copy can be given a different key without affecting this
            // filter.
            var filter = base.Clone() as ShortTermMemoryListFilter;
            filter.Key = Key.Clone() as ParameterString;

            return filter;
        }
    }
}
