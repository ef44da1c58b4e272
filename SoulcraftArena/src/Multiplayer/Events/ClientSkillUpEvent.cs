/*
 * Sent from a client to report a released skill key. On the server, the sending connection's
 * player releases that slot on its active player unit.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Skills;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// This event is send when an input up key gets released at the client
    /// e.g. skill0 key released
    /// </summary>
    public class ClientSkillUpEvent : BaseNetworkEvent
    {
        private SkillSlotType skillSlotType;

        /// <summary>
        /// Defaults to SkillSlotType.All until ReadFromStream sets the received slot.
        /// </summary>
        public ClientSkillUpEvent()
            : this (SkillSlotType.All)
        {      
        }

        public ClientSkillUpEvent(SkillSlotType skillSlotType)
        {
            this.skillSlotType = skillSlotType;
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
            {
                return;
            }

            // Unlike ClientSkillDownEvent, no IsDead check is made, so a release also reaches a
            // dead player.
            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(Client);
            if (player != null)
            {
                player.ActivePlayerUnit.SkillSystem.ReleaseSkill(skillSlotType);
            }
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The slot goes over the wire as one byte and is cast back to SkillSlotType on read.
            writer.Write((byte)skillSlotType);
        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            skillSlotType = (SkillSlotType)reader.ReadByte();
        }
    }
}
