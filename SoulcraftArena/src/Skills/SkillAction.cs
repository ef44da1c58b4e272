/*
 * Runs one action of an active skill. It holds per-level skill values, a main and a pre component
 * list, an animation name and input requirements. The pre components serve the Prepare,
 * TickPrepare, RenderPrepare and Cancel phase, and the main components serve the Activate, Tick,
 * Render and Deactivate phase. Every phase method takes a byServer flag. When the parent skill
 * uses tick server synchronization, server-side calls use their own ComponentProperties set,
 * timer, activation flag and cooldown, so the two sides keep separate state. The action is
 * persisted to XML and to binary streams, and loading rebuilds the per-level SkillProperties table
 * from SkillValueList.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Represents one action a skill can have.
    /// </summary>
    public class SkillAction : IXmlSavable, IPreloadable<LowLevelPreloadData>, ICloneable<SkillAction>, INetworkData
    {
        #region Constants
        /// <summary>
        /// Element name of a saved skill action; Clone looks up the child with this name to read
        /// its own copy back.
        /// </summary>
        public const string SkillActionKeyword = "SkillAction";
        /// <summary>
        /// XML list names and the animation attribute name used by SaveToXml and LoadFromXml;
        /// renaming any of them stops existing saved data from loading into that member.
        /// </summary>
        private const string SkillValueListKeyword = "SkillValueList";
        private const string ComponentListKeyword = "ComponentList";
        private const string PreComponentListKeyword = "PreComponentList";
        private const string AnimationNameProperty = "AnimationName";        
        /// <summary>
        /// Size of the SkillProperties array. Skill value levels 1 to 4 map to indices 0 to 3, so
        /// ParentSkill.SkillLevel must stay within 0 to 3 wherever it indexes SkillProperties.
        /// </summary>
        public const int MaxSkillLevel = 4;
        #endregion

        #region Fields        
        /// <summary>
        /// Reset on every activation that does not take the synchronized server path.
        /// </summary>
        private BaseUnit autoAimTarget;
        private bool autoAimTargetChecked;

        /// <summary>
        /// Property set that components read and write on the client path, and on every path when
        /// the parent skill does not synchronize ticks with the server.
        /// </summary>
        protected ComponentProperties componentProperties;
        /// <summary>
        /// Used only for synchronized server-side calls. It is created only when the multiplayer
        /// mode is Client at construction, so that path relies on the action being built in client
        /// mode.
        /// </summary>
        protected ComponentProperties componentPropertiesServer;

        /// <summary>
        /// Seconds accumulated from Time.TickDelta since Activate. Tick compares it with
        /// ActivationDelay to decide when the main components start.
        /// </summary>
        private float activeTime;
        private float activeTimeServer;

        /// <summary>
        /// True once ExecuteActivate has started the main components. Until then Tick only advances
        /// the timer and does not tick the components.
        /// </summary>
        private bool activateExecuted;
        private bool activateExecutedServer;
        #endregion

        #region Properties
        /// <summary>
        /// Is this skill action currently active.
        /// </summary>
        public bool IsActive { get; private set; }
        /// <summary>
        /// Returns the available skill properties.
        /// </summary>
        public SkillProperties[] SkillProperties { get; set; }
        /// <summary>
        /// The list of skill values.
        /// </summary>
        public IList<BaseSkillValue> SkillValueList { get; set; }        
        /// <summary>
        /// The list of main components belonging to this skill action.
        /// </summary>
        public IList<BaseComponent> ComponentList { get; set; }
        /// <summary>
        /// The list of pre components belonging to this skill action.
        /// </summary>
        public IList<BaseComponent> PreComponentList { get; set; }
        /// <summary>
        /// The name of the animation.
        /// </summary>
        public string AnimationName { get; set; }
        /// <summary>
        /// The input information governing the actions.
        /// </summary>
        public InputInfo InputInfo { get; set; }
        /// <summary>
        /// True when the caster has at least the energy cost of the current skill level and the
        /// client-side cooldown has run out. For a player, the gold cost must also not exceed
        /// GameGold plus AccountGold. For example, cost 50 passes with 30 game gold and 25 account
        /// gold, because 55 is not below 50.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                // The energy cost is read from the raw Values array, so no caster-based scaling is
                // applied here.
                bool enoughEnergyAndCool = this.SkillProperties[this.ParentSkill.SkillLevel].Values[(int)SkillValueType.EnergyCost] <= this.ParentSkill.Caster.Energy &&
                    this.RemainingCooldown <= 0;

                // Units that are not players skip the gold check entirely.
                BasePlayer player = this.ParentSkill.Caster as BasePlayer;
                if (player != null)
                {
                    if (this.SkillProperties[this.ParentSkill.SkillLevel].Values[(int)SkillValueType.GoldCost] > player.GameGold + player.AccountGold)
                    {
                        return false;
                    }
                }

                return enoughEnergyAndCool;
            }
        }
        /// <summary>
        /// The parent skill.
        /// </summary>
        public ActiveSkill ParentSkill { get; set; }
        /// <summary>
        /// Set by Activate to the level's SkillActionCooldown. CanActivate requires this
        /// client-side value to be at most zero.
        /// </summary>
        public float RemainingCooldown { get; set; }
        /// <summary>
        /// Server-side counterpart of RemainingCooldown, set only by synchronized server-side
        /// activations.
        /// </summary>
        public float RemainingCooldownServer { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public SkillAction()
        {
            // The client property set always exists. The server set exists only in client mode;
            // see componentPropertiesServer.
            this.componentProperties = new ComponentProperties();
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                this.componentPropertiesServer = new ComponentProperties();
            }
            // One entry per level, filled later by UpdateSkillProperties. Entries stay null until
            // a load runs, and until then any method that indexes SkillProperties by SkillLevel
            // fails.
            this.SkillProperties = new Skills.SkillProperties[SkillAction.MaxSkillLevel];
            this.SkillValueList = new List<BaseSkillValue>();
            this.ComponentList = new List<BaseComponent>();
            this.PreComponentList = new List<BaseComponent>();
            // With no SkillInputInfo child in the XML, this default input info, set to IsPressed,
            // is kept.
            this.InputInfo = new InputInfo();
            this.InputInfo.Type = InputType.IsPressed;
        }
        #endregion

        #region Ticking and Rendering and component processing 

        /// <summary>
        /// Decides whether a component takes part in the current call. Without tick server
        /// synchronization, every component always takes part. Otherwise ConsiderEverytime
        /// components always take part, HandleByServer components only on server calls,
        /// HandleByClient components only on client calls, and any other mode takes part on both
        /// sides.
        /// </summary>
        private bool IsComponentConsidered(BaseComponent component, bool byServer)
        {
            if (!this.ParentSkill.TickServerSynchronization)
            {
                return true;
            }

            if (component.ServerSynchronizationMode == ServerSynchronizationMode.ConsiderEverytime)
            {
                return true;
            }

            if (component.ServerSynchronizationMode == ServerSynchronizationMode.HandleByServer && !byServer)
            {
                return false;
            }

            if (component.ServerSynchronizationMode == ServerSynchronizationMode.HandleByClient && byServer)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Prepares this skill action.
        /// </summary>
        public void Prepare(bool byServer)
        {
            // Same selection as in every phase method: use the server property set only for a
            // synchronized server call, and the client set in every other case.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.PreComponentList != null)
            {
                // Clears any target left from a previous use before the pre components start.
                // UpdateAutoAim turns the caster only while a target is set.
                cProperties.SetUnit(ComponentUnitType.Target, null);

                this.InitializeComponentData(byServer);
                foreach (BaseComponent component in PreComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        // Components are shared by both sides, so each call first hands the
                        // component the property set of the current side.
                        component.ComponentProperties = cProperties;
                        component.Activate();
                    }
                }
            }
        }
        /// <summary>
        /// Cancels all prepared components.
        /// </summary>
        public void Cancel(bool byServer)
        {
            // Cancel stops only the pre components. The main components are stopped by Deactivate.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.PreComponentList != null)
            {
                foreach (BaseComponent component in PreComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Deactivate();
                    }
                }
            }
        }
        /// <summary>
        /// Initializes the component with their data.
        /// </summary>
        private void InitializeComponentData(bool byServer)
        {
            // Fills the selected property set with everything components read at startup: caster
            // positions and level, damage, skill level, direction, caster, the current skill, the
            // side flag and the skill's level parameters.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            BaseUnit caster = this.ParentSkill.Caster;
            // If the caster is null, damage stays 0 and every caster-dependent vector and unit is
            // skipped. Level, skill, side flag and parameters are still written.
            float damageFlat = 0;
            float damageScaling = 0;
            if (caster != null)
            {
                cProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, caster.PositionInterpolated);
                cProperties.SetValue(ComponentValueType.CasterLevel, caster.Level);
                // Damage is flat plus scaling, each evaluated for the caster at the current level.
                // For example, flat 20 and scaling 15 give Damage 35.
                damageFlat = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.DamageFlat, caster);
                damageScaling = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.DamageScaling, caster);
                cProperties.SetValue(ComponentValueType.CasterLevel, caster.Level);
            }
            
            cProperties.SetValue(ComponentValueType.Damage, damageFlat + damageScaling);
            cProperties.SetValue(ComponentValueType.Level, this.ParentSkill.SkillLevel);
            
            // Both branches set Direction from the skill's CurrentDirection and TargetPosition
            // from the caster's current position.
            if (this.ParentSkill.TickServerSynchronization && !byServer)
            {
                cProperties.SetVector(ComponentVectorType.Direction, this.ParentSkill.CurrentDirection);
                if (caster != null)
                {
                    cProperties.SetVector(ComponentVectorType.TargetPosition, caster.Position);
                }
            }
            else
            {
                cProperties.SetVector(ComponentVectorType.Direction, this.ParentSkill.CurrentDirection);
                if (caster != null)
                {
                    cProperties.SetVector(ComponentVectorType.TargetPosition, caster.Position);
                }
            }

            if (caster != null)
            {
                cProperties.SetVector(ComponentVectorType.DirectionInterpolated, caster.DirectionInterpolated);
                cProperties.SetUnit(ComponentUnitType.Caster, caster);
            }

            cProperties.SetSkill(ComponentSkillType.CurrentSkill, this.ParentSkill);
            cProperties.SetBoolean(ComponentBooleanType.IsActiveByServer, byServer);
            // Level parameters are applied only when the skill has a parameter list and an entry
            // exists for the current level; each parameter is stored in the property set.
            if (this.ParentSkill.ParameterList != null && this.ParentSkill.Parameters[this.ParentSkill.SkillLevel] != null)
            {
                foreach (BaseParameter parameter in this.ParentSkill.Parameters[this.ParentSkill.SkillLevel].Values)
                {
                    cProperties.SetParameter(parameter);
                }
            }
        }
        /// <summary>
        /// Updates the damage value and so on for all ticked active components.
        /// </summary>
        private void UpdateComponentData(bool byServer)
        {
            // Per-tick refresh of damage, levels, target position, caster and side flag. Unlike
            // InitializeComponentData it reads ParentSkill.Caster without a null check, so the
            // caster must be set; Tick and TickPrepare check this before calling.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;            
            float damageFlat = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.DamageFlat, this.ParentSkill.Caster);
            float damageScaling = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.DamageScaling, this.ParentSkill.Caster);

            cProperties.SetValue(ComponentValueType.Damage, damageFlat + damageScaling);
            cProperties.SetValue(ComponentValueType.Level, this.ParentSkill.SkillLevel);
            cProperties.SetValue(ComponentValueType.CasterLevel, this.ParentSkill.Caster.Level);
            cProperties.SetVector(ComponentVectorType.TargetPosition, this.ParentSkill.Caster.Position);

            // Only passive actions have their direction follow the caster every tick. For other
            // input types, Direction keeps the value set at initialization or by auto-aim.
            if (this.InputInfo.Type == InputType.Passive)
            {
                cProperties.SetVector(ComponentVectorType.Direction, this.ParentSkill.Caster.Direction);
            }

            if (this.ParentSkill.TickServerSynchronization && !byServer)
            {                
                cProperties.SetVector(ComponentVectorType.TargetPosition, this.ParentSkill.Caster.Position);
            }
            else
            {            
                cProperties.SetVector(ComponentVectorType.TargetPosition, this.ParentSkill.Caster.Position);
            }
            

            cProperties.SetUnit(ComponentUnitType.Caster, this.ParentSkill.Caster);
            cProperties.SetBoolean(ComponentBooleanType.IsActiveByServer, byServer);
        }
        /// <summary>
        /// Activates this skill action.
        /// </summary>
        public void Activate(bool byServer)
        {
            // Turns the caster toward any target already set before the timers are reset, using
            // the skill's AimTargetSpeed.
            this.UpdateAutoAim(ParentSkill.MainSkillActionContainer.GetValue(SkillValueType.AimTargetSpeed), byServer);

            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;                       

            // A synchronized server call resets only the server timer, flag and cooldown. Every
            // other call resets the client state and clears the auto-aim fields.
            if (this.ParentSkill.TickServerSynchronization && byServer)
            {
                this.activeTimeServer = 0;
                this.activateExecutedServer = false;
                this.RemainingCooldownServer = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.SkillActionCooldown, this.ParentSkill.Caster);
            }
            else
            {
                this.autoAimTarget = null;
                this.autoAimTargetChecked = false;
                this.activeTime = 0;
                this.activateExecuted = false;
                this.RemainingCooldown = this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.SkillActionCooldown, this.ParentSkill.Caster);
            }

            // Component data must be initialized before ExecuteActivate, because that method hands
            // the filled property set to the main components when they activate.
            this.InitializeComponentData(byServer);

            // With no activation delay, the main components start at once. Otherwise Tick starts
            // them once enough time has accumulated.
            if (this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.ActivationDelay, this.ParentSkill.Caster) <= 0)
            {
                this.ExecuteActivate(byServer);
            }

            // IsActive is set even while the activation delay is still pending, so Deactivate will
            // still stop the components.
            this.IsActive = true;
        }

        /// <summary>
        /// Marks the current side as executed and activates every considered main component with
        /// that side's property set.
        /// </summary>
        private void ExecuteActivate(bool byServer)
        {
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;

            if (this.ParentSkill.TickServerSynchronization && byServer)
            {
                this.activateExecutedServer = true;
            }
            else
            {
                this.activateExecuted = true;
            }

            //Add all the components.
            if (this.ComponentList != null)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Activate();
                    }
                }
            }
        }
        /// <summary>
        /// Ticks before this skill action.
        /// </summary>
        public void TickPrepare(bool byServer)
        {
            // Returns early when there are no main components or no caster in a level. Pre
            // components are then not ticked either.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.ComponentList == null || this.ParentSkill == null || this.ParentSkill.Caster == null || this.ParentSkill.Caster.ParentLevel == null)
            {
                return;
            }

            this.UpdateComponentData(byServer);

            if (this.PreComponentList != null)
            {
                foreach (BaseComponent component in this.PreComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Tick();
                    }
                }
            }

            // Auto-aim during preparation uses PrepareAimTargetSpeed instead of AimTargetSpeed.
            this.UpdateAutoAim(this.ParentSkill.MainSkillActionContainer.GetValue(SkillValueType.PrepareAimTargetSpeed), byServer);
        }
        /// <summary>
        /// Ticks this skill action.
        /// </summary>
        public void Tick(bool byServer)
        {
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.ComponentList == null || this.ParentSkill == null || this.ParentSkill.Caster == null || this.ParentSkill.Caster.ParentLevel == null)
            {
                return;
            }
            this.UpdateComponentData(byServer);

            // Reads the executed flag of the side this call belongs to.
            if (!(this.ParentSkill.TickServerSynchronization && byServer ? this.activateExecutedServer : this.activateExecuted))
            {                
                if (this.ParentSkill.TickServerSynchronization && byServer)
                {
                    // Example: ActivationDelay 0.5 and TickDelta 0.25. The first tick reaches
                    // 0.25; the second reaches 0.5 and starts the main components. The main
                    // components are first ticked on the following call, because this branch does
                    // not tick them.
                    this.activeTimeServer += Delta.Engine.Time.TickDelta;
                    if (this.activeTimeServer >= this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.ActivationDelay, this.ParentSkill.Caster))
                    {
                        this.ExecuteActivate(byServer);
                    }
                }
                else
                {
                    this.activeTime += Delta.Engine.Time.TickDelta;
                    if (this.activeTime >= this.SkillProperties[this.ParentSkill.SkillLevel].GetValue(SkillValueType.ActivationDelay, this.ParentSkill.Caster))
                    {
                        this.ExecuteActivate(byServer);
                    }
                }
            }
            else
            {
                // After activation has executed, each considered main component is ticked every
                // call with the current property set.
                if (this.ComponentList != null)
                {
                    foreach (BaseComponent component in this.ComponentList)
                    {
                        if (this.IsComponentConsidered(component, byServer))
                        {
                            component.ComponentProperties = cProperties;
                            component.Tick();
                        }
                    }
                }                          
            }

            this.UpdateAutoAim(this.ParentSkill.MainSkillActionContainer.GetValue(SkillValueType.AimTargetSpeed), byServer);
        }

        /// <summary>
        /// Rotates the caster toward the target stored in the property set. It runs only on client
        /// calls, or on any call when there is no tick server synchronization. baseAimSpeed is
        /// scaled by 90 and clamped at 0, so a zero or negative speed disables turning.
        /// </summary>
        private void UpdateAutoAim(float baseAimSpeed, bool byServer)
        {
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (!this.ParentSkill.TickServerSynchronization || !byServer)
            {
                float aimSpeed = System.Math.Max(0, 90f * baseAimSpeed);
                BaseUnit target = cProperties.GetUnit(ComponentUnitType.Target);

                if (aimSpeed > 0 && target != null)
                {
                    BaseUnit caster = this.ParentSkill.Caster;

                    // The vector points from the target to the caster. Adding 180 to its angle
                    // gives the angle from the caster toward the target.
                    Vector casterPos = caster.Position - target.Position;
                    casterPos.Normalize();
                    float desiredAngle = AngleHelper.AngleFromDirection(casterPos) + 180;
                    // Components get the full direction to the target at once, while the caster's
                    // body turns gradually below.
                    cProperties.SetVector(ComponentVectorType.Direction, AngleHelper.DirectionFromAngle(desiredAngle));
                    float deltaToDesiredAngle = AngleHelper.DeltaBetweenAngles(caster.Orientation.Z, desiredAngle);
                    // The turn per tick is limited to aimSpeed times TickDelta. For example, base
                    // speed 2 gives 180 per second; with TickDelta 0.02 the caster turns at most
                    // 3.6 per tick toward the target's side. Smaller remaining differences snap
                    // straight to the desired angle.
                    if (System.Math.Abs(deltaToDesiredAngle) >= aimSpeed * Delta.Engine.Time.TickDelta)
                    {
                        desiredAngle = caster.Orientation.Z + System.Math.Sign(deltaToDesiredAngle) * aimSpeed * Delta.Engine.Time.TickDelta;
                    }
                    caster.Orientation = new Vector(0, 0, desiredAngle);
                    // Sets the orientation directly and also asks the caster to hold that angle.
                    caster.HoldAngle(desiredAngle);
                }
            }
        }
        /// <summary>
        /// Deactivates this skill action.
        /// </summary>
        public void Deactivate(bool byServer)
        {
            // Repeated calls do nothing until the next Activate, so components are not deactivated
            // twice.
            if (!this.IsActive)
            {
                return;
            }

            this.IsActive = false;
            // Only the main components are deactivated here; pre components are stopped by Cancel.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.ComponentList != null)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Deactivate();
                    }
                }
            }
        }
        /// <summary>
        /// Renders this skill action.
        /// </summary>
        public void Render(bool byServer)
        {
            // Updates the interpolated caster position and direction before rendering, so
            // components draw from the caster's smoothed state.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            if (this.ComponentList == null || this.ParentSkill == null || this.ParentSkill.Caster == null || this.ParentSkill.Caster.ParentLevel == null)
            {
                return;
            }

            cProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, this.ParentSkill.Caster.PositionInterpolated);
            cProperties.SetVector(ComponentVectorType.DirectionInterpolated, this.ParentSkill.Caster.DirectionInterpolated);
            if (this.ComponentList != null)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Render();
                    }
                }
            }

        }
        /// <summary>
        /// Renders this skill action before any other rendering occurs.
        /// </summary>
        public void RenderPrepare(bool byServer)
        {
            // Unlike Render, there is no null guard here, so ParentSkill.Caster must be set before
            // calling.
            ComponentProperties cProperties = this.ParentSkill.TickServerSynchronization && byServer ? this.componentPropertiesServer : this.componentProperties;
            cProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, this.ParentSkill.Caster.PositionInterpolated);
            cProperties.SetVector(ComponentVectorType.DirectionInterpolated, this.ParentSkill.Caster.DirectionInterpolated);
            if (this.PreComponentList != null)
            {
                foreach (BaseComponent component in this.PreComponentList)
                {
                    if (this.IsComponentConsidered(component, byServer))
                    {
                        component.ComponentProperties = cProperties;
                        component.Render();
                    }
                }
            }
        }
        #endregion

        #region IXmlSavable Members
        /// <summary>
        /// Sets the identifier as an identifiable object.
        /// </summary>
        /// <param name="identifier">The unique identifier.</param>
        public void SetIdentifier(int identifier)
        {
        }

        /// <summary>
        /// Returns the identifier this skill action has.
        /// </summary>
        /// <param name="tellIfIdentifierNeeded">Tells if an identifier is required.</param>
        /// <returns>The identifier</returns>
        public int GetIdentifier(bool tellIfIdentifierNeeded)
        {
            // Skill actions are not identified objects; -1 is returned and SetIdentifier ignores
            // its argument.
            return -1;
        }
        /// <summary>
        /// Saves this object to a corresponding xml node.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="info">The xml info.</param>
        /// <returns>The generated xml node.</returns>
        public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // The XmlInfo creates or looks up the node. Attributes and lists are written only in
            // Save mode.
            XmlNode node = info.SaveToXml<SkillAction>(parentNode, SkillActionKeyword, this);

            if (info.Mode == LoadSaveMode.Save)
            {
                node.AddAttribute(AnimationNameProperty, this.AnimationName);
                if (this.SkillValueList != null)
                {
                    info.ListToXml<BaseSkillValue>(node, SkillValueListKeyword, this.SkillValueList);
                }
                if (this.ComponentList != null)
                {
                    info.ListToXml<BaseComponent>(node, ComponentListKeyword, this.ComponentList);
                }
                if (this.PreComponentList != null)
                {
                    info.ListToXml<BaseComponent>(node, PreComponentListKeyword, this.PreComponentList);
                }
                if (this.InputInfo != null)
                {
                    // The input info writes itself as a child with its own keyword, which
                    // LoadFromXml looks up by that name.
                    this.InputInfo.SaveToXml(node, info);
                }
            }

            return node;
        }
        /// <summary>
        /// Loads this object from the corresponding xml node.
        /// </summary>
        /// <param name="node">The xml node.</param>
        /// <param name="info">The xml info.</param>
        public void LoadFromXml(XmlNode node, XmlInfo info)
        {
            // Reading happens only in Save mode. Any other mode leaves the current values
            // untouched.
            if (info.Mode == LoadSaveMode.Save)
            {
                this.AnimationName = node.GetAttribute(AnimationNameProperty, false);
                this.SkillValueList = info.ListFromXml<BaseSkillValue>(node, SkillValueListKeyword);
                if (this.SkillValueList != null)
                {
                    // The per-level table is rebuilt right after the values load, so
                    // SkillProperties matches the loaded list.
                    this.UpdateSkillProperties();
                }
                this.ComponentList = info.ListFromXml<BaseComponent>(node, ComponentListKeyword);
                this.PreComponentList = info.ListFromXml<BaseComponent>(node, PreComponentListKeyword);

                XmlNode inputInfoNode;

                inputInfoNode = node.GetChild(InputInfo.SkillInputInfoKeyword, false);
                // Without an input info child, the InputInfo created by the constructor stays in
                // place.
                if (inputInfoNode != null)
                {
                    this.InputInfo = info.LoadFromXml<InputInfo>(inputInfoNode);
                }
            }
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Creates a deep copy of this skill action.
        /// </summary>
        /// <returns>The copy.</returns>
        public SkillAction Clone()
        {
            // Deep copy by round-tripping through an in-memory XML tree: save into a fresh root,
            // then load a new SkillAction from the child with SkillActionKeyword.
            XmlNode rootNode = new XmlNode("SkillActionFile", true);
            XmlInfo info = new XmlInfo(rootNode, 163, LoadSaveMode.Save);
            this.SaveToXml(rootNode, info);
            info.LoadSaveFinished();

            // The copy comes from the constructor, so ParentSkill, IsActive, cooldowns and timers
            // are not carried over. ParentSkill must be assigned before any phase method runs on
            // the copy.
            SkillAction copy = new SkillAction();
            info = new XmlInfo(rootNode);
            XmlNode actionNode = rootNode.GetChild(SkillAction.SkillActionKeyword, false);
            if (actionNode != null)
            {
                copy.LoadFromXml(actionNode, info);
            }
            info.LoadSaveFinished();

            return copy;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Recreates the skill properties structure based on the given values.
        /// </summary>
        private void UpdateSkillProperties()
        {
            // Rebuilds all MaxSkillLevel entries from scratch, then applies values and booleans in
            // list order.
            for (int i = 0; i < this.SkillProperties.Length; i++)
            {
                this.SkillProperties[i] = new SkillProperties(this);
            }
            foreach (BaseSkillValue startingSkillValue in this.SkillValueList)
            {
                if (startingSkillValue is SkillValue skillValue)
                {
                    // A level 1 entry is written to every level, and any other level only to index
                    // Level minus 1. A level 1 entry listed after a higher-level entry of the same
                    // type overwrites it. A level below 1 or above MaxSkillLevel indexes outside
                    // the array and throws.
                    if (skillValue.Level == 1)
                    {
                        for (int i = 0; i < this.SkillProperties.Length; i++)
                        {
                            this.SkillProperties[i].SetValue(skillValue.Type, skillValue.Value);
                        }
                    }
                    else
                    {
                        this.SkillProperties[skillValue.Level - 1].SetValue(skillValue.Type, skillValue.Value);
                    }
                }
                else if (startingSkillValue is SkillBoolean skillBoolean)
                {
                    if (skillBoolean.Level == 1)
                    {
                        for (int i = 0; i < this.SkillProperties.Length; i++)
                        {
                            this.SkillProperties[i].SetBoolean(skillBoolean.Type, skillBoolean.Value);
                        }
                    }
                    else
                    {
                        this.SkillProperties[skillBoolean.Level - 1].SetBoolean(skillBoolean.Type, skillBoolean.Value);
                    }
                }
            }
        }
        #endregion

        #region IPreloadable Members
        /// <summary>
        /// Initializes client-side data, then lets every main and pre component report what to
        /// preload. It uses the client property set and does not apply IsComponentConsidered.
        /// </summary>
        public virtual void GetPreloadData(LowLevelPreloadData data)
        {
            this.InitializeComponentData(false);
            if (this.ComponentList != null)
            {
                foreach (BaseComponent component in this.ComponentList)
                {
                    component.ComponentProperties = this.componentProperties;
                    component.GetPreloadData(data);
                }
            }
            if (this.PreComponentList != null)
            {
                foreach (BaseComponent component in this.PreComponentList)
                {
                    component.ComponentProperties = this.componentProperties;
                    component.GetPreloadData(data);
                }
            }
        }
        #endregion

        #region Supporting synchronization with client and server

        /// <summary>
        /// Writes each main component's activation data in list order. The reader must have the
        /// same components in the same order, because ReadActivationDataFromStream consumes the
        /// data in that sequence. ComponentList must not be null.
        /// </summary>
        public void WriteActivationDataToStream(BinaryWriter writer)
        {
            foreach (var item in this.ComponentList)
            {
                item.WriteActivationDataToStream(writer);
            }
        }

        public void ReadActivationDataFromStream(BinaryReader reader)
        {
            foreach (var item in this.ComponentList)
            {
                item.ReadActivationDataFromStream(reader);
            }
        }

        #endregion

        #region INetworkData Members
        /// <summary>
        /// Writes this object to stream.
        /// </summary>
        /// <param name="writer">The binary writer.</param>
        public void WriteToStream(BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // Write order: animation name, skill values, main components, pre components, input
            // info. ReadFromStream reads in exactly this order. The animation name must not be
            // null, because BinaryWriter.Write(string) throws on null.
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                writer.Write(this.AnimationName);
                ObjectHelper.ListToStream(writer, mode, this.SkillValueList);
                ObjectHelper.ListToStream(writer, mode, this.ComponentList);
                ObjectHelper.ListToStream(writer, mode, this.PreComponentList);
                this.InputInfo.WriteToStream(writer, mode);
            }
        }

        /// <summary>
        /// Reads this object from stream.
        /// </summary>
        /// <param name="reader">The binary reader.</param>
        public void ReadFromStream(BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            if (mode == SoulcraftArenaServerDatatypes.ReadWriteMode.Client)
            {
                this.AnimationName = reader.ReadString();
                this.SkillValueList = ObjectHelper.ListFromStream<BaseSkillValue>(reader, mode);
                this.ComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
                this.PreComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
                this.InputInfo.ReadFromStream(reader, mode);
                // Rebuilds the per-level table from the received values, as LoadFromXml does after
                // loading.
                this.UpdateSkillProperties();
            }
        }
        #endregion
    }
}
