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
    /// Event, which causes the client to prepare a skill.
    /// </summary>
    public class ServerPrepareSkillEvent : BasePostionalNetworkEventWithId
    {
        private ActiveSkill skillToActivate;
        private byte skillActionIndex;
        private float direction;

        /// <summary>
        /// Parameterless constructor for reading from a stream.
        /// </summary>
        public ServerPrepareSkillEvent() : this(null, Vector.Zero, 0, 0)
        {

        }

        public ServerPrepareSkillEvent(ActiveSkill skillToActivate, Vector position, byte skillActionIndex, float setDirection)
        {
            this.skillToActivate = skillToActivate;
            this.skillActionIndex = skillActionIndex;
            this.direction = setDirection;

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

            // The skill also needs a caster before it can be prepared.
            if (this.skillToActivate != null && this.skillToActivate.Caster != null)
            {
                this.skillToActivate.MainSkillActionContainer.ForceSkillActionIndex(skillActionIndex, false);
                // The direction is sent as an angle and turned back into a vector here.
                this.skillToActivate.Prepare(true, AngleHelper.DirectionFromAngle(direction));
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
            
            writer.Write(this.skillActionIndex);
            // Direction follows the action index; the reader must use the same order.
            writer.Write(this.direction);
        }

        /// <summary>
        /// Reads from stream.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="mode">The mode.</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            this.skillActionIndex = reader.ReadByte();
            this.direction = reader.ReadSingle();
        }
    }
}
