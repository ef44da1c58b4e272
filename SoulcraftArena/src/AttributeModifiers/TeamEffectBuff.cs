/*
 * Extends an effect buff with a visibility-type value and carries that value through the
 * persistence paths it overrides: XML save and load, two pairs of binary stream methods, and
 * cloning. Each override runs the base version first, then writes or reads the extra value after
 * the base data. A reader must therefore be called with the same mode as its writer to stay
 * aligned. The value goes into XML only in new-instance mode and into streams only in world-state
 * mode; other modes leave it out.
 */
using Delta.Utilities.Xml;
using System.IO;
using SoulcraftArena.Components;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Level;

namespace SoulcraftArena.AttributeModifiers {
    public class TeamEffectBuff : EffectBuff {
        const string VisibilityTypeProperty = "VisibilityType";

        public TeamEffectBuff(
            ParameterString effectName, ParameterString boneName,
            ParameterValue setDuration, ParameterValue setModifier)
            : base(effectName, boneName, setDuration, setModifier) {
        }

        public TeamEffectBuff()
            : base() {
        }

        /// <summary>
        /// The visibility type is saved as its enum name, which LoadFromXml parses back by name.
        /// </summary>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info) {
            var node = base.SaveToXml(parentNode, info);
            if(info.Mode == LoadSaveMode.NewInstance) {
                node.AddAttribute(VisibilityTypeProperty, VisibilityType.ToString());
            }
            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info) {
            base.LoadFromXml(node, info);
            if(info.Mode == LoadSaveMode.NewInstance) {
                VisibilityType = (VisibilityType)System.Enum.Parse(
                    typeof(VisibilityType), node.GetAttribute(VisibilityTypeProperty, false));
            }
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode) {
            base.WriteComponentParamsToStream(writer, mode);
            if(mode == ReadWriteMode.WorldState) {
                // Appended as a four-byte int after the base parameters;
                // ReadComponentParamsFromStream reads back those same four bytes.
                writer.Write((int)VisibilityType);
            }
        }

        public override void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode) {
            base.ReadComponentParamsFromStream(reader, mode);
            if(mode == ReadWriteMode.WorldState) {
                VisibilityType = (VisibilityType)(int)reader.ReadUInt32();
            }
        }

        public override AttributeModifier Clone() {
            var clone = base.Clone() as TeamEffectBuff;
            // The base clone's value is overwritten here with this instance's visibility type.
            clone.VisibilityType = VisibilityType;
            return clone;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode) {
            base.WriteToStream(writer, mode);
            if(mode == ReadWriteMode.WorldState) {
                writer.Write((int)VisibilityType);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode) {
            base.ReadFromStream(reader, mode);
            if(mode == ReadWriteMode.WorldState) {
                // Reads the four-byte int that WriteToStream appended after the base data.
                VisibilityType = (VisibilityType)reader.ReadInt32();
            }
        }
    }
}
