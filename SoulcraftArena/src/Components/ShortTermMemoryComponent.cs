/*
 * Stores a list of sub-components in the caster's short-term memory under a key for a duration.
 * All of its work happens in Activate, and Tick does nothing. The sub-components, Key and Duration
 * are saved as a child list plus attributes in XML, and are sent in the binary stream only in
 * ServerMessage mode. Clone copies each of them. Before preload data is gathered, each
 * sub-component is given this component's properties.
 */
using System.Collections.Generic;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using Delta.Utilities.Xml;
using System;
using System.Globalization;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class ShortTermMemoryComponent : BaseComponent
    {
        private const string ComponentListKeyword = "ComponentList";
        private const string KeyProperty = "Key";
        private const string DurationProperty = "Duration";
        
        public IList<BaseComponent> ComponentList { get; set; }
        public ParameterString Key { get; set; }
        public ParameterValue Duration { get; set; }

        public ShortTermMemoryComponent()
        {
            ComponentList = new List<BaseComponent>();
            Key = new ParameterString();
            Duration = new ParameterValue();
        }

        public override void Activate()
        {
            var caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Without a caster nothing is remembered.
            if (caster == null)
                return;
            
            var memoryModule = caster.SkillSystem.ShortTermMemory;
            // An empty key and a duration of 0 are the fallbacks handed to GetValue.
            var key = ParameterString.GetValue(Key, ComponentProperties, String.Empty);
            var duration = ParameterValue.GetValue(Duration, ComponentProperties, 0f);
            
            memoryModule.Forget(key);
            // This follows the same order as ShortTermMemoryApply: Forget on the key first, then
            // Remember. Here the value passed is the whole sub-component list rather than a unit.
            memoryModule.Remember(key, ComponentList, duration);
        }

        /// <summary>
        /// Left empty because the memory write happens once, in Activate.
        /// </summary>
        public override void Tick()
        {

        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            var culture = CultureInfo.InvariantCulture.NumberFormat;
            
            // A null list writes no child element; Key and Duration attributes are still written.
            if (ComponentList != null)
                info.ListToXml<BaseComponent>(node, ComponentListKeyword, ComponentList);
            
            node.AddAttribute(KeyProperty, Key.ToString());
            node.AddAttribute(DurationProperty, Duration.ToString());

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            ComponentList = info.ListFromXml<BaseComponent>(node, ComponentListKeyword);
            Key = ParameterString.Parse(node.GetAttribute(KeyProperty));
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            // The stream order is list, Key, Duration, and it must match ReadFromStream exactly.
            ObjectHelper.ListToStream<BaseComponent>(writer, mode, ComponentList);
            Key.WriteToStream(writer, mode);
            Duration.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.ServerMessage) return;
            
            // The list read from the stream replaces the current list object. Key and Duration are
            // read into their existing parameter objects.
            ComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
            Key.ReadFromStream(reader, mode);
            Duration.ReadFromStream(reader, mode);
        }

        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            foreach (var component in ComponentList)
            {
                // Each sub-component is given this component's ComponentProperties before its own
                // GetPreloadData runs.
                component.ComponentProperties = ComponentProperties;
                component.GetPreloadData(data);
            }
        }

        public override BaseComponent Clone()
        {
            var component = base.Clone() as ShortTermMemoryComponent;
            foreach (var subComponent in ComponentList)
            {
                // Each sub-component is cloned and appended to the copy's list, so the copy holds
                // its own sub-component objects.
                component.ComponentList.Add(subComponent.Clone());
            }
            component.Key = Key.Clone() as ParameterString;
            component.Duration = Duration.Clone() as ParameterValue;
            
            return component;
        }
    }
}
