/*
 * Keeps a fixed set of tower instances from the level file and hands them out on request, placing
 * each one at a tower spawn point. LoadResources prepares each tower once for reuse and, on a
 * server, registers the towers and spawn points with the multiplayer object manager. Spawn picks
 * the first unused tower of the requested type, sets its team and defense time and slots it at the
 * spawn point; SpawnDirect places a given tower and adds it to the level. ResetAllTowers lets
 * every tower be handed out again. Only the tower and spawn point lists are saved to XML, and the
 * stream methods add nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using System.ComponentModel;
using SoulcraftArena.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using Delta.Utilities.Helpers;
using Delta.Rendering.Basics;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Controller;
using SoulcraftArena.Multiplayer;

namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class TowerCreepSpawner : BaseTrigger
    {
        /// <summary>
        /// XML keys for the tower list and the spawn point list.
        /// </summary>
        private const string TowerToSpawnListKeyword = "TowerSpawnList";

        private const string SpawnPointListProperty = "SpawnPointList";

        private EventList<TowerSpawnPointEntity> spawnPointList;

        /// <summary>
        /// Towers prepared by LoadResources, filled in TowerList order.
        /// </summary>
        private IList<BaseTower> towerSpawnList;

        /// <summary>
        /// Towers already handed out by Spawn. Spawn skips any tower in this list until
        /// ResetAllTowers clears it.
        /// </summary>
        private IList<BaseTower> spawnedTowerList;

        private bool resourcesLoaded = false;


        [BrowsableAttribute(true)]
        [CategoryAttribute("Trigger")]
        [DescriptionAttribute("List of towers to spawn in this level")]
        public IList<BaseTower> TowerList
        {
            get;
            set;
        }

        [BrowsableAttribute(true)]
        [CategoryAttribute("Trigger")]
        [DescriptionAttribute("List of spawnpoints where enemies from this trigger may spawn")]
        public EventList<TowerSpawnPointEntity> SpawnPointList
        {
            set
            {
                this.spawnPointList = value;
            }
            get
            {
                return this.spawnPointList;
            }
        }

        public TowerCreepSpawner() : this(Vector.Zero, null, new EventList<TowerSpawnPointEntity>())
        {
        }

        public TowerCreepSpawner(Vector position, TriggerAction action, EventList<TowerSpawnPointEntity> spawnPointList) : base(position, action)
        {
            // The spawner starts inactive.
            this.IsActive = false;

            this.TowerList = new List<BaseTower>();
            
            this.towerSpawnList = new List<BaseTower>();
            this.spawnedTowerList = new List<BaseTower>();


            WantSync = true;
            ClientAddToLevel = true;
            Sync = SoulcraftArenaServerDatatypes.SyncMode.ServerOnly;
        }

        public override void LoadResources()
        {
            base.LoadResources();

            if (!this.resourcesLoaded)
            {
                this.resourcesLoaded = true;

                // Each tower is loaded, marked for reuse and non-solid, and linked back to this
                // spawner.
                foreach (BaseTower tower in this.TowerList)
                {
                    tower.LoadResources();
                    tower.ReuseInstance = true;
                    tower.IsSolid = false;

                    tower.Spawner = this;
                    
                    // Clients do not add the tower to their level until Spawn sets this flag to
                    // true.
                    tower.ClientAddToLevel = false;
                    if (MultiplayerSystem.IsServer)
                    {
                        MultiplayerSystem.Instance.ObjectManager.AddToLevelList(tower);
                    }

                    this.towerSpawnList.Add(tower);
                }

                if (MultiplayerSystem.IsServer)
                {
                    foreach (TowerSpawnPointEntity spawnPoint in this.SpawnPointList)
                    {
                        MultiplayerSystem.Instance.ObjectManager.AddToLevelList(spawnPoint);
                    }
                }
            }
        }

        public void ResetAllTowers()
        {
            this.spawnedTowerList.Clear();
        }

        /// <summary>
        /// Revives the tower, places it and adds it to the level. Unlike Spawn, it does not mark
        /// the tower as handed out or change its team.
        /// </summary>
        public void SpawnDirect(BaseTower tower, TowerSpawnPointEntity spawnPoint)
        {
            tower.IsDead = false;
            this.SlotPlaceTower(tower, spawnPoint);
            this.ParentLevel.Add(tower);
        }
        
        /// <summary>
        /// Matches on the exact runtime type, so a subclass of towerType is not picked. It returns
        /// the first unused match without adding it to the level. It returns null after logging
        /// when every tower of that type is in use, or on a client without direct.
        /// </summary>
        public BaseTower Spawn(Type towerType, TowerSpawnPointEntity spawnPoint, UnitTeam team, float defenseTime, Boolean direct = false)
        {
            if (!MultiplayerSystem.IsClient || direct)
            {
                foreach (BaseTower tower in this.TowerList)
                {
                    if (tower.GetType() == towerType && !this.spawnedTowerList.Contains(tower))
                    {
                        tower.PendingDefenseTime = defenseTime;
                        tower.Team = team;
                        // Any target spawn point left from an earlier use is cleared.
                        tower.TargetSpawnPointEntity = null;
                        tower.IsDead = false;
                        this.SlotPlaceTower(tower, spawnPoint);
                        tower.ClientAddToLevel = true;

                        tower.lastCountdownUpdateSeconds = 0;

                        this.spawnedTowerList.Add(tower);

                        return tower;
                    }
                }
            }

            Log.Info("Warning: Unable to spawn tower of type " + towerType + ". No tower left to spaw.");
            return null;
        }

        /// <summary>
        /// Moves the tower to the spawn point and records that point. The point's Rotation becomes
        /// the Z part of Orientation and the heading in MovementData, so the tower faces the way
        /// the point is turned.
        /// </summary>
        private void SlotPlaceTower(BaseTower tower, TowerSpawnPointEntity spawnPoint)
        {
            tower.Teleport(spawnPoint.Position, true);
            tower.CurrentSpawnPointEntity = spawnPoint;

            tower.Orientation = new Vector(0.0f, 0.0f, spawnPoint.Rotation);
            tower.MovementData = new ControllerData(spawnPoint.Rotation, 0.0f);
        }

        public override void Tick()
        {
            base.Tick();
        }

        public override Boolean ForEachPickable(PickableDelegate pickableDelegate)
        {
            // Stops at the first false from the base or from any spawn point; returns true only
            // when all of them returned true.
            if (!base.ForEachPickable(pickableDelegate))
            {
                return false;
            }

            foreach (TowerSpawnPointEntity spawnPoint in this.SpawnPointList)
            {
                if (!spawnPoint.ForEachPickable(pickableDelegate))
                {
                    return false;
                }
            }

            return true;
        }

        public override void Render()
        {
            // When a debug type filter is set and does not include this type, nothing is drawn.
            if (BaseEntity.VisibleDebugTypes != null && !BaseEntity.VisibleDebugTypes.Contains(this.GetType()))
            {
                return;
            }

            if (IsVisible)
            {
                base.Render();

                foreach (TowerSpawnPointEntity spawn in this.SpawnPointList)
                {
                    Line.Draw(this.Position, spawn.Position, Delta.Utilities.Datatypes.Color.White);
                    spawn.Render();
                }
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            this.TowerList = info.ListFromXml<BaseTower>(node, TowerToSpawnListKeyword);
            // Spawn points are read only when info passes CheckVersion(154). The list is copied
            // into an EventList before it is assigned.
            if (info.CheckVersion(154))
            {

                IList<TowerSpawnPointEntity> list = info.ListFromXml<TowerSpawnPointEntity>(node, SpawnPointListProperty);
                EventList<TowerSpawnPointEntity> evlist = new EventList<TowerSpawnPointEntity>();
                foreach (TowerSpawnPointEntity spawn in list)
                {
                    evlist.Add(spawn);
                }
                this.SpawnPointList = evlist;
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            info.ListToXml<BaseTower>(node, TowerToSpawnListKeyword, this.TowerList);
            info.ListToXml<TowerSpawnPointEntity>(node, SpawnPointListProperty, SpawnPointList);
            return node;
        }

        /// <summary>
        /// Adds nothing to the base stream data; towers and spawn points are registered separately
        /// in LoadResources.
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
        }
    }
}
