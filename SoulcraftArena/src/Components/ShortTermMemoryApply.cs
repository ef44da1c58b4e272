/*
 * Stores the unit it is applied to in the caster's short-term memory, under a key and for a
 * duration. Key and Duration are parameters resolved against the owning component's properties at
 * apply time. They are saved as XML attributes and are written to the binary stream only in
 * ServerMessage mode.
 */
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ShortTermMemoryApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";
        
        public ParameterString Key { get; set; }
        public ParameterValue Duration { get; set; }

        public ShortTermMemoryApply()
        {
            Key = new ParameterString();
            Duration = new ParameterValue();
        }

        public override void Apply(Entities.Units.BaseUnit unit)
        {
            // Without a caster there is no memory module to write to, so the apply does nothing.
            var caster = Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);
            if (caster == null)
                return;
            
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // The fallbacks handed to GetValue are an empty key and a duration of 0. Both are read
            // on every apply, so parameters bound to component properties can differ per cast.
            var key = ParameterString.GetValue(Key, Component.ComponentProperties, String.Empty);
            var duration = ParameterValue.GetValue(Duration, Component.ComponentProperties, 0f);
            // Forget runs on the key before Remember stores this unit with the duration. Keep this
            // order so the new entry is written after Forget has run.
            memoryModule.Forget(key);
            memoryModule.Remember(key, unit, duration);
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            node.AddAttribute(KeyProperty, Key.ToString());
            node.AddAttribute(DurationProperty, Duration.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            
            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Other modes carry only the base fields. ReadFromStream makes the same check and
            // reads in the same order, so Key must come before Duration on both sides.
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
            // Key and Duration are cloned individually, so the copy gets its own parameter
            // objects.
            var apply = base.Clone() as ShortTermMemoryApply;
            apply.Key = Key.Clone() as ParameterString;
            apply.Duration = Duration.Clone() as ParameterValue;
            return apply;
        }
    }
}
