/*
 * Plays a configured sound when a skill component applies to a unit. It plays only when the caster
 * is absent, the match is a solo gauntlet, or the target unit's short-term memory marks the caster
 * as visible. The sound name is a ParameterString resolved against the owning component's
 * properties at play time, and GetPreloadData uses the same resolution so the asset can be loaded
 * before playback. The name is always saved to XML but written to binary streams only in network
 * mode, so WriteToStream and ReadFromStream must stay paired.
 */
using System.IO;
using Delta.Multimedia;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Memory;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Components
{
    public class SoundApply : BaseTargetApply
    {
        private const string SoundNameKeyWord = "SoundName";
        
        /// <summary>
        /// Holds the sound returned by the most recent Play call; each apply that plays overwrites
        /// it.
        /// </summary>
        private Delta.Multimedia.Sound sound;

        private ParameterString soundName;

        public SoundApply()
        {
            soundName = new ParameterString();
        }

        public override void Apply(BaseUnit unit)
        {
            BaseUnit caster = Component.ComponentProperties.GetUnit(ComponentUnitType.Caster);

            // The caster null check comes first, so the memory lookup never dereferences a null
            // caster. The memory check looks for a BasePlayer entry under the VisibleToPlayer
            // category, keyed by the caster's network id.
            if(caster == null || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.SoloGauntlet || unit.ShortTermMemory.ContainsObject<BasePlayer>((int)MemoryCategoryType.VisibleToPlayer, caster.NetworkId))
            {
                sound = SoulcraftArena.Engine.Sound.Play(ParameterString.GetValue(soundName, Component.ComponentProperties, ""));
            }
        }

        #region Serialization

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode xmlNode = base.SaveToXml(parentNode, info);
            xmlNode.AddAttribute(SoundNameKeyWord, soundName.ToString());

            return xmlNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            soundName = ParameterString.Parse(node.GetAttribute(SoundNameKeyWord, false));
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if(mode == ReadWriteMode.Network)
            {
                soundName.WriteToStream(writer, mode);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if(mode == ReadWriteMode.Network)
            {
                soundName.ReadFromStream(reader, mode);
            }
        }

        public override BaseTargetApply Clone()
        {
            SoundApply cloned = base.Clone() as SoundApply;
            cloned.soundName = soundName.Clone() as ParameterString;

            return cloned;
        }

        #endregion

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // Resolves the name exactly as Apply does, with an empty string when unresolved, so
            // the preloaded sound matches the one played.
            data.AddSound(ParameterString.GetValue(soundName, Component.ComponentProperties, ""));
        }
    }
}
