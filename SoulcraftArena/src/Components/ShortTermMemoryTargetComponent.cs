/*
 * Adds to the base unit list the first unit remembered under a key in the caster's short-term
 * memory, provided that unit is not dead. Key is saved as an XML attribute, sent in the binary
 * stream only in ServerMessage mode, and cloned into its own object.
 */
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
    public class ShortTermMemoryTargetComponent : BaseTargetComponent
    {
        private const string KeyProperty = "Key";
        public ParameterString Key { get; set; }

        public ShortTermMemoryTargetComponent()
        {
            Key = new ParameterString();
        }

        protected override void FillUnitList()
        {
            base.FillUnitList();
            
            var caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster the list keeps only what the base fill added.
            if (caster == null)
                return;
            
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // The key falls back to an empty string when resolved against the component
            // properties.
            var target = memoryModule.ReflectFirstObject<BaseUnit>(ParameterString.GetValue(Key, ComponentProperties, String.Empty));
            // A remembered unit that has died is left out, so the list can end up with only the
            // base entries.
            if (target != null && !target.IsDead)
                UnitList.Add(target);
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
            // Only Key follows the base fields, matching the order ReadFromStream reads.
            if (mode != ReadWriteMode.ServerMessage) return;

            Key.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            Key.ReadFromStream(reader, mode);
        }

        public override BaseComponent Clone()
        {
            var component = base.Clone() as ShortTermMemoryTargetComponent;
            component.Key = Key.Clone() as ParameterString;
            
            return component;
        }
    }
}
