/*
 * Sent from a client to report a pressed skill key. The server finds the player of the sending
 * connection and presses the matching slot on that player's active player unit. The slot travels
 * as one byte.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Skills;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// This event is send when an input down key gets pressed at the client
    /// e.g. skill0 key pressed
    /// </summary>
    public class ClientSkillDownEvent : BaseNetworkEvent
    {
        private SkillSlotType skillSlotType;

        /// <summary>
        /// Defaults to SkillSlotType.All; ReadFromStream overwrites it with the received slot.
        /// </summary>
        public ClientSkillDownEvent()
            : this(SkillSlotType.All)
        {
        }

        public ClientSkillDownEvent(SkillSlotType skillSlotType)
        {
            this.skillSlotType = skillSlotType;
        }

        public override void Execute()
        {
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
            {
                return;
            }

            // The player comes from the connection that sent the event, and a dead player's press
            // is ignored.
            BasePlayer player = MultiplayerSystem.Instance.GetPlayer(Client);
            if (player != null && !player.IsDead)
            {
                player.ActivePlayerUnit.SkillSystem.PressSkill(skillSlotType);
            }
        }

        public override void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Written as a single byte, so slot values must fit in 0 to 255; ReadFromStream casts
            // the byte back to SkillSlotType.
            writer.Write((byte)skillSlotType);
        }

        public override void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            skillSlotType = (SkillSlotType)reader.ReadByte();
        }
    }
}
