/*
 * Extends an effect component so that, on clients, its effect is also registered with the caster's
 * level as a TeamEffect carrying the caster and a visibility setting. The server skips this step
 * after the base activation runs. VisibilityType defaults to All. It is saved to XML by enum name
 * and parsed back with Enum.Parse, goes over network streams as an int, and is copied onto the
 * base clone by Clone.
 */
using System.IO;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class TeamEffectComponent : EffectComponent
    {
        private const string VisibilityTypeProperty = "VisibilityType";

        public VisibilityType VisibilityType { get; set; }

        public TeamEffectComponent()
        {
            VisibilityType = VisibilityType.All;
        }

        public override void Activate()
        {
            base.Activate();

            // Registration needs the inherited effect, a caster and the caster's level; if any one
            // is missing, nothing is added to the level.
            if(!MultiplayerSystem.IsServer)
            {
                BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);

                if(effect != null && caster != null && caster.ParentLevel != null)
                {
                    TeamEffect teamEffect = new TeamEffect();
                    teamEffect.Caster = caster;
                    teamEffect.Effect = effect;
                    teamEffect.VisibilityType = VisibilityType;

                    caster.ParentLevel.AddLevelEffect(teamEffect);
                }
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(VisibilityTypeProperty, VisibilityType.ToString());
            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            VisibilityType =
                (VisibilityType)
                    System.Enum.Parse(typeof (VisibilityType), node.GetAttribute(VisibilityTypeProperty, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                // Written as an int so ReadFromStream can cast it back; the read must follow the
                // base read in this same order.
                writer.Write((int) VisibilityType);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                VisibilityType = (VisibilityType) reader.ReadInt32();
            }
        }

        #endregion

        public override BaseComponent Clone()
        {
            TeamEffectComponent cloned = base.Clone() as TeamEffectComponent;
            cloned.VisibilityType = VisibilityType;
            return cloned;
        }
    }
}
