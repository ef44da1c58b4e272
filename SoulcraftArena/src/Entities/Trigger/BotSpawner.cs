/*
 * Lane spawner that fills in bots for a team with fewer ready players. Once per check interval,
 * after FirstWaveDelay checks have passed, it returns dead bots to the pool, counts ready players
 * on each side, and switches on as many bot slots as the other side outnumbers this trigger's
 * team, up to NumberOfBots. An active slot whose unit is not in the level is respawned after a
 * per-slot delay, and an inactive slot whose unit is still alive is killed. Spawn cycles through
 * the primary points followed by the secondary ones, and sets the waypoint, team, level and buff.
 * LoadResources must run before LaneWaveUpdate, because it fills totalAvailableUnits, whose
 * indices match the per-slot arrays.
 */
namespace SoulcraftArena.Entities.Trigger
{
    using System.Collections.Generic;
    using System.Globalization;
    using Delta.Engine;
    using Delta.Utilities;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Xml;
    using SoulcraftArena.AttributeModifiers;
    using SoulcraftArena.Components;
    using SoulcraftArena.Engine;
    using SoulcraftArena.Entities.Environment;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArena.Multiplayer.Events;
    using SoulcraftArena.UI.Scenes;
    using SoulcraftArenaServerDatatypes;

    public class BotSpawner : LaneCreepSpawner
    {
        #region Private Fields
        private const string NumberOfBotsKeyword = "NumberOfBots";
        private const string SecondaryNextWayPointProperty = "SecondaryNextWayPoint";
        private const string SecondarySpawnPointsProperty = "SecondarySpawnPoints";
        /// <summary>
        /// Every per-slot counter rises by one per interval, so all delays here are measured in
        /// intervals.
        /// </summary>
        private const float CheckInterval = 1;
        private const int MaximumCreepLevel = 10;
        private int numberOfBots;
        #endregion
        #region Properties
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Trigger")]
        [System.ComponentModel.Description("Maximum count of bots that can be spawned")]
        public int NumberOfBots
        {
            get
            {
                return this.numberOfBots;
            }

            // The per-slot arrays are reallocated only when the value changes, which clears all
            // bot state; totalAvailableUnits is not resized here and keeps the size it was given
            // in LoadResources.
            set
            {
                if (value != this.numberOfBots)
                {
                    this.numberOfBots = value;
                    this.botsActive = new bool[this.numberOfBots];
                    this.elapsedSinceLastBotSpawn = new float[this.numberOfBots];
                    this.firstAppearance = new bool[this.numberOfBots];
                }
            }
        }
        #endregion
        /// <summary>
        /// These points follow the primary points in Spawn's index space, so an index of at least
        /// SpawnPointList.Count selects from this list.
        /// </summary>
        public IList<SpawnPoint> SecondarySpawnPoints;
        /// <summary>
        /// The waypoint given to creeps placed at a secondary point.
        /// </summary>
        public WayPointEntity SecondaryNextWayPoint;

        #region Private Fields
        /// <summary>
        /// Per-slot delay used only for a bot's first appearance, indexed by slot: slot 0 respawns
        /// once its counter passes 5, and slot 4 once it passes 30.
        /// </summary>
        private readonly float[] BotRespawnTimes = { 5, 5, 10, 20, 30 };
        /// <summary>
        /// Stays false until FirstWaveDelay checks have elapsed; LoadResources sets it back to
        /// false.
        /// </summary>
        private bool primed;
        private bool[] botsActive;
        private float[] elapsedSinceLastBotSpawn;
        private bool[] firstAppearance;
        private IList<BaseUnit> totalAvailableUnits;
        /// <summary>
        /// Keeps LoadResources from building the pool a second time.
        /// </summary>
        private bool resourcesLoaded;
        #endregion

        #region Constructors and Destructors
        public BotSpawner()
            : this(Vector.Zero, null, new EventList<SpawnPoint>())
        {
        }

        public BotSpawner(Vector position, TriggerAction action, EventList<SpawnPoint> spawnPointList)
            : base(position, action, spawnPointList)
        {
            // Allocates the per-slot arrays for five slots.
            this.NumberOfBots = 5;

            this.SecondarySpawnPoints = new List<SpawnPoint>();
        }
        #endregion

