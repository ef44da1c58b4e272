/*
 * Replays a tower spawn on clients using three network ids (tower, spawner and spawn point) and no
 * other payload. The client places the tower at its local spawn point's position before the
 * spawner spawns it directly.
 */
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArenaServerDatatypes;


namespace SoulcraftArena.Multiplayer.Events
{
	public class SpawnTowerFromTowerSpawnerEvent : BaseNetworkWithIdEvent
	{
		private BaseTower tower;
		private TowerCreepSpawner towerCreepSpawner;
		private TowerSpawnPointEntity towerSpawnPoint;

		public SpawnTowerFromTowerSpawnerEvent() : this(null, null, null) { }

		public SpawnTowerFromTowerSpawnerEvent(BaseTower setTower, TowerCreepSpawner setTowerCreepSpawner, TowerSpawnPointEntity setSpawnPoint)
		{
			tower = setTower;
			towerCreepSpawner = setTowerCreepSpawner;
			towerSpawnPoint = setSpawnPoint;

			// The spawn point is registered along with the other two only when the tower and
			// spawner are present, which keeps the ids in the index order Execute reads.
			if (tower != null && towerCreepSpawner != null)
			{
				MultiplayerSystem.Instance.ObjectManager.Register(tower);
				NetworkIdList.Add(tower.NetworkId);

				MultiplayerSystem.Instance.ObjectManager.Register(towerCreepSpawner);
				NetworkIdList.Add(towerCreepSpawner.NetworkId);

				MultiplayerSystem.Instance.ObjectManager.Register(towerSpawnPoint);
				NetworkIdList.Add(towerSpawnPoint.NetworkId);
			}

		}

		public override void Execute()
		{
			if (MultiplayerSystem.IsClient)
			{
				tower = MultiplayerSystem.Instance.ObjectManager.Get<BaseTower>(this.NetworkIdList[0]);
				towerCreepSpawner = MultiplayerSystem.Instance.ObjectManager.Get<TowerCreepSpawner>(this.NetworkIdList[1]);
				towerSpawnPoint = MultiplayerSystem.Instance.ObjectManager.Get<TowerSpawnPointEntity>(this.NetworkIdList[2]);

				if (tower != null && towerCreepSpawner != null)
				{
					// The tower is attached to the root scene level before Teleport and
					// SpawnDirect run on it.
					tower.ParentLevel = Program.RootScene.Level;
					tower.Teleport(towerSpawnPoint.Position, true);

					towerCreepSpawner.SpawnDirect(tower, towerSpawnPoint);
				}
			}
		}

	}
}
