/*
 * Shows one of five stat kinds of the parent skill: damage, cooldown, energy cost, duration or
 * prepare time. Values come from the skill properties of the parent skill's current action at the
 * requested level, read with the parent skill's caster. GetPreformattedValue builds display text,
 * splitting damage into flat and percentage parts, while GetShownValue prints the single number
 * from GetValue; both append a localized seconds suffix for time-based kinds. Only the Type is
 * persisted, as an enum name in XML and as an int in the stream.
 */
using Delta.Utilities.Xml;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.I18n;
using SoulcraftArenaServerDatatypes;
using System.IO;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// A property that is shown in the skill property window and retrieves its' skill properties dynamically.
    /// </summary>
    public class ShownSkillStat : BaseShownStat
    {
        private const string TypeProperty = "Type";
        
        public ShownSkillStatType Type { get; set; }
        public override string ShownName
        {
            get
            {
                // Each known Type maps to a localization key for its label; any other value shows
                // "-".
                switch(Type)
                {
                    case ShownSkillStatType.Damage:
                        return Localization.Get("skill_stattype_damage");
                    case ShownSkillStatType.Cooldown:
                        return Localization.Get("skill_stattype_cooldown");
                    case ShownSkillStatType.EnergyCost:
                        return Localization.Get("skill_stattype_energycost_generic");
                    case ShownSkillStatType.Duration:
                        return Localization.Get("skill_stattype_duration");
                    case ShownSkillStatType.PrepareTime:
                        return Localization.Get("skill_stattype_preparetime");
                    default:
                        return "-";
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShownSkillStat()
        {
            
        }

        /// <summary>
        /// Returns a formatted preview of the shown value at skill level 1.
        /// </summary>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="playerLevel">The skilled unit's level.</param>
        /// <returns>Returns the shown preview.</returns>
        public override string GetPreformattedValue(int skillLevel, int playerLevel)
        {
            if(ParentSkill != null)
            {
                // Properties are taken from the current action of the main action container,
                // indexed by the requested skill level.
                SkillProperties levelProperties = ParentSkill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[skillLevel];
                string text = "";

                switch(Type)
                {
                    case ShownSkillStatType.Damage:
                        float flatDamage = levelProperties.GetValue(SkillValueType.DamageFlat, ParentSkill.Caster);

                        // Damage text is built in two optional parts: flat damage 20 and scaling
                        // 0.5 give "20 + 50%"; with no flat damage it starts with " + 50%", and
                        // with neither part it stays empty.
                        if(flatDamage > 0)
                        {
                            text = flatDamage.ToString();
                        }

                        // Scaling is multiplied by 100 and shown with a percent sign, so 0.5
                        // appears as 50%.
                        float scaleDamage = levelProperties.GetValue(SkillValueType.DamageScaling, ParentSkill.Caster) * 100f;

                        if(scaleDamage > 0)
                        {
                            text += " + " + scaleDamage.ToString() + "%";
                        }

                        break;
                    case ShownSkillStatType.Cooldown:
                        text = levelProperties.GetValue(SkillValueType.Cooldown, ParentSkill.Caster).ToString();
                        break;
                    case ShownSkillStatType.EnergyCost:
                        text = levelProperties.GetValue(SkillValueType.EnergyCost, ParentSkill.Caster).ToString();
                        break;
                    case ShownSkillStatType.Duration:
                        text = levelProperties.GetValue(SkillValueType.Duration, ParentSkill.Caster).ToString();
                        break;
                    case ShownSkillStatType.PrepareTime:
                        text = levelProperties.GetValue(SkillValueType.PrepareTime, ParentSkill.Caster).ToString();
                        break;
                    default:
                        // An unknown Type previews as "0", with no suffix because GetPrefix
                        // returns an empty string for it.
                        text = "0";
                        break;
                }

                return text + GetPrefix();
            }

            // Without a parent skill there are no properties to read, so the base "-" is returned.
            return base.GetPreformattedValue(skillLevel, playerLevel);
        }

        /// <summary>
        /// Returns the shown value for the specified skill level.
        /// </summary>
        /// <param name="skillLevel">The skill level.</param>
        /// <param name="playerLevel">The skilled unit's level.</param>
        /// <returns>Returns the shown value.</returns>
        public override string GetShownValue(int skillLevel, int playerLevel)
        {
            if(ParentSkill == null)
            {
                return "-";
            }

            // Prints the raw number from GetValue plus the seconds suffix where it applies; e.g. a
            // cooldown of 5 shows as "5" followed by a space and the localized seconds text.
            return GetValue(skillLevel, playerLevel).ToString() + GetPrefix();
        }

        protected float GetValue(int skillLevel, int playerLevel)
        {
            // ParentSkill must be set here, since it is dereferenced without a check;
            // GetShownValue checks it before calling.
            SkillProperties levelProperties = ParentSkill.MainSkillActionContainer.CurrentSkillAction.SkillProperties[skillLevel];

            switch(Type)
            {
                case ShownSkillStatType.Damage:
                    // Damage here is the plain sum of the flat value and the unscaled scaling
                    // value, so flat 20 and scaling 0.5 give 20.5.
                    return levelProperties.GetValue(SkillValueType.DamageFlat, ParentSkill.Caster) + levelProperties.GetValue(SkillValueType.DamageScaling, ParentSkill.Caster);
                case ShownSkillStatType.Cooldown:
                    return levelProperties.GetValue(SkillValueType.Cooldown, ParentSkill.Caster);
                case ShownSkillStatType.EnergyCost:
                    return levelProperties.GetValue(SkillValueType.EnergyCost, ParentSkill.Caster);
                case ShownSkillStatType.Duration:
                    return levelProperties.GetValue(SkillValueType.Duration, ParentSkill.Caster);
                case ShownSkillStatType.PrepareTime:
                    return levelProperties.GetValue(SkillValueType.PrepareTime, ParentSkill.Caster);
                default:
                    return 0;
            }
        }

        protected string GetPrefix()
        {
            // Only cooldown, duration and prepare time are times, so only they get a space and the
            // localized seconds text appended; damage and energy cost get nothing.
            switch(Type)
            {
                case ShownSkillStatType.Cooldown:
                case ShownSkillStatType.Duration:
                case ShownSkillStatType.PrepareTime:
                    return " " + Localization.Get("suffix_seconds");
                default:
                    return "";
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            if(info.Mode == LoadSaveMode.LocalSave)
            {
                node.AddAttribute(TypeProperty, Type.ToString());
            }

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            
            if(info.Mode == LoadSaveMode.LocalSave)
            {
                // Enum.Parse throws if the saved Type name is not a ShownSkillStatType member.
                Type = (ShownSkillStatType)System.Enum.Parse(typeof(ShownSkillStatType), node.GetAttribute(TypeProperty));
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                // Type goes into the stream as an int only in ReadWriteMode.Read, and
                // ReadFromStream casts the int back, so both sides must share the enum's
                // numbering.
                writer.Write((int)Type);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            
            if(mode == ReadWriteMode.Read)
            {
                Type = (ShownSkillStatType)reader.ReadInt32();
            }
        }

        public override BaseShownStat Clone()
        {
            // base.Clone yields a new ShownSkillStat through Activator, so only Type needs
            // copying.
            ShownSkillStat stat = base.Clone() as ShownSkillStat;
            stat.Type = Type;
            return stat;
        }
    }
}
