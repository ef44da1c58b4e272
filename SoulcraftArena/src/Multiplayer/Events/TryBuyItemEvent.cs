/*
 * Sends a player's request to buy the item at a given index over the network. The sender registers
 * the player with the object manager and records its network id. The stream methods write and read
 * the index and flag after the base fields, in the same order. The receiving side looks the player
 * up by that id and runs the purchase.
 */
using System.IO;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class TryBuyItemEvent : BaseNetworkWithIdEvent
    {
        public int Index;
        public bool forGold;

        public UI.InGame.ItemShopPanel Panel;

        public TryBuyItemEvent()
            : this(null, 0, false)
        {
        }

        /// <summary>
        /// The parameterless constructor passes a null player, so nothing is registered and no id
        /// is added here.
        /// </summary>
        public TryBuyItemEvent(BasePlayer targetPlayer, int index, bool setForGold)
        {
            Index = index;
            forGold = setForGold;
            if (targetPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(targetPlayer);
                NetworkIdList.Add(targetPlayer.NetworkId);
            }
        }

        /// <summary>
        /// Does nothing in client mode. On the server, the looked-up player must be the one mapped
        /// to the sending client.
        /// </summary>
        public override void Execute()
        {
            // server only
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                BasePlayer basePlayer = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);
                // Only the sender's own character buys.
                if (basePlayer != null && (!MultiplayerSystem.IsServer || MultiplayerSystem.Instance.GetPlayer(Client) == basePlayer))
                {
                    if (forGold)
                        return;
                    else
                        basePlayer.TryBuyItem(Index, forGold);
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            writer.Write(Index);
            writer.Write(forGold);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            Index = reader.ReadInt32();
            forGold = reader.ReadBoolean();
        }
    }
}
