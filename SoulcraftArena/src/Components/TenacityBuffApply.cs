/*
 * Applies a copy of a template attribute modifier to a unit, scaling a buff's duration by the
 * caster's Intimidation stat and the target's Tenacity stat. Each apply clones Buff, assigns the
 * caster, resolves parameters from the component properties and records the current skill's slot
 * type. It then activates the copy on the unit, so the template itself is never activated.
 * GetPreloadData resolves a fresh clone the same way to gather its assets.
 */
using SoulcraftArena.AttributeModifiers;
using Delta.Utilities.Xml;
using SoulcraftArena.Helpers;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;
using System.IO;
using SoulcraftArena.Engine;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TenacityBuffApply : BaseTargetApply
    {
        public AttributeModifier Buff { get; set; }

        public override void Apply(BaseUnit unit)
        {
            if(Buff != null)
            {
                AttributeModifier buff = Buff.Clone();
                buff.Caster = Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);
                buff.SetupParameters(Component.ComponentProperties);

                BaseBuff baseBuff = buff as BaseBuff;

                // Only BaseBuff modifiers have a duration to scale; other modifiers go straight to
                // activation.
                if(baseBuff != null)
                {
                    // Intimidation raises the duration in proportion, and Tenacity then multiplies
                    // the result. Example: a duration of 10 with Intimidation 0.2 gives 12, and
                    // Tenacity 0.5 then gives 6. A Tenacity of 0 drives the duration to 0, and the
                    // buff is then dropped without being activated.
                    if(buff.Caster != null)
                    {
                        baseBuff.Duration.Value += baseBuff.Duration.Value * buff.Caster.StatProperties.GetStat(StatType.Intimidation);
                    }

                    baseBuff.Duration.Value = baseBuff.Duration.Value * unit.StatProperties.GetStat(StatType.Tenacity);

                    if(baseBuff.Duration.Value == 0)
                    {
                        return;
                    }
                }

                ActiveSkill currentSkill = Component.ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);

                if(currentSkill != null)
                {
                    buff.SourceSkillSlotType = currentSkill.Type;
                }

                buff.Activate(unit);
            }
        }

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            if(Buff != null)
            {
                AttributeModifier modifier = Buff.Clone();
                modifier.SetupParameters(Component.ComponentProperties);
                modifier.GetPreloadData(data);
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);

            if(Buff != null)
            {
                Buff.SaveToXml(xmlNode, info);
            }

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // The buff is read from a child node named Buff; if there is no such node, Buff keeps
            // its current value.
            XmlNode buffNode = node.GetChild("Buff", false);

            if(buffNode != null)
            {
                Buff = info.LoadFromXml<AttributeModifier>(buffNode);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                // An empty type name marks a missing buff. Otherwise the runtime type name is
                // written before the buff's component parameters, so ReadFromStream can create the
                // right subclass by name and then read them.
                if(Buff == null)
                {
                    writer.Write("");
                }
                else
                {
                    writer.Write(ObjectHelper.GetTypeName(Buff));
                    Buff.WriteComponentParamsToStream(writer, mode);
                }
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                string buffName = reader.ReadString();
                if(buffName != "")
                {
                    Buff = ObjectHelper.CreateInstance<AttributeModifier>(buffName);
                    Buff.ReadComponentParamsFromStream(reader, mode);
                }
            }
        }

        public override BaseTargetApply Clone()
        {
            TenacityBuffApply cloned = base.Clone() as TenacityBuffApply;

            if(Buff != null)
            {
                cloned.Buff = Buff.Clone();
            }

            return cloned;
        }

        #endregion
    }
}
