namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;
    using Entities.Units;
    using Entities.Units.Player;
    using Helpers;
    using Skills;
    using SoulcraftArenaServerDatatypes;

    /// <summary>
    ///     Client send skill activate event.
    /// </summary>
    public class ClientSkillActivateEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        ///     The skill slot type.
        /// </summary>
        private SkillSlotType skillSlotType;

        /// <summary>
        ///     The skill target.
        /// </summary>
        private BaseUnit skillTarget;

        /// <summary>
        ///     The direction.
        /// </summary>
        private float direction;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientSkillActivateEvent" /> class.
        /// </summary>
        public ClientSkillActivateEvent()
            : this(SkillSlotType.All, null, 0f)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ClientSkillActivateEvent" /> class.
        /// </summary>
        /// <param name="skillSlotType">
        ///     The skill slot type.
        /// </param>
        /// <param name="skillTarget">
        ///     The skill target.
        /// </param>
        /// <param name="setDirection">
        ///     The direction.
        /// </param>
        public ClientSkillActivateEvent(SkillSlotType skillSlotType, BaseUnit skillTarget, float setDirection)
        {
            // Only the slot, the direction and the target's network id reach the receiver; the
            // BaseUnit reference itself is never written to the stream.
            this.skillSlotType = skillSlotType;
            this.skillTarget = skillTarget;

            this.direction = setDirection;

            // With no target the id list stays empty, and Execute then clears the player's target.
            if (skillTarget != null)
            {
                // The target is registered before its NetworkId is read, because the receiver
                // looks it up through ObjectManager by that id.
                MultiplayerSystem.Instance.ObjectManager.Register(skillTarget);
                this.NetworkIdList.Add(skillTarget.NetworkId);
            }
        }

        /// <summary>
        ///     The execute.
        /// </summary>
        public override void Execute()
        {
            // The client that sent the event picks its own player, so only the server or a TV-mode
            // server acts on it.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server
                || MultiplayerSystem.Instance.EventManager.TvModeServer)
            {
                BasePlayer player = MultiplayerSystem.Instance.GetPlayer(this.Client);
                if (player == null)
                {
                    return;
                }

                BasePlayer activePlayer = player.ActivePlayerUnit;
                int slotIndex = (int)this.skillSlotType;
                // The slot type is cast straight to an index, so its numeric values must match the
                // positions in SkillSystem.Skills; out-of-range or empty slots are ignored.
                if (slotIndex >= 0
                    && slotIndex < activePlayer.SkillSystem.Skills.Length
                    && activePlayer.SkillSystem.Skills[slotIndex] != null
                    && activePlayer.SkillSystem.Skills[slotIndex].CanActivate)
                {
                    // An empty id list means no target, and TargetUnit is then set to null.
                    BaseUnit unit = this.NetworkIdList.Count > 0
                                        ? MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(
                                            this.NetworkIdList[0])
                                        : null;

                    // send targeting to all
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                        new SetTargetUnitEvent(activePlayer, unit));

                    // The target is set before Activate, so the skill sees the chosen unit when it
                    // runs.
                    activePlayer.TargetUnit = unit;
                    // The direction travels as an angle and becomes a direction vector only here.
                    activePlayer.SkillSystem.Skills[slotIndex].Activate(false, AngleHelper.DirectionFromAngle(this.direction));
                }
            }
        }

        /// <summary>
        /// The write to stream.
        /// </summary>
        /// <param name="writer">
        /// The writer.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // The slot type takes one byte, so its values must stay within 0 to 255;
            // ReadFromStream must read the fields in this same order.
            writer.Write((byte)this.skillSlotType);
            writer.Write(this.direction);
        }

        /// <summary>
        /// The read from stream.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="mode">
        /// The mode.
        /// </param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.skillSlotType = (SkillSlotType)reader.ReadByte();
            this.direction = reader.ReadSingle();
        }
    }
}
