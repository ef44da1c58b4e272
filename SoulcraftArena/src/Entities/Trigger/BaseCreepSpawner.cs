/*
 * Abstract trigger that holds creep-spawning settings (spawn points, a unit prototype, team and
 * wave delays), keeps a pool of prepared hidden unit instances, and puts units into the level.
 * Derived spawners fill the pool with LoadUnits and call Spawn for each unit, and Spawn advances a
 * round-robin spawn-point index that those derived spawners can read. Tick resets the wave state
 * whenever the trigger is inactive or has no level. Settings are saved to and loaded from XML
 * attributes, and in RemoteRequest mode they are sent through a binary stream whose read order
 * mirrors the write order exactly.
 */
namespace SoulcraftArena.Entities.Trigger
{
    #region using

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;

    using Delta.Engine;
    using Delta.Utilities;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Xml;

    using SoulcraftArena.AttributeModifiers;
    using SoulcraftArena.Components;
    using SoulcraftArena.Engine;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Multiplayer;
    using SoulcraftArenaServerDatatypes;

    using DORTEVIKInterfaces;

    #endregion

    /// <summary>
    /// Preserve with AllMembers keeps every member from being stripped by the Android linker, so
    /// members that are reached only through serialization or the property grid are still there at
    /// run time.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public abstract class BaseCreepSpawner : BaseTrigger, IReferenceValueSupplier
    {
        #region Private Fields
        /// <summary>
        /// Backing field, always assigned through the SpawnPointList setter so the ItemAddedEvent
        /// handler moves along with the list.
        /// </summary>
        private EventList<SpawnPoint> spawnPointList;

        /// <summary>
        /// The spawn point list.
        /// </summary>
        private const string SpawnPointListProperty = "SpawnPointList";

        /// <summary>
        /// The enemy to spawn keyword.
        /// </summary>
        private const string EnemyToSpawnKeyword = "EnemyToSpawn";

        /// <summary>
        /// The wave delay.
        /// </summary>
        private const string WaveDelayProperty = "WaveDelay";

        /// <summary>
        /// The relative children.
        /// </summary>
        private const string RelativeChildrenProperty = "RelativeChildren";

        /// <summary>
        /// The team.
        /// </summary>
        private const string TeamProperty = "Team";

        /// <summary>
        /// The first wave delay.
        /// </summary>
        private const string FirstWaveDelayProperty = "FirstWaveDelay";

        /// <summary>
        /// The number of waves to increase the level.
        /// </summary>
        private const string IncreaseLevelAfterWaveProperty = "IncreaseLevelAfterWave";
        #endregion

        #region Properties
        [Browsable(true)]
        [Category("Trigger")]
        [Description("List of spawnpoints where enemies from this trigger may spawn")]
        public EventList<SpawnPoint> SpawnPointList
        {
            get
            {
                return this.spawnPointList;
            }

            // Unhooks the old list before swapping so that list no longer repositions points for
            // this trigger, then hooks the new one so points added to it later get a default
            // position.
            set
            {
                if (this.spawnPointList != null)
                {
                    this.spawnPointList.ItemAddedEvent -= this.HandleSpawnPointAdded;
                }

                this.spawnPointList = value;
                this.spawnPointList.ItemAddedEvent += this.HandleSpawnPointAdded;
            }
        }

        /// <summary>
        /// Only stored and serialized in the code shown here.
        /// </summary>
        [Browsable(true)]
        [Category("Trigger")]
        [Description("If spawnpoints move relative to this wavetrigger")]
        public bool RelativeChildren { get; set; }

        [Browsable(true)]
        [Category("Trigger")]
        [Description("Which team the spawning creeps should be in.")]
        public UnitTeam Team { get; set; }

        [Browsable(true)]
        [Category("Trigger")]
        [Description("How long it takes until the next wave spawns [in seconds]")]
        public float WaveDelay { get; set; }

        /// <summary>
        /// Prototype only: LoadUnits uses just its runtime type to create pool instances, so none
        /// of its property values are carried over to them.
        /// </summary>
        [Browsable(true)]
        [Category("Trigger")]
        [Description("Enemy to spawn with this lane creep spawner")]
        public BaseUnit EnemyToSpawn { get; set; }

        /// <summary>
        /// BotSpawner compares this against a counter that rises by one per check interval.
        /// </summary>
        [Browsable(true)]
        [Category("Trigger")]
        [Description("Time until the first wave spawns.")]
        public float FirstWaveDelay { get; set; }

        /// <summary>
        /// Number of waves to increase Level
        /// </summary>
        [Browsable(true)]
        [Category("Trigger")]
        [Description("Number of waves to increase the unit base level")]
        public int IncreaseLevelAfterWave { get; set; }
        #endregion

        #region Fields
        /// <summary>
        /// Pool of hidden, inactive instances waiting to be spawned; LoadUnits replaces it with a
        /// new list rather than adding to it.
        /// </summary>
        protected IList<BaseUnit> loadedCreeps;

        /// <summary>
        /// The spawned enemy list.
        /// </summary>
        protected IList<BaseUnit> spawnedEnemyList;

        protected bool isSpawning = false;

        /// <summary>
        /// True if the first wave is being spawned.
        /// </summary>
        protected bool firstWave = true;

        /// <summary>
        /// The current wave.
        /// </summary>
        protected int currentWave = 0;

        /// <summary>
        /// The current spawn delay.
        /// </summary>
        protected float currentSpawnDelay = 0;

        /// <summary>
        /// Index of the enemies spawned at a specific spawn point.
        /// </summary>
        protected int[] enemiesSpawnedAtIndex = null;

        /// <summary>
        /// The spawn point index.
        /// </summary>
        protected int spawnPointIndex = 0;

        /// <summary>
        /// Time since last wave.
        /// </summary>
        protected float timeSinceLastWave = 0;
        #endregion

        #region Constructors and Destructors
        public BaseCreepSpawner()
            : this(Vector.Zero, null, new EventList<SpawnPoint>())
        {
        }

        public BaseCreepSpawner(Vector position, TriggerAction action, EventList<SpawnPoint> spawnPointList)
            : base(position, action)
        {
            // A null argument is replaced here so that the setter always has a list to hook its
            // handler onto.
            this.SpawnPointList = spawnPointList == null ? new EventList<SpawnPoint>() : spawnPointList;
            this.loadedCreeps = new List<BaseUnit>();
            this.spawnedEnemyList = new List<BaseUnit>();
            this.firstWave = true;

            this.Sync = SyncMode.Full;

            // Starting inactive means Tick keeps resetting the wave state until something
            // activates the trigger.
            this.IsActive = false;
            this.RelativeChildren = false;

            this.ClientAddToLevel = true;
        }
        #endregion

        #region Methods
        /// <summary>
        /// While the trigger is inactive or has no ParentLevel, firstWave and timeSinceLastWave are
        /// reset so the next activation starts from the first wave again; otherwise only the base
        /// tick runs.
        /// </summary>
        public override void Tick()
        {
            base.Tick();

            if (!this.IsActive || this.ParentLevel == null)
            {
                this.firstWave = true;
                this.timeSinceLastWave = 0;
                return;
            }
        }

        /// <summary>
        /// The base version only advances the spawn-point index and adds the unit to the level; it
        /// never moves the unit. With three points the index goes 1, 2, 0, 1, so the first spawn
        /// uses point 1 rather than point 0.
        /// </summary>
        public virtual void Spawn(BaseUnit unit, bool direct)
        {
            int spawnPointCount = this.spawnPointList.Count;

            // Check spawnpoints
            if (this.enemiesSpawnedAtIndex == null)
            {
                // Created on the first call with the point count at that moment; points added
                // later do not resize it.
                this.spawnPointIndex = 0;

                // One time deal
                this.enemiesSpawnedAtIndex = new int[spawnPointCount];
            }

            if (spawnPointCount > 0)
            {
                // Check in which spawner to spawn the next enemy
                this.spawnPointIndex++;
                if (this.spawnPointIndex >= spawnPointCount)
                {
                    this.spawnPointIndex = 0;
                }
            }
            else
            {
                Log.Warning("CreepSpawner lacking spawn-positions! Supply those via level-file!");
            }

            // The non-short-circuit | gives the same result as || for two bools: the unit goes
            // into the level on the server, or anywhere when the caller passes direct.
            if (MultiplayerSystem.IsServer | direct)
            {
                unit.IsVisible = true;
                unit.IsActive = true;

                this.ParentLevel.Add(unit);
            }

            if (MultiplayerSystem.IsServer)
            {
                // Pooled instances had this flag cleared in LoadUnits; it is set again only on the
                // server, once the unit is spawned.
                unit.ClientAddToLevel = true;
            }
        }

        /// <summary>
        /// A point left at Vector.Zero is treated as unset and placed one unit along +X and one
        /// along -Y from the trigger. This runs only for items added after the list is attached, so
        /// points copied in by LoadFromXml or ReadFromStream are not adjusted.
        /// </summary>
        protected void HandleSpawnPointAdded(SpawnPoint item)
        {
            // Check for unset positions
            if (item.Position == Vector.Zero)
            {
                item.Position = this.Position + Vector.UnitX - Vector.UnitY;
            }
        }

        /// <summary>
        /// Builds a fresh pool of count instances; a null EnemyToSpawn or a count of zero leaves
        /// the pool empty. Each instance is hidden, inactive, non-solid and marked for reuse, and
        /// everywhere except on clients it is registered with the object manager with
        /// ClientAddToLevel cleared.
        /// </summary>
        protected void LoadUnits(int count)
        {
            this.loadedCreeps = new List<BaseUnit>();
            if (this.EnemyToSpawn != null)
            {
                for (int i = 0; i < count; i++)
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // prototype's type.
                    BaseUnit instance = (BaseUnit)Activator.CreateInstance(this.EnemyToSpawn.GetType());

                    instance.LoadResources();
                    instance.ReuseInstance = true;
                    instance.IsActive = false;
                    instance.IsVisible = false;

                    instance.IsSolid = false;

                    if (instance != null && !MultiplayerSystem.IsClient)
                    {
                        instance.ClientAddToLevel = false;
                        MultiplayerSystem.Instance.ObjectManager.AddToLevelList(instance);
                    }

                    this.loadedCreeps.Add(instance);
                }
            }
        }
        #endregion

