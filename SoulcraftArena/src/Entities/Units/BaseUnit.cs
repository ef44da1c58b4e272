using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using Delta.ContentSystem.Xml;
using Delta.Engine;
using Delta.Rendering.Enums;
using Delta.Rendering.Models;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Controller;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Engine.Modifier;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Forces;
using SoulcraftArena.Helpers;
using SoulcraftArena.Memory;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.InGame;
using SoulcraftPhysics.Physics;
using SoulcraftArena.Effects;

using SoulcraftArenaServerDatatypes;
using Delta.InputSystem.VectorControl;
using Delta.Rendering;
using Delta.Rendering.Basics.Materials;
using Delta.UserInterface.Base;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Level;
using SoulcraftArena.UI.Scenes;
using Color = Delta.Utilities.Datatypes.Color;
using PreciseColor = Delta.Utilities.Datatypes.PreciseColor;
using MathHelper = Delta.Utilities.Helpers.MathHelper;

namespace SoulcraftArena.Entities.Units{
    /// <summary>
    /// Provides basic unit functionality like attributes, health, damage, death, etc.
    /// </summary>
    [Android.Runtime.Preserve(AllMembers = true)]
    public abstract class BaseUnit:PhysicEntity{
        /// <summary>
        /// The file keyword for xml files of base units
        /// </summary>
        public const string BaseUnitFileKeyword="BaseUnitFile";

        /// <summary>
        /// The default scale property
        /// </summary>
        public const string DefaultScaleProperty="DefaultScale";

        /// <summary>
        /// The hit radius property
        /// </summary>
        private const string HitRadiusProperty="HitRadius";

        /// <summary>
        /// The team property
        /// </summary>
        private const string TeamProperty="Team";

        /// <summary>
        /// The stat list property
        /// </summary>
        private const string ScalingStatListProperty="ScalingStatList";

        /// <summary>
        /// The animation meta list property.
        /// </summary>
        private const string AnimationMetaListProperty="Animations";

        /// <summary>
        /// The run animation speed property.
        /// </summary>
        private const string RunAnimationSpeedProperty="RunAnimationSpeed";

        /// <summary>
        /// The skill list lists the currently equipped skills
        /// </summary>
        private const string SkillListProperty="SkillList";

        /// <summary>
        /// An skill
        /// </summary>
        private const string SkillProperty="Skill";

        /// <summary>
        /// The name of a skill
        /// </summary>
        private const string SkillNameProperty="Type";

        /// <summary>
        /// Default health points value.
        /// </summary>
        private const float DefaultHealth=50;

        /// <summary>
        /// Default energy points value.
        /// </summary>
        private const float DefaultEnergy=200;

        /// <summary>
        /// Default attack speed value.
        /// </summary>
        private const float DefaultAttackSpeed=1;

        /// <summary>
        /// Default damage value.
        /// </summary>
        private const float DefaultDamage=5;

        /// <summary>
        /// Default view radius value.
        /// </summary>
        private const float DefaultViewRadius=3.5f;

        /// <summary>
        /// Damage factor from friendly units.
        /// </summary>
        public const float FriendlyFireFactor=0.375f;

        /// <summary>
        /// Maximum number of level up steps
        /// </summary>
        public const int MaxLevelScale=3;

        //Increase of unit's scale per level.
        public const float ScalePerLevel=0.15f;

        //Aggro decay per second
        public const float AggroDecayPerSecond=1f;

        /// <summary>
        /// Time period where where using last attack angle is acceptable
        /// </summary>
        private const float KeepAttackAngleTime=0.1f;

        /// <summary>
        /// The time for which running animation will be played before playing idle animation
        /// </summary>
        public const float IdleWaitTime=0.1f;

        /// <summary>
        /// The unit's level which influences the stats
        /// </summary>
        private int level;

        /// <summary>
        /// Contains the team of a unit. Units from the same team will not attack each other.
        /// </summary>
        private UnitTeam team;

        /// <summary>
        /// Contains the units current health points.
        /// </summary>
        private float health;

        /// <summary>
        /// Contains the units current energy points.
        /// </summary>
        private float energy;

        /// <summary>
        /// AnimationGroup which is playing on the unit's model.
        /// </summary>
        [Browsable(false)]
        private AnimationGroup activeAnimationGroup;

        /// <summary>
        /// Name of the bone the unit translates with
        /// </summary>
        /// <remarks>This is the name of the bone the unit moves with, if the bone is moving itself.
        /// This is usually only used in animations with root bones and is not used by default</remarks>
        public string TranslationMergeBone;

        /// <summary>
        /// The healthbar.
        /// </summary>
        public HealthBar HealthBar;

        /// <summary>
        /// Determines whether the unit is currently in a battle.
        /// </summary>
        private bool isInCombat;

        /// <summary>
        /// The collision group of the unit. Units from the same group will not collide.
        /// </summary>
        public UnitCollisionGroup CollisionGroup=UnitCollisionGroup.Undefined;

        /// <summary>
        /// If true the minimap icon of this unit will blink
        /// </summary>
        protected bool blinkOnMinimap = false;

        /// <summary>
        /// The state machine of the unit's AI.
        /// </summary>
        protected StateMachine fsm;

        /// <summary>
        /// List of attribute modifiers that will be removed from buffs list at restart of cycle. This list will not be synced.
        /// </summary>
        protected List<AttributeModifier> removeBuffsList;

        /// <summary>
        /// The unit number manager.
        /// </summary>
        protected IngameTextManager unitNumberManager;

        /// <summary>
        /// The unit's shadow material.
        /// </summary>
        protected Material3DColored shadowMaterial;

        /// <summary>
        /// The shadow material alpha.
        /// </summary>
        protected float shadowMaterialAlpha;

        /// <summary>
        /// The size of the shadow material.
        /// </summary>
        protected float shadowMaterialSize;

        /// <summary>
        /// Amount of time elapsed when unit is dead.
        /// </summary>
        protected float deadTime;

        /// <summary>
        /// List of attribute modifiers that will be added buffs list at restart of cycle. This list will not be synced.
        /// </summary>
        protected List<AttributeModifier> addBuffsList;

        /// <summary>
        /// The passive skill.
        /// </summary>
        protected ActiveSkill passiveSkill;

        /// <summary>
        /// Determines whether is currently loading.
        /// </summary>
        private bool currentlyLoading=false;

        /// <summary>
        /// Determines whether to keep last attack angle for some time.
        /// </summary>
        private bool useLastAttackAngle;

        /// <summary>
        /// Last attack angle.
        /// </summary>
        private float lastAttackAngle;

        /// <summary>
        /// Time elapsed since the last attack angle was held.
        /// </summary>
        private float lastAttackAngleTime;

        /// <summary>
        /// Last move angle.
        /// </summary>
        private float lastMoveAngle;

        /// <summary>
        /// Determines whether the resources are loaded.
        /// </summary>
        private bool resourcesLoaded=false;

        /// <summary>
        /// Amount of idle time.
        /// </summary>
        private float idleTime=0;

        /// <summary>
        /// Last time when a damage effect was spawned.
        /// </summary>
        private long lastSpawnedDamageEffectTime;

        /// <summary>
        /// Id of the hand bone.
        /// </summary>
        protected int handBoneId;

        /// <summary>
        /// Names of the animation meta data of the unit.
        /// </summary>
        public string[] AnimationMetaNames;

        /// <summary>
        /// Movement caused by overlapping other units.
        /// </summary>
        protected Vector insideCollideMovement;

        /// <summary>
        /// Determines whether the model animations are loaded.
        /// </summary>
        protected bool modelAnimationsLoaded;

        /// <summary>
        /// Speed factor of the run animation.
        /// </summary>
        private float runAnimationSpeed;

        /// <summary>
        /// Determines whether the scaling stats were recalculated by the game mode.
        /// </summary>
        protected bool scalingStatsRecalculatedByGameMode;

        /// <summary>
        /// Modifiers applied to the wanted angle.
        /// </summary>
        protected DataModifierQueue<float> wantedAngleModifiers;

        /// <summary>
        /// Remaining duration of the component animation.
        /// </summary>
        private float remainingComponentAnimationDuration;

        /// <summary>
        /// Name of the current component animation.
        /// </summary>
        private string currentComponentAnimationName;

        /// <summary>
        /// Speed of the current component animation.
        /// </summary>
        private float currentComponentAnimationSpeed;

        /// <summary>
        /// True while the level is being changed.
        /// </summary>
        protected bool levelChanged;

        /// <summary>
        /// Remaining time until the server position is forced on the client.
        /// </summary>
        private float remainingSetServerPositionTime;

        /// <summary>
        /// True if the unit is too far away from its server position.
        /// </summary>
        private bool maxDistanceToSeverReached;

        /// <summary>
        /// Remaining cooldown of the hit announcer sound.
        /// </summary>
        private float hitAnnouncerCooldown;

        /// <summary>
        /// Name of the sound played when the unit is hit.
        /// </summary>
        protected string hitAnnouncerSoundName;

        /// <summary>
        /// Last health value.
        /// </summary>
        private float lastHealth;

        /// <summary>
        /// Remaining time until the last health is checked.
        /// </summary>
        private float lastHealthRemainingTimeCheck;

        /// <summary>
        /// Remaining time until the next regeneration tick.
        /// </summary>
        private float remainingTimeUntilRegen;

        /// <summary>
        /// True if a health above max health was already logged.
        /// </summary>
        private bool healthOtherThanMaxHealthLogged;

        /// <summary>
        /// True if an energy above max energy was already logged.
        /// </summary>
        private bool energyOtherThanMaxEnergyLogged;

        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        public int Level{
            get
            {
                return level;
            }
            set
            {
                // Setting the same level does nothing. A new level rebuilds the stats at once, and
                // levelChanged is true only during that rebuild.
                if(value!=level){
                    level=value;
                    levelChanged = true;
                    UpdateBuffsAndStats();
                    levelChanged = false;
                }
            }
        }

        /// <summary>
        /// shows whether this is a unit prototype that should be used repeatedly instead of being destroyed
        /// </summary>
        public bool ReuseInstance { get; set; }

        /// <summary>
        /// The total amount of damage this unit dealed to enemy unis.
        /// </summary>
        public long DealedDamage{ get; set; }

        /// <summary>
        /// Default scale value.
        /// </summary>
        [Browsable(false)]
        public Vector DefaultScale{ get; set; }

        /// <summary>
        /// Gets or sets the unit team.
        /// </summary>
        /// <value>The team.</value>
        [Browsable(true)]
        [Category("Unit")]
        [Description("Team of unit. Units will attack units of other teams. Will be set by game logic if left at Undecided.")]
        public UnitTeam Team{
            get
            {
                return team;
            }
            set
            {
                team=value;
                // Only Team0 and Team1 get a colored minimap border. Other teams keep whatever
                // border was set before.
                if(MinimapInfo != null)
	            {
                    if (team == UnitTeam.Team0)
                    {
                        MinimapInfo.BorderMaterialName = "MapheroBlue";
                    }
                    else if (team == UnitTeam.Team1)
                    {
                        MinimapInfo.BorderMaterialName = "MapheroRed";
                    }
	            }
            }
        }

        /// <summary>
        /// Gets or sets the type of the armor. Based on type different strengths and weaknesses of different damage types will apply.
        /// </summary>
        /// <value>The type of the armor.</value>
        [Browsable(false)]
        public UnitArmor ArmorType{get;set;}

