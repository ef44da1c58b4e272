/*
 * Sends a skill purchase by index. The constructor registers the player and records its network
 * id, the index travels after the base fields, and Execute looks the player up to call
 * TryBuySkill.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class TryBuySkillEvent : BaseNetworkWithIdEvent
    {
        public int Index;

        public TryBuySkillEvent()
            : this(null, 0)
        {
        }

        public TryBuySkillEvent(BasePlayer targetPlayer, int index)
        {
            Index = index;
            if (targetPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);
                NetworkIdList.Add(targetPlayer.NetworkId);
            }
        }

        /// <summary>
        /// There is no client-mode check here, unlike the item event. On the server, the target
        /// must be the sender's own player; elsewhere, any player that is found buys.
        /// </summary>
        public override void Execute()
        {
            BasePlayer basePlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
            // Only the sender's own character buys.
            if (basePlayer != null && (!MultiplayerSystem.IsServer || MultiplayerSystem.Instance.GetPlayer(Client) == basePlayer))
                basePlayer.TryBuySkill(Index);
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(Index);
        }

        /// <summary>
        /// The read order must mirror WriteToStream: the base data first, then the 32-bit index.
        /// </summary>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            Index = reader.ReadInt32();
        }
    }
}
