/*
 * Tells clients to reset the wave levels of one jungle creep spawner. The server-side constructor
 * registers the spawner and stores its network id; on the client that id is looked up again and
 * ResetWaveLevels is called.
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
    /// Event, which causes the client to reset the wave levels of a jungle creep spawner.
    /// </summary>
    public class ResetWaveLevelsJungleCreepSpawnerEvent : BaseNetworkWithIdEvent
    {
        private JungleCreepSpawner jungleCreepSpawner;

        /// <summary>
        /// Receiving form; with a null spawner no id is recorded.
        /// </summary>
        public ResetWaveLevelsJungleCreepSpawnerEvent() : this(null)
        {

        }

        public ResetWaveLevelsJungleCreepSpawnerEvent(JungleCreepSpawner setJungleCreepSpawner)
        {
            this.jungleCreepSpawner = setJungleCreepSpawner;

            if (this.jungleCreepSpawner == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(this.jungleCreepSpawner);
            this.NetworkIdList.Add(this.jungleCreepSpawner.NetworkId);
        }

        /// <summary>
        /// Execute the Event and do whatever is needed.
        /// </summary>
        public override void Execute()
        {
            if (!MultiplayerSystem.IsClient)
            {
                return;
            }

            // Resolves the client's own spawner object from the id instead of using the field the
            // constructor set.
            this.jungleCreepSpawner = MultiplayerSystem.Instance.ObjectManager.Get<JungleCreepSpawner>(this.NetworkIdList[0]);

            // An id unknown on this client leaves the event without effect.
            if (this.jungleCreepSpawner != null)
            {
                this.jungleCreepSpawner.ResetWaveLevels();
            }
        }
    }
}