        /// <summary>
        /// Gets or sets the health of the unit. 0 health will kill the unit.
        /// </summary>
        /// <value> The health. </value>
        [Browsable(false)]
        [Category("Unit")]
        [Description("Health of this unit.")]
        public float Health{
            get
            {
                return health;
            }
            set
            {
                // While the unit is inactive (dead or not yet revived), writes are ignored. This
                // applies to sync reads and to heals as well.
                if(IsActive){
                    health=value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the energy of the unit.
        /// </summary>
        /// <value>The energy.</value>
        [Browsable(false)]
        [Category("Unit")]
        [Description("Energy of this unit.")]
        public float Energy{
            get
            {
                return energy;
            }
            set{
                if(IsActive){
                    energy=value;
                }
            }
        }

        /// <summary>
        /// Determines whether this unit is dead.
        /// </summary>
        /// <value>true if this instance is dead; otherwise, false.</value>
        [Browsable(false)]
        public bool IsDead{get;set;}

        /// <summary>
        /// Gets or sets the turn speed.
        /// </summary>
        /// <value>The turn speed in degree per second.</value>
        [Browsable(false)]
        [Category("Unit")]
        [Description("Turn speed. Given in degree per second.")]
        public float TurnSpeed{
            get
            {
                float castingFactor = SkillSystem.GetCastingTurnSpeedFactor();
                // The TurnSpeed stat of 1 maps to 90 degrees per second. The casting factor scales
                // this down, and negative results are clamped to 0.
                return MathHelper.Max(0, 90f * StatProperties.GetStat(StatType.TurnSpeed) * castingFactor); // factor 90f-> 0.5 rotation per second -> 1 second for 180f
            }
        }

        /// <summary>
        /// Gets the SkillSystem of this unit.
        /// </summary>
        public SkillSystem SkillSystem{get;protected set;}

        /// <summary>
        /// Gets  the currently playing AnimationGroup.
        /// </summary>
        /// <value>The active animation group.</value>
        public AnimationGroup ActiveAnimationGroup{
            get
            {
                return activeAnimationGroup;
            }
            protected set
            {
                activeAnimationGroup=value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is solid.
        /// </summary>
        /// <value><c>true</c> if this instance is solid; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool IsSolid{get;set;}

        /// <summary>
        /// Gets or sets the movementdata of the unit.
        /// </summary>
        /// <value>The movementdata.</value>
        [Browsable(false)]
        public ControllerData MovementData{get;set;}

        /// <summary>
        /// Movement data from remote.
        /// </summary>
        /// <value>The remote movementdata.</value>
        public ControllerData RemoteControllerData{get;set;}

        /// <summary>
        /// Gets or sets an non editable variable used as placeholder for the last movementdata (during multiplayer).
        /// </summary>
        /// <value>The placeholder movementdata.</value>
        [Browsable(false)]
        public ControllerData LastMovementData{get;set;}

        /// <summary>
        /// Gets or sets the name of the material used for shadow rendering.
        /// </summary>
        /// <value>Material name.</value>
        [Browsable(false)]
        public string ShadowMaterialName{get;set;}

        /// <summary>
        /// Gets the StatProperties which influence stats of the unit by amount.
        /// </summary>
        /// <value>The attribute modifier.</value>
        public StatProperties StatProperties{get;set;}

        /// <summary>
        /// Should the unit be stunable. Some strong units should propably not be stunable.
        /// </summary>
        /// <value>If true the unit is stunable.</value>
        public bool Stunable{get;set;}

        /// <summary>
        /// Contains currently active buffs
        /// </summary>
        [Browsable(false)]
        public List<AttributeModifier> ActiveBuffs{get;protected set;}

        /// <summary>
        /// Hit radius of the unit. Important for collision detection. Given in game meters.
        /// </summary>
        /// <value>The hit radius.</value>
        [Browsable(false)]
        [Category("Unit")]
        [Description("Hit radius of the unit.")]
        public float HitRadius{get;set;}

        /// <summary>
        /// If true the unit will always add modifiers to active buffs list. if false the unit won't add any modifiers to active buffs list.
        /// </summary>
        [Browsable(false)]
        public bool IgnoreBuffs{get;set;}

        /// <summary>
        /// Gets or sets the target unit of this unit. Default is null.
        /// </summary>
        /// <value>The target unit.</value>
        [Browsable(false)]
        public BaseUnit TargetUnit{get;set;}

        /// <summary>
        /// Determines whether this unit should be immune for targeting based on aggro.
        /// Used for certain creeps in jungle camps that should only update target when attacked and stay on those spots.
        /// </summary>
        [Browsable(false)]
        public bool ImmuneToAggro{get;set;}

        /// <summary>
        /// Gets a value indicating whether this instance is an enemy.
        /// </summary>
        /// <value><c>true</c> if this instance is enemy; otherwise, <c>false</c>.</value>
        public bool IsEnemy{get;protected set;}

        /// <summary>
        /// Gets a value indicating whether this instance is a tower.
        /// </summary>
        /// <value><c>true</c> if this instance is a tower; otherwise, <c>false</c>.</value>
        public bool IsTower{get;protected set;}

        /// <summary>
        /// Gets the unit's AI state.
        /// </summary>
        public UnitAIStates AIState{
            get
            {
                if(fsm!=null){
                    return (UnitAIStates)fsm.State;
                }
                return UnitAIStates.None;
            }

        }

        /// <summary>
        /// if true, healthpotion will be refilled automatically
        /// </summary>
        public bool InfinitePotions{get;set;}

        /// <summary>
        /// Returns the skill with the shortest range that would be usable right now
        /// </summary>
        [Browsable(false)]
        public ActiveSkill NextSkill{get;set;}

        /// <summary>
        /// if true the unit will not play the running animation while moving
        /// </summary>
        public bool DisableRunAnimation{ get; set; }

        /// <summary>
        /// Representation of unit stats that will be depending on unit's current level from BaseStat
        /// </summary>
        public IList<ScalingStat> ScalingStatsList{get;set;}

        /// <summary>
        /// Force system. This is the target of other forces not the force generator itself.
        /// </summary>
        /// <value>The system of the force.</value>
        public ForceSystem ForceSystem{get;set;}

        /// <summary>
        /// Information for healthbar placement and size
        /// </summary>
        public HealthBarInfo HealthBarInfo{get;set;}

        /// <summary>
        /// Gets information for minimap presence
        /// </summary>
        public MinimapInfo MinimapInfo{get;set;}

        /// <summary>
        /// Gets or sets the short term memory of the unit.
        /// </summary>
        /// <value>The temporary memory.</value>
        public ShortTermMemory<int> ShortTermMemory{get;set;}

        /// <summary>
        /// Gets or sets unit's view radius.
        /// </summary>
        /// <value>The view radius.</value>
        public float ViewRadius{
            get{
                return StatProperties.GetStat(StatType.ViewRadius);
            }
            set{
                StatProperties.SetStat(StatType.ViewRadius, value);
            }
        }

        /// <summary>
        /// The unit's velocity - if available - used for node animations that need this information (e.g. click particle) 
        /// </summary>
        public Vector ClientDirection { get; set; }
             
        /// <summary>
        /// True if unit was attacked or attacked an other unit recently
        /// </summary>
        public bool IsInCombat
        {
            get
            {
                return isInCombat;
            }
            set
            {
                isInCombat = value;
                if (isInCombat)
                {
                    // Entering combat restarts the out-of-combat countdown in Tick.
                    outOfCombatTimer = 0;
                }
            }
        }

        /// <summary>
        /// Will be true when a package containing remote data during multiplayer was received
        /// </summary>
        public bool ReceivedRemoteData { get; set; }

        /// <summary>
        /// True if the player gains or loses score when this unit gets killed
        /// </summary>
        public bool ScoreRelevant { get; protected set; }

        /// <summary>
        /// True if this unit is a large minion
        /// </summary>
        public bool IsLargeMinion { get; protected set; }

        /// <summary>
        /// Determines whether this unit can use Lifesteal
        /// </summary>
        public bool LifestealAllowed { get; protected set; }

		/// <summary>
		/// Gets the amount of time in seconds elapsed when unit is dead.
		/// </summary>
		public float DeadTime{get{return deadTime;}}

        public float HealthPercentage
        {
            get
            {
                // This is a percentage from 0 to 100. A max health of 0 gives infinity or NaN.
                return Health * 100 / GetMaxHealth();
            }
        }

	    public bool IsCharacterChanging { get; set; }

        public virtual string  PortraitTextureName
	    {
	        get
	        {
	            return "";
	        }
	    }

        public string LocalizationNameKey
        {
            get
            {
                return ("name_" + GetType().Name).ToLower();
            }
        }

        public bool BlinkOnMinimap
        {
            get { return blinkOnMinimap; }
            protected set
            {
                blinkOnMinimap = value;
                if(blinkOnMinimap)
                {
                    BlinkingTimeOnMinimap = 0f;
                }
            }
        }

        /// <summary>
        /// The remaining time a minimap icon of a unit should blink
        /// </summary>
        public float BlinkingTimeOnMinimap{ get; set; }

	    public string AlternativeMinimapIconName { get; private set; }


        public float ModifiedHealthbarHeight { get; set; }

	    public float CurrentWantedAngle { get; set; }

        /// <summary>
        /// Time without combat after which the unit is out of combat. 0 keeps the unit in combat.
        /// </summary>
        protected virtual float outOfCombatDelay
        {
            get
            {
                return 0f;
            }
        }

        /// <summary>
        /// Time elapsed since the unit was last in combat.
        /// </summary>
        private float outOfCombatTimer { get; set; }

		#region Constructors

        /// <summary>
        /// Constructor for a base unit
        /// </summary>
        public BaseUnit():this("BaseUnit",Vector.Zero,Vector.Zero){}

        /// <summary>
        /// Constructor for a base unit
        /// </summary>
        /// <param name="setName">The name.</param>
        /// <param name="setPosition">The position.</param>
        public BaseUnit(string setName,Vector setPosition):this(setName,setPosition,Vector.Zero){}

        /// <summary>
        /// Constructor for a base unit.
        /// </summary>
        /// <param name="setName">The name.</param>
        /// <param name="setPosition">The position.</param>
        /// <param name="setOrientation">The orientation.</param>
        public BaseUnit(string setName,Vector setPosition,Vector setOrientation):base(setName,setPosition,setOrientation)
        {
            ShortTermMemory = new ShortTermMemory<int>();
			ForceSystem = new ForceSystem();
            SkillSystem=new SkillSystem(this);
			ActiveBuffs=new List<AttributeModifier>();
			StatProperties = new StatProperties();
			IsEnemy=false;
			ScoreRelevant = false;
            LifestealAllowed = true;
		    Sync = SyncMode.WriteAndSend;
			RemoteControllerData=ControllerData.Zero;
            ViewRadius=DefaultViewRadius;
            currentComponentAnimationName = "";
			if(!BaseEntity.InsideEditor){
				pickingBoxSize = new Vector(2f,2f,4f);
				pickingBoxOffset = new Vector(0,0,2);
			}
			lastMoveAngle=0;
			// The Level setter rebuilds the stats here. The buff lists are not created until
			// further down, which works because the level equals the default 0 and the setter does
			// nothing.
			Level=0;
			Health=DefaultHealth;
			Energy=DefaultEnergy;
			IsSolid=true;
			HitRadius=0.6f;
			Team=UnitTeam.Enemy1;
			ImmuneToAggro = false;
			ArmorType=UnitArmor.Default;
			Stunable=true;
			handBoneId=-1;
			modelAnimationsLoaded=false;
			levelChanged = false;
			DefaultScale = Vector.One;
			addBuffsList = new List<AttributeModifier>();
			removeBuffsList = new List<AttributeModifier>();
			fsm = null;
			MovementData=ControllerData.Zero;
			ShadowMaterialName="DropShadow";
			scalingStatsRecalculatedByGameMode = false;
            wantedAngleModifiers = new DataModifierQueue<float>();
            hitAnnouncerSoundName = "";
			remainingTimeUntilRegen = 1f;
			shadowMaterialAlpha = 1;
			shadowMaterialSize = 2.55f; // trial and error
			CollisionGroup = UnitCollisionGroup.Undefined;
            healthOtherThanMaxHealthLogged = false;
            energyOtherThanMaxEnergyLogged = false;
		    BlinkOnMinimap = false;
		    IsLargeMinion = false;
		    AlternativeMinimapIconName = "";
		}

		#endregion

        /// <summary>
        /// Gets the default values.
        /// </summary>
        /// <param name="setName">The name of the default reference.</param>
        public override void GetDefaultValues(string setName){
            base.GetDefaultValues(setName);
            BaseUnit defaultUnit = GameplayValues.GetDefaultValueObject(setName) as BaseUnit;
            if (defaultUnit != null)
            {
                // Scale and DefaultScale are set together so that the MeshScale logic in Tick has
                // a baseline to return to.
                Scale=DefaultScale=defaultUnit.DefaultScale;
                HitRadius=defaultUnit.HitRadius;
                AnimationMetaNames = defaultUnit.AnimationMetaNames;
                runAnimationSpeed = defaultUnit.runAnimationSpeed;

                // Scaling stats are cloned so that level changes on this unit do not change the
                // shared default object.
                ScalingStatsList=new List<ScalingStat>();
                if (defaultUnit.ScalingStatsList != null)
                {
                    foreach(ScalingStat baseStat in defaultUnit.ScalingStatsList)
                    {
                        ScalingStatsList.Add(baseStat.Clone());
                    }
                }
                // Stats are rebuilt before health and energy are filled, so both start at the new
                // maximums.
                UpdateBuffsAndStats();
                Health=GetMaxHealth();
                Energy=StatProperties.GetStat(StatType.Energy);

                HealthBarInfo = defaultUnit.HealthBarInfo;

                MinimapInfo = defaultUnit.MinimapInfo;
		        
		        if(HealthBarInfo != null)
		        {
			        ModifiedHealthbarHeight = HealthBarInfo.Height;
		        }
            }
        }

		/// <summary>
		/// Prepares this instance to start or restart a level. This will be called before EnterLevel so it should not depend on other instances.
		/// </summary>
		public virtual void PrepareStartLevel(){
			// All buff lists are cleared and the stats are rebuilt so that no buffs carry over
			// into the new level.
			deadTime = 0;
			addBuffsList.Clear();
			removeBuffsList.Clear();
			ActiveBuffs.Clear();
			UpdateBuffsAndStats();
		}

		/// <summary>
		/// Teleports this instance inside the current level.
		/// </summary>
		/// <param name="position">The teleport target.</param>
		/// <param name="clearHistory">if set to <c>true</c> previous keyframe positions in history will be removed.</param>
		public override void Teleport(Vector position, bool clearHistory = true)
		{
			// The remote target moves with the teleport, so remote steering does not pull the unit
			// back to where it was before.
			RemoteTargetPosition = position;
			base.Teleport(position, clearHistory);
		}

	    private void TickComponentAnimation()
	    {
	        if (remainingComponentAnimationDuration > 0)
	        {
	            // Update remaining component animation duration
	            remainingComponentAnimationDuration -= Time.TickDelta;
	            // When a component animation ends, that group is deactivated and Idle is blended
	            // in. Until then, the clip and its speed are reasserted every update, in case
	            // something else replaced them.
	            if (remainingComponentAnimationDuration <= 0)
	            {  
                    // Component animation is over 
                    // Set component animation to inactive
	                remainingComponentAnimationDuration = 0;
	                if (Model != null && Model.AnimationGroups != null)
	                {
	                    var model = Model.AnimationGroups.Get(currentComponentAnimationName);
	                    if (model != null)
	                    {
	                        model.isActive = false;
	                    }
	                }
	                // Blend in new animation (change to idle)
	                PlayAnimationIfNotActive("Idle");
	            } 
                else
	            {
	                // Play component animation over remaining component animation duration
	                PlayAnimationIfNotActive(currentComponentAnimationName);
	                SetAnimationSpeed(currentComponentAnimationSpeed);
	            }
	        }
	    }

		/// <summary>
		/// Function for moving the unit to the target position
		/// </summary>
		private void MoveToRemoteTarget(){
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                // Compute desynchronization in terms squared distance
                const float maxDiffSquared = 2.5f * 2.5f;
                float actualDeviationSquared = (Position - ServerPosition).LengthSquared;

                if (maxDistanceToSeverReached)
                {
                    // Check if unit as reached a synchronized state
                    if (actualDeviationSquared > maxDiffSquared)
                    {
                        if (actualDeviationSquared > maxDiffSquared * 5)
                        {
                            remainingSetServerPositionTime -= Time.TickDelta * 4;
                        }
                        else
                        {
                            remainingSetServerPositionTime -= Time.TickDelta;
                        }

                        // Force unit to be in synch
                        if (remainingSetServerPositionTime <= 0)
                        {
                            // Tell client to teleport to server position
                            Teleport(ServerPosition, true);
                            maxDistanceToSeverReached = false;
                        }
                    }
                    else
                    {
                        // Change to normal behavior
                        maxDistanceToSeverReached = false;
                    }
                }
                else
                {
                    // Check if unit is significantly off the desynchronized position
                    if (actualDeviationSquared > maxDiffSquared)
                    {
                        // Set flag to report the desynchronization
                        maxDistanceToSeverReached = true;
                        // Initialize remaining time to set server position
                        remainingSetServerPositionTime = 2;
                    }
                }
            }

			// The server steers player units from client data, and clients steer every unit except
			// their own character. The locally controlled unit and server-side AI move on their
			// own logic.
			if((MultiplayerSystem.IsServer&&!IsEnemy)||
			   (MultiplayerSystem.IsClient&&!IsOwnMultiplayerCharacterOrTitan)){
                if (RemoteTargetPosition != Position && ReceivedRemoteData)
                {
                    // Only X and Y are taken from the remote target. Keeping the local Z stops
                    // height (jumps and forces) from being pulled toward the server value.
                    RemoteTargetPosition = new Vector(RemoteTargetPosition.X, RemoteTargetPosition.Y, Position.Z);
						Vector posDiff = Position - RemoteTargetPosition;
                    posDiff.Normalize();
                    // posDiff points from the target to the unit, so 180 degrees is added to face
                    // toward the target.
                    float remoteAngle = AngleHelper.AngleFromDirection(posDiff)+180;

						// The factor is the squared distance capped at 1. Because it is squared, a
						// unit 0.5 away gives 0.25, which is the threshold below: closer than
						// about half a unit, the unit stops steering and snaps 30% of the way
						// toward the target each update instead.
						float factor = MathHelper.Min(1,(RemoteTargetPosition-Position).LengthSquared);

					/* only use remote data if not at remote target yet and unit is able to move*/
                    if (factor > 0.25f && SkillSystem.GetCastingMoveSpeedFactor() > 0) {
						MovementData = new ControllerData(remoteAngle ,factor);
                    } else {
                        MovementData = RemoteControllerData;
						Position = Position * 0.7f + RemoteTargetPosition * 0.3f;
                    }

                    // Each received packet is consumed once, so steering toward it is recomputed
                    // only when new data arrives.
                    ReceivedRemoteData = false;
                }
            }  
		}
		
		/// <summary>
		/// Tick function of part force system and part of unit update function.
		/// </summary>
		private void TickForces(){
			if (!StatProperties.HasBuff(BuffType.ForceImmune))
			{
				// The summed forces are scaled by ForceDecrease, so 0 means the unit is fully
				// unaffected. The Z part is not moved but is used directly as the height offset;
				// only X and Y are queued as displacement per second.
				Vector realForce = ForceSystem.GetCalculatedForce() * StatProperties.GetStat(StatType.ForceDecrease);
				Vector flatForce = new Vector(realForce.X, realForce.Y, 0);
				CurrentZPosition = realForce.Z;
				if(flatForce != Vector.Zero)
					positionModifiers.Add(new AddVectorModifier(flatForce * Time.TickDelta));
				ForceSystem.Tick();
				if(insideCollideMovement != Vector.Zero)
					positionModifiers.Add(new AddVectorModifier(insideCollideMovement));
				// The inside-collision push is consumed once per update. A ForceImmune unit keeps
				// its pending push, but it is never applied while the buff lasts.
				insideCollideMovement = Vector.Zero;
			}
		}

        protected virtual void TickRegeneration()
        {
            // This runs once per second from Tick, so the regen stats are amounts per second. The
            // out-of-combat heal shows numbers, while the base regen heal does not.
            Heal(StatProperties.GetStat(StatType.HealthRegen), false, null);
            IncreaseEnergy(StatProperties.GetStat(StatType.EnergyRegen));

            if(!IsInCombat)
            {
                IncreaseEnergy(StatProperties.GetStat(StatType.OutOfCombatEnergyRegen));
                Heal(StatProperties.GetStat(StatType.OutOfCombatHealthRegen));
            }

        }

        /// <summary>
		/// Tick function of a unit. It is responsible for processing inputs and animation updating
        /// Derive from this function to add you own per frame functionality for extending classes.
		/// </summary>
		public override void Tick(){
			base.Tick();

            // Remote steering runs before the controller and buff updates, so the MovementData it
            // sets is the input that ProcessControls uses in this same update.
            MoveToRemoteTarget();
            
			if(!IsActive)MovementData = ControllerData.Zero;

			WantSync = true;

            UpdateControllerData();
            
            // Queued buff additions and removals are applied here, once per update. Any stat reads
            // in this update come after the accumulators are rebuilt.
            UpdateBuffsAndStats();

            CheckSynchronizationOfHealthAndEnergy();

            SkillSystem.Tick();

			ShortTermMemory.Tick();
			TickComponentAnimation();

			// Dead units skip forces, AI, movement, regen, scale and sync-out; only the dead timer
			// advances, and it is paused while the level is frozen.
			if(IsDead){
				//Disable all unit state modifiers
				foreach (var currentParameterModifier in ActiveBuffs)
					if (currentParameterModifier.DeactivateWhenDead) currentParameterModifier.Deactivate();
				if(ParentLevel != null && !ParentLevel.IsFreezed)deadTime += Time.TickDelta;
				return;
			}else{
				TickForces();
			    if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client &&fsm != null && IsActive)
			    {
					 fsm.Tick();
                }
            }

			if (ParentLevel != null && ParentLevel.IsFreezed) MovementData = ControllerData.Zero;
			ProcessControls(MovementData);

            if (IsActive)
            {
                remainingTimeUntilRegen -= Time.TickDelta;
                if (remainingTimeUntilRegen <= 0)
                {
                    remainingTimeUntilRegen = 1f;
                    TickRegeneration();
                }
            }
		    
			// A MeshScale of 0 means unset and 1 means unscaled. Only other values resize the
			// model and move the health bar height. This assumes HealthBarInfo is set for any unit
			// that gets a MeshScale buff.
			if(StatProperties.GetStat(StatType.MeshScale) != 1.0f  && StatProperties.GetStat(StatType.MeshScale) != 0)
			{
				Scale = StatProperties.GetStat(StatType.MeshScale) * DefaultScale;
			    ModifiedHealthbarHeight = HealthBarInfo.Height* StatProperties.GetStat(StatType.MeshScale);
			}
            if (StatProperties.GetStat(StatType.MeshScale) == 0 &&  Scale != DefaultScale)
			{
				Scale = DefaultScale;
                ModifiedHealthbarHeight = HealthBarInfo.Height;
		    }

		    // The physics body is rebuilt only when the radius stat actually changes, because
		    // UpdatePhysicObject is called only on that change.
		    if (StatProperties.GetStat(StatType.PhysicsRadius) != PhysicObjectRadius) {
		        PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);
		        UpdatePhysicObject(physicObject);
		    }

		    if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Single)
		    {
		        ClientDirection = Direction;
		    }

			// All displacement queued this update (forces, collisions and movement) is applied at
			// once, then cleared so it is never applied twice.
			Position = positionModifiers.GetModifiedData(Position);
			positionModifiers.ClearQueue();

	        if (wantedAngleModifiers.Queue.Count > 0)
	        {
	            CurrentWantedAngle = wantedAngleModifiers.GetModifiedData(MovementData.WantedAngle);
	            wantedAngleModifiers.ClearQueue();
	        }

            // The owning client reports its resulting position and facing each update. The server
            // then copies the client's direction for player units below.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && IsOwnMultiplayerCharacterOrTitan && IsActive)
		    {
		        ClientDirection = Direction;
                SetClientModifierTickEvent sendEvent = new SetClientModifierTickEvent(Position, Orientation.Z);
                MultiplayerSystem.Instance.EventManager.AddSendEvent(sendEvent);
		    }

            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && !IsEnemy)
		    {
		        Direction = ClientDirection;
		    }

		    if (hitAnnouncerCooldown > 0)
		    {
		        hitAnnouncerCooldown -= Time.TickDelta;
		    }

            if (MultiplayerSystem.IsServer || (MultiplayerSystem.IsSingle && !IsDead))
            {
                // A delay of 0 keeps the unit permanently in combat. Subclasses with a positive
                // delay leave combat once that many seconds pass without IsInCombat being set to
                // true again, which resets the timer.
                if (outOfCombatDelay > 0)
                {
                    outOfCombatTimer += Time.TickDelta;
                    if (outOfCombatTimer >= outOfCombatDelay)
                    {
                        IsInCombat = false;
                    }
                }
                else
                {
                    IsInCombat = true;
                }
            }

		}

