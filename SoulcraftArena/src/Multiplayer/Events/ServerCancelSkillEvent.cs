namespace SoulcraftArena.Multiplayer.Events
{
    using SoulcraftArena.Entities.Trigger;
    using SoulcraftArena.Entities.Units;
    using SoulcraftArena.Entities.Units.Player;
    using SoulcraftArena.Helpers;
    using SoulcraftArena.Skills;
    using SoulcraftArenaServerDatatypes;
    using System.IO;
    using Delta.Utilities.Helpers;
    using Delta.Utilities.Datatypes;
    using Delta.Graphics.Input.Touch;

    /// <summary>
    /// Event, which causes the client to cancel a skill.
    /// </summary>
    public class ServerCancelSkillEvent : BasePostionalNetworkEventWithId
    {
        private ActiveSkill skillToActivate;
        private byte skillActionIndex;

        /// <summary>
        /// Parameterless constructor for reading from a stream.
        /// </summary>
        public ServerCancelSkillEvent() : this(null, Vector.Zero, 0)
        {

        }

        public ServerCancelSkillEvent(ActiveSkill skillToActivate, Vector position, byte skillActionIndex)
        {
            this.skillToActivate = skillToActivate;
            this.skillActionIndex = skillActionIndex;

            // No position needed, when the caster is a player, because the client MUST know where the player is.
            if (skillToActivate == null || skillToActivate.Caster is BasePlayer)
            {
                this.ActivateDistanceCheck = false;
            }
            else
            {
                this.ActivateDistanceCheck = true;
                this.EventPosition = position;
            }

            if (skillToActivate == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(skillToActivate);
            this.NetworkIdList.Add(skillToActivate.NetworkId);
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

            this.skillToActivate = MultiplayerSystem.Instance.ObjectManager.Get<ActiveSkill>(this.NetworkIdList[0]);

            if (this.skillToActivate != null)
            {
                // Passing false here, unlike activation, selects the action without what true
                // triggers there.
                this.skillToActivate.MainSkillActionContainer.ForceSkillActionIndex(skillActionIndex, false);
                // The skill is cancelled after the action index is forced, so the cancel applies
                // to the action the server used.
                this.skillToActivate.Cancel(true);
            }
        }

        /// <summary>
        /// Writes to stream.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="mode">The mode.</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            
            // Only the action index is sent; position and id come from the base class.
            writer.Write(this.skillActionIndex);
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            
            // Read order matches the write order.
            this.skillActionIndex = reader.ReadByte();
        }
    }
}
