/*
 * Replays a heal-entity spawn on clients. The event carries the heal entity's and its spawner's
 * network ids along with a position and direction; the client applies those to the entity and lets
 * the spawner spawn it.
 */
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Multiplayer;
using Soulcraft.Entities.Environment;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    class SpawnHealPlayerEntitySpawnerEvent : BaseNetworkWithIdEvent
    {
        private HealPlayerEntity healEntity;
        private HealPlayerEntitySpawner healPlayerEntitySpawner;
        private Vector position;
        private Vector direction;

        /// <summary>
        /// With nulls, nothing is registered and both vectors stay zero until ReadFromStream
        /// replaces them.
        /// </summary>
        public SpawnHealPlayerEntitySpawnerEvent(): this(null, null, Vector.Zero, Vector.Zero)
        {
        }

        public SpawnHealPlayerEntitySpawnerEvent(HealPlayerEntity healEntity, HealPlayerEntitySpawner healPlayerEntitySpawner,
            Vector position, Vector direction)
        {
            this.healEntity = healEntity;
            this.healPlayerEntitySpawner = healPlayerEntitySpawner;
            this.position = position;
            this.direction = direction;

            // Ids are registered only when both objects are given, with the entity at index 0 and
            // the spawner at index 1, which is the order Execute reads them in.
            if (healEntity != null && healPlayerEntitySpawner != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(healEntity);
                NetworkIdList.Add(healEntity.NetworkId);

                MultiplayerSystem.Instance.ObjectManager.Register(healPlayerEntitySpawner);
                NetworkIdList.Add(healPlayerEntitySpawner.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                healEntity = MultiplayerSystem.Instance.ObjectManager.Get<HealPlayerEntity>(this.NetworkIdList[0]);
                healPlayerEntitySpawner = MultiplayerSystem.Instance.ObjectManager.Get<HealPlayerEntitySpawner>(this.NetworkIdList[1]);

                // Unlike the jungle creep event, only Position and Direction are set, and no
                // Teleport is done before Spawn is called with true.
                if (healEntity != null && healPlayerEntitySpawner != null)
                {
                    healEntity.Position = position;
                    healEntity.Direction = direction;

                    healPlayerEntitySpawner.Spawn(healEntity, true);
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // The position and then the direction come after the base id list; ReadFromStream must
            // load them in the same order, or the two vectors swap.
            base.WriteToStream(writer, mode);
            position.Save(writer);
            direction.Save(writer);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            position = Vector.LoadProperty(reader);
            direction = Vector.LoadProperty(reader);
        }
    }
}