        protected virtual void UpdateControllerData()
        {
        }

	    /// <summary>
        /// Plays an animation of the unit.
        /// </summary>
        /// <param name="animationName">The names of the animation.</param>/// 
        public bool PlayAnimationIfNotActive(string animationName)
        {
            if (Model == null || Model.AnimationGroups == null) return false;

            var f = Model.AnimationGroups.Get(animationName);
            if (f != null)
            {
                if (ActiveAnimationGroup == null)
                {
                    return false;
                }

                // The animation restarts only if it is a different group or has gone inactive. The
                // return value reports whether it is the active group now.
                if (ActiveAnimationGroup.Name != animationName || !ActiveAnimationGroup.isActive)
                {
                    PlayAnimation(animationName);
                }
            }

            return ActiveAnimationGroup != null && ActiveAnimationGroup.Name == animationName;
        }

        protected virtual bool IsMovementAnimation(string animationName)
        {
            return animationName == "Walk" || animationName == "Run";
        }

        /// <summary>
        /// Tick function to process user input and generate movement controls.
        /// </summary>
        protected virtual void ProcessControls(ControllerData movementData)
        {
            // Use last attack angle instead of current wanted angle during the attack
            if(useLastAttackAngle)
            {
                // The check comes before the increment, so the held angle lasts one update past
                // KeepAttackAngleTime. KeepAttackAngle sets the timer to the limit, so the hold
                // ends on the next update.
                if(lastAttackAngleTime>=KeepAttackAngleTime)useLastAttackAngle=false;
                lastAttackAngleTime+=Time.TickDelta;
            }

            // Check first if there is a stun and play it
            if (Model != null && Model.AnimationGroups != null)
            {
                var stun = Model.AnimationGroups.Get("Stun");
                if (stun != null)
                {
                    // A stun takes over completely. It skips movement, turning and the idle timer,
                    // and marks the stun group as not overridable so other animations cannot
                    // replace it.
                    if (StatProperties.HasBuff(BuffType.Stun))
                    {
                        idleTime = 0;
                        stun.Overridable = false;
                        PlayAnimationIfNotActive("Stun");
                        return;
                    }
                    stun.Overridable = true;
                }
            }
            currentMoveSpeedFactor = movementData.SpeedFactor * SkillSystem.GetCastingMoveSpeedFactor() * StatProperties.GetStat(StatType.MovementSpeed);
		    // Each speed upgrade point adds 1%. For example, SpeedUpgraded 10 makes the factor 1.1
		    // times larger.
		    if (this is BasePlayer) if(((BasePlayer) this).CharacterData.SpeedUpgraded > 0) currentMoveSpeedFactor *= (1+(((BasePlayer) this).CharacterData.SpeedUpgraded*0.01f));
			
            bool rooted = StatProperties.HasBuff(BuffType.Root);


            // allow moving if not stunned, currentMoveSpeedFactor is > 1.0 or skill does "Turn and Run" - unit is able to move in combat
            bool moveAndMovementAnimation = SkillSystem.ActiveSkill == null || !SkillSystem.ActiveSkill.IsActive || currentMoveSpeedFactor > 0;
		    moveAndMovementAnimation = moveAndMovementAnimation && !rooted; // cant move if rooted

            // allow animation if not stunned, no skill is used, currentMoveSpeedFactor is > 1.0, no animation override is used or the current animation ended
			bool otherAnimation = SkillSystem.ActiveSkill == null || SkillSystem.ActiveSkill.MainSkillActionContainer.CurrentSkillAction.AnimationName == "" || currentMoveSpeedFactor > 0 || SkillSystem.ActiveSkill.MainSkillActionContainer.RemainingState.RemainingAnimationDuration <= 0;
		    otherAnimation = otherAnimation && remainingComponentAnimationDuration <= 0;

			if(otherAnimation)
            {
                // Play walking of running animation if unit is moving and the movement is not overriden by a skill
				if(movementData.SpeedFactor>0 & moveAndMovementAnimation)
                {
		            idleTime = 0;
                    // Play running
                    if (ActiveAnimationGroup != null && PlayAnimationIfNotActive("Run") )
                    {
                        // The run animation speed follows the movement speed, divided by the mesh
                        // scale so that larger models take longer strides instead of faster steps.
                        // For example, speed 1.2 × 1.0 ÷ 1.5 gives 0.8.
                        float recalculatedSpeed = currentMoveSpeedFactor * runAnimationSpeed;
                        if (StatProperties.GetStat(StatType.MeshScale) != 1.0f
                            && StatProperties.GetStat(StatType.MeshScale) != 0)
                        {
                            recalculatedSpeed = recalculatedSpeed / StatProperties.GetStat(StatType.MeshScale);
                        }
						SetAnimationSpeed(recalculatedSpeed);
                    }
                } 
                // Play idle animation if unit is not moving and the movement is not overriden by a skill
                else if(idleTime >= IdleWaitTime &  otherAnimation)
                {
                    PlayAnimationIfNotActive("Idle");
                }
            }
            // Update angle if there is player control data
            if (movementData != ControllerData.Zero)
            {
                wantedAngleModifiers.Add(new OverwriteFloatModifier(movementData.WantedAngle));

                // Update unit angle only if unit is the player unit or server is processing movement controls
                if(IsOwnMultiplayerCharacterOrTitan ||
                   MultiplayerSystem.Instance.Mode==MultiplayerMode.Server ||
                   MultiplayerSystem.Instance.Mode == MultiplayerMode.Single) UpdateOrientation();
                var wantedPos = AngleHelper.DirectionFromAngle(movementData.WantedAngle);
			
				// Turning is blocked when moveAndMovementAnimation is false, but the wanted angle
				// is still queued above, so a rooted unit can still turn.
				if(moveAndMovementAnimation && wantedPos*currentMoveSpeedFactor*Time.TickDelta != Vector.Zero) {
                    positionModifiers.Add(new AddVectorModifier(wantedPos*currentMoveSpeedFactor*Time.TickDelta));
                }
            } 
            // Update angle if there is no player control data and unit is only rotating
            else
            {
                // Update unit angle only if unit is the player unit or server is processing movement controls
                if(IsOwnMultiplayerCharacterOrTitan ||
                   MultiplayerSystem.Instance.Mode==MultiplayerMode.Server ||
                   MultiplayerSystem.Instance.Mode == MultiplayerMode.Single)
                {
                    if(CurrentWantedAngle != Orientation.Z)
                        UpdateOrientation();
                }
                useLastAttackAngle=false;
            }

            idleTime+=Time.TickDelta;
        }

