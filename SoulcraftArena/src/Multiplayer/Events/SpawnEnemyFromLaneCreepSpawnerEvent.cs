/*
 * Spawns a lane creep from its spawner on clients. The event carries two network ids and a spawn
 * position and direction. The ids are added only when both creep and spawner are given, in the
 * order creep first, spawner second. Execute reads them back by that index. The client places the
 * creep at the received position before handing it to the spawner.
 */
using System.IO;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Multiplayer.Events
{
    public class SpawnEnemyFromLaneCreepSpawnerEvent : BaseNetworkWithIdEvent
    {
        private BaseLaneCreep enemy;
        private LaneCreepSpawner laneCreepSpawner;

        private Vector position = Vector.Zero;

        private Vector direction = Vector.Zero;

        public SpawnEnemyFromLaneCreepSpawnerEvent()
            : this(null, null, Vector.Zero, Vector.Zero)
        {
        }

        public SpawnEnemyFromLaneCreepSpawnerEvent(BaseLaneCreep enemy, LaneCreepSpawner setLaneCreepSpawner, Vector position, Vector direction)
        {
            this.enemy = enemy;
            this.laneCreepSpawner = setLaneCreepSpawner;
            this.position = position;
            this.direction = direction;

            // If either object is missing, no ids are added at all.
            if (enemy != null && laneCreepSpawner != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(enemy);
                NetworkIdList.Add(enemy.NetworkId);

                MultiplayerSystem.Instance.ObjectManager.Register(laneCreepSpawner);
                NetworkIdList.Add(laneCreepSpawner.NetworkId);
            }
        }

        public override void Execute()
        {
            if (MultiplayerSystem.IsClient)
            {
                // Index 0 is the creep and index 1 the spawner, matching the order they were added
                // in the constructor.
                enemy = MultiplayerSystem.Instance.ObjectManager.Get<BaseLaneCreep>(NetworkIdList[0]);
                laneCreepSpawner = MultiplayerSystem.Instance.ObjectManager.Get<LaneCreepSpawner>(NetworkIdList[1]);
                if (enemy != null && laneCreepSpawner != null)
                {
                    // Both the server-side and local position and direction are set, so the two
                    // copies start out equal.
                    enemy.ServerPosition = position;
                    enemy.Position = position;
                    enemy.ServerDirection = direction;
                    enemy.Direction = direction;

                    // The teleport runs after the fields are set, so it moves the creep to the
                    // same received position.
                    enemy.Teleport(position, true);

                    laneCreepSpawner.Spawn(enemy, true);
                }
            }
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Position and then direction follow the base data; ReadFromStream loads them in the
            // same order.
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
