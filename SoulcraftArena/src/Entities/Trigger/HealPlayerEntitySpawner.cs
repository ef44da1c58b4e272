/*
 * Spawns a single heal pickup at the spawner's position, then waits until it is picked up and
 * `SpawnDelay` seconds have passed before placing it again. `Tick` runs a small state machine. The
 * timer only advances while no unpicked entity is on the field. Once the delay is reached, one
 * tick raises `isSpawning` and the next tick calls `Spawn`. `Spawn` places the `HealEntityToSpawn`
 * object itself and does not copy it. On a server it also sends the spawn and add events to
 * clients. XML and world-stream methods store the delay together with the template entity.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using Delta;
using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer.Events;
using Soulcraft.Entities.Environment;
using SoulcraftArena.Entities.Units;
using System.Runtime.CompilerServices;
using Delta.Audio;
using SoulcraftArenaServerDatatypes;
using Delta.UserInterface;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using Delta.Rendering.Basics.Drawing;

namespace SoulcraftArena.Entities.Trigger
{
    [Preserve(AllMembers = true)]
    public class HealPlayerEntitySpawner : BaseTrigger
    {
        #region ConstStrings

        private const string spawnDelayProperty = "SpawnDelay";

        #endregion
        #region Properties


        [Browsable(true)]
        [Category("Trigger")]
        [Description("How long it takes until the next HealPLayerEnity spawns [in seconds]")]
        public float SpawnDelay { get; set; }

        [Browsable(true)]
        [Category("Trigger")]
        [Description("Heal entity to spawn with this lane creep spawner")]
        public HealPlayerEntity HealEntityToSpawn { get; set; }


        #endregion

        #region Vars

        /// <summary>
        /// Seconds counted toward `SpawnDelay`. It is reset to 0 whenever the spawner is inactive
        /// or has no level, and again by every `Spawn`.
        /// </summary>
        private float timeSinceLastHealEntity;
        /// <summary>
        /// True between the tick that finds the delay elapsed and the tick that places the entity,
        /// so spawning always lags the delay by one tick.
        /// </summary>
        private bool isSpawning;

        /// <summary>
        /// The entity last placed by `Spawn`. While it exists and `IsPickedUp` is false, `Tick`
        /// neither counts time nor spawns.
        /// </summary>
        private HealPlayerEntity spawnedHealPlayerEntity;

        #endregion

        #region Constructor

        public HealPlayerEntitySpawner() : this(Vector.Zero, null) { }

        public HealPlayerEntitySpawner(Vector position, TriggerAction action) : base(position, action)
        {
            // Spawners start inactive, so `Tick` keeps the timer at zero until something sets
            // `IsActive`. The default delay is 20 seconds.
            this.IsActive = false;
            this.SpawnDelay = 20;
        }

        #endregion

        #region Methods

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            if (this.HealEntityToSpawn != null)
            {
                // The template is preloaded here with `ClientAddToLevel` cleared. `Spawn` sets it
                // back to true on the server when the entity is actually placed.
                this.HealEntityToSpawn.GetPreloadData(data);
                this.HealEntityToSpawn.LoadResources();
                this.HealEntityToSpawn.ClientAddToLevel = false;
            }
        }

        public override void Tick()
        {
            if (!this.IsActive || this.ParentLevel == null)
            {
                this.timeSinceLastHealEntity = 0;
                return;
            }

            // Example: a heal entity lying unclaimed keeps `Tick` returning here, so the 20-second
            // countdown only begins after a player picks it up.
            if (!isSpawning && spawnedHealPlayerEntity != null && !spawnedHealPlayerEntity.IsPickedUp)
            {
                return;
            }

            if (timeSinceLastHealEntity < SpawnDelay && !isSpawning)
            {
                timeSinceLastHealEntity += Delta.Engine.Time.TickDelta;
                return;
            }

            // The first tick past the delay only raises the flag and skips the spawn. The
            // following tick takes the else branch.
            if (!isSpawning)
            {
                isSpawning = true;
            }
            else
            {
                if(HealEntityToSpawn != null)
                {
                    // Clients pass `direct` as false, so they only add the entity to the level
                    // when they are also the server, because `Spawn` ORs the two conditions.
                    Spawn(HealEntityToSpawn, !Multiplayer.MultiplayerSystem.IsClient);
                    if (Multiplayer.MultiplayerSystem.IsServer)
                        Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new AddToLevelEvent(spawnedHealPlayerEntity));
                }
                
                // `isSpawning` stays true if there was no template to place, so later ticks keep
                // retrying here instead of counting time.
                if (spawnedHealPlayerEntity != null && !spawnedHealPlayerEntity.IsPickedUp)
                {
                    isSpawning = false;
                }
            }

            base.Tick();
        }

        public void Spawn(HealPlayerEntity healEntity, bool direct)
        {
            spawnedHealPlayerEntity = healEntity;
            spawnedHealPlayerEntity.HealPlayerEntitySpawner = this;
            spawnedHealPlayerEntity.IsActive = true;
            spawnedHealPlayerEntity.IsPickedUp = false;
            spawnedHealPlayerEntity.Position = Position;

            // The non-short-circuit `|` evaluates both operands. The entity is added when this is
            // the server or the caller asked for a direct add.
            if (Multiplayer.MultiplayerSystem.IsServer | direct)
                this.ParentLevel.Add(spawnedHealPlayerEntity);

            if (Multiplayer.MultiplayerSystem.IsServer)
            {
                Multiplayer.MultiplayerSystem.Instance.EventManager.AddSendEvent(new SpawnHealPlayerEntitySpawnerEvent(spawnedHealPlayerEntity, this, spawnedHealPlayerEntity.Position, Direction));
                spawnedHealPlayerEntity.ClientAddToLevel = true;
            }
            timeSinceLastHealEntity = 0;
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

                // Debug view: a unit-radius outline at the spawn position, drawn only when this
                // type passes the `VisibleDebugTypes` filter.
                Sphere.DrawOutline(Position, 1, Color.White);
            }

        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // The delay is parsed with the invariant culture, matching how `SaveToXml` writes it,
            // so a comma-decimal locale still reads "20.5".
            SpawnDelay = float.Parse(node.GetAttribute(HealPlayerEntitySpawner.spawnDelayProperty, false), System.Globalization.CultureInfo.InvariantCulture.NumberFormat);;

            XmlNode child = node.GetChild(BaseEntity.EntityKeyword, false);

            if(child != null)
            {
                HealEntityToSpawn = info.LoadFromXml<HealPlayerEntity>(child);
                // A loaded template always starts as not picked up, so the first `Spawn` is not
                // suppressed by a saved pickup state.
                HealEntityToSpawn.IsPickedUp = false;
            }
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode thisNode = base.SaveToXml(parentNode, info);

            // The template entity is saved as a child of this spawner's node, which is where
            // `LoadFromXml` looks for it.
            thisNode.AddAttribute(spawnDelayProperty, SpawnDelay.ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));

            if (HealEntityToSpawn != null)
            {
                HealEntityToSpawn.SaveToXml(thisNode, info);
            }


            return thisNode;
        }

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The delay and template are only exchanged in `World` mode. Other modes carry just
            // the base trigger data.
            if (mode == ReadWriteMode.World)
            {
                writer.Write(SpawnDelay);

                // A flag after SpawnDelay tells ReadFromStream whether an entity follows, as a
                // spawner loaded without a heal entity child has none.
                writer.Write(HealEntityToSpawn != null);
                if (HealEntityToSpawn != null)
                {
                    HealEntityToSpawn.WriteToStream(writer, mode);
                }
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.World)
            {
                SpawnDelay = reader.ReadSingle();

                // A sent entity becomes a new template placed on the spawner's current position.
                if (reader.ReadBoolean())
                {
                    HealEntityToSpawn = new HealPlayerEntity();
                    HealEntityToSpawn.ReadFromStream(reader, mode);
                    HealEntityToSpawn.Position = Position;
                }
            }
        }
        #endregion
    }

}
