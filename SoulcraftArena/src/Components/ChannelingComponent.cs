/*
 * Runs a list of child components while the caster channels, and stops or restarts them when the
 * channel is interrupted. Activate passes this component's ComponentProperties to each child,
 * activates it and records the caster's health. Each later Tick looks for an interruption: stun or
 * root, a button or stick input, or a health drop when TakeDamage is set. It then either
 * deactivates everything (CancelSkill) or reactivates the DelayComponent children (ResetTimer);
 * otherwise it ticks the children. Children always receive this component's properties before
 * being activated, ticked, deactivated or preloaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;
using System.IO;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;

namespace SoulcraftArena.Components
{
    [Obsolete("For channeling stuff, use Preactivation of skills or Target components with AnyActionFilter. This component will be removed in version 0.9!", false)]
    public class ChannelingComponent : BaseComponent
    {
        private const string ComponentListKeyword = "ComponentList";
        private const string DeactiveButtonKeyword = "DeactiveButton";
        private const string UseAllButtonsKeyword = "UseAllButtons";
        private const string TakeDamageKeyword = "TakeDamage";
        private const string CancelSkillKeyword = "CancelSkill";
        private const string ResetTimerKeyword = "ResetTimer";

        /// <summary>
        /// Cleared only when CancelSkill ends the channel. While false, children are no longer
        /// ticked.
        /// </summary>
        public bool IsChanneling;
        public IList<BaseComponent> ComponentList { get; set; }
        public Engine.GameInputAction DeactivateButton { get; set; }
        public ParameterBoolean UseAllButtons { get; set; }
        public ParameterBoolean TakeDamage { get; set; }

        /// <summary>
        /// Reset to false on each Activate, so input still held from starting the skill can't
        /// cancel it until one frame without input has passed.
        /// </summary>
        public bool CanCancel; //can cancel if he has not pressed button recently when he can cancel
        /// <summary>
        /// Caster health seen at Activate or at the last Tick with TakeDamage set; any drop below
        /// it counts as an interruption.
        /// </summary>
        public float UnitHealth;
        public ParameterBoolean CancelSkill;
        public ParameterBoolean ResetTimer;
        /// <summary>
        /// Set by Activate and cleared by Deactivate.
        /// </summary>
        public bool IsActive;
        /// <summary>
        /// Makes the first Tick after Activate return at once, before any input or health checks.
        /// </summary>
        public bool FirstActivation;

        public ChannelingComponent()
        {
            this.ComponentList = new List<BaseComponent>();
            this.IsChanneling = true;
            this.CanCancel = false;
            this.IsActive = true;
            this.FirstActivation = true;
            this.UseAllButtons = new ParameterBoolean();
            this.TakeDamage = new ParameterBoolean();
            this.CancelSkill = new ParameterBoolean();
            this.ResetTimer = new ParameterBoolean();
        }

        #region Public Methods
        public override void Activate()
        {
            foreach (BaseComponent component in this.ComponentList)
            {
                component.ComponentProperties = this.ComponentProperties;
                component.Activate();
            }
            this.CanCancel = false;
            this.IsChanneling = true;
            // A caster must be present, because its health is read directly as the baseline for
            // damage checks.
            this.UnitHealth = this.ComponentProperties.GetUnit(ComponentUnitType.Caster).Health;
            this.IsActive = true;
            this.FirstActivation = true;
        }

        public override void Tick()
        {
            bool pressedSomething = false;

            if (FirstActivation)
            {
                this.FirstActivation = false;
                return;
            }

            // The stun and root check runs only for casters that are BasePlayer; other casters
            // skip it.
            BasePlayer caster = this.ComponentProperties.GetUnit(ComponentUnitType.Caster) as BasePlayer;
            if (caster != null)
            {
                if (caster.StatProperties.HasBuff(BuffType.Stun) || caster.StatProperties.HasBuff(BuffType.Root))
                {
                    // CancelSkill takes precedence over ResetTimer. The stun or root test repeats
                    // on every Tick while it lasts, so ResetTimer keeps restarting the delays
                    // until the effect ends.
                    if (this.CancelSkill.GetValue(this.ComponentProperties, false))
                    {
                        this.IsChanneling = false;
                        this.Deactivate();
                    }
                    else if (this.ResetTimer.GetValue(this.ComponentProperties, false))
                    {
                        foreach (BaseComponent component in this.ComponentList)
                        {
                            DelayComponent delayComponent = component as DelayComponent;
                            if (delayComponent != null)
                            {
                                delayComponent.Activate();
                            }
                        }
                    }
                }
            }

            //Watch if a button was presst recently
            if (this.UseAllButtons.GetValue(this.ComponentProperties, false))
            {
                // Every GameInputAction is polled, so any bound action counts as an interruption.
                foreach (Engine.GameInputAction action in Enum.GetValues(typeof(Engine.GameInputAction)))
                {
                    if (Engine.InputHelper.Check(action))
                    {
                        pressedSomething = true;
                    }
                }
                Point stick = Engine.InputHelper.GetStick(Engine.GameStickAction.MovementPrimary);
                // Any non-zero deflection of the primary movement stick counts too, on either
                // axis.
                if (stick.X != 0f || stick.Y != 0f)
                {
                    pressedSomething = true;
                }

            }
            else
            {
                // Without UseAllButtons, only the configured DeactivateButton counts.
                pressedSomething = Engine.InputHelper.Check(this.DeactivateButton);
            }

            if (this.TakeDamage.GetValue(this.ComponentProperties, false))
            {
                // Health is compared with the previous snapshot and then re-snapshotted, so each
                // drop counts once. For example, 100 to 90 interrupts on that Tick, and staying at
                // 90 does not.
                if (this.ComponentProperties.GetUnit(ComponentUnitType.Caster).Health < this.UnitHealth)
                {
                    pressedSomething = true;
                }
                this.UnitHealth = this.ComponentProperties.GetUnit(ComponentUnitType.Caster).Health;
            }

            //if a button was not pressed at this frame then set canCancel as true
            if (!pressedSomething)
            {
                this.CanCancel = true;
            }

            //if a button is pressed and it still can be cancelled, then it deactivate
            if ((pressedSomething || !this.IsChanneling) && this.CanCancel)
            {
                if (this.CancelSkill.GetValue(this.ComponentProperties, false))
                {
                    this.IsChanneling = false;
                    this.Deactivate();
                }
                else if (this.ResetTimer.GetValue(this.ComponentProperties, false))
                {
                    foreach (BaseComponent component in this.ComponentList)
                    {
                        DelayComponent delayComponent = component as DelayComponent;
                        if (delayComponent != null)
                        {
                            delayComponent.Activate();
                        }
                    }
                }
            }
            else if (this.IsChanneling)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    component.ComponentProperties = this.ComponentProperties;
                    component.Tick();
                }
            }
        }

        public override void Deactivate()
        {
            // The base deactivation runs before the children are deactivated with the shared
            // properties.
            base.Deactivate();

            foreach (BaseComponent component in this.ComponentList)
            {
                component.ComponentProperties = this.ComponentProperties;
                component.Deactivate();
            }
            this.IsActive = false;
        }

        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            if (this.ComponentList != null)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    component.ComponentProperties = this.ComponentProperties;
                    component.GetPreloadData(data);
                }
            }
        }

        #endregion

        #region Public Methods
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            var childNode = base.SaveToXml(parentNode, info);
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            if (this.ComponentList != null)
            {
                // The child list is written only when present; ListFromXml in LoadFromXml rebuilds
                // it from the same keyword.
                info.ListToXml(childNode, ComponentListKeyword, this.ComponentList);
            }
            // The button is stored by its enum name, and LoadFromXml parses it back with
            // Enum.Parse.
            childNode.AddAttribute(DeactiveButtonKeyword, this.DeactivateButton.ToString());
            childNode.AddAttribute(UseAllButtonsKeyword, this.UseAllButtons.ToString());
            childNode.AddAttribute(TakeDamageKeyword, this.TakeDamage.ToString());

            childNode.AddAttribute(CancelSkillKeyword, this.CancelSkill.ToString());
            childNode.AddAttribute(ResetTimerKeyword, this.ResetTimer.ToString());

            return childNode;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            var nbrFormat = NumberFormatInfo.InvariantInfo;
            this.ComponentList = info.ListFromXml<BaseComponent>(node, ComponentListKeyword);
            // A missing or empty attribute leaves DeactivateButton at its current value.
            if (!string.IsNullOrEmpty(node.GetAttribute(DeactiveButtonKeyword)))
            {
                this.DeactivateButton = (Engine.GameInputAction)Enum.Parse(typeof(Engine.GameInputAction), node.GetAttribute(DeactiveButtonKeyword));
            }
            this.UseAllButtons = ParameterBoolean.Parse(node.GetAttribute(UseAllButtonsKeyword));
            this.TakeDamage = ParameterBoolean.Parse(node.GetAttribute(TakeDamageKeyword));
            this.CancelSkill = ParameterBoolean.Parse(node.GetAttribute(CancelSkillKeyword));
            this.ResetTimer = ParameterBoolean.Parse(node.GetAttribute(ResetTimerKeyword));

        }
        #endregion

        #region INetworkData Interface
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // Outside Full mode, only the base part is written; ReadFromStream skips the same
            // fields.
            if (mode != ReadWriteMode.Full)
            {
                return;
            }

            // The order is: child list, button as Int32, then UseAllButtons, TakeDamage,
            // CancelSkill, ResetTimer. ReadFromStream must match it.
            ObjectHelper.ListToStream(writer, mode, this.ComponentList);
            writer.Write((Int32)this.DeactivateButton);
            this.UseAllButtons.WriteToStream(writer, mode);
            this.TakeDamage.WriteToStream(writer, mode);
            this.CancelSkill.WriteToStream(writer, mode);
            this.ResetTimer.WriteToStream(writer, mode);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode != ReadWriteMode.Full)
            {
                return;
            }

            this.ComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
            this.DeactivateButton = (Engine.GameInputAction)reader.ReadInt32();
            this.UseAllButtons.ReadFromStream(reader, mode);
            this.TakeDamage.ReadFromStream(reader, mode);
            this.CancelSkill.ReadFromStream(reader, mode);
            this.ResetTimer.ReadFromStream(reader, mode);
        }
        #endregion

        #region ICloneable Interface
        public override BaseComponent Clone()
        {
            var ret = base.Clone() as ChannelingComponent;
            // Each child is cloned and added to the copy's list, so the copy ticks its own child
            // instances.
            foreach (BaseComponent component in this.ComponentList)
            {
                ret.ComponentList.Add(component.Clone());
            }

            ret.DeactivateButton = this.DeactivateButton;
            ret.UseAllButtons = this.UseAllButtons.Clone() as ParameterBoolean;
            ret.TakeDamage = this.TakeDamage.Clone() as ParameterBoolean;
            ret.CancelSkill = this.CancelSkill.Clone() as ParameterBoolean;
            ret.ResetTimer = this.ResetTimer.Clone() as ParameterBoolean;
            return ret;

        }
        #endregion
    }
}