        #region Methods
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Invariant-culture parsing reads "1.5" the same way whatever the device locale is.
            this.WaveDelay = float.Parse(node.GetAttribute(WaveDelayProperty, false), CultureInfo.InvariantCulture.NumberFormat);

            this.RelativeChildren = bool.Parse(node.GetAttribute(RelativeChildrenProperty, false));

            IList<SpawnPoint> spawnPointList = info.ListFromXml<SpawnPoint>(node, SpawnPointListProperty);

            // Points are copied into a new EventList before it is assigned, so
            // HandleSpawnPointAdded does not run for them.
            var eventList = new EventList<SpawnPoint>();
            foreach (SpawnPoint item in spawnPointList)
            {
                eventList.Add(item);
            }

            this.SpawnPointList = eventList;

            this.Team = EnumHelper.ToEnum<UnitTeam>(node.GetAttribute(TeamProperty, false));

            // The prototype unit is stored as a child element named by the inherited
            // EntityKeyword; without one, EnemyToSpawn keeps its current value.
            XmlNode subNode = node.GetChild(EntityKeyword, false);
            if (subNode != null)
            {
                this.EnemyToSpawn = info.LoadFromXml<BaseUnit>(subNode);
            }

            // FirstWaveDelay is read only when info.CheckVersion(151) passes and
            // IncreaseLevelAfterWave only when CheckVersion(158) passes; TryParse keeps the
            // current value if that attribute cannot be parsed.
            if (info.CheckVersion(151))
            {
                this.FirstWaveDelay = float.Parse(node.GetAttribute(FirstWaveDelayProperty, false), CultureInfo.InvariantCulture.NumberFormat);
            }