        private bool IsWalking()
        {
            return ActiveAnimationGroup.isActive && IsMovementAnimation(ActiveAnimationGroup.Name);
        }

        public bool IsAiming { get; set; }

        /// <summary>
		/// Hold the specified wanted angle during the attack.
		/// </summary>
		/// <param name="wantedAngle">wanted angle.</param>
		/// <remarks>Hold the specified wanted angle during the attack</remarks>
        public void HoldAngle(float wantedAngle)
        {
            useLastAttackAngle=true;
            lastAttackAngleTime=0;
            lastAttackAngle=wantedAngle;
        }

        /// <summary>
        /// Plays the component animation with the specified animation speed.
        /// </summary>
        /// <param name="animationName">The names of the animation.</param>
        /// <param name="animationSpeed">Speed of the animation.</param>
        public void PlayComponentAnimation(string animationName, float animationSpeed, float duration)
        {
            // The blend is forced, and any skill animation time left is zeroed, so the component
            // animation wins over the skill's locomotion hold.
            BlendAnimation(animationName, true);
            SetAnimationSpeed(animationSpeed);
            remainingComponentAnimationDuration = duration;
            currentComponentAnimationName = animationName;
            currentComponentAnimationSpeed = animationSpeed;

            // Reset duration of movement animation
            if(SkillSystem.ActiveSkill!=null)SkillSystem.ActiveSkill.MainSkillActionContainer.RemainingState.RemainingAnimationDuration=0;
        }

        public void StopComponentAnimation()
        {
            remainingComponentAnimationDuration = 0;
        }

        /// <summary>
		/// Updates the unit angle to the calculated wanted angle.
		/// </summary>
        private void UpdateOrientation()
        {
            // Modifier: applies modifiers of different sources to one stacked target:
            /* Local no time changing stack */
            float finalWantedAngle = wantedAngleModifiers.GetModifiedData(CurrentWantedAngle);

            // Only allow specific angle during attack animation
            if(useLastAttackAngle)
            {
                // During an attack hold the facing snaps to the held angle at once, ignoring turn
                // speed.
                CurrentWantedAngle = lastAttackAngle;
                finalWantedAngle = lastAttackAngle;
                Orientation=new Vector(0,0,finalWantedAngle);
                return;
            }

            float delta=AngleHelper.DeltaBetweenAngles(Orientation.Z,finalWantedAngle);

            // Rotation is limited to TurnSpeed × tick degrees toward the wanted angle. For
            // example, at 180 degrees per second and 0.02 s per tick, the unit turns at most 3.6
            // degrees per update.
            if(MathHelper.Abs(delta)>=TurnSpeed*Time.TickDelta)
            {
                delta=MathHelper.Sign(delta)*TurnSpeed*Time.TickDelta;
                finalWantedAngle=Orientation.Z+delta;
            }
            Orientation=new Vector(0,0,finalWantedAngle);
        }



        private float currentMoveSpeedFactor=0;
        #region overrides Update & Render
        /// <summary>
        /// Draws the unit.
        /// </summary>
        public override void Render()
        {
            // Stealthed units are not drawn for enemies, and drawn transparent for their own team,
            // unless they are revealed.
            if (StatProperties.HasBuff(BuffType.Stealth) && !StatProperties.HasBuff(BuffType.Revealed)){
                if(Team!=MultiplayerSystem.Instance.OwnCharacter.Team){
                    return;
                } else {
                    Model.IsTransparent=true;
                }
            } else {
                Model.IsTransparent=false;
            }
            
            if(unitNumberManager != null) unitNumberManager.Render();
            SkillSystem.Render();
            if(!IsVisible && MultiplayerSystem.Instance.GameMode!=MatchmakingGameMode.FreeForAll)return;

            // Units with 0 health draw no model, shadow, health bar or buff visuals. Numbers and
            // skills are still rendered above.
            if (Health <= 0) return;

		    base.Render();

            if(shadowMaterial!=null) {
				// The shadow fades and grows with height. At Z 1.5, the alpha drops by 0.3 and the
				// size grows by 1.
				shadowMaterial.BlendColor.A=shadowMaterialAlpha-CurrentZPositionInterpolated/5f;
				shadowMaterial.Draw(PositionInterpolated + SoulcraftLevel.EffectOffsetFromGround, new Size(shadowMaterialSize+CurrentZPositionInterpolated/1.5f,shadowMaterialSize+CurrentZPositionInterpolated/1.5f), 0f, groundNormalBelowEntity);
			}
            

            if (HealthBar != null && IsActive)
            {
                HealthBar.Update();
                if (ParentLevel != null && !ParentLevel.IsPaused && !ParentLevel.IsFreezed)
                {
                    ParentLevel.DrawHealthBar(this, HealthBar);
                }
            }

            if(ActiveBuffs != null)
            {
                // Process active buffs.
                foreach (AttributeModifier currentParameterModifier in ActiveBuffs)
                    currentParameterModifier.Render();
            }
		}

        /// <summary>
        /// Calls a delegate for every pickable inside this entity that can be picked and returns if picking should be possible for non pickable parents too.
        /// </summary>
        /// <param name="pickableDelegate">If a pickable is found that colides with the picking ray it will be passed to this delegate.</param>
        /// <returns>return false picking should not be possible for non pickable parents too, otherwise result of delegate invokation</returns>
        /// <remarks>Returns false per default to prevent picking of invisible entities.</remarks>
        public override bool ForEachPickable(PickableDelegate pickableDelegate)
        {
            if (!base.ForEachPickable(pickableDelegate))
            {
                return false;
            }
            return true;
        }
		#endregion

