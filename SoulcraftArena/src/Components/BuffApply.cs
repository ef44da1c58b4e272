/*
 * Applies an attribute-modifier template to each unit it is given. Per application it clones the
 * template, stamps the caster and the current skill's slot type from the owning component's
 * properties, resolves parameters and activates the clone on the unit. The template is stored as a
 * child XML node, read back from a child named "Buff". On streams it is a type name followed by
 * its component parameters, where an empty type name means no buff.
 */
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class BuffApply : BaseTargetApply
    {
        public AttributeModifier Buff { get; set; }

        public override void Apply(BaseUnit unit)
        {
            if (this.Buff != null)
            {
                // A fresh clone per application keeps the template itself from ever being
                // activated or bound to a caster.
                var buff = this.Buff.Clone();
                buff.Caster = this.Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);
                var skill = this.Component.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
                if (skill != null)
                {
                    // Without a current skill, the clone keeps whatever slot type it was cloned
                    // with.
                    buff.SourceSkillSlotType = skill.Type;
                }
                // Parameters are resolved before Activate so the buff starts with values taken
                // from the component's properties.
                buff.SetupParameters(this.Component.ComponentProperties);
                buff.Activate(unit);
            }
        }

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);
            if (this.Buff != null)
            {
                // Preloading also works on a resolved clone, but no caster is set, since nothing
                // is activated.
                var buff = this.Buff.Clone();
                buff.SetupParameters(this.Component.ComponentProperties);
                buff.GetPreloadData(data);
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var childNode = base.SaveToXml(parentNode, info);
            if (this.Buff != null)
            {
                // The buff node is nested under this apply's node. LoadFromXml looks for it as the
                // child named "Buff".
                this.Buff.SaveToXml(childNode, info);
            }
            return childNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            XmlNode childNode = node.GetChild("Buff", false);

            if (childNode != null)
            {
                // When the child is missing, Buff keeps its current value.
                this.Buff = info.LoadFromXml<AttributeModifier>(childNode);
            }
        }

        #region INetworkData Interface

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                if (this.Buff == null)
                {
                    // An empty string marks "no buff"; ReadFromStream checks for it before
                    // creating anything.
                    writer.Write("");
                }
                else
                {
                    writer.Write(ObjectHelper.GetTypeName(this.Buff));
                    this.Buff.WriteComponentParamsToStream(writer, mode);
                }
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                var typeName = reader.ReadString();
                if (typeName != "")
                {
                    // The instance is created by type name, and then its parameters are read in
                    // the order WriteComponentParamsToStream wrote them.
                    this.Buff = ObjectHelper.CreateInstance<AttributeModifier>(typeName);
                    this.Buff.ReadComponentParamsFromStream(reader, mode);
                }
            }
        }

        #endregion

        public override BaseTargetApply Clone()
        {
            BuffApply thismemberwise = base.Clone() as BuffApply;
            if (this.Buff != null)
            {
                // The copy gets its own template, so later edits to either side stay separate.
                thismemberwise.Buff = this.Buff.Clone();
            }

            return thismemberwise;
        }
    }
}
