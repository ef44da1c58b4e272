/*
 * Unlike the id-only events, this one serializes the whole entity after the base data. The client
 * therefore rebuilds the entity from the stream instead of looking it up. The constructor
 * registers the entity and records its id. It also stores whether a distance check applies and the
 * event's position, which default to false and zero.
 */
using System.IO;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    /// <summary>
    ///     Event for spawning new entities in a level.
    /// </summary>
    public class SpawnEntityEvent : BasePostionalNetworkEventWithId
    {
        private BaseEntity entity;

        public SpawnEntityEvent()
            : this(null)
        {
        }

        public SpawnEntityEvent(BaseEntity setEntity)
            : this(setEntity, false, Vector.Zero)
        {
        }

        public SpawnEntityEvent(BaseEntity setEntity, bool useDistanceCheck, Vector setPosition)
        {
            entity = setEntity;
            ActivateDistanceCheck = useDistanceCheck;
            EventPosition = setPosition;

            if (entity != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(entity);
                NetworkIdList.Add(entity.NetworkId);
            }
        }

        public override void Execute()
        {
            // After deserialization, the entity is the copy rebuilt from the stream.
            if (entity != null)
            {
                // The entity is added only on a client that has a loaded level; elsewhere it is
                // ignored.
                if (MultiplayerSystem.IsClient && Program.RootScene.Level != null)
                    Program.RootScene.Level.Add(entity);
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Entity data follows the base data; the reader must read the base first.
            ObjectHelper.WriteToStream(writer, mode, entity);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            entity = ObjectHelper.ReadFromStream<BaseEntity>(reader, mode);
        }
    }
}