        /// <summary>
        /// Called when checking whether this unit can collide with another physic object. 
        /// </summary>
        /// <param name="otherBody">Data of the other object.</param>
        /// <returns><c>true</c> if this unit can collide otherwise, <c>false</c>.</returns>
        protected virtual bool OnCanCollide(Body<PhysicEntity> otherBody)
	    {
			// IgnoreCollision on this unit turns off collision with any object that carries data.
			// Objects without data still collide.
			if(otherBody.Data != null && StatProperties.HasBuff(BuffType.IgnoreCollision)) return false;

	        BaseUnit otherUnit = otherBody.Data as BaseUnit;
	        if (otherUnit != null)
	        {
				// If either unit is non-solid, ignoring collisions, or in the Undefined group, the
				// pair never collides. This check comes before the group rules, so it overrides
				// them.
				if(!IsSolid || !otherUnit.IsSolid ||
				   StatProperties.HasBuff(BuffType.IgnoreCollision) ||
				   otherUnit.StatProperties.HasBuff(BuffType.IgnoreCollision) ||
					StatProperties.HasBuff(BuffType.IgnoreUnitCollision) ||
					otherUnit.StatProperties.HasBuff(BuffType.IgnoreUnitCollision) ||
				   CollisionGroup == UnitCollisionGroup.Undefined ||
				   otherUnit.CollisionGroup == UnitCollisionGroup.Undefined)
				{
					return false;
				}
                else if(CollisionGroup == UnitCollisionGroup.Turrets ||
                        otherUnit.CollisionGroup == UnitCollisionGroup.Turrets ||
                        CollisionGroup == UnitCollisionGroup.JungleCreeps ||
					otherUnit.CollisionGroup == UnitCollisionGroup.JungleCreeps ||
					CollisionGroup == UnitCollisionGroup.EliteMinions ||
                        otherUnit.CollisionGroup == UnitCollisionGroup.EliteMinions)
				{
					return true;
				}
                else if(otherUnit.Team != Team && 
		            (CollisionGroup == UnitCollisionGroup.LaneMinions ||
		            otherUnit.CollisionGroup == UnitCollisionGroup.LaneMinions))
                {
			        return true;
                } else if(CollisionGroup == UnitCollisionGroup.LaneMinions && 
		            otherUnit.CollisionGroup == UnitCollisionGroup.LaneMinions){
					return true;
				}
				// Players collide only with players of another team, so teammates pass through
				// each other.
				return CollisionGroup == UnitCollisionGroup.Players &&
						   otherUnit.CollisionGroup == UnitCollisionGroup.Players &&
						   Team != otherUnit.Team;
	        }

            var otherData = otherBody.Data;
	        // Invisible walls stop only player units. Every other unit passes through them.
	        if (otherData is InvisibleWallEntity && !(this is BasePlayer))
	        {
	            return false;
	        }

	        return true;
	    }

		/// <summary>
		/// Updates the all buffs and stats for each tick and refresh all stats.
		/// </summary>
        protected virtual void UpdateBuffsAndStats()
	    {
            #region Buff Management

           
            // Buff changes are buffered and applied here, so AddBuff and RemoveBuff can be called
            // during buff Tick loops without changing ActiveBuffs while it is being iterated.
            ActiveBuffs.AddRange(addBuffsList);
            foreach (AttributeModifier currentParameterModifier in removeBuffsList)
            {
                ActiveBuffs.Remove(currentParameterModifier);
            }
            
            addBuffsList.Clear();
            removeBuffsList.Clear();

			// The accumulators are rebuilt from scratch every update: scaling stats, the
			// out-of-combat bonus, and then each buff's Tick adds its share. A stat only lasts as
			// long as something re-adds it each update.
			StatProperties.ResetAccumulators();

            #endregion


            #region Stat Management

            if(ScalingStatsList != null){
                foreach (ScalingStat stat in ScalingStatsList)
                {
					StatProperties.AddStat(stat.StatType, stat.GetCalculatedValue(Level));
                }
            }

            #endregion

            // The speed bonus named InCombatBuffValue is added while the unit is out of combat.
            if (!IsInCombat && ParentLevel != null && ParentLevel.GameMode != null)
            {
                StatProperties.AddStat(StatType.MovementSpeed, ParentLevel.GameMode.InCombatBuffValue);
            }

			if(ActiveBuffs != null)
			{
				foreach (AttributeModifier currentParameterModifier in ActiveBuffs)
					currentParameterModifier.Tick();
			}

	    }

        private void CheckSynchronizationOfHealthAndEnergy()
        {
            // This only logs the first time health goes above max, and again after it has fallen
            // back, to avoid flooding the log.
            if (Health > GetMaxHealth())
            {
                if (!healthOtherThanMaxHealthLogged)
                {
                    healthOtherThanMaxHealthLogged = true;
                    Log.Warning(LogCategory.Network, 7, "Unit '"+Name + "' has " + GetMaxHealth() + " MaxHealth, while Server health is " + Health +".", true);
                }
            }
            else
            {
                healthOtherThanMaxHealthLogged = false;
            }

            if (Energy > StatProperties.GetStat(StatType.Energy))
            {
                if (!energyOtherThanMaxEnergyLogged)
                {
                    energyOtherThanMaxEnergyLogged = true;
                    Log.Warning(LogCategory.Network, 7, "Unit '" + Name + "' has " + StatProperties.GetStat(StatType.Energy) + " MaxEnergy, while Server energy is " + Energy + ".", true);
                }
            }
            else
            {
                energyOtherThanMaxEnergyLogged = false;
            }
        }


        /// <summary>
        /// Calculates and returns this unit's max health.
        /// </summary>
        /// <returns>The maximum health this unit has.</returns>
        public float GetMaxHealth()
        {
            if (this is BasePlayer && ((BasePlayer) this).CharacterData != null && ((BasePlayer) this).CharacterData.HealthUpgraded > 0)
            {
                // Each health upgrade point adds 1% to max health. For example, HealthUpgraded 20
                // with a Health stat of 500 gives 600.
                return StatProperties.GetStat(StatType.Health) * (1 + (((BasePlayer) this).CharacterData.HealthUpgraded * 0.01f));
            }
            return StatProperties.GetStat(StatType.Health);
        }

	    protected virtual void ShowDamage(float damage)
	    {
	        if (damage == 0)
	        {
	            return;
            }

	        if (unitNumberManager != null && HealthBarInfo != null && MultiplayerSystem.IsClientOrSingle)
	        {
	            Vector headPosition = Position + HealthBarInfo.Height * Vector.UnitZ;
	            Color damageColor = Team == MultiplayerSystem.Instance.OwnCharacter.Team ? Color.Red : Color.White;
	            // Damage numbers are red for the viewer's own team and white for enemies.
	            unitNumberManager.AddStatus(headPosition, ValueHelper.GetValue(MathHelper.Round(damage), 2), damageColor, 1);
	        }
	    }
                
        /// <summary>
		/// Kills the unit.
		/// </summary>
		public void KillUnit(BaseUnit killer, Damage damage)
		{
			// Already dead units (health 0 or less) are ignored, so repeated kills do not fire
			// death twice.
			if (Health>0){
                OnDeath(killer, damage, false);
			}
		}

