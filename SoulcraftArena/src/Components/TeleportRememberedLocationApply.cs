/*
 * Teleports a unit to a position previously stored under a configurable key in its skill system's
 * short-term memory, then forgets that key. Key is a ParameterString resolved against the
 * component properties, with an empty string as the default. It is saved to XML and written to
 * network streams.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using System.IO;
using SoulcraftArena.Memory;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TeleportRememberedLocationApply : BaseTargetApply
    {
        private const string KeyProperty = "Key";

        public ParameterString Key { get; set; }

        public TeleportRememberedLocationApply()
        {
            Key = new ParameterString();
        }

        public override void Apply(BaseUnit unit)
        {
            ShortTermMemory<string> shortTermMemory = unit.SkillSystem.ShortTermMemory;

            string key = ParameterString.GetValue(Key, Component.ComponentProperties, "");

            // Nothing happens when no Vector is stored under the key. The key is forgotten after
            // use, so the teleport is one-shot: a second apply with the same key does nothing
            // until something stores a position again.
            if(shortTermMemory.HasObject<Vector>(key))
            {
                // Only the first Vector stored under the key is used.
                Vector position = shortTermMemory.ReflectFirstObject<Vector>(key);
                unit.Teleport(position, true);
                shortTermMemory.Forget(key);
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(KeyProperty, Key.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            Key = ParameterString.Parse(node.GetAttribute(KeyProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                Key.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                Key.ReadFromStream(reader, mode);
            }
        }

        public override BaseTargetApply Clone()
        {
            TeleportRememberedLocationApply cloned = base.Clone() as TeleportRememberedLocationApply;
            cloned.Key = Key.Clone() as ParameterString;

            return cloned;
        }

        #endregion
    }
}
