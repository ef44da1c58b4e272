/*
 * Appends a unit to the list stored under a key in the caster's short-term memory each time Apply
 * runs. The key and duration are carried through XML, binary streams and cloning. Apply resolves
 * both parameters against the owning component's properties, so they can depend on the current
 * caster and target. Because the key is never cleared here, repeated applies with one key build up
 * several units. ShortTermMemoryListFilter, set to the same key, reads all of them back with
 * ReflectAllObjects.
 */
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.Globalization;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    /// <summary>
    /// Adds the unit to the list stored under the key without forgetting first, so repeated applies
    /// gather several units under one key.
    /// </summary>
    public class ShortTermMemoryListApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";
        
        public ParameterString Key { get; set; }
        public ParameterValue Duration { get; set; }

        public ShortTermMemoryListApply()
        {
            Key = new ParameterString();
            Duration = new ParameterValue();
        }

        public override void Apply(BaseUnit unit)
        {
            // Memory lives on the caster, so without a caster the unit is not stored anywhere.
            var caster = Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (caster == null)
                return;
            
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // The key falls back to String.Empty when the parameter yields no value.
            var key = ParameterString.GetValue(Key, Component.ComponentProperties, String.Empty);
            var duration = ParameterValue.GetValue(Duration, Component.ComponentProperties, 0f);
            // Each unit is remembered with its own duration; zero is used when none is given.
            memoryModule.Remember(key, unit, duration);
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            var culture = CultureInfo.InvariantCulture.NumberFormat;
            node.AddAttribute(KeyProperty, Key.ToString());
            node.AddAttribute(DurationProperty, Duration.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Base attributes load first. Key and Duration are then read from the attributes that
            // SaveToXml wrote under the same names.
            base.LoadFromXml(node, info);

            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Only server messages carry key and duration; the order must match ReadFromStream.
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.WriteToStream(writer, mode);
            Duration.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.ReadFromStream(reader, mode);
            Duration.ReadFromStream(reader, mode);
        }

        public override BaseTargetApply Clone()
        {
            // Key and Duration are cloned, so editing the copy's parameters leaves this apply
            // unchanged.
            var apply = base.Clone() as ShortTermMemoryListApply;
            apply.Key = Key.Clone() as ParameterString;
            apply.Duration = Duration.Clone() as ParameterValue;
            return apply;
        }
    }
}
