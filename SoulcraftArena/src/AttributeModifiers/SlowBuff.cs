#region Using Statements

using System;

using SoulcraftArena.Entities.Units;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that slows a unit.
    /// </summary>
    public class SlowBuff : BaseBuff
    {
        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="SlowBuff"/> class.
        /// </summary>
        public SlowBuff()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activates this modifier on the given target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>true if this instance was activated; otherwise, false.</returns>
        public override bool Activate(BaseUnit target)
        {
            if (target != null)
            {
                // Either slow immunity or crowd-control immunity blocks the slow. Unlike stun,
                // root and silence, it is applied locally with no server event.
                if (target.StatProperties.HasBuff(BuffType.SlowImmune) || target.StatProperties.HasBuff(BuffType.GrowdControlImmune))
                {
                    return false;
                }
            }
            return base.Activate(target);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Checks the given condition.
        /// </summary>
        /// <param name="operation">The operation for fulfilling the condition.</param>
        /// <returns>true if condition was fulfilled.</returns>
        protected override bool FulFillsCondition(BuffConditionOperation operation)
        {
            if (base.FulFillsCondition(operation)) return true;

            switch (operation.ParameterName)
            {
                case BuffConditionParameterName.Type:
                    // Answers a Type query with Slow, so conditions can match a slow buff by its
                    // kind.
                    return operation.ConditionValue.Fulfills(BuffType.Slow, operation.CheckType);
            }

            return false;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Applies the status modifications this modifier has to the given properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public override void ApplyValues(StatProperties properties)
        {
            base.ApplyValues(properties);

            properties.AddBuffFlag(BuffType.Slow);
            // Negated, so a Modifier of 0.3 adds a -0.3 movement speed multiplier.
            properties.AddStatMultiplier(StatType.MovementSpeed, -Modifier.Value);
        }

        #endregion
    }
}