		/// <summary>
		/// Called when the unit dies.
		/// </summary>
		/// <param name="killer">Killer.</param>
		/// <param name="silent">If set to <c>true</c> no stats will refresh.</param>
		/// <param name="damage">damage object</param>
		public virtual void OnDeath(BaseUnit killer, Damage damage, bool silent = false)
		{
			// Clients never run death logic locally. Health is forced to 1 so the unit stays alive
			// until the server's death event arrives; without this, a client prediction could kill
			// the unit twice or out of sync.
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
			{
			    Health = 1;
				return;
			}

            if(MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
            {
                // The death event is sent before OnDeathDirect runs, so clients learn about the
                // death even if the local death handling throws or is overridden.
                MultiplayerSystem.Instance.EventManager.AddSendEvent(new OnDeathEvent(this, killer));
            }

            OnDeathDirect(killer, damage, silent);
		}

        public virtual void OnDeathDirect(BaseUnit killer, Damage damage, bool silent = false)
		{
			// This order matters. Health and IsDead are set before the buffs are deactivated and
			// the OnDeath skill fires, so handlers see the unit as dead. IsActive is cleared
			// afterwards, because the Health setter ignores writes while the unit is inactive.
			Health=0;
			IsDead=true;
            if (MultiplayerSystem.IsServer) IsInCombat = false;
			//Disable all unit state modifiers
			foreach (var currentParameterModifier in ActiveBuffs)
				if (currentParameterModifier.DeactivateWhenDead) currentParameterModifier.Deactivate();
            
			SkillSystem.DeactivateDeath();
			// Once inactive, the Health and Energy setters ignore writes until Revive sets
			// IsActive to true again.
			IsActive=false;
			IsSolid=false;
			MovementData=ControllerData.Zero;
			if(!silent){
				if(ParentLevel != null)ParentLevel.GameTracker.AddProcessorEvent(new KillEvent(killer, this), false);
                // The OnDeath slot skill is activated only for non-silent deaths. A silent death,
                // such as a removal, triggers neither the kill event nor the death skill.
                if(SkillSystem.Skills[(int)SkillSlotType.OnDeath]!=null)SkillSystem.Skills[(int)SkillSlotType.OnDeath].Activate(false, Direction);
            }

		}
		



		/// <summary>
		/// Plays the get hit animation.
		/// </summary>
		/// <param name="dealer">Dealer.</param>
		/// <remarks>Switches animation based on relative angle between two units.</remarks>
		private void PlayGetHitAnimation(BaseUnit dealer)
		{
			if (dealer != null)
			{
				var damageAnimation = @"GetHit";
				// The angle between the dealer's facing and this unit's facing picks the hit
				// direction. Within ±45 degrees the two face the same way, so the hit lands on the
				// back. At exactly ±45 the later checks win.
				var angleDelta = AngleHelper.DeltaBetweenAngles(AngleHelper.AngleFromDirection(dealer.Direction), AngleHelper.AngleFromDirection(Direction));

				if (angleDelta >= -45 && angleDelta <= 45) damageAnimation = "GetHitBack";
				if (angleDelta >= 45 && angleDelta <= 135) damageAnimation = "GetHitLeft";
				if (angleDelta >= -135 && angleDelta <= -45) damageAnimation = "GetHitRight";

				// If no directional hit clip exists, the generic GetHit clip is used. A model with
				// neither plays nothing.
				if (Model.AnimationGroups.Get(damageAnimation) != null)
				{
					BlendAnimation(damageAnimation, true);
					SetAnimationSpeed(1);
				}
				else if (Model.AnimationGroups.Get("GetHit") != null)
				{
					BlendAnimation("GetHit", true);
					SetAnimationSpeed(1);
				}
			}
			else if (Model.AnimationGroups.Get("GetHit") != null)
			{
				BlendAnimation("GetHit", true);
				SetAnimationSpeed(1);
			}

		}


		/// <summary>
        /// Gives this unit damage.
        /// </summary>
        /// <param name="dealer">Dealer.</param>
        /// <param name="damage">Damage.</param>
		/// <param name="showGetHit">Determines whether to play damaged animation.</param>
        public virtual void TakeDamage(BaseUnit dealer,Damage damage, bool showGetHit = true)
        {
			if (StatProperties.HasBuff(BuffType.DamageImmune) || IsDead)
			{
				return;
			}
            
            var gameScene = Program.OverrideScene as GameScene;
            if (gameScene == null || gameScene.CurrentGameStateType != GameStateType.Run) return;

            //Damage formula
            if(dealer != null) {
                // Effective resistance multiplier for this hit. Penetration is subtracted from
                // resistance first and floored at 0, then passed through DiminishingReturns with a
                // scale of 100 and the dealer's percentual penetration, and finally multiplied by
                // DamageReduction. The result multiplies damage, so it must be a factor, not a
                // subtracted amount.
                float damageResistanceToUse = ValueClassHelper.DiminishingReturns(MathHelper.Max(0, StatProperties.GetStat(StatType.DamageResistance) - dealer.StatProperties.GetStat(StatType.DamagePenetration)), 100f, dealer.StatProperties.GetStat(StatType.DamagePenetrationPercentual)) * StatProperties.GetStat(StatType.DamageReduction);
                // resistance for normal minion fights
                float minionResistanceModifier = 1;
				if(dealer.IsEnemy && !dealer.IsTower && !dealer.ScoreRelevant)
	            {
	                minionResistanceModifier = ValueClassHelper.DiminishingReturns(StatProperties.GetStat(StatType.MinionDamageResistance), 100f);
	            }
                
                /* apply armor type modifiers */
                var armorModifier = damage.ArmorModifiers == null ? 1 : damage.ArmorModifiers.GetModifier(ArmorType);

                float damageTaken = damage.Strength;

                if (dealer != null && !damage.IsReflected)
                {
                    // Reflection is computed from the raw strength, before block and resistance.
                    // Damage that is already reflected never reflects again, which stops two thorn
                    // units from bouncing damage back and forth forever.
                    float damageToReflect = StatProperties.GetStat(StatType.DamageReflection) + (damageTaken * StatProperties.GetStat(StatType.DamageReflectionPercentual));
                    if (damageToReflect > 1)
                    {
                        // The reflected Damage is created with IsReflected = true and reuses the
                        // same armor modifiers and damage type. The dealer takes it through this
                        // same method, so the dealer's own immunity and resistance still apply.
                        dealer.TakeDamage(this, new Damage(damageToReflect, damage.ArmorModifiers, damage.DamageType, true), true);
                        SpawnDamageEffect("BuffThorns", dealer.Position);
                    }
                }

                if (dealer != null)
                {
                    float damageToEnergy = StatProperties.GetStat(StatType.DamageToEnergy) + (damageTaken * StatProperties.GetStat(StatType.DamageToEnergyPercentual));
                    if (damageToEnergy > 1)
                    {
                        dealer.IncreaseEnergy(damageToEnergy, true);
                    }
                    // The converted amount is subtracted even when it is 1 or less and no energy
                    // is given to the dealer. Small fractional conversions are therefore lost from
                    // the damage, not refunded.
                    damageTaken -= damageToEnergy;
                }

                damageTaken -= StatProperties.GetStat(StatType.DamageBlock);

                //block damage from minions
                if (dealer.IsEnemy && !dealer.IsTower && !dealer.ScoreRelevant)
				{
					damageTaken -= StatProperties.GetStat(StatType.MinionDamageBlock);
				}

                if (damage.DamageType != DamageType.Direct)
                {
                    // Resistance, armor type and minion resistance apply only to non-Direct
                    // damage. Direct damage keeps the flat reductions above (energy conversion and
                    // block), but skips every multiplier. Example: strength 100, no flat
                    // reductions, resistance factor 0.8, armor 1.0, minion factor 1.0 gives 80
                    // taken.
                    damageTaken = damageTaken * damageResistanceToUse * armorModifier * minionResistanceModifier;
                }

                // extra damage for stronger fights
                if(IsEnemy && !IsTower && !ScoreRelevant)
	            {
	                // Extra damage applies only when the receiver is a non-tower, non-score unit,
	                // that is a minion or creep. It adds a fraction of the damage already reduced,
	                // so a MinionExtraDamage of 0.5 turns 40 into 60.
	                damageTaken += damageTaken * dealer.StatProperties.GetStat(StatType.MinionExtraDamage);
	            }

                // The reduced value is written back into the caller's Damage object. Any code that
                // reads damage.Strength after this call sees the post-mitigation number.
                damage.Strength = damageTaken;
            }
            
            // Hits below 1 after mitigation are dropped entirely: there is no number shown, no
            // aggro memory, no health loss and no lifesteal. Negative strengths from heavy block
            // also end up here.
            if (!IsDead && damage.Strength >= 1)
            {
                ////
                // Onscreen information
                ////
				if(dealer != null){
					if(dealer.IsOwnMultiplayerCharacterOrTitan || IsOwnMultiplayerCharacterOrTitan)
					    ShowDamage(damage.Strength);
			    }

                if (dealer == MultiplayerSystem.Instance.OwnCharacter) {
                    Blink();
                }

		        if (dealer != null)
		        {
			        ShortTermMemory.Remember<BaseUnit>((int)MemoryCategoryType.LastAttackers, dealer, 3f);
			        dealer.ShortTermMemory.Remember<BaseUnit>((int)MemoryCategoryType.LastAttackedUnit, this, 5f);

			        if (dealer is BasePlayer && !IsEnemy)
			        {
				        ShortTermMemory.Remember<BaseUnit>((int)MemoryCategoryType.LastPlayerAttackers, dealer, 10f);
			        }
		        }
		        
				if(MultiplayerSystem.IsServer || MultiplayerSystem.IsSingle){
					// Health changes only on the server or in single player. Clients get health
					// through ReadFromStream, so on a client the death check below only fires once
					// synced health is already 0 or less.
					Health-=damage.Strength;
					IsInCombat = true;
					if(dealer!=null)dealer.IsInCombat = true;
				}

                // Lifesteal for dealer
                if (dealer != null && LifestealAllowed)
				{
					if (damage.Strength * dealer.StatProperties.GetStat(StatType.DamageLifeSteal) > 0)
					{
						dealer.Heal(damage.Strength * dealer.StatProperties.GetStat(StatType.DamageLifeSteal));
					}
                    // The tally is a long, and each hit is truncated to whole points before it is
                    // added, so 2.9 counts as 2.
                    dealer.DealedDamage += (long)damage.Strength;
				}
                
                if (Health <= 0)
                {
                    // On a client, OnDeath resets health to 1 and returns. The actual death comes
                    // from the server's OnDeathEvent.
                    OnDeath(dealer, damage);
                }
                else
                {
                    PlayHitAnnouncer();
                }
                
            }
        }


        private void SpawnDamageEffect(string effectName, Vector position)
        {
            // Damage effects are throttled to at most one per millisecond per unit.
            if (Time.Milliseconds - lastSpawnedDamageEffectTime > 1)
            {
                EditorEffect.Activate(effectName, position);
                lastSpawnedDamageEffectTime = Time.Milliseconds;
            }
        }

        protected virtual void PlayHitAnnouncer()
        {
            // On clients and in single player, the hit announcer plays only for the viewer's own
            // team. The 30 second cooldown keeps it from repeating.
            if (MultiplayerSystem.IsClientOrSingle && MultiplayerSystem.Instance.OwnCharacter.Team != Team) return;
            
            if(hitAnnouncerSoundName != "" && hitAnnouncerCooldown <= 0)
            {
                hitAnnouncerCooldown = 30f;
                Sound.Play(hitAnnouncerSoundName);
            }
        }

        /// <summary>
		/// Revive the specific unit.
		/// </summary>
        public void ClientRevive()
        {
            Revive();
        }

        /// <summary>
		/// Revive the specific unit.
		/// </summary>
        public virtual void Revive()
        {
			deadTime = 0;
			IsInCombat = false;
            // IsActive must be true before Heal and IncreaseEnergy run. Otherwise the Health and
            // Energy setters drop the refill and the unit revives with 0 health.
            IsActive=true;
            IsSolid=true;
            CastToGround=true;
            IsDead=false;
            // Heal clamps at max health, so reviving from 0 refills to exactly GetMaxHealth(). On
            // a client, Heal does not change health, and the value comes from the server sync.
            Heal(GetMaxHealth());
            IncreaseEnergy(StatProperties.GetStat(StatType.Energy));
            if(unitNumberManager!=null)unitNumberManager.Clear();
            if(fsm!=null){
                fsm.State=(int)UnitAIStates.Idle;
            }
            BlendAnimation("Idle",true);
        }

 
        /// <summary>
        /// Heals the unit
        /// </summary>
        /// <param name="health">Amount of health to be healed</param>
        public void Heal(float health)
        {
            Heal(health, true, null);
        }
    
        /// <summary>
        /// Heals the unit
        /// </summary>
        /// <param name="health">Amount of health to be healed</param>
        /// <param name="showNumber">if true the healamount will be shown as hovering text above the unit's head</param>
        /// <param name="dealer">The one who caused healing</param>
        public void Heal(float health, bool showNumber, BaseUnit dealer)
        {
			var bp = this as BasePlayer;
			if (bp != null)
			{
				// Units flagged as alternative players are never healed by any source, not only by
				// the health crystal.
				if (bp.IsAlternativePlayer) return; //restrict healing from team health crystal 
			}
            // update energy only on server
            if(!MultiplayerSystem.IsClient)
            {
                // The amount is clipped to the headroom, so the green number shows the amount
                // actually healed. With max 100 and current 90, a heal of 30 becomes 10.
                if (health + Health > GetMaxHealth())
                {
                    health = GetMaxHealth() - Health;
                    Health = GetMaxHealth();
                }
                else
                {
                    Health += health;
                }
            }

            // No number is shown once the unit is at full health after healing. This hides the
            // "+0" case, but it also hides the number for a heal that exactly tops the unit up.
            if (showNumber && health > 0 && unitNumberManager != null && HealthBarInfo != null && Health < GetMaxHealth())
            {
                if (dealer != null && dealer.IsOwnMultiplayerCharacterOrTitan ||
                   IsOwnMultiplayerCharacterOrTitan)
                {
                        Vector position = Position + HealthBarInfo.Height * Vector.UnitZ;
                        unitNumberManager.AddStatus(position, "+" + ValueHelper.GetValue(MathHelper.Round(health), 2), Color.Green, 1);
                }
            }

            if (dealer != null && dealer == MultiplayerSystem.Instance.OwnCharacter)
            {
                Blink(PreciseColor.Green);
            }
            
        }

        /// <summary>
        /// Reduces the unit's health by the given cost value without being healable or killing the unit
        /// </summary>
        /// <param name="healthCosts">amount to reduce health</param>
        public void ReduceHealth(float healthCosts)
        {
            // update health only on server
            if(!MultiplayerSystem.IsClient)
            {
                // Health never drops below 1 through a cost; Min(Health - 1, cost) leaves at least
                // 1 point. If health is already below 1, the subtracted amount is negative and
                // health rises to 1.
                Health -= MathHelper.Min(Health - 1, healthCosts);
            }
        }

        /// <summary>
        /// Reduces the unit's energy
        /// </summary>
        /// <param name="energyCosts">amount to be reduced</param>
        public void ReduceEnergy(float energyCosts)
        {
			// update energy only on server
			if(!MultiplayerSystem.IsClient)
            {
				// Energy is clamped at 0. A cost larger than the current energy takes whatever is
				// left.
				Energy -= MathHelper.Min(Energy, energyCosts);
            }
        }

        /// <summary>
        /// Increases the unit's energy without showing energy number
        /// </summary>
        /// <param name="energy">Amount of energy to be healed</param>
        public void IncreaseEnergy(float energy)
        {
            IncreaseEnergy(energy, false);
        }

        
        /// <summary>
        /// Increases the unit's energy
        /// </summary>
        /// <param name="energy">Amount of energy to be healed</param>
        /// <param name="showNumber">if true the healamount will be shown as hovering text above the unit's head</param>
        public void IncreaseEnergy(float energy, bool showNumber)
		{
			// update energy only on server
			if (MultiplayerSystem.IsClient) return;
            
            // Max energy is the Energy stat itself. The overflow is clipped the same way as in
            // Heal, so the number shows only the energy actually gained.
            if (energy + Energy > StatProperties.GetStat(StatType.Energy))
            {
                energy = StatProperties.GetStat(StatType.Energy) - Energy;
                Energy = StatProperties.GetStat(StatType.Energy);
            }
			else
            {
                Energy += energy;
            }
            if (showNumber && energy > 0 && unitNumberManager != null && HealthBarInfo != null)
			{
                Vector position = Position + HealthBarInfo.Height * Vector.UnitZ;
                unitNumberManager.AddStatus(position, "+" + ValueHelper.GetValue(MathHelper.Round(energy), 2), Color.Blue, 1);
			}
		}

		/// <summary>
		/// Keeps the attack angle for some time.
		/// </summary>
		/// <remarks>Prevents normal rotation update. This is important while attacking or casting a skill.</remarks>
        public void KeepAttackAngle()
        {
            lastAttackAngleTime=KeepAttackAngleTime;
        }

        #region Loading und Saving
        /// <summary>
        /// Loads the unit data and loads mesh and skills afterwards.
        /// </summary>
        public override void LoadResources()
        {

            /* Load static data */
            if (!(this is BasePlayer) || MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            { GetDefaultValues(GetType().Name); }
            base.LoadResources();
			if(HealthBar == null)
			{
                if (HealthBarInfo != null)
                {
                    HealthBar = new HealthBar(this);
                }
			}
			else
			{
				HealthBar.Reset();
			}

            if(unitNumberManager == null)
    {
                unitNumberManager = new IngameTextManager();
            }
            else
            {
                unitNumberManager.Clear();
            }

            if (shadowMaterial == null && !ShadowMaterialName.Equals("")) shadowMaterial = new Material3DColored(ShadowMaterialName) {billboardMode = BillboardMode.Billboard|BillboardMode.ReversedZAxis};

            /* Setup physics */
            if (physicObject != null && !resourcesLoaded)
            {
				resourcesLoaded = true;
				physicObject.Body.CanCollide += OnCanCollide;
				physicObject.Body.InsideCollide += InsideCollide;
                physicObject.Body.OnCollide += OnCollide;
            }
            
            if(!modelAnimationsLoaded)
            {
                Model.LoadAnimations(AnimationMetaNames);
                modelAnimationsLoaded = true;
            }
            
            // A fresh, empty group is set first, so BlendAnimation always has a non-null active
            // group to reset and compare with.
            ActiveAnimationGroup = new AnimationGroup();
            
            if (ActiveAnimationGroup.Name != "Idle")
                PlayAnimation("Idle");
               
            SkillSystem.LoadResources();
        }



        private bool InsideCollide(Body<PhysicEntity> otherBodys, Vector normal)
        {
            //physics exit condition for towers and players (so no one can push a turret or be pushed out of spring) 
	        BaseUnit otherUnit = otherBodys.Data as BaseUnit;
	        if (otherUnit != null)
	        {
	            float sumRadius = otherUnit.PhysicObjectRadius + PhysicObjectRadius;
	            float distance = Vector.Distance(otherUnit.Position, Position);
	            Vector direction = Position - otherUnit.Position;
	            direction.Normalize();
	            if (direction == Vector.Zero)
				{
					direction = Vector.One;
				}
				// Je weiter innen desto lhner die Rckbewegung, es entsteht eine Feder der beiden Elemente
				if (!IsEnemy)
				{//pushback force inside tower collider 

					// Outside the tower case, no movement is applied here, because IsEnemy is
					// false in this branch.
					Vector newMovement = direction*((sumRadius - distance)*0.02f + 0.0001f);
					if(IsEnemy && !IsTower)
					{
						otherUnit.insideCollideMovement = -newMovement*otherUnit.StatProperties.GetStat(StatType.ForceDecrease) ;
					}
					if (otherUnit.IsTower)
					{
						// Inside a tower, this unit is pushed out by the full overlap, so creeps
						// cannot end up inside the tower.
						newMovement = direction*((sumRadius - distance)*1.0f + 0.0001f); // 1.0f like in OnColide below, otherwise creeps get pushed into tower.
						insideCollideMovement = newMovement;
					}
				}
				else
				{  //pushback force inside minion collider 
                    // Enemy units are pushed apart with a soft spring: 3% of the overlap plus a
                    // tiny bias, so coincident units still separate. Another minion gets the
                    // opposite push.
                    Vector newMovement = direction * ((sumRadius - distance) * 0.03f + 0.0001f);
					insideCollideMovement = newMovement * StatProperties.GetStat(StatType.ForceDecrease);
					if(otherUnit.IsEnemy && !otherUnit.IsTower)
					{
						otherUnit.insideCollideMovement = -newMovement*otherUnit.StatProperties.GetStat(StatType.ForceDecrease) ;
					}
				}
			}
			
			return true;
		}

		private bool OnCollide(Body<PhysicEntity> otherBodys, Vector normal)
		{
			// used in combat branding spring
			//pushback force from turret targetting
			BaseUnit otherUnit = otherBodys.Data as BaseUnit;
			if (otherUnit != null) {
				// The contact push acts within 1.5 times the combined radius. It only moves the
				// other unit, and only if that unit is a non-tower enemy.
				float sumRadius = (otherUnit.PhysicObjectRadius + PhysicObjectRadius) * 1.5f;
				float distance = Vector.Distance (otherUnit.Position, Position);
				Vector direction = Position - otherUnit.Position;
				direction.Normalize ();
				if (direction == Vector.Zero) {
					direction = Vector.One;
				}
				// Je weiter innen desto lhner die Rckbewegung, es entsteht eine Feder der beiden Elemente
				Vector newMovement = direction * ((sumRadius - distance) * 0.02f + 0.0001f);
				if (otherUnit.IsEnemy && !otherUnit.IsTower) {
					otherUnit.insideCollideMovement = -newMovement * otherUnit.StatProperties.GetStat(StatType.ForceDecrease); 
				}
			}
				
			return true;
		}
        #endregion

        /// <summary>
        /// Reset unit after skill change.
        /// </summary>
        /// <param name="skill">Skill.</param>
        public virtual void SkillChanged(ActiveSkill skill)
        {
            useLastAttackAngle = false;
        }

		/// <summary>
        /// Frees resources of the unit.
		/// </summary>
        public override void Unload()
        {
            if(physicObject!=null){
                physicObject.Body.CanCollide -= OnCanCollide;
                resourcesLoaded=false;
            }
            modelAnimationsLoaded = false;
	        base.Unload();
            SkillSystem.Deactivate();
	        foreach (AttributeModifier currentParameterModifier in ActiveBuffs)
	        {
		        currentParameterModifier.Deactivate();
	        }
        }

        #region Save/Load


        /// <summary>
		/// Saves the unit data.
		/// </summary>
		/// <param name="filename">File name.</param>
		public void Save (string filename)
        {
            XmlNode node = new XmlNode(BaseUnitFileKeyword, true);
            XmlInfo info = new XmlInfo(node, 163, LoadSaveMode.Save);
            SaveToXml(node, info);
            info.LoadSaveFinished();
            node.Save(filename, false, true);
        }

		/// <summary>
		/// Loads the default values.
		/// </summary>
		/// <param name="fromContent">Determines whether to load  data from content  manager.</param>
		/// <remarks>target is determined by default content name</remarks>
        public void LoadDefaultValues(bool fromContent)
        {
            LoadDefaultValues(fromContent, GetType().Name);
        }
        
		/// <summary>
		/// Loads the default values.
		/// </summary>
		/// <param name="fromContent">Determines whether to load  data from content  manager.</param>
		/// <param name="contentName">Content name.</param>
		/// <remarks>target is determined by parameter</remarks>
        public void LoadDefaultValues(bool fromContent, string contentName)
        {
            XmlNode rootNode = null;
            if (fromContent)
            {
                // BasePlayer has no content file, so loading from content leaves rootNode null and
                // does nothing.
                if (contentName != "BasePlayer")
                {
                    var xmlContent = new XmlContent(contentName);
                    rootNode = xmlContent.XmlData;
                }
            }
            else
            {
                rootNode = XmlNode.LoadFile(DirectoryHelper.GetBaseDirectory() + "/Content/Units/" + contentName + ".xml");
            }

            if (rootNode != null)
            {
                XmlInfo info = new XmlInfo(rootNode);
                var dataNode = rootNode.GetChild(EntityKeyword, false);
                if (dataNode != null)
                {
                    LoadFromXml(dataNode, info);
                    info.LoadSaveFinished();
                }
            }
        }
        
		/// <summary>
		/// Saves the unit data as default value.
		/// </summary>
		/// <param name="filename">File name.</param>
        public void SaveDefaultValues(string filename)
        {
            XmlNode node = new XmlNode(BaseUnitFileKeyword, true);
            XmlInfo info = new XmlInfo(node, 163, LoadSaveMode.Save);
            SaveToXml(node, info);
            node.Save(filename, false, true);
            info.LoadSaveFinished();
        }
		#endregion

		#region Animation procedures
		/// <summary>
		/// Plays the animation.
		/// </summary>
		/// <param name="animationName">Name of the animation.</param>
		/// <remarks>Plays animation of the unit.</remarks>
		public void PlayAnimation(string animationName)
        {
            BlendAnimation(animationName, false);
        }

		/// <summary>
		/// Swaps the animation.
		/// </summary>
		/// <param name="sourceName">Name of the first animation to swap.</param>
		/// <param name="destName">Name of the second animation to swap.</param>
		public void SwapAnimation(string sourceName, string destName)
		{
			if (Model != null && Model.Animation != null && Model.AnimationGroups.Count > 0)
				Model.AnimationGroups.Swap(sourceName, destName);
		}

      
		/// <summary>
		/// Blends the animation.
		/// </summary>
		/// <param name="animationName">Name of the animation.</param>
		/// <param name="force">Determines whether to force change.</param>
		/// <remarks>Plays animation of the unit.</remarks>
		public void BlendAnimation(string animationName, bool force)
		{
			
            if (Model!=null && Model.Animation != null && Model.AnimationGroups.Count > 0)
			{
				var animationGroup = Model.AnimationGroups.Get(animationName);


                if (animationGroup == null) return;

                var animationData = animationGroup.GetNext();

				
                if (animationData != null)
                {
                    animationData.Name = animationName;
					// When the clip has no blend factor, or there is no active group, it is a hard
					// switch: the old group is reset, then the clip is played. Otherwise the old
					// group is reset only if its clip differs, and the new clip is blended in.
					if (animationData.BlendFactor <= 0 || ActiveAnimationGroup == null)
					{
                        if (CanActivateAnimationGroup(animationGroup) || force)
                        {
                            animationGroup.isActive = true;
                            ActiveAnimationGroup.Reset();
                            ActiveAnimationGroup = animationGroup;
                            ActivateAnimationGroup();

                            Model.Animation.PlayAnimation(animationData);

                        }
                            
					}
					else
					{
                        if (CanActivateAnimationGroup(animationGroup) || force)
                        {
                            animationGroup.isActive = true;
                            var oldAnimationData = ActiveAnimationGroup.GetActiveAnimation();
                            if (oldAnimationData != null && animationName != oldAnimationData.Name) ActiveAnimationGroup.Reset();
                            ActiveAnimationGroup = animationGroup;
                            ActivateAnimationGroup();

                            Model.Animation.BlendAnimation(animationData);
                        }
					}
                }
                else
                {
					Log.Warning("The unit (Mesh: " + MeshName + " Name:" + Name + ") has no animation (" + animationName + ").");
					return;
                }
            }
        }

		/// <summary>
		/// Sets the speed of the animation.
		/// </summary>
		/// <param name="factor">Factor by which the speed will be changed.</param>
		/// <remarks>Changes the speed of the animation.</remarks>
        public void SetAnimationSpeed(float factor)
        {
            if (Model!=null && Model.Animation != null)
            {
                Model.Animation.SetAnimationSpeed(factor);
            }
        }

		/// <summary>
		/// Gets the animation group by name.
		/// </summary>
		/// <returns>The animation group with corresponding name or null if the name does not exist.</returns>
		/// <param name="animationName">Name of the animation group.</param>
        public AnimationGroup GetAnimationGroup(string animationName)
        {
            return Model.AnimationGroups.Get(animationName);
        }

		/// <summary>
		/// Determines whether this instance can activate the specified animation group.
		/// </summary>
		/// <returns>true if this can activate the specified group; otherwise, false.</returns>
		/// <param name="group">Animation group.</param>
        private bool CanActivateAnimationGroup(AnimationGroup group)
        {
			// A new group may take over when the current one is overridable or has a lower
			// priority than the new group's base priority. force bypasses this check.
			return Model.AnimationGroups == null ||
                   ActiveAnimationGroup.IsOverridable ||
                   (int)ActiveAnimationGroup.Priority < (int)group.BasePriority;
	    }

        /// <summary>
        /// Activates the active animation group.
        /// </summary>
        private void ActivateAnimationGroup()
        {
            if (Model.AnimationGroups != null)
            {
                ActiveAnimationGroup.isActive = true;
            }
        }

		/// <summary>
		/// Called when animation is complete.
		/// </summary>
		/// <param name="finishedAnimation">Finished animation.</param>
        protected override void OnCompleteAnimation(AnimationData finishedAnimation)
        {
            var group = Model.AnimationGroups.Get(finishedAnimation.Name);
            if (group != null)
            {
                if (group.PlayType != AnimationPlayType.Loop)
                {
                    // Groups marked KeepLastStep restart after finishing; KeepLastFrame groups
                    // stay active. All other non-looping groups are deactivated when they
                    // complete.
                    if (group.PlayType == AnimationPlayType.KeepLastStep) {
                        BlendAnimation (group.Name, true);
                    }
                    else if (group.PlayType != AnimationPlayType.KeepLastFrame)
                    {
                        group.isActive = false;
                    }
                }
            }
        }

		/// <summary>
		/// Start actions after skill was finished.
		/// </summary>
		/// <param name="skill">Skill.</param>
        public virtual void SkillAnimationFinished(ActiveSkill skill)
        {
            if (ActiveAnimationGroup != null &&
                skill.MainSkillActionContainer.CurrentSkillAction.AnimationName.Length>0 &&
                !IsDead &&
                ParentLevel != null && Model != null &&
                Model.AnimationGroups != null && skill != null && skill.MainSkillActionContainer.CurrentSkillAction != null) 
            {
                var group =
                    Model.AnimationGroups.Get(skill.MainSkillActionContainer.CurrentSkillAction.AnimationName);
                if (group != null)
                {
                    group.isActive = false;
                }
            }
        }
        
        public virtual void SkillFinished(ActiveSkill skill)
	    {

	    }
        #endregion

        #region Buffs

        /// <summary>
		/// Adds buff.
		/// </summary>
		/// <param name="buff">Buff.</param>
		public void AddBuff(AttributeModifier buff)
        {
            if(!IgnoreBuffs)addBuffsList.Add(buff);
        }

		/// <summary>
		/// Removes buff.
		/// </summary>
		/// <param name="buff">Buff.</param>
		public void RemoveBuff(AttributeModifier buff)
        {
            removeBuffsList.Add(buff);
		}
		#endregion

		/// <summary>
		/// Gets preload data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void GetPreloadData(LowLevelPreloadData data){
            base.GetPreloadData(data);
            if(AnimationMetaNames!=null && AnimationMetaNames.Length>0)data.AddAnimations(AnimationMetaNames);
			data.AddEffect("SoulBlueEffect", 1);
			data.AddEffect("SoulRedEffect", 1);
			data.AddEffect("SoulGreenEffect", 1);
            
            //hitable effects
            data.AddEffect("LastHitEffect", 1);
            data.AddEffect("LastHitRedEffect", 1);
            
            data.AddMaterial(ShadowMaterialName);
            SkillSystem.GetPreloadData(data);
            if(hitAnnouncerSoundName != "")
            {
                data.AddSound(hitAnnouncerSoundName);
            }
        }

	    /// <summary>
		/// Pick the next attack target
		/// </summary>
		/// <remarks>use GetRandomEnemy by default</remarks>
	    public virtual void PickTarget()
	    {
	        if (TargetUnit == null || TargetUnit.IsDead)
	        {
		        TargetUnit = UnitHelper.GetRandomEnemy(this);
	        }
	    }
        
        /// <summary>
        /// Prints a message in the combat log that a unit killed another unit
        /// </summary>
        /// <param name="destroyer"></param>
        protected void PrintKillMessage(BaseUnit destroyer)
        {
            GameScene gameScene = Program.OverrideScene as GameScene;
            if(gameScene != null && gameScene.PlayerHud != null){
                gameScene.PlayerHud.NotifyUnitKill(destroyer, this);
            }
        }

		/// <summary>
		/// Activates the minimap blinking.
		/// </summary>
	    public virtual void ActivateMinimapBlinking()
		{
		    BlinkOnMinimap = true;
		}

        /// <summary>
        /// Activates the minimap blinking with an alternative minimap icon that is used until the unit is deactivated
        /// </summary>
        /// <param name="iconName">name of the sprite that should be used as alternative minimap sprite</param>
	    public void ActivateMinimapBlinking(string iconName)
	    {
	        AlternativeMinimapIconName = iconName;
	        ActivateMinimapBlinking();
	    }

		/// <summary>
		/// Deactivates the minimap blinking.
		/// </summary>
	    public virtual void DeactivateMinimapBlinking()
	    {
	        BlinkOnMinimap = false;
            AlternativeMinimapIconName = "";
	    }

        /// <summary>
        /// Sets the next skill to the skill with the shortest range currently usable
        /// </summary>
        /// <param name="skillRangeMultiplier">multiplier to apply to skill ranges</param>
        /// <param name="maxSkillRange">returns the maximum skill range this unit has. This is the same for any unit that has the same skill set</param>
        /// <returns>true if in range of a skill</returns>
        public virtual bool PickNextSkill(float skillRangeMultiplier, out float maxSkillRange)
        {
            maxSkillRange = 0;
            NextSkill = null;

            if(TargetUnit != null)
			{
				// use skills for combat
				float distanceToTargetUnit = Vector.Distance (Position, TargetUnit.Position);

                NextSkill = SkillSystem.SelectedSkill;

				// Slots are scanned from the highest index down. The first usable skill in range
				// wins, and the OnDeath slot is never chosen. maxSkillRange covers only the slots
				// scanned before a match.
				for (int i = SkillSystem.Skills.Length - 1; i >= 0; i--)
				{
					if (SkillSystem.Skills[i] != null && SkillSystem.Skills[i].CanActivate && SkillSystem.Skills[i].Type != SkillSlotType.OnDeath)
					{
                        float currentSkillRange = SkillSystem.Skills[i].MainSkillActionContainer.GetInputValue(InputValueType.AimRange) * skillRangeMultiplier;
                        maxSkillRange = MathHelper.Max(maxSkillRange, currentSkillRange);

                        if (distanceToTargetUnit < currentSkillRange)
						{
							NextSkill = SkillSystem.Skills[i];
							return true;
						}
					}
				}
            }
            return false;
        }
        #region Load and save

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode node = base.SaveToXml(parentNode, info);
            if (info.Mode == LoadSaveMode.Copy)
            {
                node.AddAttribute(TeamProperty, Team.ToString());
            }
            else if (info.Mode == LoadSaveMode.Save)
            {
                node.AddAttribute(DefaultScaleProperty, DefaultScale.ToString());
                node.AddAttribute(HitRadiusProperty, HitRadius.ToString(CultureInfo.InvariantCulture.NumberFormat));
                node.AddAttribute(RunAnimationSpeedProperty, runAnimationSpeed.ToString(CultureInfo.InvariantCulture.NumberFormat));

                string animationMetaNames = "";
                if (AnimationMetaNames != null)
                {
                    for (int i = 0; i < AnimationMetaNames.Length; i++)
                    {
                        animationMetaNames += AnimationMetaNames[i] + (i < AnimationMetaNames.Length - 1 ? "," : "");
                    }
                }
                node.AddAttribute(AnimationMetaListProperty, animationMetaNames);

                if(ScalingStatsList != null)info.ListToXml(node, ScalingStatListProperty, ScalingStatsList);

                if(HealthBarInfo != null) HealthBarInfo.SaveToXml(node, info);
                if(MinimapInfo != null) MinimapInfo.SaveToXml(node, info);

                //save unit skills
                XmlNode skillNode = new XmlNode(SkillListProperty);
                foreach (var skill in SkillSystem.SkillList)
                {
                    XmlNode sNode = new XmlNode(SkillProperty);
                    sNode.AddAttribute(SkillNameProperty, skill.Key);
                    skillNode.AddChild(sNode);
                }

                node.AddChild(skillNode);
            }
            return node;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);
            if(info.Mode == LoadSaveMode.Copy)
            {
                Team = EnumHelper.ToEnum<UnitTeam>(node.GetAttribute(TeamProperty, false));
            }
            else if (info.Mode == LoadSaveMode.Save)
            {
                Scale = DefaultScale =
                        Vector.FromString(node.GetAttribute(DefaultScaleProperty, false));
                HitRadius = float.Parse(node.GetAttribute(HitRadiusProperty, false), CultureInfo.InvariantCulture.NumberFormat);
                runAnimationSpeed = float.Parse(node.GetAttribute(RunAnimationSpeedProperty, false), CultureInfo.InvariantCulture.NumberFormat);

                string animationMetaNames = node.GetAttribute(AnimationMetaListProperty, false);
                if (animationMetaNames == "")
                {
                    AnimationMetaNames = null;
                }
                else
                {
                    // The names are split on commas, matching the format SaveToXml writes, so
                    // names must not contain commas.
                    AnimationMetaNames = animationMetaNames.Split(',');
                }

                ScalingStatsList = info.ListFromXml<ScalingStat>(node, ScalingStatListProperty);

                XmlNode HealthBarNode = node.GetChild("HealthBarInfo", false);
                if(HealthBarNode != null)HealthBarInfo = info.LoadFromXml<HealthBarInfo>(HealthBarNode);
                
                XmlNode MinimapNode = node.GetChild("MinimapInfo", false);
                if (MinimapNode != null) MinimapInfo = info.LoadFromXml<MinimapInfo>(MinimapNode);

                //load unit skills
                IList<string> skillList = new List<string>();
                XmlNode sNode = node.GetChild(SkillListProperty);
                if (sNode != null)
                {
                    foreach (XmlNode skillString in sNode.Children)
                    {
                        skillList.Add(skillString.GetAttribute(SkillNameProperty));
                    }

                    SkillSystem.Teardown();
                    SkillSystem.SkillList.Clear();

                    foreach (var skillString in skillList)
                    {
                        // Each skill name must exist in the skill dictionary, or loading throws.
                        // Existing skills are torn down first, so any failure leaves the unit with
                        // a partial set.
                        var skillType = Program.RootScene.SkillManager.SkillDataDictionary[skillString].SkillSlotType;
                        var skill = new ActiveSkill(skillString, this, skillType);
                        if (skill != null)
                        {
                            SkillSystem.AddSkill(skill, skillString);
                        }
                    }
                }
            }
        }

