/*
 * Tells clients to activate a skill the server activated. The constructor registers the skill,
 * records its id, and copies the skill's activation data into a byte array at creation time. The
 * stream then carries the action index, projectile id, direction angle and the length-prefixed
 * copy. On the client the skill is looked up by id, forced to the action index, fed the copied
 * data, given the projectile id and activated in the sent direction.
 */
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
    /// Event, which causes the client to activate a skill.
    /// </summary>
    public class ServerActivateSkillEvent : BasePostionalNetworkEventWithId
    {
        private ActiveSkill skillToActivate;
        private byte skillActionIndex;

        private int projectileId;

        /// <summary>
        /// Copy of the skill's activation data, so changes to the skill after construction do not
        /// alter what clients receive.
        /// </summary>
        private byte[] activationDataBytes;

        /// <summary>
        /// An angle, turned into a direction vector only on the client.
        /// </summary>
        private float direction;

        public ServerActivateSkillEvent() : this(null, Vector.Zero, 0, 0, 0)
        {

        }

        public ServerActivateSkillEvent(ActiveSkill skillToActivate, Vector position, byte skillActionIndex, float setDirection, int projectileId)
        {
            this.skillToActivate = skillToActivate;
            this.skillActionIndex = skillActionIndex;
            this.projectileId = projectileId;
            this.direction = setDirection;

            // No position needed, when the caster is a player, because the client MUST know where the player is.
            if (skillToActivate == null || skillToActivate.Caster is BasePlayer)
            {
                this.ActivateDistanceCheck = false;
            }
            else
            {
                // For a non-player caster the position is stored on the event and the distance
                // check is enabled; player casters skip both.
                this.ActivateDistanceCheck = true;
                this.EventPosition = position;
            }

            if (skillToActivate == null)
            {
                return;
            }

            MultiplayerSystem.Instance.ObjectManager.Register(skillToActivate);
            this.NetworkIdList.Add(skillToActivate.NetworkId);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryWriter memoryWriter = new BinaryWriter(memoryStream);

                skillToActivate.WriteActivationDataToStream(memoryWriter);

                // Rewinds to the start so the whole copy is read back; left at the end, ReadBytes
                // would return nothing.
                memoryStream.Position = 0;

                BinaryReader memoryReader = new BinaryReader(memoryStream);
                // Uses the stream's total length, so everything WriteActivationDataToStream
                // produced is copied.
                this.activationDataBytes = memoryReader.ReadBytes((int)memoryStream.Length);
            }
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
                // The action index is forced before the activation data is read and the skill is
                // activated.
                this.skillToActivate.MainSkillActionContainer.ForceSkillActionIndex(skillActionIndex, true);

                try
                {
                    using (MemoryStream memoryStream = new MemoryStream(this.activationDataBytes))
                    {
                        BinaryReader memoryReader = new BinaryReader(memoryStream);
                        this.skillToActivate.ReadActivationDataFromStream(memoryReader);
                    }
                }
                catch (EndOfStreamException)
                {
                    // Data that runs short is only logged; the skill is still activated below with
                    // whatever was read.
                    Log.Warning("EndOfStreamException when activating the skill: " + this.skillToActivate.Name);
                }

                this.skillToActivate.CurrentProjectileId = this.projectileId;
                // The angle is converted to a direction vector here.
                this.skillToActivate.Activate(true, AngleHelper.DirectionFromAngle(direction));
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
            writer.Write(this.projectileId);
            writer.Write(this.direction);
            // The length prefix tells ReadFromStream how many bytes belong to the activation data;
            // fields are written in the same order they are read.
            writer.Write(this.activationDataBytes.Length);
            writer.Write(this.activationDataBytes);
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
            this.projectileId = reader.ReadInt32();
            this.direction = reader.ReadSingle();

            int activationDataBytesLength = reader.ReadInt32();
            // BinaryReader.ReadBytes returns fewer bytes than requested when the stream ends
            // early.
            this.activationDataBytes = reader.ReadBytes(activationDataBytesLength);
        }
    }
}
