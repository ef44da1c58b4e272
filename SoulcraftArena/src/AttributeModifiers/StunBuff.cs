#region Using Statements

using System;

using SoulcraftArena.Entities.Units;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;

#endregion

namespace SoulcraftArena.AttributeModifiers
{
    /// <summary>
    /// A buff that stuns a unit.
    /// </summary>
    public class StunBuff : BaseBuff
    {
        #region Constants

        #endregion

        #region Private Fields

        /// <summary>
        /// Makes sure DeactivateStun runs once per buff, not on every stat recalculation.
        /// </summary>
        private bool deactivatedStunnableSkills;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [is buff from server].
        /// </summary>
        /// <value><c>true</c> if [is buff from server]; otherwise, <c>false</c>.</value>
        public bool IsBuffFromServer { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the <see cref="StunBuff"/> class.
        /// </summary>
        public StunBuff()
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
            // Clients never stun on their own; they wait for the server's stun buff.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client) return false; //they will be stunned by the server
            
            if (target != null)
            {
                if (target.StatProperties.HasBuff(BuffType.StunImmune) || 
                    target.StatProperties.HasBuff(BuffType.GrowdControlImmune))
                {
                    return false;
                }
            }

            // Broadcasts the stun with its duration and position. A null target gets past the
            // check above but fails here.
            StunEvent stunEvent = new StunEvent(target, Duration.Value ,target.Position);
            MultiplayerSystem.Instance.EventManager.AddSendEvent(stunEvent);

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
                    // Answers a Type query with Stun, so conditions can match a stun buff by its
                    // kind.
                    return operation.ConditionValue.Fulfills(BuffType.Stun, operation.CheckType);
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

            properties.AddBuffFlag(BuffType.Stun);

            // Deactivate all active stunnable buffs
            if (!deactivatedStunnableSkills)
            {
                // Set before the Target check, so when Target is still null the skills are never
                // deactivated later.
                deactivatedStunnableSkills = true;
                if (Target != null)
                {
                    Target.SkillSystem.DeactivateStun();
                }
            }
        }

        #endregion
    }
}