        #endregion

        #region Zero UDP Sync

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);
            if (mode == ReadWriteMode.Full)
            {
                //write team
                writer.Write((int)Team);
                
                //write ScalingStatsList
                if(ScalingStatsList == null)ScalingStatsList = new List<ScalingStat>();
                // Common-slot skills are registered but not sent. The receiver fills skills only
                // from the list, so common skills are not rebuilt from this stream.
                ObjectHelper.ListToStream(writer, mode, ScalingStatsList);
                
                //write skills
                IList<ActiveSkill> skills = new List<ActiveSkill>();
                SkillSystem.ForEachSkill(delegate(ActiveSkill skill)
                {
                    MultiplayerSystem.Instance.ObjectManager.Register(skill);
                    if (skill.Type != SkillSlotType.Common)
                    {
                        skills.Add(skill);
                    }
                    return true;
                });
                
                ObjectHelper.ListToStream(writer, mode, skills);
            }

            // Level is sent as a byte and health and energy as shorts. Values above 255 or 32767
            // wrap around, and fractions are truncated, so clients only ever see whole-number
            // health.
            writer.Write((byte) Level);
            writer.Write((short) Health);
            writer.Write((short) Energy);
            CompressionHelper.WriteCompressedControllerData(writer, MovementData);
            writer.Write(IsInCombat);
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            if (mode == ReadWriteMode.Full)
            {
                //read team
                Team = (UnitTeam) reader.ReadInt32();

                //read ScalingStatsList
                ScalingStatsList = ObjectHelper.ListFromStream<ScalingStat>(reader, mode);

                //read skills
                IList<ActiveSkill> skills = ObjectHelper.ListFromStream<ActiveSkill>(reader, mode);
                SkillSystem.Teardown();
                SkillSystem.SkillList.Clear();
                
                foreach(var skill in skills)
                {
	                // Skills are placed by their slot type, and the first one becomes selected if
	                // no skill is active.
	                SkillSystem.Skills[(int)skill.Type] = skill;
                    SkillSystem.Skills[(int)skill.Type].SetCaster(this);
	                if(Program.RootScene != null && Program.RootScene.SkillManager.SkillTypes.Contains(skill.skillType))
	                {
						SkillSystem.AddSkillToList(skill, skill.skillType);
	                }
	                else
	                {
						SkillSystem.AddSkillToList(skill, skill.Name);
	                }

                    if(SkillSystem.ActiveSkill == null)SkillSystem.SelectSkill(skill.Type);
                }

                // Skills and stats may have changed, so animations are reloaded on the next
                // LoadResources.
                modelAnimationsLoaded = false;
            }
            if(IsOwnMultiplayerCharacterOrTitan)
            {
                // The owning client keeps its own level, but the byte must still be read so the
                // stream stays aligned.
                reader.ReadByte();
            }
            else
            {
                Level = reader.ReadByte();
            }
            
            Health = reader.ReadInt16();
            Energy = reader.ReadInt16();
            RemoteControllerData = CompressionHelper.ReadCompressedControllerData(reader);
            
            IsInCombat = reader.ReadBoolean();
            
            // This marks new remote data for MoveToRemoteTarget, which consumes it on the next
            // update.
            ReceivedRemoteData = true;
        }

        #endregion

        public bool IsOpposingOrganizedFaction(UnitTeam otherUnitTeam)
        {
            // Only Team0 and Team1 oppose each other. Neutral or enemy-creep teams never count as
            // an opposing faction.
            return ((otherUnitTeam == UnitTeam.Team0 && Team == UnitTeam.Team1) ||
                    (otherUnitTeam == UnitTeam.Team1 && Team == UnitTeam.Team0));
        }
	}
}