            if (info.CheckVersion(158))
            {
                int increaseLevelAfterWave;
                if (int.TryParse(node.GetAttribute(IncreaseLevelAfterWaveProperty, false), NumberStyles.Integer, CultureInfo.InvariantCulture, out increaseLevelAfterWave))
                {
                    this.IncreaseLevelAfterWave = increaseLevelAfterWave;
                }
            }
        }

        /// <summary>
        /// Writes every attribute unconditionally, and the prototype is saved as a child of this
        /// node only when it is set.
        /// </summary>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);

            node.AddAttribute(WaveDelayProperty, this.WaveDelay.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(RelativeChildrenProperty, this.RelativeChildren.ToString());
            info.ListToXml(node, SpawnPointListProperty, this.SpawnPointList);
            node.AddAttribute(TeamProperty, this.Team.ToString());

            if (this.EnemyToSpawn != null)
            {
                this.EnemyToSpawn.SaveToXml(node, info);
            }

            node.AddAttribute(FirstWaveDelayProperty, this.FirstWaveDelay.ToString(CultureInfo.InvariantCulture.NumberFormat));
            node.AddAttribute(IncreaseLevelAfterWaveProperty, this.IncreaseLevelAfterWave.ToString(CultureInfo.InvariantCulture));

            return node;
        }

        /// <summary>
        /// Fields are read only in RemoteRequest mode, in exactly the order WriteToStream writes
        /// them: the two delays, RelativeChildren, IncreaseLevelAfterWave, Team as an int, the
        /// spawn points, then the unit list.
        /// </summary>
        public override void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.RemoteRequest)
            {
                this.WaveDelay = reader.ReadSingle();
                this.FirstWaveDelay = reader.ReadSingle();
                this.RelativeChildren = reader.ReadBoolean();
                this.IncreaseLevelAfterWave = reader.ReadInt32();
                this.Team = (UnitTeam)reader.ReadInt32();

                IList<SpawnPoint> spawnPointList = ObjectHelper.ListFromStream<SpawnPoint>(reader, mode);

                EventList<SpawnPoint> list = new EventList<SpawnPoint>();
                foreach (SpawnPoint item in spawnPointList)
                {
                    list.Add(item);
                }

                this.SpawnPointList = list;

                // The list holds zero or one unit; an empty list leaves EnemyToSpawn unchanged.
                IList<BaseUnit> enemyList = ObjectHelper.ListFromStream<BaseUnit>(reader, mode);
                if (enemyList.Count > 0)
                {
                    this.EnemyToSpawn = enemyList[0];
                }
            }
        }

        public override void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.RemoteRequest)
            {
                writer.Write(this.WaveDelay);
                writer.Write(this.FirstWaveDelay);
                writer.Write(this.RelativeChildren);
                writer.Write(this.IncreaseLevelAfterWave);
                writer.Write((int)this.Team);

                ObjectHelper.ListToStream(writer, mode, this.SpawnPointList);
                
                // Wrapping EnemyToSpawn in a list of zero or one items lets a null prototype be
                // sent as an empty list.
                IList<BaseUnit> unitList = new List<BaseUnit>();

                if (this.EnemyToSpawn != null)
                {
                    unitList.Add(this.EnemyToSpawn);
                }

                ObjectHelper.ListToStream(writer, mode, unitList);
            }
        }
        #endregion
    }
}
