using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Components;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Defines an active skill of the game. This class can only hold one
    /// SkillActionContainer, therefore is not able to run skill actions at
    /// the same time. To define a skill object that can run skill actions
    /// at the same time use CombinedAction instead.
    /// </summary>
    public class ActiveSkill : BaseSkill
    {
        /// <summary>
        /// A list holding all SkillActionContainers that run the child skill actions. 
        /// Each SkillActionContainer can be used to run several skill actions at the same time.
        /// </summary>
        public static string SkillActionContainerListProperty = "SkillActionContainerList";
        private static readonly string SkillActionListProperty = "SkillActionList";
        private static readonly string ParameterListProperty = "ParameterList";
        private static readonly string ShownStatListProperty = "ShownStatList";

        private static readonly string CooldownTypeProperty = "CooldownType";
        private static readonly string RangeTypeProperty = "RangeType";
        private static readonly string TargetTypeProperty = "TargetType";

        private const float DefaultKeepActiveTime = 0.25f;

        /// <summary>
        /// Identifies if the skill is currently supposed to be activated next time
        /// it can be activated (e.g. if the button is kept pressed but the skill
        /// can not be activated yet)
        /// </summary>
        private bool isActivating = false;

        /// <summary>
        /// Gets a value indicating if the ActiveSkill has been activated and not finished yet.
        /// </summary>
        public override bool IsActive
        {
            get
            {
                // Activity state lives in the main container when there is one, and the base field
                // is only a fallback. Setting IsActive therefore writes to the container.
                if (this.MainSkillActionContainer == null)
                    return base.IsActive;
                else
                    return this.MainSkillActionContainer.IsActive;
            }
            protected set
            {
                if (this.MainSkillActionContainer == null)
                    base.IsActive = value;
                else
                    this.MainSkillActionContainer.IsActive = value;
            }
        }

        /// <summary>
        /// Gets a value indicating if the ActiveSkill has been activated and not finished yet.
        /// </summary>
        public override bool IsActiveServer
        {
            get
            {
                if (this.MainSkillActionContainer == null)
                    return base.IsActiveServer;
                else
                    return this.MainSkillActionContainer.IsActiveServer;
            }
            protected set
            {
                if (this.MainSkillActionContainer == null)
                    base.IsActiveServer = value;
                else
                    this.MainSkillActionContainer.IsActiveServer = value;
            }
        }

        /// <summary>
        /// Gets and sets the level for the skill object
        /// </summary>
        public int SkillLevel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets a value indicating if this skill is currently selected (Primary / Secondary skill).
        /// </summary>
        public bool IsSelected
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets a value indicating if the key for this skill object is currently pressed.
        /// </summary>
        public bool IsPressed
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets a value indicating if this skill object is learned.
        /// This will be true for all default skills. Skills whose first SkillActions are
        /// of type Selected only become learned when selected between waves.
        /// </summary>
        public bool Learned
        {
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating if the ActiveSkill can currently be activated.
        /// </summary>
        [Browsable(false)]
        public override bool CanActivate
        {
            get
            {
                if (this.Enabled && this.Caster != null)
                {
                    // On the server a Prepare-type action may start up to 0.1 seconds before its
                    // cooldown ends. This tolerates timing drift between a client that already
                    // finished the cooldown locally and the server's copy. Everywhere else the
                    // cooldown must reach exactly zero or below.
                    if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server &&
                            this.MainSkillActionContainer.CurrentSkillAction != null &&
                            this.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type == InputType.Prepare)
                        return this.MainSkillActionContainer.RemainingState.RemainingCooldown <= 0.1f;
                    else
                        return this.MainSkillActionContainer.RemainingState.RemainingCooldown <= 0;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Gets and sets whether this skill is currently enabled. Will be false for skills that have been deleted in the editor.
        /// </summary>
        [Browsable(false)]
        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the reason why this skill is currently not able to activate
        /// </summary>
        public SkillActivationPreventReason SkillActivationPreventReason
        {
            get
            {
                // Check if skill is enabled
                if (!this.Enabled)
                    return SkillActivationPreventReason.NotEnabled;

                // Check if skill has a caster
                if (this.Caster == null)
                    return SkillActivationPreventReason.NoCaster;

                // Check if skill is still on cooldown
                if (this.MainSkillActionContainer.RemainingState.RemainingCooldown > 0)
                    return SkillActivationPreventReason.OnCooldown;

                // Check if skill requires more energy than the player has
                bool hasEnoughEnergy = true;
                // The energy and gold checks only run when the main container holds exactly one
                // action. Multi-action skills therefore never report NotEnoughEnergy or
                // NotEnoughGold here. SkillProperties is indexed by SkillLevel directly.
                if (this.MainSkillActionContainer.SkillActionList.Count == 1)
                    hasEnoughEnergy = this.MainSkillActionContainer.SkillActionList[0].SkillProperties[this.SkillLevel].GetValue(SkillValueType.EnergyCost, this.Caster) <= this.Caster.Energy;
                if (!hasEnoughEnergy)
                    return SkillActivationPreventReason.NotEnoughEnergy;

                // Check if skill requires more gold than the player has
                bool hasEnoughGold = true;
                BasePlayer player = this.Caster as BasePlayer;
                if (player != null && this.MainSkillActionContainer.SkillActionList.Count == 1)
                    hasEnoughGold = this.MainSkillActionContainer.SkillActionList[0].SkillProperties[this.SkillLevel].GetValue(SkillValueType.GoldCost, this.Caster) <= player.GameGold;
                if (!hasEnoughGold)
                    return SkillActivationPreventReason.NotEnoughGold;

                return SkillActivationPreventReason.None;
            }
        }

        /// <summary>
        /// Gets and sets the parameters for the SkillActions of this ActiveSkill
        /// </summary>
        public Dictionary<string, BaseParameter>[] Parameters
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the list of parameters of this skill
        /// </summary>
        public IList<BaseParameter> ParameterList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the list of extra stats which are shown to the player
        /// </summary>
        public IList<BaseShownStat> ShownStatList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the main skill action of this skill object
        /// </summary>
        public SkillActionContainer MainSkillActionContainer
        {
            get;
            set;
        }

        #region Multiplayer Properties 

        /// <summary>
        /// Gets whether the ActiveSkill should use tick-server-synchronization (GetTickObject returns the target equipment received by the server this tick).
        /// </summary>
        public bool TickServerSynchronization
        {
            // True only for the client that owns this character. Those skills then read from the
            // server-side state, as ReadActivationDataFromStream does.
            get { return MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && this.Caster.IsOwnMultiplayerCharacterOrTitan; }
        }

        #endregion

        /// <summary>
        /// Gets and sets the type of cooldown used by this skill object
        /// </summary>
        public CooldownType CooldownType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the range type of this skill object
        /// </summary>
        public RangeType RangeType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the target type of this skill object
        /// </summary>
        public TargetType TargetType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the <see cref="ReleaseComponent"/> that is used by this skill. 
        /// </summary>
        public ReleaseComponent CurrentReleaseComponent
        {
            get;
            set;
        }

        #region HitProjectile Properties

        /// <summary>
        /// A dictionary where each id is mapped to a BaseProjectile. These BaseProjectiles are currently spawned and can still hit a skill action.
        /// The meaning is: Get the command with this id to hit that projectile.
        /// </summary>
        public Dictionary<int, BaseProjectile> SpawnedProjectiles
        {
            get;
            set;
        }

        /// <summary>
        /// All projectiles, that were hit by a skill action, the server needs to synchronize.
        /// </summary>
        public List<HitProjectile> HitProjectiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the id the next projectile will get, which is spawned by this skill.
        /// </summary>
        public int CurrentProjectileId
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Gets and sets the skill action container list.
        /// </summary>
        public IList<SkillActionContainer> SkillActionContainerList
        {
            get;
            set;
        }

        /// <summary>
        /// Gets and sets the current direction of the skill. Can for example be the mouse position.
        /// </summary>
        public Vector CurrentDirection
        {
            get;
            set;
        }

        public string skillType;

        private float remainingCooldownSetBackTime = 0;

        /// <summary>
        /// Initializes a new instance of the ActiveSkill class.
        /// </summary>
        public ActiveSkill()
            : this("ActiveSkill", null, SkillSlotType.All)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ActiveSkill class.
        /// </summary>
        /// <param name="setName">The name of the skill.</param>
        /// <param name="setCaster">The caster of the skill.</param>
        /// <param name="type">The skill type of the skill.</param>
        public ActiveSkill(string setName, BaseUnit setCaster, SkillSlotType type)
            : base(setName, setCaster, type)
        {
            this.CurrentDirection = Vector.Zero; 
            this.HitProjectiles = new List<HitProjectile>();
            this.SpawnedProjectiles = new Dictionary<int, BaseProjectile>();
            this.CurrentProjectileId = 0;

            this.MainSkillActionContainer = new SkillActionContainer();
            this.MainSkillActionContainer.ParentSkill = this;
            skillType = setName;

            this.CooldownType = CooldownType.Skill;
            this.RangeType = RangeType.None;
            this.TargetType = TargetType.Self;

            this.SkillActionContainerList = new List<SkillActionContainer>();
            this.ParameterList = new List<BaseParameter>();
            // Four dictionaries, one per skill level, filled by UpdateParameters. SkillLevel is
            // not clamped against this size anywhere in this class.
            this.Parameters = new Dictionary<string, BaseParameter>[4];
            this.ShownStatList = new List<BaseShownStat>();

            this.Enabled = true;
            this.Learned = true;
            // Learned is already true above, so this switch does not change it for any slot type.
            switch (type)
            {
                case SkillSlotType.Common:
                case SkillSlotType.OnDeath:
                case SkillSlotType.First:
                    this.Learned = true;
                    break;
            }

            this.GetDefaultValues(setName);
        }

        /// <summary>
        /// Get default values of the ActiveSkill object
        /// </summary>
        /// <param name="setName"></param>
        private void GetDefaultValues(string setName)
        {
            // Defaults come from a template skill registered under the same name. Every action,
            // container, parameter and stat is cloned and reparented, so this instance never
            // shares mutable objects with the template. With no template, the constructor values
            // stay.
            ActiveSkill skill = GameplayValues.GetDefaultValueObject(setName) as ActiveSkill;
            if (skill != null)
            {
                this.CooldownType = skill.CooldownType;
                this.RangeType = skill.RangeType;
                this.TargetType = skill.TargetType;
                // The main container object is kept and only its action list is replaced, so its
                // ParentSkill link set in the constructor still holds.
                this.SkillActionContainerList = new List<SkillActionContainer>();
                this.MainSkillActionContainer.SkillActionList = new List<SkillAction>();
                this.ParameterList = new List<BaseParameter>();
                this.ShownStatList = new List<BaseShownStat>();

                if (skill.MainSkillActionContainer != null && skill.MainSkillActionContainer.SkillActionList != null)
                {
                    foreach (SkillAction action in skill.MainSkillActionContainer.SkillActionList)
                    {
                        SkillAction cloned = action.Clone();
                        cloned.ParentSkill = this;
                        this.MainSkillActionContainer.SkillActionList.Add(cloned);
                    }
                }

                if (skill.SkillActionContainerList != null)
                {
                    foreach (SkillActionContainer container in skill.SkillActionContainerList)
                    {
                        SkillActionContainer newContainer = container.Clone();
                        newContainer.ParentSkill = this;
                        this.SkillActionContainerList.Add(newContainer);
                    }
                }

                if (skill.ParameterList != null)
                {
                    foreach (BaseParameter parameter in skill.ParameterList)
                    {
                        this.ParameterList.Add(parameter.Clone());
                    }
                    this.UpdateParameters();
                }

                if (skill.ShownStatList != null)
                {
                    foreach (BaseShownStat shownStat in skill.ShownStatList)
                    {
                        this.ShownStatList.Add(shownStat.Clone());
                    }
                    this.UpdateShownStats();
                }
            }
        }

        /// <summary>
        /// Starts preparing of the active skill
        /// </summary>
        public void Press()
        {
            this.IsPressed = true;

            if (this.Caster.StatProperties.HasBuff(BuffType.Stun) || this.Caster.StatProperties.HasBuff(BuffType.Silence))
            {
                this.isActivating = false;
                return;
            }

            if (!this.CanActivate)
            {
                this.isActivating = false;
                return;
            }

            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan)
            {
                this.isActivating = false;
                return;
            }

            // If the current skill action can not activate, switch to the next ones
            // until this skill can activate (all skill actions can not activate) or one
            // skill action can activate (CanActivate will be handled in this class only).
            SkillAction firstSkill = null;
            // Cycles through the container's actions, skipping any that cannot activate.
            // firstSkill is recorded on the first miss, so coming back to it means a full loop
            // found nothing usable and the press is dropped. Each skip also runs Cancel through
            // IncreaseActionIndex.
            while (this.MainSkillActionContainer.CurrentSkillAction != null && !this.MainSkillActionContainer.CurrentSkillAction.CanActivate)
            {
                // Back at the first skill action, just return
                if (this.MainSkillActionContainer.CurrentSkillAction == firstSkill)
                {
                    this.isActivating = false;
                    return;
                }

                // Remember the first SkillAction must be different to the one, 
                // which must be switched to
                if (firstSkill == null)
                    firstSkill = this.MainSkillActionContainer.CurrentSkillAction;

                this.IncreaseActionIndex(false);
            }

            // Costs are charged at press time only when no duration is still running and the
            // action is not Prepare-type. A Prepare action is not charged here, and neither is a
            // press during a running duration. Gold is truncated to int, so a cost of 2.9 pays 2.
            if (this.MainSkillActionContainer.RemainingState != null && this.MainSkillActionContainer.RemainingState.RemainingDuration <= 0 && this.MainSkillActionContainer.CurrentSkillAction != null && this.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type != InputType.Prepare)
            {
                this.Caster.ReduceEnergy(this.MainSkillActionContainer.GetValue(SkillValueType.EnergyCost));

                float goldCost = this.MainSkillActionContainer.GetValue(SkillValueType.GoldCost);
                if (goldCost > 0)
                {
                    BasePlayer player = this.Caster as BasePlayer;
                    if (player != null)
                        player.TryPayGold((int)goldCost, Tracking.TrackingMainCategory.IngameTitan);
                }
            }
            // Set before the input switch so the following Release knows this press started
            // something. For Passive and SelectedPassive actions the switch returns early, but the
            // flag stays set.
            this.isActivating = true;

            if (!this.IsActive && this.MainSkillActionContainer.CurrentSkillAction != null)
            {
                switch (this.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type)
                {
                    case InputType.Hold:
                        this.Prepare(false, this.Caster.ClientDirection);
                        this.Activate(false, this.Caster.ClientDirection);
                        break;
                    case InputType.Released:
                        this.Prepare(false, this.Caster.ClientDirection);
                        break;
                    case InputType.Pressed:
                        this.Prepare(false, this.Caster.ClientDirection);
                        this.Activate(false, this.Caster.ClientDirection);
                        this.RememberToIncreaseActionIndex();
                        break;
                    case InputType.IsPressed:
                        this.Prepare(false, this.Caster.ClientDirection);
                        this.Activate(false, this.Caster.ClientDirection);
                        this.RememberToIncreaseActionIndex();
                        break;
                    case InputType.Prepare:
                        this.Prepare(false, this.Caster.ClientDirection);
                        break;
                    case InputType.DoubleTap:
                        // A second tap while preparation time remains turns the pending prepare
                        // into an activation. Otherwise this press only starts preparing. This
                        // branch passes Caster.Direction rather than ClientDirection.
                        if (this.MainSkillActionContainer.RemainingState.RemainingPrepareTime > 0)
                        {
                            this.Cancel(false);
                            this.Activate(false, this.Caster.ClientDirection);
                            this.RememberToIncreaseActionIndex();
                        }
                        else
                            this.Prepare(false, this.Caster.Direction);
                        break;
                    case InputType.Passive:
                    case InputType.SelectedPassive:
                        return;
                }
            }
        }

        /// <summary>
        /// Releases the skill
        /// </summary>
        public void Release()
        {
            this.IsPressed = false;

            // A release only acts when the matching press set isActivating. This keeps a release
            // after a rejected press, or a release for another player's character on a client,
            // from firing actions.
            if (!this.isActivating || (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan))
                return;

            this.isActivating = false;
            if (this.Caster.StatProperties.HasBuff(BuffType.Stun) || this.Caster.StatProperties.HasBuff(BuffType.Silence))
                return;

            if (this.MainSkillActionContainer.CurrentSkillAction == null)
                return;

            switch (this.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type)
            {
                case InputType.Hold:
                    this.Cancel(false);
                    this.RememberToIncreaseActionIndex();
                    break;
                case InputType.Released:
                    this.Cancel(false);
                    // For Released actions the preparation is cancelled first and the activation
                    // happens on key-up, using the direction at the moment of release.
                    this.Activate(false, this.Caster.ClientDirection);
                    this.RememberToIncreaseActionIndex();
                    break;
                case InputType.Pressed:
                    this.Cancel(false);
                    break;
                case InputType.IsPressed:
                    this.Cancel(false);
                    break;
                case InputType.Prepare:
                    this.Cancel(false);
                    break;
                case InputType.DoubleTap:
                    break;
                case InputType.Passive:
                    break;
                case InputType.SelectedPassive:
                    break;
            }

            // The release component runs once and is cleared, so it is not run again on the next
            // release unless a new one is assigned.
            if (this.CurrentReleaseComponent != null)
            {
                this.CurrentReleaseComponent.Run();
                this.CurrentReleaseComponent = null;
            }
        }

        /// <summary>
        /// Prepares the ActiveSkill
        /// </summary>
        /// <param name="byServer">Identifies if the preparation is supposed to be activated by the server (true) or the client (false).</param>
        /// <param name="direction">Identifies the direction the skill is supposed to point to at the moment of the preparation. Can for example be the mouse position at the time of preparation.</param>
        public void Prepare(bool byServer, Vector direction)
        {
            // Clients which do activate other player's skills don't need to calculate the preparation effect.
            // Instead they are waiting for the correct data from the server.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer)
                return;

            this.CurrentDirection = direction;
            this.MainSkillActionContainer.Prepare(byServer);

            // Events are only queued once the level exists and all players are ready; before that,
            // prepares stay local to the server.
            if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
            {
                ServerPrepareSkillEvent serverPrepareSkillEvent = new ServerPrepareSkillEvent(this, this.Caster.Position, (byte)this.MainSkillActionContainer.currentActionIndex, AngleHelper.AngleFromDirection(this.CurrentDirection));
                MultiplayerSystem.Instance.EventManager.AddSendEvent(serverPrepareSkillEvent);
            }
        }

        /// <summary>
        /// Cancels the preparation of the ActiveSkill
        /// </summary>
        /// <param name="byServer">Identifies if the preparation cancelation is supposed to be activated by the server (true) or the client (false).</param>
        public void Cancel(bool byServer)
        {
            // Clients which do activate other player's skills don't need to calculate the preparation effect.
            // Instead they are waiting for the correct data from the server.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer && !this.Caster.IsCharacterChanging)
                return;

            this.MainSkillActionContainer.Cancel(byServer);

            // No cancel event is sent during a character change.
            if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady && !this.Caster.IsCharacterChanging)
            {
                ServerCancelSkillEvent serverCancelSkillEvent = new ServerCancelSkillEvent(this, this.Caster.Position, (byte)this.MainSkillActionContainer.currentActionIndex);
                MultiplayerSystem.Instance.EventManager.AddSendEvent(serverCancelSkillEvent);
            }
        }

        /// <summary>
        /// Activates the ActiveSkill
        /// </summary>
        /// <param name="byServer">Identifies if the activation is supposed to be activated by the server (true) or the client (false).</param>
        /// <param name="direction">Identifies the direction the skill is supposed to point to at the moment of activation. Can for example be the mouse position at the time of activation.</param>
        public override void Activate(bool byServer, Vector direction)
        {
            // Clients which do activate other player's skills don't need to use this method.
            // Instead they are waiting for the correct data from the server.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer)
                return;

            // The projectile id is captured before the activation runs, because container
            // activation may spawn projectiles and advance CurrentProjectileId. The event sent
            // below carries the id of the first projectile of this activation.
            int currentProjectileId = this.CurrentProjectileId;

            if (this.Caster.StatProperties.HasBuff(BuffType.Stun) || this.Caster.StatProperties.HasBuff(BuffType.Silence))
                return;

            this.CurrentDirection = direction;
            // Only this caster's multiplayer character can activating the SkillActions' effects during server activation (when these are client characters). The whole rest is received from the caster via synchronisation.
            if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
            {
                this.MainSkillActionContainer.Activate(byServer);
                if (this.SkillActionContainerList != null)
                {
                    foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                    {
                        if (skillActionContainer.CurrentSkillActionServer != null)
                        {
                            // Extra containers whose current action is passive are never activated
                            // by input; only active ones run alongside the main container.
                            if (skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.Passive && 
                                skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.SelectedPassive)
                            skillActionContainer.Activate(byServer);
                        }
                    }
                }
            }
            else
            {
                if (this.MainSkillActionContainer.CurrentSkillAction != null && !this.MainSkillActionContainer.CurrentSkillAction.AnimationName.Equals(""))
                {
                    this.Caster.BlendAnimation(this.MainSkillActionContainer.CurrentSkillAction.AnimationName, true);
                    this.Caster.SetAnimationSpeed(this.MainSkillActionContainer.GetValue(SkillValueType.AnimationSpeed));
                    this.Caster.StopComponentAnimation();
                }

                // Watchout: The activated skill might not be executed the next tick if the tick/activation order is 
                // wrongly defined in a special case
                this.Caster.SkillSystem.ActiveSkill = this;

                // Remove stealth modifiers
                foreach (AttributeModifiers.AttributeModifier caterObjectActiveBuff in this.Caster.ActiveBuffs)
                {
                    AttributeModifiers.StaticBuff statBuff = caterObjectActiveBuff as AttributeModifiers.StaticBuff;
                    if (statBuff != null && (statBuff.Type == BuffType.Stealth))
                        this.Caster.RemoveBuff(caterObjectActiveBuff);
                }

                this.MainSkillActionContainer.Activate(byServer);

                if (this.SkillActionContainerList != null)
                {
                    foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                    {
                        if (skillActionContainer.CurrentSkillAction != null)
                        {
                            if (skillActionContainer.CurrentSkillAction.InputInfo.Type != InputType.Passive && 
                                skillActionContainer.CurrentSkillAction.InputInfo.Type != InputType.SelectedPassive)
                                skillActionContainer.Activate(byServer);
                        }
                    }
                }

                if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
                {
                    ServerActivateSkillEvent serverActivateSkillEvent = new ServerActivateSkillEvent(this, this.Caster.Position, (byte)this.MainSkillActionContainer.currentActionIndex, AngleHelper.AngleFromDirection(this.CurrentDirection), currentProjectileId);
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(serverActivateSkillEvent);
                }
            }
        }

        /// <summary>
        /// Updates the animation duration and resets the skill if the duration is over.
        /// </summary>
        private void UpdateAnimationDuration(bool byServer)
        {
            RemainingState remainingState = byServer ? this.MainSkillActionContainer.RemainingStateServer : this.MainSkillActionContainer.RemainingState;

            // Counts down only while positive. It is clamped to 0 on expiry, so
            // SkillAnimationFinished fires once per animation and only for the local, non-server
            // state.
            if (remainingState.RemainingAnimationDuration > 0)
            {
                remainingState.RemainingAnimationDuration -= Time.TickDelta;
                if (remainingState.RemainingAnimationDuration <= 0)
                {
                    remainingState.RemainingAnimationDuration = 0;
                    if (this.Caster != null && !byServer)
                        this.Caster.SkillAnimationFinished(this);
                }
            }
        }

        /// <summary>
        /// Updates the ActiveSkill
        /// </summary>
        public override void Tick(bool byServer)
        {
            base.Tick(byServer);

            BaseUnit caster = this.Caster;
            // Deactivate the skill for avoiding fatal things when being dead
            if (caster != null && this.IsPressed)
            {
                if (!caster.IsActive || caster.IsDead)
                    this.ResetInput();
            }

            this.MainSkillActionContainer.Tick(byServer);
            this.UpdateAnimationDuration(byServer);

            // Check if the cooldown on local clients is set back on their local skill by the server within the given setback time.
            if (caster != null && caster.IsOwnMultiplayerCharacterOrTitan && this.MainSkillActionContainer.RemainingState != null && this.MainSkillActionContainer.RemainingStateServer != null)
            {
                // A difference of more than one second between the local and server cooldown is
                // tolerated for the setback window. The local value is overwritten with the server
                // one only if the gap lasts that long. Any tick where the gap is 1 or less resets
                // the window to 2 seconds.
                if (MathHelper.Abs(this.MainSkillActionContainer.RemainingState.RemainingCooldown - this.MainSkillActionContainer.RemainingStateServer.RemainingCooldown) > 1)
                {
                    remainingCooldownSetBackTime -= Time.TickDelta;
                    if (remainingCooldownSetBackTime <= 0)
                        this.MainSkillActionContainer.RemainingState.RemainingCooldown = this.MainSkillActionContainer.RemainingStateServer.RemainingCooldown;
                }
                else
                    remainingCooldownSetBackTime = 2.0f;
            }            

            // Update also all other skill action containers
            if (this.SkillActionContainerList != null)
            {
                foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                {
                    skillActionContainer.Tick(byServer);
                }
            }

            // Update all hit projectiles (the server needs to know all hits of this skills on entities to send)
            List<HitProjectile> removedList = new List<HitProjectile>();
            foreach (HitProjectile hitProjectile in this.HitProjectiles)
            {
                // A hit whose projectile exists locally is applied at the server's position and
                // then discarded. The projectile itself is dropped only when OnHit reports it
                // finished. A hit for a projectile not yet spawned waits until its RemainingTime
                // runs out.
                if (this.SpawnedProjectiles.ContainsKey(hitProjectile.ProjectileId))
                {
                    // If projectile was spawned on both, client and server, the hit is already fully processed and
                    // the unit, the projectile hit, is sent in data to synchronize. Now the projectile just needs to
                    // continue at the same state and then all pending OnHit-Methods are executed.
                    this.SpawnedProjectiles[hitProjectile.ProjectileId].Position = hitProjectile.Position;
                    if (this.SpawnedProjectiles[hitProjectile.ProjectileId].OnHit(hitProjectile.Unit, 0))
                        this.SpawnedProjectiles.Remove(hitProjectile.ProjectileId);

                    removedList.Add(hitProjectile);
                }
                else
                {
                    hitProjectile.Update();
                    if (hitProjectile.RemainingTime <= 0)
                        removedList.Add(hitProjectile);
                }
            }

            foreach (HitProjectile removedProjectiles in removedList)
            {
                this.HitProjectiles.Remove(removedProjectiles);
            }
        }

        /// <summary>
        /// Stops all actions of the ActiveSkill
        /// </summary>
        /// <param name="byServer">Identifies if the deactivation is supposed to be activated by the server (true) or the client (false).</param>
        /// <returns>Indicates if the method had an effect on the skill (true) or not (false).</returns>
        public override bool Deactivate(bool byServer)
        {
            // Each side deactivates only its own state: the client flag when byServer is false,
            // the server flag when it is true. It returns false if that side was not active.
            if ((this.IsActive && !byServer) || (this.IsActiveServer && byServer))
            {
                // The skill is done being activated, inform the Caster
                this.Caster.SkillFinished(this);

                this.MainSkillActionContainer.Deactivate(byServer);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Renders all actions of the ActiveSkill
        /// </summary>
        public void Render(bool byServer)
        {
            this.MainSkillActionContainer.Render(byServer);
            if (this.SkillActionContainerList != null)
            {
                foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                {
                    skillActionContainer.Render(byServer);
                }
            }
        }

        /// <summary>
        /// Cancels the skill and switches to a new SkillAction
        /// </summary>
        private void IncreaseActionIndex(bool byServer)
        {
            // The current action is cancelled and isActivating cleared before advancing, so a held
            // key does not carry into the next action.
            this.Cancel(byServer);
            this.isActivating = false;
            this.MainSkillActionContainer.IncreaseActionIndex(byServer);
        }

        /// <summary>
        /// Only a flag is set, so the containers advance at their own next step rather than
        /// mid-activation. Passive extra containers are left on their action.
        /// </summary>
        private void RememberToIncreaseActionIndex()
        {
            this.MainSkillActionContainer.remToIncreaseActionIndex = true;
            if (this.SkillActionContainerList != null)
            {
                foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                {
                    if (skillActionContainer.CurrentSkillActionServer != null && 
                        skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.Passive &&
                        skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.SelectedPassive) 
                        skillActionContainer.remToIncreaseActionIndex = true;
                }
            }
        }

        /// <summary>
        /// Resets the input of the skill
        /// </summary>
        public void ResetInput()
        {
            this.IsPressed = false;
            this.isActivating = false;
            this.Cancel(false);
        }

        /// <summary>
        /// Resets the ActiveSkill
        /// </summary>
        public override void Reset(bool resetCooldowns)
        {
            base.Reset(resetCooldowns);

            if (resetCooldowns)
            {
                this.MainSkillActionContainer.Reset();
                if (this.SkillActionContainerList != null)
                {
                    foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                    {
                        skillActionContainer.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Loads enough resources for this ActiveSkill to run all skill actions.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();

            this.MainSkillActionContainer.ParentSkill = this;
            if (this.SkillActionContainerList != null)
            {
                foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                {
                    skillActionContainer.ParentSkill = this;
                }
            }
        }

        /// <summary>
        /// Passes preloading data to the preloader
        /// </summary>
        /// <param name="data"></param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            this.MainSkillActionContainer.GetPreloadData(data);
            if (this.SkillActionContainerList != null)
            {
                foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
                {
                    skillActionContainer.ParentSkill = this;
                    skillActionContainer.GetPreloadData(data);
                }
            }
        }

        /// <summary>
        /// Saves this skill to an Xml nodepath
        /// </summary>
        /// <param name="parentNode">The Xml node which is supposed to be the parent of the newly created one.</param>
        /// <param name="info">The XmlInfo about the resulting Xml.</param>
        /// <returns>Returns the created Xml node (or the target node).</returns>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            if (info.Mode == Delta.Utilities.Xml.LoadSaveMode.Content)
            {
                if (this.MainSkillActionContainer.SkillActionList != null)
                    info.ListToXml(node, SkillActionListProperty, this.MainSkillActionContainer.SkillActionList);
                if (this.SkillActionContainerList != null)
                    info.ListToXml(node, SkillActionContainerListProperty, this.SkillActionContainerList);
                if (this.ParameterList != null)
                    info.ListToXml(node, ParameterListProperty, this.ParameterList);
                if (this.ShownStatList != null)
                    info.ListToXml(node, ShownStatListProperty, this.ShownStatList);
                node.AddAttribute(CooldownTypeProperty, this.CooldownType.ToString());
                node.AddAttribute(RangeTypeProperty, this.RangeType.ToString());
                node.AddAttribute(TargetTypeProperty, this.TargetType.ToString());
            }
            return node;
        }

        /// <summary>
        /// Loads this skill from an Xml node.
        /// </summary>
        /// <param name="node">The Xml node the item is supposed to be read from</param>
        /// <param name="info">The XmlInfo definition of the resulting Xml file.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            if (info.Mode == Delta.Utilities.Xml.LoadSaveMode.Content)
            {
                // Action lists loaded from XML must be reparented, because the deserialized
                // actions do not point back to this skill.
                this.MainSkillActionContainer.SkillActionList = info.ListFromXml<SkillAction>(node, SkillActionListProperty);
                foreach (SkillAction sa in this.MainSkillActionContainer.SkillActionList)
                {
                    sa.ParentSkill = this;
                }

                this.SkillActionContainerList = info.ListFromXml<SkillActionContainer>(node, SkillActionContainerListProperty);
                this.ParameterList = info.ListFromXml<BaseParameter>(node, ParameterListProperty);
                if (this.ParameterList != null)
                    this.UpdateParameters();
                this.ShownStatList = info.ListFromXml<BaseShownStat>(node, ShownStatListProperty);
                if (this.ShownStatList != null)
                    this.UpdateShownStats();
                // The cooldown, range and target types are only read from files at version 2 or
                // later. Older files keep the values set by the constructor or the defaults.
                // Enum.Parse throws if an attribute holds an unknown name.
                if (info.CheckVersion(2))
                {
                    this.CooldownType = (CooldownType)Enum.Parse(typeof(CooldownType), node.GetAttribute(CooldownTypeProperty, false));
                    this.RangeType = (RangeType)Enum.Parse(typeof(RangeType), node.GetAttribute(RangeTypeProperty, false));
                    this.TargetType = (TargetType)Enum.Parse(typeof(TargetType), node.GetAttribute(TargetTypeProperty, false));
                }
            }
        }

        /// <summary>
        /// Updates the parameter dictionary list
        /// </summary>
        public void UpdateParameters()
        {
            // Every dictionary is rebuilt from scratch, so parameters removed from ParameterList
            // since the last call do not linger.
            for (int i = 0; i < this.Parameters.Length; i++)
            {
                this.Parameters[i] = new Dictionary<string,BaseParameter>();
            }

            // List order matters: a per-level parameter that comes after a Level 0 parameter of
            // the same name replaces it for that level. A Level 0 parameter that comes after a
            // per-level one of the same name throws on Add instead.
            foreach (BaseParameter para in this.ParameterList)
            {
                // Level 0 marks a parameter shared by every level; it is added to all four
                // dictionaries. A second Level 0 parameter with the same name throws on Add,
                // because only the per-level branch overwrites existing keys.
                if (para.Level == 0)
                {
                    for (int i = 0; i < this.Parameters.Length; i++)
                    {
                        this.Parameters[i].Add(para.Name, para);
                    }
                }
                else
                {
                    // Levels are 1-based here: a parameter with Level n goes into slot n - 1, so
                    // Level 1 fills slot 0 and Level 4 fills slot 3. A Level of 5 or more, or a
                    // negative Level, indexes past the four-slot array and throws.
                    if (this.Parameters[para.Level - 1].ContainsKey(para.Name))
                        this.Parameters[para.Level - 1][para.Name] = para;
                    else
                        this.Parameters[para.Level - 1].Add(para.Name, para);
                }
            }
        }

        private void UpdateShownStats()
        {
            if (this.ShownStatList == null)
                return;
            foreach (BaseShownStat shownStat in this.ShownStatList)
            {
                shownStat.ParentSkill = this;
            }
        }

        /// <summary>
        /// Only add something here if the client needs to resend data, which is written in this method, while
        /// receiving this skilldata is not possible without skill instance. Writes all little data, that was sent from
        /// server to client for a skill, so it can be executed successfully.
        /// This will only be sent when the skill is getting activated.
        /// </summary>
        public void WriteActivationDataToStream(BinaryWriter writer)
        {
            // Only the main container's current action writes activation data; with no current
            // action, nothing is written.
            this.MainSkillActionContainer.CurrentSkillAction?.WriteActivationDataToStream(writer);
            // All data for the containers can be found in other packages from the network.
        }

        /// <summary>
        /// Only add something here if the client needs to resend data, which is written in this method, while
        /// receiving this skilldata is not possible without skill instance. Reads all little data, that was sent from
        /// server to client for a skill, so it can be executed successfully.
        /// This will only be sent when the skill is getting activated.
        /// </summary>
        public void ReadActivationDataFromStream(BinaryReader reader)
        {
            // The owning client reads into the server-side action when tick-server-synchronization
            // is on. The writer side always uses the current action, so both ends must agree on
            // which action consumes these bytes.
            if (this.TickServerSynchronization)
                this.MainSkillActionContainer.CurrentSkillActionServer?.ReadActivationDataFromStream(reader);
            else
                this.MainSkillActionContainer.CurrentSkillAction?.ReadActivationDataFromStream(reader);
            // All data for the containers can be found in other packages from the network.
        }

        /// <summary>
        /// Stores the skill data to a data stream
        /// </summary>
        /// <param name="writer">The materialized data stream</param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            // skillType is written before the content check in every mode, so ReadFromStream can
            // always read it and apply defaults.
            writer.Write(this.skillType);
            if (mode == ReadWriteMode.Content)
            {
                this.MainSkillActionContainer.WriteToStream(writer, mode);
                ObjectHelper.ListToStream(writer, mode, this.SkillActionContainerList);
                ObjectHelper.ListToStream(writer, mode, this.ParameterList);
                ObjectHelper.ListToStream(writer, mode, this.ShownStatList);
                writer.Write((int)this.CooldownType);
                writer.Write((int)this.RangeType);
                writer.Write((int)this.TargetType);
            }
        }

        /// <summary>
        /// Reads the skill data from a data stream
        /// </summary>
        /// <param name="reader">The materialized data stream</param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.skillType = reader.ReadString();
            // Defaults are reapplied from the skill type before reading content, and both base and
            // this class load them. Stream content then overwrites these defaults; in non-content
            // mode the defaults are all that is set.
            base.GetDefaultValues(this.skillType);
            this.GetDefaultValues(this.skillType);

            if (Program.RootScene != null)
            {
                // The slot type comes from the skill manager when the type is registered there.
                // RecallSkill is Common, and every other unregistered type is treated as Titan.
                if (Program.RootScene.SkillManager.SkillTypes.Contains(this.skillType))
                {
                    // Set the skillslot type according to the skillmanager (because the skill type loaded above isn't the right one of course)
                    this.Type = Program.RootScene.SkillManager.SkillDataDictionary[this.skillType].SkillSlotType;
                }
                else if (this.skillType == "RecallSkill")
                {
                    this.Type = SkillSlotType.Common;
                }
                else
                {
                    this.Type = SkillSlotType.Titan;
                }
            }

            if (mode == ReadWriteMode.Content)
            {
                // The read order must mirror WriteToStream exactly: main container, containers,
                // parameters, shown stats, then the three enum ints.
                this.MainSkillActionContainer.ReadFromStream(reader, mode);
                foreach (SkillAction sa in this.MainSkillActionContainer.SkillActionList)
                {
                    sa.ParentSkill = this;
                }
                this.SkillActionContainerList = ObjectHelper.ListFromStream<SkillActionContainer>(reader, mode);
                // This throws if ListFromStream returns null, unlike the parameter and stat lists,
                // which are null-checked.
                foreach (SkillActionContainer sac in this.SkillActionContainerList)
                {
                    sac.ParentSkill = this;
                }
                this.ParameterList = ObjectHelper.ListFromStream<BaseParameter>(reader, mode);
                if (this.ParameterList != null)
                    this.UpdateParameters();
                this.ShownStatList = ObjectHelper.ListFromStream<BaseShownStat>(reader, mode);
                if (this.ShownStatList != null)
                    this.UpdateShownStats();
                // Enums are read back as raw ints without validation, so reordering the enum
                // members breaks streams written earlier.
                this.CooldownType = (CooldownType)reader.ReadInt32();
                this.RangeType = (RangeType)reader.ReadInt32();
                this.TargetType = (TargetType)reader.ReadInt32();
            }
        }
    }
}
