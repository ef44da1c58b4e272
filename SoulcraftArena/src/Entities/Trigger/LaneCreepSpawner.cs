/*
 * Releases lane creeps in timed waves from a pool of ready units and sends each one along a
 * waypoint path. Tick runs LaneWaveUpdate, which waits out the first-wave or regular delay, puts
 * dead creeps back into the pool and then switches into spawning mode. DoWaveSpawn then releases
 * one creep per 0.3 gap through Spawn until this spawner's per-wave count or the team's shared cap
 * is reached. Spawn places each creep at the next spawn point in turn and raises its level with
 * the wave number, up to a settings maximum. On a server, each spawn is announced to clients
 * through multiplayer events; NextWayPoint and PrimaryLane are kept in XML and in the binary
 * stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Runtime;
using System.ComponentModel;
using SoulcraftArena.Engine;
using Delta.Rendering;
using Delta.Utilities.Xml;
using Delta.Rendering.Basics;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Helpers;
using Delta.Utilities.Datatypes;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Multiplayer;
using Delta.Utilities;
using SoulcraftArena.Controller;
using SoulcraftArena.Entities;

using Delta.Utilities.Helpers;
using Delta.Engine;

using SoulcraftArena.UI.Scenes;
using Delta;

namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class LaneCreepSpawner : BaseCreepSpawner
    {
        /// <summary>
        /// Keys for the XML attribute and child node, and the property name that GetReferenceList
        /// answers for.
        /// </summary>
        const string PrimaryLaneProperty = "PrimaryLane";
        const string NextWayPointProperty = "NextWayPoint";

        /// <summary>
        /// Limit on living creeps per team, summed over all lane spawners through
        /// globalSpawnCounterPerTeam; reaching it ends the current wave.
        /// </summary>
        protected const int CreepHardcap = 12;
        /// <summary>
        /// Creeps one spawner releases per wave before DoWaveSpawn closes the wave.
        /// </summary>
        protected const int CreepsPerWave = 2;

        /// <summary>
        /// Shared by every instance and indexed by (int)UnitTeam. It goes up by one per spawned
        /// creep and down by one per dead creep that is recycled. Each constructor call zeroes all
        /// entries.
        /// </summary>
        protected static int[] globalSpawnCounterPerTeam;
        /// <summary>
        /// Makes LoadResources load units only on its first call.
        /// </summary>
        private bool resourcesLoaded = false;
        /// <summary>
        /// Creeps released in the current wave; DoWaveSpawn resets it to 0 when the wave ends.
        /// </summary>
        protected int creepsSpawnedThisWave = 0;

        /// <summary>
        /// When RelativeChildren is set, moving the spawner moves every spawn point by the same
        /// offset. For example, going from (10,0) to (12,3) shifts each point by (2,3).
        /// </summary>
        public override Vector Position
        {
            set
            {
                // The offset must be taken before base.Position is assigned, because after that
                // this.Position already returns the new value.
                Vector relChanged = value - this.Position;
                base.Position = value;

                if (this.SpawnPointList != null && this.RelativeChildren)
                {
                    foreach (SpawnPoint spawnPoint in this.SpawnPointList)
                    {
                        spawnPoint.Position += relChanged;
                    }
                }
            }
            get
            {
                return base.Position;
            }
        }

        [BrowsableAttribute(true)]
        [CategoryAttribute("Trigger")]
        [DescriptionAttribute("Next waypoint to move to.")]
        public WayPointEntity NextWayPoint{ set; get; }

        [BrowsableAttribute(true)]
        [CategoryAttribute("Trigger")]
        [DescriptionAttribute("Determines if the spawned creeps are primary lane creeps (For inhibitor bonus).")]
        public bool PrimaryLane{ set; get; }

        /// <summary>
        /// The smaller of the pool size and the MinionsMaxPerTeam setting. For example, 6 loaded
        /// creeps with a setting of 4 gives 4; an empty pool gives 0.
        /// </summary>
        protected virtual int AvailableCreepCount
        {
            get
            {
                return (int)Math.Min(this.loadedCreeps.Count, this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.MinionsMaxPerTeam));
            }
        }
            
        public LaneCreepSpawner() : this(Vector.Zero, null, new EventList<SpawnPoint>())
        {
        }
        /// <summary>
        /// The counter array gets one slot per UnitTeam name, so indexing by (int)Team needs the
        /// team values to run from 0 up to that count minus one.
        /// </summary>
        public LaneCreepSpawner(Vector position, TriggerAction action, EventList<SpawnPoint> spawnPointList) : base(position, action, spawnPointList)
        {
            if (globalSpawnCounterPerTeam == null)
            {
                globalSpawnCounterPerTeam = new int[Enum.GetNames(typeof(UnitTeam)).Length];
            }

            for (int teamId = 0; teamId < globalSpawnCounterPerTeam.Length; teamId++)
            {
                globalSpawnCounterPerTeam[teamId] = 0;
            }

            // The creep level rises by one every 5 waves (see Spawn).
            IncreaseLevelAfterWave = 5;

            this.WaveDelay = 20.0f;
            this.FirstWaveDelay = 10.0f;
            timeSinceLastWave = 0.0f;
            currentSpawnDelay = 0.0f;
            creepsSpawnedThisWave = 0;

            PrimaryLane = false;

            Team = UnitTeam.Team0;
        }

        public override void LoadResources()
        {
            base.LoadResources();

            // Loading
            if (!this.resourcesLoaded)
            {
                this.resourcesLoaded = true;

                LoadUnits(6);
            }
        }

        public override void Tick()
        {
            base.Tick();

            this.LaneWaveUpdate();
        }


        protected virtual void LaneWaveUpdate()
        {
            // Inside a GameScene, the wave clock stays frozen until the game mode reports players
            // ready and the game running. Outside a GameScene this check is skipped.
            if (Program.OverrideScene is GameScene && this.ParentLevel != null && !this.ParentLevel.GameMode.PlayersReadyGameRunning)
            {
                return;
            }

            // The first wave waits FirstWaveDelay plus the MinionsSpawnDelay setting, and later
            // waves wait WaveDelay. The timer only advances while no wave is spawning, so each
            // delay counts from the end of the previous wave's spawning phase. For example, with
            // 10 and a setting of 5, the first wave starts after 15.
            if ((firstWave && timeSinceLastWave < this.FirstWaveDelay + ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.MinionsSpawnDelay)) ||
                (!firstWave && timeSinceLastWave < this.WaveDelay))
            {
                if (!isSpawning)
                {
                    timeSinceLastWave += global::Delta.Engine.Time.TickDelta;
                    return;
                }
            }

            // A new wave starts here.
            if (!isSpawning)
            {
                // Dead units are gathered first and removed afterwards, because removing from
                // spawnedEnemyList while indexing it would skip entries.
                List<BaseUnit> removeList = new List<BaseUnit>();
                for (int i = 0; i < this.spawnedEnemyList.Count; i++)
                {
                    BaseUnit unit = spawnedEnemyList[i];
                    if (unit.IsDead)
                    {
                        loadedCreeps.Add(unit);
                        removeList.Add(unit);
                    }
                }

                foreach (BaseUnit unit in removeList)
                {
                    // The recycled unit is hidden and deactivated while it waits in loadedCreeps
                    // for reuse.
                    unit.IsActive = false;
                    unit.IsVisible = false;
                    spawnedEnemyList.Remove(unit);

                    // Since this instance does not know about creeps spawned from other instances, we should use a static
                    // variable to keep track of them
                    globalSpawnCounterPerTeam[(int)this.Team] -= 1;
                }

                // The timer is reset and spawning mode is entered. The wave number increases, and
                // Spawn uses it to pick the creep level.
                timeSinceLastWave = 0.0f;
                isSpawning = true;
                firstWave = false;

                currentWave++;
            }
            else
            {
                // currentSpawnDelay is 0 when a wave opens, so the first creep of a wave spawns on
                // the next tick.
                if (currentSpawnDelay <= 0.0f)
                {
                    DoWaveSpawn();
                }
                else
                {
                    currentSpawnDelay -= global::Delta.Engine.Time.TickDelta;
                }
            }
        }

        /// <summary>
        /// Sets the gap to the next creep, then releases the head of the pool if a creep is
        /// available and both limits allow it. If the pool is empty while both counts are still
        /// below their limits, the wave stays open and this retries after each gap.
        /// </summary>
        protected virtual void DoWaveSpawn()
        {
            currentSpawnDelay = 0.3f;
            if (this.AvailableCreepCount > 0 && 
                globalSpawnCounterPerTeam[(int)this.Team] < CreepHardcap && 
                creepsSpawnedThisWave < CreepsPerWave)
            {
                // direct is true everywhere except on a client.
                this.Spawn(loadedCreeps[0], !MultiplayerSystem.IsClient);
                spawnedEnemyList.Add(loadedCreeps[0]);

                if (MultiplayerSystem.IsServer)
                {
                    // The server tells clients to add this unit to their level.
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddToLevelEvent(loadedCreeps[0]));
                }

                // The unit leaves the pool and is tracked in spawnedEnemyList. It comes back only
                // after it dies and LaneWaveUpdate recycles it.
                loadedCreeps.Remove(loadedCreeps[0]);

                creepsSpawnedThisWave++;
                globalSpawnCounterPerTeam[(int)this.Team] += 1;
            }

            // The wave closes on either the per-wave count or the team cap. The per-wave count is
            // reset so the next wave starts from zero.
            if (globalSpawnCounterPerTeam[(int)this.Team] >= CreepHardcap || creepsSpawnedThisWave >= CreepsPerWave)
            {
                creepsSpawnedThisWave = 0;

                // No more creeps to spawn this wave
                isSpawning = false;
            }
        }

        /// <summary>
        /// Stops at the first false from the base or from any spawn point and returns false;
        /// returns true only when all of them returned true.
        /// </summary>
        public override Boolean ForEachPickable(PickableDelegate pickableDelegate)
        {
            if (!base.ForEachPickable(pickableDelegate))
            {
                return false;
            }

            foreach (SpawnPoint spawnPoint in SpawnPointList)
            {
                if (!spawnPoint.ForEachPickable(pickableDelegate))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Runs on the server, or elsewhere only when direct is set. It hands the creep this
        /// spawner's team, lane flag and first waypoint, with this spawner's position as the last
        /// target point.
        /// </summary>
        public override void Spawn(BaseUnit enemy, Boolean direct)
        {
            if (MultiplayerSystem.IsServer || direct)
            {
                // Initialize creep
                BaseLaneCreep creep = enemy as BaseLaneCreep;
                creep.Team = Team;

                creep.PrimaryLane = this.PrimaryLane;

                creep.TargetWayPoint = this.NextWayPoint;
                creep.LastTargetPoint = Position;

                if (!MultiplayerSystem.IsClient)
                {
                    int spawnCount = SpawnPointList.Count;

                    // When the number of spawn points changes, the per-point counter array is
                    // rebuilt and the turn order restarts.
                    if (enemiesSpawnedAtIndex == null || enemiesSpawnedAtIndex.Length != spawnCount)
                    {
                        spawnPointIndex = 0;
                        enemiesSpawnedAtIndex = new int[spawnCount];
                    }

                    if (spawnCount > 0)
                    {
                        // The index advances before it is used. With 3 points, spawns after a
                        // reset go to index 1, then 2, then 0.
                        spawnPointIndex++;
                        if (spawnPointIndex >= spawnCount)
                        {
                            spawnPointIndex = 0;
                        }

                        creep.Teleport(this.SpawnPointList[spawnPointIndex].Position, true);
                        enemiesSpawnedAtIndex[spawnPointIndex] += 1;
                    }
                    else
                    {
                        // With no spawn points, the method returns before the creep is given a
                        // level, activated or added to the level.
                        Log.Warning("WaveTrigger has no spawnpoints set! Fix this inside levelfile!");
                        return;
                    }

                    // Update level of creep.

                    int OptimalCreepLevel = (int)this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.LaneCreepStartLevel) + (currentWave / IncreaseLevelAfterWave);
                    // Integer division sets the level. For example, start level 1, wave 12 and a
                    // step of 5 give 1 + 2 = 3; with a maximum of 2 the creep gets level 2.
                    int MaximumLevel = (int)this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.LaneCreepMaximumLevel);

                    int maximumAllowedCreepLevel = OptimalCreepLevel <= MaximumLevel ? OptimalCreepLevel : MaximumLevel;

                    enemy.Level = maximumAllowedCreepLevel;

                    if (MultiplayerSystem.IsServer)
                    {
                        // Clients receive the creep, this spawner, the chosen spawn point position
                        // and Direction.
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(new SpawnEnemyFromLaneCreepSpawnerEvent(creep, this, this.SpawnPointList[spawnPointIndex].Position, Direction));
                        enemy.ClientAddToLevel = true;
                    }
                }

                // Reached on the server and on direct spawns, including a client running a spawn
                // direct. The creep is activated and added to the level.
                enemy.IsActive = true;
                enemy.IsVisible = true;

                ParentLevel.Add(enemy);
            }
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
                foreach (SpawnPoint spawn in this.SpawnPointList)
                {
                    // Draws a line from the spawner to each spawn point and to the next waypoint.
                    Line.Draw(this.Position, spawn.Position, Color.White);

                    spawn.Render();
                }

                if (NextWayPoint != null)
                {
                    Line.Draw(this.Position, NextWayPoint.Position, Color.White);
                }
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // NextWayPoint is resolved through a callback registered on info rather than read
            // right away. It stays unset when the node has no such child.
            info.AddFinishedCallback((XmlInfo info2) =>
                {
                    XmlNode nextNode = node.GetChild(NextWayPointProperty, false);
                    
                    if (nextNode != null)
                    {
                        NextWayPoint = info2.ReferenceFromXml<WayPointEntity>(nextNode);
                    }
                }
            );
            
            // PrimaryLane is read only when info passes CheckVersion(157); otherwise it keeps the
            // false set in the constructor.
            if(info.CheckVersion(157))
            {
                this.PrimaryLane = Boolean.Parse(node.GetAttribute(PrimaryLaneProperty, false));
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            // The waypoint reference is written through a finished callback, mirroring the load
            // side. Nothing is written when NextWayPoint is null.
            info.AddFinishedCallback((XmlInfo info2) =>
                {
                    if (NextWayPoint != null)
                    {
                        info2.ReferenceToXml<WayPointEntity>(node, NextWayPointProperty, NextWayPoint);
                    }
                }
            );
            
            node.AddAttribute(PrimaryLaneProperty, this.PrimaryLane.ToString());

            return node;
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // Extra data goes only in Normal mode. The waypoint is wrapped in a list of zero or
            // one entries so that null can be written, and ReadFromStream must read the fields in
            // this same order.
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Normal)
            {
                writer.Write(PrimaryLane);
                IList<WayPointEntity> wayPointList = new List<WayPointEntity>();
                if (NextWayPoint != null)
                {
                    wayPointList.Add(NextWayPoint);
                }
                ObjectHelper.ReferenceListToStream(writer, mode, wayPointList);
            }
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Normal)
            {
                PrimaryLane = reader.ReadBoolean();
                ObjectHelper.ReferenceListFromStream(reader, mode, delegate(IList<WayPointEntity> wavePointList)
                    {
                        // An empty list leaves NextWayPoint unchanged.
                        if (wavePointList.Count > 0)
                        {
                            this.NextWayPoint = wavePointList[0];
                        }
                    }
                    );
            }
        }

        /// <summary>
        /// Offers every WayPointEntity in the level as a choice for NextWayPoint. Any other
        /// property name, or a spawner with no level, gets an empty list.
        /// </summary>
        public override List<Object> GetReferenceList(string propertyName)
        {
            if (propertyName != NextWayPointProperty)
            {
                return new List<Object>();
            }

            List<Object> refList = new List<Object>();
            if (ParentLevel != null)
            {
                ParentLevel.ForEachEntity(delegate(BaseEntity entity)
                    {
                        if (entity is WayPointEntity)
                        {
                            refList.Add(entity);
                        }
                        // Returning true keeps ForEachEntity going over all entities.
                        return true;
                    }
                    );
            }
            return refList;
        }
        
        /// <summary>
        /// Restores the wave state so the next wave counts as a first wave with the longer delay.
        /// The pool, spawned list, team counter and creepsSpawnedThisWave are left as they are.
        /// </summary>
        public void ResetWaveLevels()
        {
            this.currentWave = 0;
            this.timeSinceLastWave = 0.0f;
            this.firstWave = true;
            this.isSpawning = false;

            if (enemiesSpawnedAtIndex != null)
            {
                for (int i = 0; i < enemiesSpawnedAtIndex.Length; i++)
                {
                    enemiesSpawnedAtIndex[i] = 0;
                }
            }
        }
    }
}
