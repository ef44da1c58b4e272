/*
 * Lane spawner that releases boss units. It loads three units and releases them while
 * `EnemiesToSpawn` allows. At most two are released per wave, and none once the team-wide count
 * shared with other lane spawners reaches 12.
 */
using System;
using System.Collections.Generic;
using Delta;
using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Entities.Units;
using Delta.Utilities.Helpers;
using Delta.Utilities.Datatypes;

using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Multiplayer;



namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class LaneBossSpawner : LaneCreepSpawner
    {
        #region Properties

        public int EnemiesToSpawn { get; set; }

        protected override int AvailableCreepCount 
        { 
            get 
            {
                // Example: with 3 loaded units and `EnemiesToSpawn` at 1, only one unit can still
                // be released.
                return Math.Min(this.loadedCreeps.Count, this.EnemiesToSpawn);
            } 
        }

        #endregion

        #region Vars

        private bool resourcesLoaded;

        #endregion

        #region Constructor

        public LaneBossSpawner() : this(Vector.Zero, null, new EventList<SpawnPoint>()) {}

        public LaneBossSpawner(Vector position, TriggerAction action, EventList<SpawnPoint> spawnPointList) : base (position, action, spawnPointList)
        {
            this.WaveDelay = 0;
            this.PrimaryLane = false;
        }

        #endregion

        #region Methods

        protected override void DoWaveSpawn()
        {
            this.currentSpawnDelay = 0.3f;

            // Each call releases at most one unit and resets the 0.3-second gap.
            // `globalSpawnCounterPerTeam` is indexed by team and shared through
            // `LaneCreepSpawner`.
            if (this.AvailableCreepCount > 0 && globalSpawnCounterPerTeam[(int)this.Team] < 12 && creepsSpawnedThisWave < 2)
            {
                Spawn(loadedCreeps[0], !Multiplayer.MultiplayerSystem.IsClient);
                this.EnemiesToSpawn--;
                this.spawnedEnemyList.Add(this.loadedCreeps[0]);

                if (Multiplayer.MultiplayerSystem.IsServer)
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddToLevelEvent(this.loadedCreeps[0]));

                loadedCreeps.Remove(loadedCreeps[0]);
                this.creepsSpawnedThisWave++;
                LaneCreepSpawner.globalSpawnCounterPerTeam[(int)this.Team]++;
            }

            // The wave ends, and the per-wave count is reset, after two releases or when the team
            // limit of 12 is reached.
            if (globalSpawnCounterPerTeam[(int)this.Team] >= 12 || creepsSpawnedThisWave >= 2)
            {
                this.creepsSpawnedThisWave = 0;
                this.isSpawning = false;
            }
        }

        public override void LoadResources()
        {
            base.LoadResources();

            if (!resourcesLoaded)
            {
                this.resourcesLoaded = true;

                // Three units are requested once, no matter how many times `LoadResources` is
                // called.
                LoadUnits(3);
            }
        }

        #endregion

    }
}