        #region Public Methods and Operators
        protected override void LaneWaveUpdate()
        {
            // In a GameScene nothing happens until the game mode reports that the players are
            // ready and the game is running.
            if (Program.OverrideScene is GameScene && this.ParentLevel != null && !this.ParentLevel.GameMode
                .PlayersReadyGameRunning)
            {
                return;
            }

            if (Time.CheckEvery(CheckInterval))
            {
                if (!this.primed)
                {
                    // Priming trace with FirstWaveDelay 3: the first and second checks return
                    // early, and the third sets primed, resets the counter and carries on within
                    // the same check.
                    this.currentSpawnDelay++;
                    if (this.currentSpawnDelay >= this.FirstWaveDelay)
                    {
                        this.primed = true;
                        this.currentSpawnDelay = 0;
                    }
                    else
                    {
                        return;
                    }
                }

                // Dead bots are first collected and then removed in a second loop, so
                // spawnedEnemyList is not changed while it is being indexed; they go back to the
                // pool hidden and inactive.
                var removeables = new List<BaseUnit>();
                for (var i = 0; i < this.spawnedEnemyList.Count; i++)
                {
                    var enemy = this.spawnedEnemyList[i];
                    if (enemy.IsDead)
                    {
                        this.loadedCreeps.Add(enemy);
                        removeables.Add(enemy);
                    }
                }

                foreach (var item in removeables)
                {
                    item.IsVisible = false;
                    item.IsActive = false;
                    this.spawnedEnemyList.Remove(item);
                }

                var primaryTeamCount = 0;
                var otherTeamCount = 0;

                // Players who are not ready are not counted on either side.
                foreach (var player in Program.RootScene.Players)
                {
                    if (!player.PlayerReady)
                    {
                        continue;
                    }

                    if (player.Team == this.Team)
                    {
                        primaryTeamCount++;
                        continue;
                    }

                    otherTeamCount++;
                }

                // Slot i is active when i < otherTeamCount - primaryTeamCount: three others
                // against one here activates slots 0 and 1. An even or better team turns every
                // slot off, and the loop bound caps the number of bots at NumberOfBots.
                for (var i = 0; i < this.NumberOfBots; i++)
                {
                    if (otherTeamCount > primaryTeamCount && i < otherTeamCount - primaryTeamCount)
                    {
                        if (!this.botsActive[i])
                        {
                            this.firstAppearance[i] = true;
                            this.botsActive[i] = true;
                        }
                    }
                    else
                    {
                        this.botsActive[i] = false;
                    }
                }

                for (var i = 0; i < this.NumberOfBots; i++)
                {
                    if (this.botsActive[i])
                    {
                        // While the bot is still tracked as spawned its counter stays at 0; it
                        // only starts counting once the bot has died and been reclaimed.
                        if (this.spawnedEnemyList.Contains(this.totalAvailableUnits[i]))
                        {
                            this.elapsedSinceLastBotSpawn[i] = 0f;
                        }
                        else
                        {
                            //the bots respawn quicker when they appear the first time
                            this.elapsedSinceLastBotSpawn[i]++;
                            // Bots after their first appearance wait RespawnTime +
                            // RespawnTimePerLevel × team level; with 5, 2 and level 3 the counter
                            // must exceed 11, so the bot respawns on the 12th check.
                            if (this.elapsedSinceLastBotSpawn[i] > (this.firstAppearance[i] ? 
                                this.BotRespawnTimes[i] : 
                                this.ParentLevel.GameMode.RespawnTime + 
                                this.ParentLevel.GameMode.RespawnTimePerLevel * 
                                this.ParentLevel.GameMode.Distributor.DistributionState.GetTeamLevel(this.Team)))
                            {
                                this.InitiateSpawn(i);
                            }
                        }
                    }
                    else
                    {
                        // A live bot in a slot that has been switched off is killed with direct
                        // damage equal to its Health, and a later check reclaims it once it is
                        // dead.
                        if (this.spawnedEnemyList.Contains(this.totalAvailableUnits[i]) && !this.totalAvailableUnits[i].IsDead)
                        {
                            this.totalAvailableUnits[i].KillUnit(this.totalAvailableUnits[i], new Damage(this.totalAvailableUnits[i].Health, new ArmorModifiers(), DamageType.Direct));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order matters: place the unit, track it as spawned, announce it from the server,
        /// take it out of the pool, then clear firstAppearance so later respawns use the game-mode
        /// delay. Passing !IsClient as direct means the unit enters the level everywhere except on
        /// clients.
        /// </summary>
        private void InitiateSpawn(int botIndex)
        {
            this.Spawn(this.totalAvailableUnits[botIndex], !MultiplayerSystem.IsClient);
            this.spawnedEnemyList.Add(this.totalAvailableUnits[botIndex]);
            if (MultiplayerSystem.IsServer)
            {
                MultiplayerSystem.Instance.EventManager.AddSendEvent(
                    new AddToLevelEvent(this.totalAvailableUnits[botIndex]));
            }

            this.loadedCreeps.Remove(this.totalAvailableUnits[botIndex]);
            this.firstAppearance[botIndex] = false;
        }

        /// <summary>
        /// Replaces the base placement without calling it; nothing happens unless this is the
        /// server or direct is true.
        /// </summary>
        public override void Spawn(BaseUnit enemy, bool direct)
        {
            if (MultiplayerSystem.IsServer | direct)
            {
                var creep = enemy as BaseLaneCreep;
                int spawnPointCount;

                // A positive PrimaryLaneTeamBonusCount for this team restricts spawning to the
                // primary points, so the secondary points and SecondaryNextWayPoint are not used.
                if (this.ParentLevel.GameMode.PrimaryLaneTeamBonusCount != null &&
                    this.ParentLevel.GameMode.PrimaryLaneTeamBonusCount[(int) this.Team] > 0)
                {
                    spawnPointCount = this.SpawnPointList.Count;
                }
                else
                {
                    spawnPointCount = this.SpawnPointList.Count + this.SecondarySpawnPoints.Count;
                }

                // A unit that is not a BaseLaneCreep, or a spawner with no points, is logged and
                // not added to the level.
                if (creep == null || spawnPointCount <= 0)
                {
                    Log.Warning("Spawned creep and/or spawn-points missing in " + this.Name);
                    return;
                }

                // The index is shared across calls: with two primary points and one secondary it
                // runs 1, 2, 0, 1, and index 2 picks SecondarySpawnPoints[0] and
                // SecondaryNextWayPoint.
                this.spawnPointIndex++;
                if (this.spawnPointIndex >= spawnPointCount)
                {
                    this.spawnPointIndex = 0;
                }

                creep.TargetWayPoint = this.spawnPointIndex < this.SpawnPointList.Count ? 
                    this.NextWayPoint : this.SecondaryNextWayPoint;

                //primary lane is false

                creep.Team = this.Team;
                creep.PrimaryLane = false;

                creep.LastTargetPoint = this.Position;

                // Position, level and buff are set only off the client; the server then sends the
                // spawn event to clients.
                if (!MultiplayerSystem.IsClient)
                {
                    creep.Teleport(this.spawnPointIndex < this.SpawnPointList.Count ?
                        this.SpawnPointList[this.spawnPointIndex].Position : 
                        this.SecondarySpawnPoints[this.spawnPointIndex - this.SpawnPointList.Count].Position, true);

                    // Team0 and Team1 bots take the opposing team's level and get an
                    // IncreaseStatBuff of one fifth of a TeamSoul entry (index 2 for Team0, 1 for
                    // Team1); bots on any other team use their own team's level.
                    if (this.Team == UnitTeam.Team0 || this.Team == UnitTeam.Team1)
                    {
                        enemy.Level = this.ParentLevel.GameMode.Distributor.DistributionState.GetTeamLevel(
                            this.Team == UnitTeam.Team0 ? UnitTeam.Team1 : UnitTeam.Team0);

                        var percentageBuff = this.ParentLevel.GameMode.Distributor.DistributionState.TeamSoul[this.Team == UnitTeam.Team0 ? 2 : 1];

                        new IncreaseStatBuff
                        {
                            Modifier = new ParameterValue
                            {
                                Value = percentageBuff / 5
                            }
                        }.Activate(enemy);
                    }
                    else
                    {
                        enemy.Level = this.ParentLevel.GameMode.Distributor.DistributionState.GetTeamLevel(this.Team);
                    }

                    if (MultiplayerSystem.IsServer)
                    {
                        MultiplayerSystem.Instance.EventManager.AddSendEvent(
                            new SpawnEnemyFromLaneCreepSpawnerEvent(
                            creep, 
                            this, 
                            enemy.Position, 
                            this.Direction));

                        enemy.ClientAddToLevel = true;
                    }
                }
                
                // In this branch every path that passes the early-return check makes the pooled
                // unit visible and active and adds it to the level.
                enemy.IsVisible = true;
                enemy.IsActive = true;
                this.ParentLevel.Add(enemy);
            }
        }

        /// <summary>
        /// Remaining respawn time for a slot: the game-mode delay minus the unit's DeadTime, for
        /// example 11 - 4 = 7. It does not use BotRespawnTimes.
        /// </summary>
        public float GetRespawnTime(int index)
        {
            return this.ParentLevel.GameMode.RespawnTime + 
                this.ParentLevel.GameMode.RespawnTimePerLevel * this.ParentLevel.GameMode.Distributor.DistributionState.GetTeamLevel(this.Team) 
                - totalAvailableUnits[index].DeadTime;
        }

        /// <summary>
        /// Returns the lowest-numbered active slot and its unit, or -1 and null when no slot is
        /// active.
        /// </summary>
        public int GetActiveBot(out BaseUnit bot)
        {
            for (var i = 0; i < this.botsActive.Length; i++)
            {
                if (this.botsActive[i])
                {
                    bot = this.totalAvailableUnits[i];
                    return i;
                }
            }

            bot = null;
            return -1;
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base resources are loaded first, and the pool is built only once.
        /// totalAvailableUnits is a snapshot of the pool, so slot i stays bound to the same unit
        /// while loadedCreeps changes as bots spawn and die.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();

            if (this.resourcesLoaded)
            {
                return;
            }

            this.resourcesLoaded = true;
            this.LoadUnits(this.NumberOfBots);

            this.totalAvailableUnits = new List<BaseUnit>();
            foreach (var unit in this.loadedCreeps)
            {
                this.totalAvailableUnits.Add(unit);
            }

            this.primed = false;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var node = base.SaveToXml(parentNode, info);

            node.AddAttribute(NumberOfBotsKeyword, this.NumberOfBots.ToString(CultureInfo.InvariantCulture));
            info.ListToXml(node, SecondarySpawnPointsProperty, this.SecondarySpawnPoints);
            // The waypoint reference is written from a callback registered on info, not
            // immediately, and only when a waypoint is set.
            info.AddFinishedCallback(
                info2 =>
                {
                    if (this.SecondaryNextWayPoint != null)
                    {
                        info2.ReferenceToXml(node, SecondaryNextWayPointProperty, this.SecondaryNextWayPoint);
                    }
                });

            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Going through the NumberOfBots setter reallocates the per-slot arrays when the count
            // changes.
            this.NumberOfBots = int.Parse(node.GetAttribute(NumberOfBotsKeyword));
            this.SecondarySpawnPoints = info.ListFromXml<SpawnPoint>(node, SecondarySpawnPointsProperty);
            if (this.SecondarySpawnPoints == null)
            {
                this.SecondarySpawnPoints = new List<SpawnPoint>();
            }
            // SecondaryNextWayPoint is resolved only when info runs its finished callbacks, not
            // while this node is being read.
            info.AddFinishedCallback(
                delegate(XmlInfo info2)
                {
                    var referenceNode = node.GetChild(SecondaryNextWayPointProperty, false);
                    if (referenceNode != null)
                    {
                        this.SecondaryNextWayPoint = info2.ReferenceFromXml<WayPointEntity>(referenceNode);
                    }
                });
        }

        /// <summary>
        /// Written after the base fields and in the same order ReadFromStream reads them:
        /// NumberOfBots, the secondary points, then a waypoint reference list of zero or one.
        /// </summary>
        public override void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.RemoteRequest)
            {
                writer.Write(this.NumberOfBots);
                if (this.SecondarySpawnPoints != null)
                {
                    ObjectHelper.ListToStream(writer, mode, this.SecondarySpawnPoints);
                }

                IList<WayPointEntity> referenceList = new List<WayPointEntity>();
                if (this.SecondaryNextWayPoint != null)
                {
                    referenceList.Add(this.SecondaryNextWayPoint);
                }

                ObjectHelper.ReferenceListToStream(writer, mode, referenceList);
            }
        }

        public override void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.RemoteRequest)
            {
                // Going through the setter reallocates the per-slot arrays if the count differs
                // from the current one.
                this.NumberOfBots = reader.ReadInt32();
                this.SecondarySpawnPoints = ObjectHelper.ListFromStream<SpawnPoint>(reader, mode);

                // The waypoint is assigned from a callback and only when the list is not empty;
                // otherwise it keeps its current value.
                ObjectHelper.ReferenceListFromStream<WayPointEntity>(reader, mode,
                    delegate(IList<WayPointEntity> wayPointList)
                    {
                        if (wayPointList.Count > 0)
                        {
                            this.SecondaryNextWayPoint = wayPointList[0];
                        }
                    });
            }
        }
        #endregion
    }
}
