/*
 * Client-side reset for lane creep spawners. The server registers a spawner and sends its network
 * id, and each client resolves that id to its local spawner and resets its wave levels.
 */
namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Trigger;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Datatypes;
    using Delta.Graphics.Input.Touch;

    /// <summary>
    /// Event, which causes the client to reset the wave levels of a lane creep spawner.
    /// </summary>
    public class ResetWaveLevelsLaneCreepSpawnerEvent : BaseNetworkWithIdEvent
    {
        private LaneCreepSpawner laneCreepSpawner;

        /// <summary>
        /// Chains to the main constructor with null, so nothing is registered for a received event.
        /// </summary>
        public ResetWaveLevelsLaneCreepSpawnerEvent() : this(null)
        {

        }

        public ResetWaveLevelsLaneCreepSpawnerEvent(LaneCreepSpawner setLaneCreepSpawner)
        {
            this.laneCreepSpawner = setLaneCreepSpawner;

            if (this.laneCreepSpawner == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(this.laneCreepSpawner);
            this.NetworkIdList.Add(this.laneCreepSpawner.NetworkId);
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            // The server only sends this event; its own Execute does nothing.
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            // Index 0 is the only id the constructor ever adds.
            this.laneCreepSpawner = MultiplayerSystem.Instance.ObjectManager.Get<LaneCreepSpawner>(this.NetworkIdList[0]);

            // With no spawner for that id on this client, nothing is reset.
            if (this.laneCreepSpawner != null)
            {
                this.laneCreepSpawner.ResetWaveLevels();
            }
        }
    }
}
