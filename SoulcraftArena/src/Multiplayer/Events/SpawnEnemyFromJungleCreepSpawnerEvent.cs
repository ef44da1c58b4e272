/*
 * Replays a jungle creep spawn on clients. The event carries the creep's and the spawner's network
 * ids plus the spawn position and direction, and the client places the creep there before handing
 * it to its spawner.
 */
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	class SpawnEnemyFromJungleCreepSpawnerEvent : BaseNetworkWithIdEvent
	{
		private BaseJungleCreep enemy;       
		private JungleCreepSpawner jungleCreepSpawner;
		private Vector position;
		private Vector direction;

		public SpawnEnemyFromJungleCreepSpawnerEvent() : this(null, null, Vector.Zero, Vector.Zero) { }

		public SpawnEnemyFromJungleCreepSpawnerEvent(BaseJungleCreep enemy, JungleCreepSpawner setJungleCreepSpawner, Vector position, Vector direction)
		{
			this.enemy = enemy;
			this.jungleCreepSpawner = setJungleCreepSpawner;
			this.position = position;
			this.direction = direction;

			// Ids are added only in pairs, creep first and spawner second, matching the indices
			// Execute reads.
			if (enemy != null && jungleCreepSpawner != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(enemy);
				NetworkIdList.Add(enemy.NetworkId);

				MultiplayerSystem.Instance.ObjectManager.Register(jungleCreepSpawner);
				NetworkIdList.Add(jungleCreepSpawner.NetworkId);
			}
		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				enemy = MultiplayerSystem.Instance.ObjectManager.Get<BaseJungleCreep>(this.NetworkIdList[0]);
				jungleCreepSpawner = MultiplayerSystem.Instance.ObjectManager.Get<JungleCreepSpawner>(this.NetworkIdList[1]);


				if (enemy != null && jungleCreepSpawner != null)
				{
					// ServerPosition and Position, and ServerDirection and Direction, are all set
					// to the received values before Teleport and Spawn, so the creep starts from
					// the sent pose.
					enemy.ServerPosition = position;
					enemy.Position = position;

					enemy.ServerDirection = direction;
					enemy.Direction = direction;

					enemy.Teleport(position, true);
					
					jungleCreepSpawner.Spawn(enemy, true);
				}
			
			}
		}

		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			// Position and then direction follow the id list, and ReadFromStream reads them back
			// in that order.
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
