/*
 * Drives camp-style creep waves from a set of spawn points. The next wave starts only after every
 * creep of the previous wave is dead and the wave delay has passed. `Tick` moves through three
 * phases: waiting while living creeps exist, counting the wave delay, and spawning. In the
 * spawning phase one creep is released every 0.3 seconds from `loadedCreeps` into
 * `spawnedEnemyList`. Dead creeps are moved back into `loadedCreeps`, so the same unit objects are
 * reused from wave to wave. A separate 60-second timer raises `CurrentCreepLevel`, up to a
 * game-mode maximum, on every side except a client. `Spawn` places creeps on spawn points in
 * round-robin order and notifies clients when running as the server.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Delta;
using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Memory;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.Entities.Units;
using Delta.Audio;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Level;
using Delta.InputSystem;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Datatypes;
using Delta.Utilities.Datatypes;
using Delta.UserInterface.Controls.Properties;

using Delta.Utilities.Xml;
using Delta.Rendering.Basics.Drawing;
namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class JungleCreepSpawner : BaseCreepSpawner
    {

        #region Const

        private const string AggroResetRangeProperty = "AggroResetRange";

        #endregion

        #region Properties

        /// <summary>
        /// Gets and Sets the position of this entity in the world
        /// </summary>
        public override Vector Position
        {
            get
            {
                return base.Position;
            }
            set
            {
                // Shifts every spawn point by the same offset when `RelativeChildren` is set, so
                // the camp layout moves as a unit. Example: moving from (0,0) to (2,0) takes a
                // point at (5,1) to (7,1).
                Vector diff = value - base.Position;
                base.Position = value;

                if (this.SpawnPointList != null)
                {
                    if (RelativeChildren)
                    {
                        foreach (SpawnPoint sp in this.SpawnPointList)
                        {
                            sp.Position += diff;
                        }
                    }
                }
            }
        }

        [Browsable(true)]
        [Category("Trigger")]
        [Description("Max distance to home position.")]
        public float AggroResetRange { get; set; }

        /// <summary>
        /// Holds the first unit remembered by each living creep, collected in `Tick`. It is cleared
        /// on every spawn step.
        /// </summary>
        [Browsable(false)]
        public ShortTermMemory<int> ShortTermMemory { get; set; }

        /// <summary>
        /// The level given to each creep in `Spawn`. It is set to the game mode's start level when
        /// the first wave begins and to 1 by `ResetWaveLevels`.
        /// </summary>
        public int CurrentCreepLevel { get; protected set; }

        #endregion

        #region Vars

        private bool resourcesLoaded;
        /// <summary>
        /// Seconds since the last level-up. It keeps counting during the first-wave wait, so a
        /// backlog is used up at 60 seconds per tick once waves start.
        /// </summary>
        private float timeSinceLevelUp;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for the JungleCreepSpawner class.
        /// </summary>
        public JungleCreepSpawner() : this(Vector.Zero, null, new EventList<SpawnPoint>()) { }

        public JungleCreepSpawner(Vector position, TriggerAction action, EventList<SpawnPoint> spawnPointList) : base(position, action, spawnPointList)
        {
            this.IncreaseLevelAfterWave = 5;
            this.WaveDelay = 20f;
            this.AggroResetRange = 10.0f;
            this.FirstWaveDelay = 0f;
            this.timeSinceLastWave = 0;
            // `Team0` is the default team for jungle creeps. `Spawn` copies this team onto every
            // creep it places.
            this.Team = UnitTeam.Team0;
            this.ShortTermMemory = new ShortTermMemory<int>();
        }

        #endregion

        #region Methods

        public override void LoadResources()
        {
            base.LoadResources();
           

            // Units are requested only once, one per spawn point, while `base.LoadResources` still
            // runs on every call.
            if (!resourcesLoaded)
            {
                this.resourcesLoaded = true;
                this.LoadUnits(SpawnPointList.Count);
            }
        }

        public override void Tick()
        {
            base.Tick();

            ShortTermMemory.Tick();

            // keep track of time since new level up
            timeSinceLevelUp += Delta.Engine.Time.TickDelta;

            if (!this.firstWave)
            {
                // if level up time, increase level
                if (timeSinceLevelUp > 60 && !Multiplayer.MultiplayerSystem.IsClient)
                {
                    // Example: with a maximum of 5 and the current level at 5, the increment gives
                    // 6, which is clamped back to 5. Subtracting 60 keeps any surplus seconds for
                    // the next step.
                    Int32 maxCreepLevel = (int)this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleCreepMaximumLevel);
                    CurrentCreepLevel++;
                    CurrentCreepLevel = (CurrentCreepLevel > maxCreepLevel) ? maxCreepLevel : CurrentCreepLevel; 
                    timeSinceLevelUp -= 60;

                    // update levels of all currently living creeps we spanwed
                    foreach (BaseUnit enemy in this.spawnedEnemyList)
                    {
                        if (!enemy.IsDead)
                        {
                            enemy.Level = CurrentCreepLevel;
                        }
                    }
                }
            }

            // Between waves, any living creep blocks a new wave, and each one's first remembered
            // target is copied into the spawner's memory. The wave timer therefore only starts
            // once the whole camp is dead.
            if (!this.isSpawning && !this.firstWave)
            {
                bool setNewMemory = true;

                // check if everyone died do not start a new wave
                for (int i = 0; i < this.spawnedEnemyList.Count; i++)
                {
                    // The cast requires that `spawnedEnemyList` holds only `BaseJungleCreep`
                    // instances.
                    BaseJungleCreep enemy = (BaseJungleCreep)this.spawnedEnemyList[i];

                    if (!enemy.IsDead)
                    {
                        BaseUnit unit = enemy.ShortTermMemory.ReflectFirstObject<BaseUnit>(0);

                        if (unit != null)
                        {
                            ShortTermMemory.Remember<BaseUnit>(0, unit, 1.0f);
                        }

                        setNewMemory = false;
                    }
                }

                if (!setNewMemory)
                    return;
            }

            // The first wave waits `FirstWaveDelay` plus the game mode's jungle spawn delay. Later
            // waves wait `WaveDelay` (20 by default), counted from the moment every creep is dead.
            if ((firstWave && timeSinceLastWave < (FirstWaveDelay + this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleSpawnDelay))) || 
                (!firstWave && timeSinceLastWave < WaveDelay))
            {
                // check if wave should start to spawn
                if (!this.isSpawning)
                {
                    timeSinceLastWave += Delta.Engine.Time.TickDelta;
                    return;
                }

            }

            if (!this.isSpawning)
            {
                // clear all dead creeps from active list
                List<BaseJungleCreep> creepsToRemove = new List<BaseJungleCreep>();

                for (int i = 0; i < this.spawnedEnemyList.Count; i++)
                {
                    BaseJungleCreep enemy = (BaseJungleCreep)this.spawnedEnemyList[i];

                    if (enemy.IsDead)
                    {
                        // Dead creeps go back into `loadedCreeps`, so the next wave revives the
                        // same objects instead of creating new ones.
                        loadedCreeps.Add(enemy);
                        creepsToRemove.Add(enemy);
                    }
                }

                // remove creeps
                foreach (BaseJungleCreep removeCreep in creepsToRemove)
                {
                    removeCreep.IsActive = false;
                    removeCreep.IsVisible = false;

                    this.spawnedEnemyList.Remove(removeCreep);
                }

                // start new wave
                this.timeSinceLastWave = 0;

                this.isSpawning = true;
                if (this.firstWave)
                    CurrentCreepLevel = (int)this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleCreepStartLevel);
                this.firstWave = false;

                this.currentWave += 1;
            }
            else
            {
                // The start level is set when the first wave starts; this covers firstWave being
                // set again while spawning.
                if (this.firstWave)
                    CurrentCreepLevel = (int)this.ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleCreepStartLevel);

                if (this.currentSpawnDelay <= 0)
                {
                    // One creep is released every 0.3 seconds. The countdown only starts after the
                    // first release, so the first creep of a wave can appear on the same tick.
                    this.currentSpawnDelay = 0.3f;

                    if (this.loadedCreeps.Count > 0)
                    {
                        this.Spawn(loadedCreeps[0], !Multiplayer.MultiplayerSystem.IsClient);

                        if (Multiplayer.MultiplayerSystem.IsServer)
                            Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddToLevelEvent(this.loadedCreeps[0]));

                        this.spawnedEnemyList.Add(this.loadedCreeps[0]);
                        this.loadedCreeps.Remove(this.loadedCreeps[0]);
                    }

                    ShortTermMemory.ForgetAll();

                    // The wave ends once the reserve is empty. From then on `Tick` waits in the
                    // "everyone dead" check above.
                    if (this.loadedCreeps.Count <= 0)
                    {
                        this.isSpawning = false;
                    }
                }
                else
                {
                    this.currentSpawnDelay -= Delta.Engine.Time.TickDelta;
                }
            }
        }

        public override bool ForEachPickable(PickableDelegate pickableDelegate)
        {
            // Stops at the first delegate call that returns false. Spawn points are visited only
            // after the spawner itself has passed.
            if (!base.ForEachPickable(pickableDelegate))
                return false;

            foreach (SpawnPoint sp in this.SpawnPointList)
            {
                if (!sp.ForEachPickable(pickableDelegate))
                    return false;
            }

            return true;
        }


        public override void Spawn(BaseUnit enemy, bool direct)
        {
            BaseJungleCreep jungleCreep = enemy as BaseJungleCreep;
            int spawnPointCount = this.SpawnPointList.Count;

            // The per-point counters are created on the first spawn, sized to the spawn-point
            // count at that time.
            if (this.enemiesSpawnedAtIndex == null)
            {
                this.spawnPointIndex = 0;
                this.enemiesSpawnedAtIndex = new int[spawnPointCount];
            }

            if (spawnPointCount > 0)
            {
                // The index is advanced before use. With three points, successive creeps go to
                // points 1, 2, 0, 1 and so on. With one point, every creep goes to point 0.
                spawnPointIndex += 1;

                if (this.spawnPointIndex >= spawnPointCount)
                    this.spawnPointIndex = 0;

                jungleCreep.Level = this.CurrentCreepLevel;
                jungleCreep.Team = this.Team;
                // The spawn point becomes the creep's home position, and the creep is teleported
                // there. With no spawn points, only the warning is logged and the creep keeps its
                // current position.
                jungleCreep.HomePosition = this.SpawnPointList[this.spawnPointIndex].Position;
                jungleCreep.JungleCreepSpawner = this;
                jungleCreep.ShortTermMemory.ForgetAll();

                jungleCreep.Teleport(this.SpawnPointList[this.spawnPointIndex].Position, true);

                this.enemiesSpawnedAtIndex[this.spawnPointIndex]++;
            }
            else
            {
                Delta.Utilities.Helpers.Log.Warning("WaveTrigger has no spawnpoints set! Fix this inside levelfile!");
            }

            // The creep is activated and added locally on the server, or whenever `direct` is
            // true. Clients otherwise rely on the server's add event.
            if (Multiplayer.MultiplayerSystem.IsServer | direct)
            {
                enemy.IsActive = true;
                enemy.IsVisible = true;

                this.ParentLevel.Add(enemy);
            }
            

            if (Multiplayer.MultiplayerSystem.IsServer)
            {
                Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new SpawnEnemyFromJungleCreepSpawnerEvent(jungleCreep, this, enemy.Position,this.Direction));
                enemy.ClientAddToLevel = true;
            }


        }

        public override void Render()
        {
            if (VisibleDebugTypes != null)
            {
                if (!VisibleDebugTypes.Contains(this.GetType()))
                    return;
            }
            if (this.IsVisible)
            {
                base.Render();

                foreach (SpawnPoint spawnPoint in SpawnPointList)
                {
                    // Debug view: a line from the spawner to each spawn point, plus an outline of
                    // the aggro reset range around the spawner.
                    Line.Draw(Position, spawnPoint.Position, Color.White);
                    spawnPoint.Render();
                }

                Sphere.DrawOutline(Position, AggroResetRange, Color.White);
            }
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Files that fail this version check carry no range attribute and keep the constructor
            // default of 10.
            if (info.CheckVersion(150))
            {
                AggroResetRange = float.Parse(node.GetAttribute(AggroResetRangeProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode thisNode = base.SaveToXml(parentNode, info);

            thisNode.AddAttribute(AggroResetRangeProperty, AggroResetRange.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));

            return thisNode;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.World)
            {
                writer.Write(AggroResetRange);
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.World)
            {
                this.AggroResetRange = reader.ReadSingle();
            }
        }

        /// <summary>
        /// Puts the spawner back into first-wave state, so the next `Tick` waits the first-wave
        /// delay again and then applies the start level. The spawn-point index, the counter array
        /// and the creep lists are kept.
        /// </summary>
        public void ResetWaveLevels()
        {
            this.currentWave = 0;
            this.timeSinceLastWave = 0;
            this.timeSinceLevelUp = 0;
            this.firstWave = true;
            this.CurrentCreepLevel = 1;
            this.isSpawning = false;

            if (this.enemiesSpawnedAtIndex != null)
            {
                for (int i = 0; i < enemiesSpawnedAtIndex.Length; i++)
                {
                    enemiesSpawnedAtIndex[i] = 0;
                }
            }
        }

        #endregion
    }
}
