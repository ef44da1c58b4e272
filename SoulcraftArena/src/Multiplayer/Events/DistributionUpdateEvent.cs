/*
 * Carries the state of the current level's distributor to clients. WriteToStream serializes the
 * live distributor of the current game mode through ObjectHelper. ReadFromStream rebuilds it as a
 * separate BaseDistributor object. Execute, on a client, copies that object's state into the
 * distributor that the local game mode already holds.
 */
#region Using Directives

using System.IO;

using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Level.Distribution;

using SoulcraftArenaServerDatatypes;

#endregion

namespace SoulcraftArena.Multiplayer.Events
{
    public class DistributionUpdateEvent : BaseNetworkEvent
    {
        /// <summary>
        /// Holds only the copy read from the stream; WriteToStream ignores it and writes the
        /// level's live distributor instead.
        /// </summary>
        private BaseDistributor distributor;

        public DistributionUpdateEvent()
        {
        }
        
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            SoulcraftLevel currentLevel = Program.RootScene.Level;
            ObjectHelper.WriteToStream(writer, mode, currentLevel.GameMode.Distributor);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            distributor = ObjectHelper.ReadFromStream<BaseDistributor>(reader, mode);
        }

        public override void Execute()
        {
            SoulcraftLevel currentLevel = Program.RootScene.Level;
            if (MultiplayerSystem.IsClient && currentLevel != null && distributor != null)
            {
                // The local distributor object is not replaced: the received copy is written to
                // memory and read back into it, so the game mode keeps the same instance.
                MemoryStream mstream = new MemoryStream();

                BinaryWriter writer = new BinaryWriter(mstream);
                distributor.WriteToStream(writer, ReadWriteMode.Network);

                // Rewinding is required, or the reader would start at the end of what was just
                // written.
                mstream.Position = 0;
                BinaryReader reader = new BinaryReader(mstream);
                currentLevel.GameMode.Distributor.ReadFromStream(reader, ReadWriteMode.Network);
            }
        }
    }
}
