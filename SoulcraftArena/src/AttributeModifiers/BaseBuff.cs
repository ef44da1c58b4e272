/*
 * Adds a timed lifetime to attribute modifiers. Activation starts a countdown from Duration. Each
 * Tick while active reapplies the buff's values to the target's stat properties and ends the buff
 * when the countdown runs out. It also combines condition checks so that a buff matches only when
 * every condition holds, and it adds the duration to saving, cloning and streaming.
 */
using System.Collections.Generic;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Skills;
using Delta.Engine;
using System.IO;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.AttributeModifiers
{
    public abstract class BaseBuff : AttributeModifier
    {
        #region Attributes

        private const string DurationProperty = "Duration";

        public ParameterValue Duration
        {
            get;
            set;
        }

        public float RemainingTime
        {
            get;
            protected set;
        }

        #endregion

        #region Methods

        public BaseBuff(ParameterValue setDuration, ParameterValue setModifier)
            : base(setModifier)
        {
            Duration = setDuration;

            // NetworkId starts at -1 and Sync at None in both constructors.
            NetworkId = -1;
            Sync = SyncMode.None;
        }

        public BaseBuff()
        {
            Duration = new ParameterValue();

            NetworkId = -1;
            Sync = SyncMode.None;
        }

        public override bool Activate(BaseUnit target)
        {
            if (base.Activate(target))
            {
                // The countdown starts only after the base activation succeeded, so a target that
                // ignores buffs leaves RemainingTime unchanged.
                RemainingTime = Duration.Value;
                return true;
            }

            return false;
        }

        public override void Tick()
        {
            base.Tick();

            if (IsActive)
            {
                if (Target != null)
                {
                    // Values are applied on every tick while active, before the expiry check, so
                    // the tick on which the buff expires still applies them.
                    ApplyValues(Target.StatProperties);
                }

                // A Duration of zero or less never counts down, so such a buff lasts until
                // Deactivate is called elsewhere. For example, Duration 2 with a TickDelta of 0.5
                // goes 1.5, 1.0, 0.5, 0 and deactivates on the fourth tick.
                if (Duration.Value > 0)
                {
                    RemainingTime -= Time.TickDelta;

                    if (RemainingTime <= 0)
                    {
                        Deactivate();
                    }
                }
            }
        }

        /// <summary>
        /// Empty here; subclasses add their contribution to the target's stat properties.
        /// </summary>
        public virtual void ApplyValues(StatProperties properties)
        {

        }

        public override bool FulfillsConditions(IList<BuffConditionOperation> operations)
        {
            // Every operation must hold; an empty list returns true, while the base modifier
            // returns false.
            foreach (var operation in operations)
            {
                if (!FulFillsCondition(operation))
                {
                    return false;
                }
            }

            return true;
        }

        protected virtual bool FulFillsCondition(BuffConditionOperation operation)
        {
            // Parameter names not handled here return false, so subclasses ask this method first
            // and then check their own names.
            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.BuffType:
                    return operation.ConditionValue.Fulfills(this.GetType(), operation.CheckType);
                case BuffConditionParameterName.Duration:
                    return operation.ConditionValue.Fulfills(Duration.Value, operation.CheckType);
                case BuffConditionParameterName.Modifier:
                    return operation.ConditionValue.Fulfills(Modifier.Value, operation.CheckType);
                case BuffConditionParameterName.SkillSlotType:
                    return operation.ConditionValue.Fulfills(SourceSkillSlotType, operation.CheckType);
                case BuffConditionParameterName.CasterIsTarget:
                    // Compares whether the caster and the target are the same unit reference.
                    return operation.ConditionValue.Fulfills(Caster == Target, operation.CheckType);
            }

            return false;
        }

        public override void SetupParameters(ComponentProperties componentProperties)
        {
            base.SetupParameters(componentProperties);

            // Duration is resolved and multiplied the same way as the Modifier, but with the
            // duration multiplier.
            Duration.Value = componentProperties.GetMultiplier(ParameterValue.GetValue(Duration, componentProperties), ComponentMultiplierType.Duration);
        }

        public override AttributeModifier Clone()
        {
            BaseBuff clone = base.Clone() as BaseBuff;

            clone.Duration = Duration.Clone() as ParameterValue;
            // RemainingTime is copied, so a clone of a running buff keeps its countdown position
            // until Activate resets it.
            clone.RemainingTime = RemainingTime;

            return clone;
        }

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode buffNode = base.SaveToXml(parentNode, info);

            buffNode.AddAttribute(DurationProperty, Duration.ToString());

            return buffNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            // Like Modifier, Duration is replaced by a freshly parsed value.
            Duration = ParameterValue.Parse(node.GetAttribute(DurationProperty));
        }

        public override void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteComponentParamsToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Duration.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public override void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadComponentParamsFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Duration.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        #region Multiplayer

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // In multiplayer state mode the stream holds NetworkId and Modifier from the base,
            // then Duration; the reader must follow the same order.
            base.WriteToStream(writer, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Duration.WriteToStream(writer, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            switch (mode)
            {
                case (ReadWriteMode.AsMultiplayerState):
                    Duration.ReadFromStream(reader, ReadWriteMode.AsMultiplayerState);
                    break;
                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
