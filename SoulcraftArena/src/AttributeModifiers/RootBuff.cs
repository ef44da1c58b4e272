#region Using Statements

using System;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that roots a unit.
    /// </summary>
    public class RootBuff : BaseBuff
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [is buff from server].
        /// </summary>
        /// <value><c>true</c> if [is buff from server]; otherwise, <c>false</c>.</value>
        public bool IsBuffFromServer { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="RootBuff"/> class.
        /// </summary>
        public RootBuff()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Activates this modifier on the given target.
        /// </summary>
        /// <returns>true if this instance was activated; otherwise, false.</returns>
        public override bool Activate(BaseUnit target)
        {
            // Buffs sent by the server apply directly, without the immunity checks or a new event.
            if (IsBuffFromServer) return base.Activate(target);
            // Clients never root on their own; they wait for the server's root buff.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client) return false; //they will be rooted by the server

            if(target != null)
            {
                // Stun immunity also blocks roots, as does crowd-control immunity.
                if (target.StatProperties.HasBuff(BuffType.StunImmune) ||
                    target.StatProperties.HasBuff(BuffType.GrowdControlImmune))
                {
                    return false;
                }
            }
            
            // Broadcasts the root with its duration and the target's current position. A null
            // target gets past the check above but fails here.
            RootEvent rootEvent = new RootEvent(target, Duration.Value, target.Position);
            MultiplayerSystem.Instance.EventManager.AddSendEvent(rootEvent);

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
                    // Answers a Type query with Root, so conditions can match a root buff by its
                    // kind.
                    return operation.ConditionValue.Fulfills(BuffType.Root, operation.CheckType);
            }

            return false;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Applies the stat modifications this modifier has to the given properties.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public override void ApplyValues(StatProperties properties)
        {
            base.ApplyValues(properties);

            // Sets the Root flag on every stat recalculation while the buff is active.
            properties.AddBuffFlag(BuffType.Root);
        }

        #endregion
    }
}
