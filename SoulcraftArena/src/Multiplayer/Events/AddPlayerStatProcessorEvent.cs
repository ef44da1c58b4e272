/*
 * Carries a player's stat processor to clients and puts it in the level's per-player processor map
 * in place of any earlier one. The sender registers the player so its network id travels in
 * NetworkIdList. The receiver rebuilds the processor for the player found under that id. In
 * Execute, the receiver removes any old processor from the GameTracker and the map before adding
 * the new one.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.GameTracking;
using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    /// Event is used to set the stat processor of a player at the client,
    /// replacing any stat processor the player already had
    /// </summary>
    public class AddPlayerStatProcessorEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        /// Set by the sending constructor, or rebuilt in ReadFromStream on the receiving side.
        /// </summary>
        PlayerStatProcessor playerStatProcessor;

        public AddPlayerStatProcessorEvent()
            : this(null, null)
        {
        }

        /// <summary>
        /// Register runs before NetworkId is read, so the id stored is the one the object holds
        /// once it is known to the ObjectManager.
        /// </summary>
        public AddPlayerStatProcessorEvent(BasePlayer setPlayer, PlayerStatProcessor setPlayerStatProcessor)
        {
            playerStatProcessor = setPlayerStatProcessor;

            if (setPlayer != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(setPlayer);
                NetworkIdList.Add(setPlayer.NetworkId);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The processor's data follows the base event data, and ReadFromStream reads them back
            // in the same order.
            playerStatProcessor.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            // The lookup comes after the base read and uses the first id in NetworkIdList; the
            // rebuilt processor is tied to this player.
            BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

            playerStatProcessor = new PlayerStatProcessor(player);
            playerStatProcessor.ReadFromStream(reader, mode);
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                BasePlayer player = MultiplayerSystem.Instance.ObjectManager.Get<BasePlayer>(NetworkIdList[0]);

                // Nothing changes unless the player is known, a level is loaded and a processor is
                // present.
                if (player != null && Program.RootScene.Level != null && playerStatProcessor != null)
                {
                    // An old processor is dropped from the GameTracker as well as the map, so the
                    // player ends with the new one alone.
                    if (Program.RootScene.Level.PlayerStatProcessors.ContainsKey(player))
                    {
                        Program.RootScene.Level.GameTracker.RemoveProcessor(Program.RootScene.Level.PlayerStatProcessors[player]);
                        Program.RootScene.Level.PlayerStatProcessors.Remove(player);
                    }

                    Program.RootScene.Level.PlayerStatProcessors.Add(player, playerStatProcessor);
                }
            }
        }
    }
}
