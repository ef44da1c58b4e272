/*
 * Models a hero player unit and its paired alternative (titan) unit. Souls, gold and experience
 * are read from the game mode's distribution state, and locally spent amounts are subtracted. Tick
 * runs the per-frame work: marking units this player can see, building the fog-of-war triangle
 * fan, respawn and idle-kick countdowns, syncing level with the distribution state, floating gain
 * numbers, step sounds and draining queued item and skill purchases. Clients send buy requests to
 * the server and wait for the reply; the server or a single-player game validates and applies
 * them. The partner link is two-way, and an alternative player reads its CharacterData from its
 * partner. Network fields are written and read in one fixed order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Android.Runtime;
using Delta.ContentSystem.Graphics.ShaderFeatures;
using Delta.Engine;
using Delta.Graphics;
using Delta.PhysicsEngine;
using Delta.Rendering;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Materials;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.Rendering.Enums;
using Delta.Rendering.Models;
using Delta.Rendering.Models.Animation;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Tracker;
using Delta.Utilities.Xml;
using SoulcraftArena.AI.States.Player;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Components;
using SoulcraftArena.Controller;
using SoulcraftArena.Effects;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Units.Skins;
using SoulcraftArena.Equipment;
using SoulcraftArena.GameTracking.Events;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Multiplayer.Medals;
using SoulcraftArena.Multiplayer.Session;
using SoulcraftArena.Player;
using SoulcraftArena.Skills;
using SoulcraftArena.Tracking;
using SoulcraftArena.UI;
using SoulcraftArena.UI.Scenes;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.Entities.Units.Player
{
	/// <summary>
	/// Keeps every member from being stripped by the Xamarin.Android linker, so members reached
	/// only through reflection or serialization still exist at runtime.
	/// </summary>
	[Preserve(AllMembers = true)]
	public class BasePlayer : BaseUnit
	{
		#region Fields & Properties

		/// <summary>
		/// XML attribute names shared by LoadFromXml and SaveToXml; renaming either one stops
		/// existing data from loading.
		/// </summary>
		private const string ItemDeckNameProperty = "ItemDeckName";

		private const string StepSoundsProperty = "StepSounds";

		/// <summary>
		/// Threshold for ServerIdleTime, which grows by Time.TickDelta each server tick; once
		/// exceeded, a warning is sent and the kick follows after another 1 on
		/// idleKickExecutionTimer.
		/// </summary>
		private const float ServerIdleKickTime = 90f;

		private const float SelectionMaterialRotationSpeed = 100f;

		/// <summary>
		/// Number of points around the view circle, and so the number of fog-of-war triangles;
		/// ViewArea is preallocated to this count so Tick can overwrite entries by index.
		/// </summary>
		public const int NumberOfVisiblityRaycasts = 16;

		/// <summary>
		/// XML node name from which LoadFromXml reads EffectParameterList.
		/// </summary>
		private static string EffectParameterListProperty = "EffectParameterList";

		/// <summary>
		/// Death count for the current reset; each death adds 0.75 to the respawn time base, and
		/// ResetToLevel clears it.
		/// </summary>
		private int deaths;

		public string DefaultItemDeckName;

		public bool doNotApplyMatchmakingSkillRankingJoinedGameTooLate;

		/// <summary>
		/// Static, so it is shared by all players; TryBuyItem stores the name of the last deck item
		/// it looked up here, whether or not the purchase succeeds.
		/// </summary>
		public static string TryingToBuyItemName = "unknown";

		public List<String> StepSoundList;

		private CharacterData characterData;

		/// <summary>
		/// Filled by the CharacterData setter just before the data is replaced; -1 when there was
		/// no previous data.
		/// </summary>
		private long previousCharacterId;

		private long previousHeroId;

		private bool aiControlled;

		private bool overrideAI;

		public List<BaseEntity> NetworkSyncList;

		private bool isAlternativePlayer;

		private BasePlayer alternativePlayer;

		public Vector ClientCameraPosition;

		/// <summary>
		/// Created lazily by ItemIndicesOrderedToBuy; PrepareStartLevel sets it back to null to
		/// drop pending orders.
		/// </summary>
		private Queue<int> itemIndicesOrderedToBuy;

		/// <summary>
		/// Set by PreorderItem and cleared by Tick once the queue has been emptied.
		/// </summary>
		private bool itemOrderPending;

		/// <summary>
		/// Target level per skill slot, with -1 for a skill not yet learned; Tick keeps buying
		/// skills until the actual levels reach these values.
		/// </summary>
		private int[] expectedPostUpgradeSkillLevels;

		private bool skillUpgradePending;

		/// <summary>
		/// Fan of triangles around the player, clipped at walls; Tick rewrites it and
		/// RenderVisibility draws it.
		/// </summary>
		public List<Polygon> ViewArea;

		public float PlayerGameTime;

		public bool PlayerReady;

		public UserData TrackingData;

		private ExplosionForceField windForceField;

		private PhysicsBody physicalBody;

		private bool playWinningAnimation;

		private float playWinningAnimationTime;

		/// <summary>
		/// Camera position last sent to the server, so Tick only sends an event when the camera has
		/// moved.
		/// </summary>
		private Vector lastClientCameraPosition;

		/// <summary>
		/// Cached maximum health; Tick compares it with the current Health stat to notice buffs or
		/// items that change the maximum.
		/// </summary>
		private float maxHealth;

		private string itemDeckName;

		private Geometry fogOfWarGeometry;

		private BaseMaterial fogOfWarMaterial;

		private List<Polygon> lastFogOfWarPolygonPoints;

		/// <summary>
		/// Stays false until Tick has filled ViewArea once; RenderVisibility draws nothing before
		/// then.
		/// </summary>
		private bool fogOfWarCalulated;

		/// <summary>
		/// Ring model drawn by Render in place of the fog-of-war mesh when advanced shader features
		/// are off.
		/// </summary>
		private string fallBackFogOfWarModelName;

		private Model fallBackFogOfWarModel;

		private EditorEffect outOfCombatEffect;

		/// <summary>
		/// Totals seen on the previous tick, so Tick can show only the amount gained since then as
		/// a floating number.
		/// </summary>
		private long lastTickExperience;

		private long lastTickSoul;

		private long lastTickGold;

		/// <summary>
		/// Time since the last step sound, compared in Tick against an interval derived from
		/// movement speed.
		/// </summary>
		private float stepSoundDelay;

		/// <summary>
		/// Decremented by Tick while positive; ShowAutoBuyItemMessage and ShowAutoBuySkillMessage
		/// only show their effects once these are at or below zero.
		/// </summary>
		private float autoBuyItemEffectCooldown;

		private float autoBuySkillEffectCooldown;

		/// <summary>
		/// Components that ResetStance activates once and then forgets.
		/// </summary>
		private IList<BaseComponent> stanceResetComponents;

		private float idleKickExecutionTimer;

		private bool idleKickEventSent;

		public bool GoldShopEnabled
		{
			get;
			set;
		}

		/// <summary>
		/// Souls distributed to this player (or to the partner, if this is an alternative player)
		/// minus UsedSouls. Example: 500 distributed and 300 spent gives 200. The result is not
		/// clamped, and it is 0 when there is no level or no entry.
		/// </summary>
		public int Souls
		{
			get
			{
				if (ParentLevel == null)
				{
					return 0;
				}
				BaseUnit player = this;
				if (IsAlternativePlayer)
				{
					player = AlternativePlayer;
				}
				if (ParentLevel.GameMode.Distributor.DistributionState.UnitSoulList.ContainsKey(player))
				{
					return ParentLevel.GameMode.Distributor.DistributionState.UnitSoulList[player] - UsedSouls;
				}
				return 0;
			}
		}

		/// <summary>
		/// Same lookup as Souls, but clamped at zero. Example: 100 distributed and UsedGold 150
		/// gives 0 rather than -50.
		/// </summary>
		public int GameGold
		{
			get
			{
				if (ParentLevel == null)
				{
					return 0;
				}
				BaseUnit player = this;
				if (IsAlternativePlayer)
				{
					player = AlternativePlayer;
				}
				if (ParentLevel.GameMode.Distributor.DistributionState.UnitGoldList.ContainsKey(player))
				{
					return MathHelper.Max(0, ParentLevel.GameMode.Distributor.DistributionState.UnitGoldList[player] - UsedGold);
				}
				return 0;
			}
		}

		/// <summary>
		/// Experience comes straight from the distribution state; nothing spent is subtracted.
		/// </summary>
		public long Experience
		{
			get
			{
				if (ParentLevel == null)
				{
					return 0L;
				}
				BaseUnit player = this;
				if (IsAlternativePlayer)
				{
					player = AlternativePlayer;
				}
				if (ParentLevel.GameMode.Distributor.DistributionState.UnitExpList.ContainsKey(player))
				{
					return ParentLevel.GameMode.Distributor.DistributionState.UnitExpList[player];
				}
				return 0L;
			}
		}

		public int UsedSouls
		{
			get;
			set;
		}

		public int UsedGold
		{
			get;
			set;
		}

		public int SkillPoints
		{
			get;
			set;
		}

		public int SpawnPointId
		{
			get;
			set;
		}

		/// <summary>
		/// Base time is RespawnTime + RespawnTimePerLevel*Level + 0.75*deaths, scaled by the
		/// death-cooldown upgrade (1.5% each), the DeathTimeReduction stat and the overtime or
		/// sudden-death multiplier, minus elapsed deadTime. Example: 10 + 2*5 + 0.75*2 = 21.5; with
		/// upgrade 10 this becomes 21.5*0.85 = 18.275; with stat and multipliers at 1 and deadTime
		/// 3, the result is 15.275. Tick revives the player once it drops below zero.
		/// </summary>
		public float RemainingRespawnTime
		{
			get
			{
				if (ParentLevel != null)
				{
					if (DiedWhileSuddenDeath)
					{
						// Reading the property has a side effect: for a sudden-death death,
						// deadTime is zeroed, so nothing is subtracted and the full time remains.
						deadTime = 0f;
					}
					GameScene overrideScene = (GameScene)Program.OverrideScene;
					float overtimeMultiplier = 1f;
					float suddenDeathMultiplier = 1f;
					// Both multipliers stay 1 without an override scene; sudden death is checked
					// first, so at most one multiplier differs from 1.
					if (overrideScene != null)
					{
						if (overrideScene.GameTimeProcessor.IsSuddenDeath((int)ParentLevel.GameMode.MaximumGameTime))
						{
							suddenDeathMultiplier = ParentLevel.GameMode.SuddenDeathRespawnMultiplier;
						}
						else if (overrideScene.GameTimeProcessor.IsOvertime((int)ParentLevel.GameMode.AttackStateNexusTurretTime))
						{
							overtimeMultiplier = ParentLevel.GameMode.OvertimeRespawnMultiplier;
						}
					}
					return ((ParentLevel.GameMode.RespawnTime + ParentLevel.GameMode.RespawnTimePerLevel * (float)Level + 0.75f * (float)deaths) * (1f - CharacterData.DeathCooldownUpgraded * 0.015f)) * (StatProperties.GetStat(StatType.DeathTimeReduction)) * overtimeMultiplier * suddenDeathMultiplier - deadTime;
				}
				return 0f;
			}
		}

		public Dictionary<int, ItemData> OwnedItems
		{
			get;
			set;
		}

		/// <summary>
		/// An alternative player with a partner reads the partner's data, and its setter ignores
		/// writes; so one CharacterData instance serves both units.
		/// </summary>
		public CharacterData CharacterData {
			get {
				if (isAlternativePlayer && AlternativePlayer != null)
					return AlternativePlayer.CharacterData;
				return characterData;
			}
			set {
				if (isAlternativePlayer)
					return;
				previousCharacterId = characterData == null ? -1 : characterData.CharacterId;
				previousHeroId = characterData == null ? -1 : characterData.HeroEquipmentId;
				characterData = value;
			}
		}

		public bool IsIngame
		{
			get
			{
				return Program.OverrideScene is GameScene;
			}
		}

		/// <summary>
		/// AI control takes effect only while OverrideAI is false; switching AI off puts the state
		/// machine back to Idle so no AI action keeps running.
		/// </summary>
		[Browsable(false)]
		public bool AIControlled
		{
			get
			{
				return (!OverrideAI) && aiControlled;
			}
			set
			{
				aiControlled = value;
				if (!aiControlled)
				{
					if (fsm != null)
					{
						fsm.State = (Int32)UnitAIStates.Idle;
					}
				}
			}
		}

		/// <summary>
		/// Any real change forces the state machine to Idle before the new value is stored;
		/// assigning the same value does nothing.
		/// </summary>
		[Browsable(false)]
		public bool OverrideAI
		{
			get
			{
				return overrideAI;
			}
			set
			{
				if (overrideAI != value)
				{
					if (fsm != null)
					{
						fsm.State = (Int32)UnitAIStates.Idle;
					}
					overrideAI = value;
				}
			}
		}

		public bool DisableControls
		{
			get;
			set;
		}

		public Int32 LevelStartLevel
		{
			get;
			private set;
		}

		public Int32 HandBoneId
		{
			get { return handBoneId; }
		}

		public UITextManager ExperienceNumbers
		{
			get;
			private set;
		}

		public UITextManager SoulNumbers
		{
			get;
			private set;
		}

		public UITextManager GoldNumbers
		{
			get;
			private set;
		}

		public PlayerJoinState JoinState
		{
			get;
			set;
		}

		public Int64 NetworkOwnerId
		{
			get;
			internal set;
		}

		/// <summary>
		/// Setting true hides and deactivates the unit and makes it non-solid; setting false does
		/// not turn those flags back on.
		/// </summary>
		public bool IsAlternativePlayer
		{
			get
			{
				return isAlternativePlayer;
			}
			protected set
			{
				isAlternativePlayer = value;
				if (isAlternativePlayer)
				{
					IsActive = false;
					IsSolid = false;
					IsVisible = false;
				}
			}
		}

		/// <summary>
		/// Keeps the link two-way: the second call sees the back-link already set and stops the
		/// recursion. Assigning null clears only this side.
		/// </summary>
		public BasePlayer AlternativePlayer
		{
			get
			{
				return alternativePlayer;
			}
			set
			{
				alternativePlayer = value;

				if (value != null && value.AlternativePlayer != this)
				{
					value.AlternativePlayer = this;
				}
			}
		}

		public int LastSkillLevelUpIndex
		{
			get;
			set;
		}

		public bool PrivateTeamChat
		{
			get;
			set;
		}

		public float AutoSkillingTimer
		{
			get;
			set;
		}

		public float AutoBuyingTimer
		{
			get;
			set;
		}

		public bool WaitForServerBuyItem
		{
			get;
			set;
		}

		/// <summary>
		/// Created on first access, so callers always get a queue even after PrepareStartLevel
		/// nulled the field.
		/// </summary>
		public Queue<int> ItemIndicesOrderedToBuy
		{
			get
			{
				if (itemIndicesOrderedToBuy == null)
				{
					itemIndicesOrderedToBuy = new Queue<int>();
				}
				return itemIndicesOrderedToBuy;
			}
		}

		public bool WaitForServerBuySkill
		{
			get;
			set;
		}

		/// <summary>
		/// Built lazily from the current skills and then cached. Example: the first skill learned
		/// at level 1 and the others unlearned gives [1, -1, -1, ...]. Without a SkillSystem, a
		/// fresh zero-filled array is returned each time and nothing is cached.
		/// </summary>
		public int[] ExpectedPostUpgradeSkillLevels
		{
			get
			{
				if (expectedPostUpgradeSkillLevels == null)
				{
					if (SkillSystem == null)
					{
						return new int[(Int32)SkillSlotType.All];
					}
					expectedPostUpgradeSkillLevels = new int[SkillSystem.Skills.Length];

					for (int i = 0; i < SkillSystem.Skills.Length; i++)
					{
						if (SkillSystem.Skills[i].Learned)
						{
							expectedPostUpgradeSkillLevels[i] = SkillSystem.Skills[i].SkillLevel;
						}
						else
						{
							expectedPostUpgradeSkillLevels[i] = -1;
						}
					}
				}
				return expectedPostUpgradeSkillLevels;
			}
		}

		public int GamePoints
		{
			get;
			set;
		}

		/// <summary>
		/// Returns the partner when this unit is inactive and the partner is active, i.e. whichever
		/// form is currently in play.
		/// </summary>
		public BasePlayer ActivePlayerUnit
		{
			get
			{
				if (!IsActive && AlternativePlayer != null && AlternativePlayer.IsActive)
				{
					return AlternativePlayer;
				}
				return this;
			}
		}

		public float RemainingDisconnectionTimeBySurrender
		{
			get;
			set;
		}

		/// <summary>
		/// For an alternative player, ownership is checked against its partner, because
		/// OwnCharacter refers to the main player.
		/// </summary>
		public override bool IsOwnMultiplayerCharacterOrTitan
		{
			get
			{
				if (!IsAlternativePlayer)
				{
					return MultiplayerSystem.Instance.OwnCharacter == this;
				}
				return MultiplayerSystem.Instance.OwnCharacter == AlternativePlayer;
			}
		}

		public bool DiedWhileSuddenDeath
		{
			get;
			set;
		}

		public PlayerContributionData LastContributionData
		{
			get;
			set;
		}

		public float ServerIdleTime
		{
			get;
			set;
		}

		public int GroupId
		{
			get;
			set;
		}

		/// <summary>
		/// Returns an empty string when there is no hero data, so callers get no portrait rather
		/// than a null.
		/// </summary>
		public override String PortraitTextureName
		{
			get
			{
				if (this.CharacterData != null && this.CharacterData.HeroData != null)
				{
					return CharacterData.HeroData.TileMaterialName;
				}
				return "";
			}
		}

		public Boolean WaitingForHeroSelection
		{
			get;
			set;
		}

		public Boolean SendOutUpdatePlayerEventThisMatch
		{
			get;
			set;
		}

		public float MatchmakingSkill
		{
			get;
			set;
		}

		public Int32 AccountGold
		{
			get;
			set;
		}

		public Int32 VaultGold
		{
			get;
			set;
		}

		public Int32 WinStreak
		{
			get;
			set;
		}

		public MedalCategory LastMedal
		{
			get;
			set;
		}

		public MedalCategory Medal
		{
			get;
			set;
		}

		public Byte LastPercentToNextMedal
		{
			get;
			set;
		}

		public Byte PercentToNextMedal
		{
			get;
			set;
		}

		public bool EarlySupporter
		{
			get;
			set;
		}

		public Int32 LeaveCount
		{
			get;
			set;
		}

		public String SkinName
		{
			get;
			set;
		}

		public IList<BaseParameter> EffectParameterList
		{
			get;
			set;
		}

		public Int32 CurrentInstantReviveGoldCost
		{
			get;
			set;
		}

		private Boolean isPlayerAddedRecently
		{
			get;
			set;
		}

		/// <summary>
		/// Returns 0 without a level; otherwise the game mode's InCombatBuffDuration.
		/// </summary>
		protected override float outOfCombatDelay
		{
			get
			{
				if (ParentLevel == null)
				{
					return 0;
				}
				return ParentLevel.GameMode.InCombatBuffDuration;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Uses the name "BasePlayer", which GetDefaultValues treats as the one name allowed to
		/// load defaults without character data.
		/// </summary>
		public BasePlayer()
			: this("BasePlayer", Vector.Zero)
		{
		}

		/// <summary>
		/// The base constructor gets the hero mesh name; Name is then replaced with the character's
		/// display name.
		/// </summary>
		public BasePlayer(CharacterData characterData)
			: this(characterData.HeroData.HeroMeshName, Vector.Zero, Vector.Zero)
		{
			this.characterData = characterData;
			Name = characterData.DisplayName;
		}

		public BasePlayer(string setName, Vector setPosition)
			: this(setName, setPosition, Vector.Zero)
		{
		}

		public BasePlayer(string setName, Vector setPosition, Vector setOrientation)
			: this(setName, setPosition, setOrientation, false)
		{
		}

		/// <summary>
		/// The state machine keys must match the UnitAIStates values, because other code sets fsm.State
		/// to (Int32)UnitAIStates values.
		/// </summary>
		public BasePlayer(string setName, Vector setPosition, Vector setOrientation, bool isTitan)
			: base(setName, setPosition, setOrientation)
		{
			// -1 means no network owner has been assigned yet.
			NetworkOwnerId = -1;
			OwnedItems = new Dictionary<int, ItemData>();

			if (StepSoundList == null)
			{
				StepSoundList = new List<string>();
			}

			Level = 1;
			LevelStartLevel = 0;

			Team = UnitTeam.Team0;

			DealedDamage = 0;

			lastClientCameraPosition = Vector.Zero;

			LastMovementData = null;

			// State keys are the UnitAIStates values, so code that sets fsm.State from that enum
			// reaches these three states.
			fsm = new StateMachine(this);
			//Must match UnitAIStates enum
			fsm.Add((Int32)UnitAIStates.Idle, new PlayerIdleState(this));
			fsm.Add((Int32)UnitAIStates.Walk, new PlayerWalkState(this));
			fsm.Add((Int32)UnitAIStates.Attack, new PlayerAttackState(this));

			// Read before any buffs apply, giving Tick its first reference value for detecting
			// changes to maximum health.
			maxHealth = GetMaxHealth();

			fogOfWarGeometry = null;
			fogOfWarMaterial = null;
			lastFogOfWarPolygonPoints = null;
			ViewArea = new List<Polygon>(NumberOfVisiblityRaycasts);
			for (int i = 0; i < NumberOfVisiblityRaycasts; i++)
			{
				ViewArea.Add(new Polygon());
			}
			fogOfWarCalulated = false;
			fallBackFogOfWarModelName = "RangeRingYellow";

			// For a titan this hides and deactivates the unit at once, through the
			// IsAlternativePlayer setter.
			IsAlternativePlayer = isTitan;
			Name = setName;
			PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);

			if (isTitan)
			{
				// Clears own data so the CharacterData getter falls through to the partner's data.
				characterData = null;
			}
			CollisionGroup = UnitCollisionGroup.Players;
			ViewRadius = SoulcraftSettings.Instance.HeroDefaultViewRadius;
			PrivateTeamChat = true;
			idleKickEventSent = false;
			idleKickExecutionTimer = 0;

			MatchmakingSkill = 0.5f;
			AccountGold = 0;
			VaultGold = 0;
			WinStreak = 0;
			Medal = MedalCategory.Iron;
			PercentToNextMedal = 0;
			EarlySupporter = false;
			LeaveCount = 0;
			SkinName = "";

			EffectParameterList = new List<BaseParameter>();
		}

		/// <summary>
		/// Chooses the defaults key: the hero type when character data exists, MeshName for an
		/// alternative player, and otherwise only the name "BasePlayer" is allowed to load; any
		/// other name returns without loading. StepSoundList is shared by reference with the
		/// defaults object, while effect parameters are cloned so per-player changes do not alter
		/// the defaults.
		/// </summary>
		public override void GetDefaultValues(string setName)
		{
			if (characterData == null)
			{
				if (isAlternativePlayer)
				{
					setName = MeshName;
				}
				else
				{
					if (setName != "BasePlayer")
					{
						return;
					}
				}
			}
			else
			{
				setName = characterData.HeroData.HeroType;
			}
			base.GetDefaultValues(setName);
			BasePlayer playerDefaultValue = GameplayValues.GetDefaultValueObject(setName) as BasePlayer;

			if (playerDefaultValue != null)
			{
				StepSoundList = playerDefaultValue.StepSoundList;

				EffectParameterList = new List<BaseParameter>();
				if (playerDefaultValue.EffectParameterList != null)
				{
					foreach (BaseParameter je in playerDefaultValue.EffectParameterList)
					{
						EffectParameterList.Add(je.Clone());
					}
				}
			}
			// Recomputes stats so the newly loaded defaults take effect right away.
			UpdateBuffsAndStats();
		}

		/// <summary>
		/// Example: ServerIdleTime first passes 90, one warning is sent, then
		/// idleKickExecutionTimer grows each tick until it reaches 1 and the player is
		/// disconnected. idleKickEventSent keeps the warning from being repeated.
		/// </summary>
		public void ProcessServerIdleTime()
		{
			ServerIdleTime += Time.TickDelta;

			if (ServerIdleTime > ServerIdleKickTime)
			{
				if (!idleKickEventSent)
				{
					idleKickEventSent = true;
					//Warn the player that he will be kicked
					ClientData thisClient = MultiplayerSystem.Instance.GetClient(IsAlternativePlayer ? AlternativePlayer.NetworkOwnerId : NetworkOwnerId);
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new IdleKickNotificationEvent(), thisClient);
				}

				idleKickExecutionTimer += Time.TickDelta;
			}

			if (idleKickExecutionTimer >= 1)
			{
				//Kick idle players
				Log.Info("Player IDLE disconnect: " + NetworkOwnerId);
				MultiplayerSystem.Instance.PlayerDisconnected(this);
			}
		}

		public override void Tick()
		{
			base.Tick();

			// Countdown started elsewhere; when it reaches zero, it is pinned at 0 and the player
			// is disconnected once.
			if (RemainingDisconnectionTimeBySurrender > 0)
			{
				RemainingDisconnectionTimeBySurrender -= Time.TickDelta;

				if (RemainingDisconnectionTimeBySurrender <= 0)
				{
					RemainingDisconnectionTimeBySurrender = 0;
					MultiplayerSystem.Instance.PlayerDisconnected(this);
				}
			}

			// Idle kicking runs only on a server, outside training games, for the main player, and
			// while alive.
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && 
				MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.TrainingGame &&
				!IsAlternativePlayer && !IsDead)
			{
				ProcessServerIdleTime();
			}

			if (autoBuySkillEffectCooldown > 0)
			{
				autoBuySkillEffectCooldown -= Time.TickDelta;
			}
			if (autoBuyItemEffectCooldown > 0)
			{
				autoBuyItemEffectCooldown -= Time.TickDelta;
			}

			if (ParentLevel != null)
			{
				Vector playerPos;
				// Visibility and fog are measured from the titan's position while the titan is the
				// active form.
				if (!IsActive && AlternativePlayer != null && AlternativePlayer.IsActive)
				{
					playerPos = AlternativePlayer.Position;
				}
				else
				{
					playerPos = Position;
				}

				// Teammates are tested against the camera target (or ClientCameraPosition when
				// there is no camera) and everyone else against the player. An entity within
				// ViewRadius counts as seen, and enemy units must also have line of sight. The
				// callback returns true for every entity.
				ParentLevel.ForEachEntity((entity) =>
				{
                    bool sees = false;
					BaseUnit unit = entity as BaseUnit;

					Vector cameraOrUnitPosition;
					if (Camera.Current != null)
					{
						cameraOrUnitPosition = Camera.Current.Target;
					}
					else
					{
						cameraOrUnitPosition = ClientCameraPosition;
					}

					Vector checkPosition;
					if (unit != null && unit.Team == Team)
					{
						checkPosition = cameraOrUnitPosition;
					}
					else
					{
						checkPosition = playerPos;
					}

					// Squared distances avoid a square root; with ViewRadius 10, an entity counts
					// as within range when its squared distance is below 100.
					if ((checkPosition - entity.Position).LengthSquared < ViewRadius * ViewRadius)
					{
						sees = true;

						if (!InsideEditor && unit != null && entity != this && entity.IsVisible)
						{
							if ((entity as BaseUnit).Team == Team || MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.TutorialGame)
							{
								sees = true;
							}
							else
							{
								Vector raycastStart = playerPos;
								// Both ray ends are set to height 1, so the ray runs level with
								// the ground and the unit's height cannot change the result.
								raycastStart.Z = 1;

								Vector raycastEnd = entity.Position;
								raycastEnd.Z = 1;

								Vector raycastDirection = raycastEnd - raycastStart;

								Ray visibilityRay = new Ray(raycastStart, raycastDirection);
								Vector hitPosition, normal;
								if (ParentLevel.RayWallCastNearest(visibilityRay, out hitPosition, out normal))
								{
									float distanceToWall = Vector.DistanceSquared(hitPosition, raycastStart);
									float distanceToUnit = Vector.DistanceSquared(entity.Position, raycastStart);
									// The unit is visible only when the nearest wall hit lies
									// beyond it; both sides are squared distances from the same
									// start, so they compare correctly.
									sees = distanceToWall > distanceToUnit;
								}
								else
								{
									sees = true;
								}
							}
						}
					}
					if (sees && unit != null)
					{
						// Marks the unit as visible to this player for 0.2, so the mark fades
						// unless a later tick renews it.
						unit.ShortTermMemory.Remember<BasePlayer>((Int32)Memory.MemoryCategoryType.VisibleToPlayer, this, 0.2f);
					}
					return true;
				});

				if (Settings.UseAdvancedShaderFeatures)
				{
					// Casts NumberOfVisiblityRaycasts rays to points on the view circle; a ray
					// that hits a wall is cut at the hit, pushed 0.2 along ray.Direction so the
					// fog edge overlaps the wall.
					Vector[] viewRadius = Circle.GetCirclePoints(playerPos, ViewRadius, NumberOfVisiblityRaycasts);

					for (int i = 0; i < viewRadius.Length; i++)
					{
						Vector rayDirection = viewRadius[i] - playerPos;
						Ray ray = new Ray(playerPos, rayDirection);
						Vector hitPosition, normal;
						if (ParentLevel.RayWallCastNearest(ray, out hitPosition, out normal))
						{
							viewRadius[i] = hitPosition + ray.Direction * 0.2f;
						}
					}

					// Triangle i joins the previous point, the player and point i; for i = 0 both
					// outer corners are point 0, so the fan starts with a zero-area triangle.
					Vector firstPosition = viewRadius[0];
					for (int i = 0; i < viewRadius.Length; i++)
					{
						ViewArea[i] = new Polygon()
						{
							position1 = firstPosition,
							position2 = playerPos,
							position3 = viewRadius[i],
							color = Color.White
						};

						firstPosition = viewRadius[i];
					}
					fogOfWarCalulated = true;
				}
			}

			// PlayWinAnimation sets the delay; the pose is blended once when the countdown ends.
			if (playWinningAnimation)
			{
				playWinningAnimationTime -= Time.TickDelta;
				if (playWinningAnimationTime <= 0)
				{
					playWinningAnimation = false;
					playWinningAnimationTime = 0;
					BlendAnimation("WinningPose", true);
				}
			}

			// The force field and sphere follow the player only while it has movement input.
			if (Setup.HdPhysics && MovementData != SoulcraftArena.Controller.ControllerData.Zero)
			{
				if (windForceField != null)
				{
					windForceField.Position = Position;
					windForceField.Apply();
				}

				physicalBody.Position = Position;
			}

			// Only a server or a single-player game revives, and only the main player; the partner
			// is revived inside Revive.
			if (IsDead && MultiplayerSystem.Instance.Mode != MultiplayerMode.Client && ParentLevel != null && !ParentLevel.GameMode.GameModeSettings.GetStat(GameModeFlagProperties.NoPlayerRespawn) && RemainingRespawnTime < 0 && !IsAlternativePlayer)
			{
				Revive();
			}

			// At most every 0.25, and only when the camera has moved, the client sends its camera
			// position.
			if (MultiplayerSystem.IsClient && MultiplayerSystem.Instance.OwnCharacter == this && Time.CheckEvery(0.25f))
			{
				if (lastClientCameraPosition != BaseCamera.Current.Position)
				{
					lastClientCameraPosition = BaseCamera.Current.Position;
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new ClientUpdateCameraEvent(lastClientCameraPosition));
				}
			}
			// A higher maximum raises Health by the difference, and a lower one clamps it.
			// Example: max 500→600 with Health 300 gives 400; max 600→500 with Health 550 gives
			// 500.
			if (maxHealth != StatProperties.GetStat(StatType.Health) && !IsDead)
			{
				//remove dying here because the user can loose lifes while dying, because the buffs are reseted after the original player object has died
				float diff = GetMaxHealth() - maxHealth;
				if (diff > 0)
				{
					Health += diff;
				}
				maxHealth = GetMaxHealth();
				if (Health > maxHealth)
				{
					Health = maxHealth;
				}
			}

			// The distribution state's level is the reference: a higher local level is lowered at
			// once, but a lower one rises by only one LevelUp per tick, so a jump of three levels
			// takes three ticks and grants three skill points.
			int localLevel = ParentLevel.GameMode.Distributor.DistributionState.GetLevel(this);
			if (localLevel > 0)
			{
				if (Level > localLevel)
				{
					Level = localLevel;
				}

				if (Level < localLevel)
				{
					LevelUp();
				}
			}
			if (IsOwnMultiplayerCharacterOrTitan)
			{
				// Switches the camera to in-game mode once; outside the tutorial it also centres
				// the camera on the player.
				if (Camera.Current != null && !(Camera.Current as SoulcraftCamera).IsIngame)
				{
					(Camera.Current as SoulcraftCamera).IsIngame = true;
					if (MultiplayerSystem.Instance.GameMode != MatchmakingGameMode.TutorialGame)
					{
						(Camera.Current as SoulcraftCamera).SetPosition(Position);
					}
				}
				if (ParentLevel.GameMode.Distributor.DistributionState.UnitExpList.ContainsKey(this))
				{
					long xp = ParentLevel.GameMode.Distributor.DistributionState.UnitExpList[this];

					// Logged only; the tracked value is still overwritten with the distribution
					// value below.
					if (lastTickExperience > xp)
					{
						Log.Warning("The player '"+ Name + "' has higher exp than the distribution exp? PlayerExp='" + lastTickExperience + "' DistributionExp='" + xp); 
					}
					
					if (lastTickExperience < xp)
					{
						ShowExperience(xp - lastTickExperience);
					}
					lastTickExperience = xp;
				}
				if (ParentLevel.GameMode.Distributor.DistributionState.UnitSoulList.ContainsKey(this))
				{
					int souls = ParentLevel.GameMode.Distributor.DistributionState.UnitSoulList[this];

					if (lastTickSoul < souls)
					{
						ShowSouls(souls - lastTickSoul);
					}
					lastTickSoul = souls;
				}

				// Gold numbers track GameGold plus AccountGold, so spending shows nothing while
				// any gain shows only the difference.
				if (lastTickGold < GameGold + AccountGold)
				{
					ShowGold(GameGold + AccountGold - lastTickGold);
				}
				lastTickGold = GameGold + AccountGold;
			}

			// The out-of-combat effect runs while the player is out of combat and is stopped once
			// combat starts.
			if (!IsInCombat)
			{
				if (!outOfCombatEffect.Effect.IsActive)
				{
					EditorEffect.Activate(outOfCombatEffect, PositionInterpolated);
				}
			}
			else
			{
				if (outOfCombatEffect != null && outOfCombatEffect.Effect != null)
				{
					outOfCombatEffect.Effect.Deactivate();
				}
			}


			if (MultiplayerSystem.Instance.OwnCharacter == this)
			{
				// The step interval is 2 / (speedFactor * speed). Example: speed 4 with 10 speed
				// upgrades gives 4.4, at full factor an interval of about 0.45.
				float speedFactor = MovementData.SpeedFactor;

				if (StepSoundList.Count != 0 && speedFactor != 0f)
				{
					stepSoundDelay += Time.TickDelta;

					//this needs to be the same value as in PlayerWalkstate!
					float playerSpeed = StatProperties.GetStat(StatType.MovementSpeed);
					if (CharacterData != null && CharacterData.SpeedUpgraded > 0)
					{
						playerSpeed *= (1 + CharacterData.SpeedUpgraded * 0.01f);
					}

					float finalSpeed = speedFactor * playerSpeed;

					float stepFreq = 2f / finalSpeed;

					if (stepSoundDelay > stepFreq)
					{
						int randomInt = RandomHelper.RandomInt(StepSoundList.Count);
						Sound.Play(StepSoundList[randomInt], 0.78f);
						stepSoundDelay = 0f;
					}
				}
			}

			if (MultiplayerSystem.IsClientOrSingle)
			{
				// Sends one queued item per tick, and only when no buy reply is outstanding; on a
				// client the buy call sets WaitForServerBuyItem, which holds back the next item
				// until the server answers.
				if (itemOrderPending && !WaitForServerBuyItem)
				{
					int itemId = ItemIndicesOrderedToBuy.Dequeue();
					TryBuyItem(itemId, false);

					if (ItemIndicesOrderedToBuy.Count == 0)
					{
						itemOrderPending = false;
					}
				}
				// Tries every skill still below its target; on a client the first call sets
				// WaitForServerBuySkill, so later calls in the same loop return early. Pending
				// stays set until all targets are reached.
				if (skillUpgradePending && !WaitForServerBuySkill)
				{
					bool allSkillsUpgraded = true;
					for (int i = 0; i < SkillSystem.Skills.Length; i++)
					{
						int skillLevel = SkillSystem.Skills[i].Learned ? SkillSystem.Skills[i].SkillLevel : -1;

						// Reads the field directly, so ExpectedPostUpgradeSkillLevels must have
						// been read since PrepareStartLevel last set the field to null.
						if (skillLevel < expectedPostUpgradeSkillLevels[i])
						{
							allSkillsUpgraded = false;
							TryBuySkill(i);
						}
					}
					if (allSkillsUpgraded)
					{
						skillUpgradePending = false;
					}
				}
			}
		}

		/// <summary>
		/// In single player the owned character with the matching id is applied at once, and no
		/// match leaves the data unchanged; in multiplayer the request goes to the server and
		/// WaitingForHeroSelection stays set.
		/// </summary>
		public void SetNewCharacterDataAndUpdate(int newCharacterId)
		{
			if (MultiplayerSystem.IsSingle)
			{
				WaitingForHeroSelection = false;
				PlayerReady = true;

				if (Program.RootScene.UserInfo != null)
				{
					foreach (CharacterData characterData in Program.RootScene.UserInfo.OwnedCharacters)
					{
						if (characterData.CharacterId == newCharacterId)
						{
							CharacterData = characterData;

							UpdatePropertiesToCharacterData(false);

							break;
						}
					}
				}
			}
			else
			{
				WaitingForHeroSelection = true;
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new UpdatePlayerCharacterDataEvent(this, newCharacterId));
			}
		}

		/// <summary>
		/// Rebuilds the player for new character data. It tears down buffs, skills, memory and
		/// (unless clientChangeUpdate) the old titan, then reloads mesh, skills and resources. It
		/// adds the new titan, resets to level 1, recomputes UsedGold, preloads assets and sends
		/// skill points to the owner. IsCharacterChanging is set for the whole process.
		/// </summary>
		public void UpdatePropertiesToCharacterData(bool clientChangeUpdate)
		{
			if (CharacterData == null)
			{
				return;
			}
			IsCharacterChanging = true;

			HealthBar = null;

			foreach (AttributeModifier buff in ActiveBuffs)
			{
				buff.Deactivate();
				RemoveBuff(buff);
			}
            SkillSystem.Teardown();
			SkillSystem.SkillList.Clear();
			ShortTermMemory.ForgetAll();

			// The old titan is removed from the object manager and the level before LoadSkills
			// creates its replacement.
			if (!clientChangeUpdate && AlternativePlayer != null)
			{
				AlternativePlayer.IsActive = false;
				MultiplayerSystem.Instance.ObjectManager.RemoveObject(AlternativePlayer.NetworkId);
				if (ParentLevel != null)
				{
					ParentLevel.Remove(AlternativePlayer);
				}
				AlternativePlayer = null;
			}

			OwnedItems.Clear();
			UsedSouls = 0;
			UsedGold = 0;

			ActiveAnimationGroup.isActive = false;
			modelAnimationsLoaded = false;

			if (CharacterData != null)
			{
				MeshName = CharacterData.HeroData.HeroMeshName;
			}
			LoadSkills();
			SetupConsumableSkills();
			LoadResources();
			// LoadSkills has just created a new AlternativePlayer, so this block places that new
			// unit at the player's position and registers it.
			if (!clientChangeUpdate && AlternativePlayer != null)
			{
				AlternativePlayer.LoadResources();
				ParentLevel.Add(AlternativePlayer);

				AlternativePlayer.ParentLevel = ParentLevel;
				AlternativePlayer.Teleport(Position, true);
				AlternativePlayer.Direction = Direction;

				MultiplayerSystem.Instance.ObjectManager.Register(AlternativePlayer);
			}

			ResetToLevel();

			// UsedGold is set so GameGold equals StartGold. Example: start 500 and distributed 800
			// gives UsedGold 300 and GameGold 500; with less than 500 distributed UsedGold stays
			// 0.
			int startGold = (int)ParentLevel.GameMode.StartGold;
			Log.Info(0, 5, "StartGold: " + startGold + ", GameGold=" + GameGold);
			UsedGold = 0;
			if (GameGold > startGold)
			{
				UsedGold += (GameGold - startGold);
			}
			if (UsedGold < 0)
			{
				UsedGold = 0;
			}
			if (IsAlternativePlayer)
			{
				AlternativePlayer.UsedGold = UsedGold;
			}
			Log.Info(0, 5, "UsedGold: " + UsedGold + ", Distributor.DistributionState.UnitGoldList[player]=" + ParentLevel.GameMode.Distributor.DistributionState.UnitGoldList[this]);

			SkillSystem.Reset();
			SkillSystem.ActiveSkill = null;
			foreach (ActiveSkill skill in SkillSystem.Skills)
			{
				if (skill != null)
				{
					skill.SkillLevel = 0;
					// After a character change only the First slot is learned, at level 0.
					skill.Learned = skill.Type == SkillSlotType.First;
                    skill.Reset(true);
                }
			}

			if (MultiplayerSystem.IsClientOrSingle && !Setup.PreloadAllAtStart)
			{
				//Preload resources for the new character
				LowLevelPreloadData preloadData = new LowLevelPreloadData();
				GetPreloadData(preloadData);
				if (AlternativePlayer != null)
				{
					AlternativePlayer.GetPreloadData(preloadData);
				}
				LowLevelPreloader preloader = new LowLevelPreloader(preloadData);
				preloader.PreloadAll();
			}

			LastSkillLevelUpIndex = -1;
			// Overrides the 2 set in PrepareStartLevel with Level + 1.
			SkillPoints = Level + 1;
			MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerSkillsEvent(this, SkillPoints, LastSkillLevelUpIndex, false),
				MultiplayerSystem.Instance.GetClient(NetworkOwnerId));
			if (ParentLevel != null && ParentLevel.GameMode != null)
			{
				ParentLevel.GameMode.PlayersReadyGameRunning = true;
			}

			SkinName = "";
			if (CharacterData.SkinData != null)
			{
				SkinName = CharacterData.SkinData.SkinType;
			}

			IsCharacterChanging = false;
		}

		/// <summary>
		/// With no skin name nothing changes. Otherwise the appearance values (mesh, scale,
		/// animations, step sounds, bars, minimap) are copied from the skin defaults, and its
		/// effect parameters are applied to the stats.
		/// </summary>
		public void UpdateSkin()
		{
			if (SkinName == "")
			{
				return;
			}
			BaseSkin baseSkin = GameplayValues.GetDefaultValueObject(SkinName) as BaseSkin;

			if (baseSkin != null)
			{
				MeshName = baseSkin.MeshName;
				DefaultScale = Scale = baseSkin.DefaultScale;
				AnimationMetaNames = baseSkin.AnimationMetaNames;
				StepSoundList = baseSkin.StepSoundList;
				HealthBarInfo = baseSkin.HealthBarInfo;
				MinimapInfo = baseSkin.MinimapInfo;

				//Update status info ie mana orb
				foreach (BaseParameter parameter in baseSkin.EffectParameterList)
				{
					StatProperties.SetParameter(parameter);
				}
			}
		}

		/// <summary>
		/// Unlike TryBuyItem, no range or null check is made on the deck or the index.
		/// </summary>
		public ItemData GetItem(int index)
		{
			return CharacterData.CharacterItemDeck[index];
		}

		/// <summary>
		/// An index that is already queued is ignored, so each item is ordered at most once per
		/// queue.
		/// </summary>
		public void PreorderItem(int index)
		{
			if (!ItemIndicesOrderedToBuy.Contains(index))
			{
				ItemIndicesOrderedToBuy.Enqueue(index);
				itemOrderPending = true;
			}
		}

		public bool TryPayGold(int amount, TrackingMainCategory category)
		{
			return false;
		}

		/// <summary>
		/// A client only sends a request and blocks further buys until the reply. On the server or
		/// in single player, the item must exist in the deck, cost no more than Souls (unless
		/// forGold), fit a free slot and not be owned already. The server then tells every client
		/// the result, or tells only the owner on failure.
		/// </summary>
		public void TryBuyItem(int index, bool forGold)
		{
			if (WaitForServerBuyItem)
			{
				return;
			}
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new TryBuyItemEvent(MultiplayerSystem.Instance.OwnCharacter, index, forGold));
				WaitForServerBuyItem = true;
				return;
			}

			bool sendEvent = false;
			ItemData itemCopy = null;
			if (CharacterData != null && CharacterData.CharacterItemDeck != null && index >= 0 && index < CharacterData.CharacterItemDeck.Count)
			{
				itemCopy = CharacterData.CharacterItemDeck[index];
			}

			if (itemCopy != null)
			{
				TryingToBuyItemName = itemCopy.Name;

				// Example: price 300 with Souls 250 and forGold false rejects the item; with
				// forGold the soul price is ignored here.
				if (itemCopy.InGameSoulPrice > Souls && !forGold)
				{
					itemCopy = null;
				}
			}

			// Fails when the item is new but all MaxEquipableItems slots are already filled.
			if (itemCopy != null && !OwnedItems.ContainsKey(index) && OwnedItems.Count == EquipmentManager.MaxEquipableItems)
			{
				itemCopy = null;
			}
			if (itemCopy != null && OwnedItems.ContainsKey(index))
			{
				itemCopy = null;
			}
			if (itemCopy != null)
			{
				// Paying with gold costs a third of the soul price, using integer division: 300
				// costs 100, 100 costs 33.
				if (forGold && !TryPayGold(itemCopy.InGameSoulPrice / 3, TrackingMainCategory.IngameItemBuy))
				{
					itemCopy = null;
				}
			}
			if (itemCopy != null)
			{
				if (!forGold)
				{
					// Souls are spent by raising UsedSouls, which lowers the Souls property at
					// once.
					UsedSouls += itemCopy.InGameSoulPrice;
				}

				if (OwnedItems.ContainsKey(index))
					OwnedItems[index] = itemCopy;
				else
					OwnedItems.Add(index, itemCopy);

				if (MultiplayerSystem.Instance.OwnCharacter == this)
				{
					Sound.Play("buyitemingame");
				}

				ShowAutoBuyItemMessage(index);

				if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
				{
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerItemsEvent(this, true, index));
					sendEvent = true;
				}
			}

			if (!sendEvent && MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerItemsEvent(this, false, 0),
					MultiplayerSystem.Instance.GetClient(NetworkOwnerId));
			}
		}

		/// <summary>
		/// Raises the target by one, capped at 2, the highest level TryBuySkill grants; the field
		/// must already be built (see ExpectedPostUpgradeSkillLevels).
		/// </summary>
		public void PreOrderSkill(int index)
		{
			if (expectedPostUpgradeSkillLevels[index] < 2)
			{
				expectedPostUpgradeSkillLevels[index]++;
				skillUpgradePending = true;
			}
		}

		/// <summary>
		/// Common-slot skills are never bought here. Levels and learning apply to every skill in
		/// SkillList with the same slot type, so skills sharing a slot move together. Example: a
		/// learned skill at level 1 goes to 2 for one point; at 2 the purchase is refused and the
		/// owner is told.
		/// </summary>
		public void TryBuySkill(int index)
		{
			if (WaitForServerBuySkill || index == (Int32)SkillSlotType.Common)
			{
				return;
			}

			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new TryBuySkillEvent(MultiplayerSystem.Instance.OwnCharacter, index));
				WaitForServerBuySkill = true;
				return;
			}

			bool valid = true;

			if (index < 0 || index >= SkillSystem.Skills.Length || SkillSystem.Skills[index] == null || SkillPoints <= 0)
			{
				valid = false;
			}

			if (valid)
			{
				if (SkillSystem.Skills[index].Learned)
				{
					if (SkillSystem.Skills[index].SkillLevel < 2)
					{
						foreach (ActiveSkill skill in SkillSystem.SkillList.Values)
						{
							if (skill.Type == SkillSystem.Skills[index].Type)
							{
								skill.SkillLevel++;
							}
						}
					}
					else
					{
						valid = false;
					}
				}
				else
				{
					foreach (ActiveSkill skill in SkillSystem.SkillList.Values)
					{
						if (skill.Type == SkillSystem.Skills[index].Type)
						{
							skill.Learned = true;
						}
					}
				}
			}

			//subtract level points
			if (valid)
			{
				SkillPoints--;

				LastSkillLevelUpIndex = index;

				if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
				{
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerSkillsEvent(this, SkillPoints, LastSkillLevelUpIndex, true));
				}
				// Upgrade feedback plays here only in single player with auto-upgrade on.
				if (MultiplayerSystem.IsSingle && Setup.AutoUpgradeSkills)
				{
					Sound.Play("equip");
					ShowAutoBuySkillMessage(index);
				}
			}
			else if (MultiplayerSystem.IsServer && Program.RootScene.Level != null && Program.RootScene.Level.AllPlayerReady)
			{
				MultiplayerSystem.Instance.EventManager.AddSendEvent(new SetPlayerSkillsEvent(this, SkillPoints, LastSkillLevelUpIndex, false),
					MultiplayerSystem.Instance.GetClient(NetworkOwnerId));
			}
		}

		/// <summary>
		/// Shows the item effect only for the own character with auto-upgrade on, for a valid deck
		/// index, in a game scene on a non-server.
		/// </summary>
		public void ShowAutoBuyItemMessage(int index)
		{
			if (this == MultiplayerSystem.Instance.OwnCharacter && Setup.AutoUpgradeItems)
			{
				ItemData itemCopy = null;
				if (CharacterData != null && CharacterData.CharacterItemDeck != null && index >= 0 && index < CharacterData.CharacterItemDeck.Count)
				{
					itemCopy = CharacterData.CharacterItemDeck[index];
				}

				if (itemCopy == null)
				{
					return;
				}

				if (Program.OverrideScene is GameScene && MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
				{
					if (autoBuyItemEffectCooldown <= 0f)
					{
						new EffectBuff("ItemUpEffect", "", 10, 0) { Caster = this }.Activate(this);
					}
				}
			}
		}

		public void ShowAutoBuySkillMessage(int index)
		{
			if (Program.OverrideScene is GameScene && MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
			{
				if (autoBuySkillEffectCooldown <= 0f)
				{
					new EffectBuff("SkillUpEffect", "", 10, 0) { Caster = this }.Activate(this);
				}
			}

		}

		/// <summary>
		/// Scans slot indices from 0 and returns at the first unowned slot whose deck item fits in
		/// Souls. A deck shorter than the slot count ends the scan with false. Example: slot 0
		/// owned and slot 1 costing 200 with Souls 250 gives true.
		/// </summary>
		public bool HasAffordableItem()
		{
			if (isAlternativePlayer)
			{
				return false;
			}
			if (OwnedItems.Count == EquipmentManager.MaxEquipableItems)
			{
				return false;
			}
			for (int i = 0; i < (int)SoulcraftArenaServerDatatypes.Equipment.EquipmentType.EnumLength; i++)
			{
				if (!OwnedItems.ContainsKey(i))
				{
					if (CharacterData.CharacterItemDeck.Count <= i)
					{
						return false;
					}
					if (CharacterData.CharacterItemDeck[i].InGameSoulPrice <= Souls)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Tick counts the delay down and then blends the WinningPose animation.
		/// </summary>
		public void PlayWinAnimation(float delay)
		{
			playWinningAnimationTime = delay;
			playWinningAnimation = true;
		}

		public void TakePoints(int points, bool showNumbers = true)
		{
			GamePoints += points;
			// Points are always added; the floating "+N P" text needs a positive amount and number
			// and bar info.
			if (showNumbers && points > 0 && unitNumberManager != null && HealthBarInfo != null)
			{
				Vector position = Position + HealthBarInfo.Height * Vector.UnitZ;
				unitNumberManager.AddStatus(position, points + " P", ValueHelper.Color_Gold, 1);
			}
		}

		/// <summary>
		/// Only clears input while controls are disabled; otherwise MovementData stays as it is.
		/// </summary>
		protected override void UpdateControllerData()
		{
			if (DisableControls)
			{
				MovementData = ControllerData.Zero;
			}
		}

		public override void Render()
		{
			if (IsActive && outOfCombatEffect != null)
			{
				// The out-of-combat effect is drawn for the own team, or for enemies when the
				// player is not stealthed.
				if (MultiplayerSystem.Instance.OwnCharacter.Team == Team || !StatProperties.HasBuff(BuffType.Stealth))
				{
					outOfCombatEffect.Effect.Position = PositionInterpolated;
					outOfCombatEffect.Effect.Run();
					outOfCombatEffect.Effect.Render();
				}
			}

			// A dead player draws only its floating numbers and skips the model.
			if (IsDead)
			{
				if (unitNumberManager != null)
				{
					unitNumberManager.Render();
				}
				return;
			}

			base.Render();

			if (Setup.HdPhysics && Setup.RenderDebug)
			{
				physicalBody.DrawDebug();
			}

			if (!Settings.UseAdvancedShaderFeatures && IsOwnMultiplayerCharacterOrTitan && fallBackFogOfWarModel != null && IsActive)
			{
				float viewRadius = StatProperties.GetStat(StatType.ViewRadius) * 2;
				Matrix worldMatrix = Matrix.Identity;
				worldMatrix.Translation = PositionInterpolated + SoulcraftLevel.EffectOffsetFromGround;
				worldMatrix.Scaling = new Vector(IdleWaitTime * viewRadius, IdleWaitTime * viewRadius, IdleWaitTime * viewRadius);
				fallBackFogOfWarModel.Draw(ref worldMatrix);
			}
		}

		/// <summary>
		/// The first call builds the mesh and material from ViewArea; later calls move the mesh
		/// halfway (factor 0.5) from the previous points toward ViewArea.
		/// </summary>
		public void RenderVisibility()
		{
			if (!fogOfWarCalulated)
			{
				return;
			}

			if (fogOfWarGeometry == null)
			{
				fogOfWarMaterial = new Material(null, Shader.Create(ShaderFeatureFlags.VertexColors));
				fogOfWarMaterial.DrawLayer = RenderLayer.AfterEffects;
				fogOfWarGeometry = Polygon.CreateCachedPolygonMesh(ViewArea);
				// Stores a reference to the ViewArea list, not a copy.
				lastFogOfWarPolygonPoints = ViewArea;
			}
			else
			{
				Polygon.Lerp(ref fogOfWarGeometry, ref lastFogOfWarPolygonPoints, ref ViewArea, 1 / 2.0f);
			}

			fogOfWarMaterial.Draw(fogOfWarGeometry);
		}

		protected override void UpdateBuffsAndStats()
		{
			base.UpdateBuffsAndStats();
			if (OwnedItems != null)
			{
				// Each item's scaling stats are multiplied by 0.99 + 0.01 * CurrentLevel: level 0
				// gives 0.99, level 1 gives 1.0 and level 5 gives 1.04.
				foreach (ItemData item in OwnedItems.Values)
				{
					if (item.ScalingStatList != null)
					{
						foreach (ScalingStat scalingStat in item.ScalingStatList)
						{
							//0.99f, because we don't want to give the full itembonus for an upgraded item that is used by a lvl 1 char
							StatProperties.AddStat(scalingStat.StatType, scalingStat.GetCalculatedValue(Level) * (0.99f + 0.01f * item.CurrentLevel));
						}
					}
					if (item.UniquePercentScalingStatList != null)
					{
						foreach (ScalingStat scalingStat in item.UniquePercentScalingStatList)
						{
							//0.99f, because we don't want to give the full itembonus for an upgraded item that is used by a lvl 1 char
							StatProperties.AddStatMultiplier(scalingStat.StatType, scalingStat.GetCalculatedValue(Level) * (0.99f + 0.01f * item.CurrentLevel));
						}
					}
				}
			}

			if (ParentLevel != null && ParentLevel.GameMode != null)
			{
				// Runs after the item bonuses, so a team value of 0.1 adds 10% of the stat
				// including those bonuses.
				var teamMultipliers = ParentLevel.GameMode.GetTeamMultipliers(Team);
				foreach (ScalingStat scalingStat in teamMultipliers)
				{
					StatProperties.AddStat(scalingStat.StatType, StatProperties.GetStat(scalingStat.StatType) * scalingStat.Value);
				}
			}
			// Any change to ViewRadius from buffs or items is overwritten with the hero default.
			ViewRadius = SoulcraftSettings.Instance.HeroDefaultViewRadius;
		}

		protected override void ShowDamage(float damage)
		{
			if (unitNumberManager != null && HealthBarInfo != null)
			{
				Vector position = Position + HealthBarInfo.Height * Vector.UnitZ;

				if (MultiplayerSystem.IsClientOrSingle)
				{
					// Damage numbers are red on the own unit and white on others, and are only
					// shown on clients or in single player.
					Color color = IsOwnMultiplayerCharacterOrTitan ? Color.Red : Color.White;

					unitNumberManager.AddStatus(position, ValueHelper.GetValue(MathHelper.Round(damage), 2), color, 1);
				}
			}
		}

		/// <summary>
		/// Each resource is created only while it is still null, so repeated calls
		/// (PrepareStartLevel calls this again when the model is missing) keep existing instances.
		/// On a server the effect parameters are applied to the stats again.
		/// </summary>
		public override void LoadResources()
		{
			base.LoadResources();

			if (Setup.HdPhysics && windForceField == null)
			{
				windForceField = Physics.CreateExplosionForceField(Position, 0.035f, 5);
			}

			if (ExperienceNumbers == null)
			{
				ExperienceNumbers = new UITextManager(
				);
			}

			if (GoldNumbers == null)
			{
				GoldNumbers = new UITextManager(
				);
			}

			if (SoulNumbers == null)
			{
				SoulNumbers = new UITextManager(
					new Point(0f, -0.1f),
					new Point(-0.07f, 0.04f),
					new Point(-0.1f, 0.05f),
					1.5f
				);
			}

			if (Setup.HdPhysics && physicalBody == null)
			{
				physicalBody = Physics.CreateSphere(Position, 1.5f);
				physicalBody.IsStatic = true;
				physicalBody.Mass = 105;
			}

			if (Model != null && Model.Animation != null)
			{
				Model.Animation.FrameTriggerEvent = FrameTriggerEventHandler;
			}

			if (fallBackFogOfWarModel == null && !fallBackFogOfWarModelName.Equals(""))
			{
				fallBackFogOfWarModel = new Model(fallBackFogOfWarModelName);
			}

			if (outOfCombatEffect == null)
			{
				outOfCombatEffect = EditorEffect.CreateEffectInstance("OutOfCombatEffect");
				outOfCombatEffect.Effect.IsManaged = false;
			}
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server)
			{
				StatProperties.ClearParameters();
				//Update status info ie mana orb
				foreach (BaseParameter parameter in EffectParameterList)
				{
					StatProperties.SetParameter(parameter);
				}
			}
		}

		/// <summary>
		/// Only another living, unstealthed unit hit by the ray becomes the target; a miss keeps
		/// the old target.
		/// </summary>
		public void SelectUnit(Ray ray)
		{
			IPickable unitPicked;

			if (ParentLevel != null && ParentLevel.RayCast(ray, out unitPicked, null))
			{
				if (unitPicked != this)
				{
					BaseUnit unit = unitPicked as BaseUnit;
					if (unit != null && !unit.IsDead && !unit.StatProperties.HasBuff(BuffType.Stealth))
					{
						TargetUnit = unit;
					}
				}
			}
		}

		/// <summary>
		/// Position is Vector.Zero when the method returns false.
		/// </summary>
		public bool GetTargetPosition(Ray ray, out Vector position)
		{
			position = Vector.Zero;
			Vector normal;
			if (ParentLevel != null && ParentLevel.RayGroundCast(ray, out position, out normal))
				return true;
			return false;
		}

		/// <summary>
		/// Revives first, then clears counters, skills (only First stays learned) and owned items.
		/// PrepareStartLevel then sets the start-of-level state; callers such as
		/// UpdatePropertiesToCharacterData expect Level to be 1 afterwards.
		/// </summary>
		public void ResetToLevel()
		{
			Revive();
			DiedWhileSuddenDeath = false;

			PlayerGameTime = 0;
			SkillPoints = 0;
			lastTickExperience = 0;
			UsedSouls = 0;
			UsedGold = 0;
			deaths = 0;
			Level = 1;

			SkillSystem.ShortTermMemory.ForgetAll();
			ShortTermMemory.ForgetAll();


			SkillSystem.ForEachSkill((skill) =>
			{
				skill.SkillLevel = 0;
				skill.Learned = false;
                skill.Reset(true);

                return true;
			});
			foreach (ActiveSkill skill in SkillSystem.SkillList.Values)
			{
				if (skill.Type == SkillSlotType.First)
				{
					skill.Learned = true;
				}
			}

			if (ParentLevel != null && ParentLevel.PlayerCamera != null && IsOwnMultiplayerCharacterOrTitan && !isAlternativePlayer)
			{
				ParentLevel.PlayerCamera.TargetObject = this;
			}

			if (Program.OverrideScene != null)
			{
				GameScene gameScene = Program.OverrideScene as GameScene;
				if (gameScene != null && gameScene.PlayerHud != null && gameScene.PlayerHud.ItemShopPanel != null)
				{
					gameScene.PlayerHud.ItemShopPanel.UpdatePageContent();
				}
			}

			OwnedItems.Clear();

			PrepareStartLevel();
			LastSkillLevelUpIndex = -1;
		}

		/// <summary>
		/// Each call raises the level and grants one skill point; the effect and sound play only on
		/// non-servers in game after 5 playtime, so level-ups at the start stay quiet.
		/// </summary>
		private void LevelUp()
		{
			Level++;
			SkillPoints++;

			if (!MultiplayerSystem.IsServer && IsIngame && ParentLevel != null && ParentLevel.Playtime > 5)
			{
				new EffectBuff("LevelUpEffect", "", 10, 0) { Caster = this }.Activate(this);
				if (MultiplayerSystem.Instance.OwnCharacter == this)
				{
					Sound.Play("itemavailible");
				}
			}
		}

		private void ShowExperience(long xp)
		{
			// A gain of zero shows nothing.
			if (!MultiplayerSystem.IsServer && IsIngame && ExperienceNumbers != null && xp != 0)
			{
				ExperienceNumbers.AddStatus(new Point(0.8f, Screen.Area.Top + IdleWaitTime),
											"+" + xp,
											Color.FromIntRGB(171, 97, 255),
											1f);
			}
		}

		public void ShowSouls(long souls)
		{
			if (MultiplayerSystem.IsClientOrSingle && SoulNumbers != null)
			{
				SoulNumbers.AddStatus(new Point(0.2f, Screen.Area.Top + 0.08f),
											"+" + souls,
											new Color(0f, 0.9f, 1f, 1f),
											1f);
			}
		}

		private void ShowGold(long gold)
		{
			if (!MultiplayerSystem.IsServer && IsIngame && GoldNumbers != null)
			{
				// The sign is shown in front of the absolute value, e.g. -40 becomes "-40".
				string prefix = "+";
				if (gold < 0)
				{
					prefix = "-";
				}

				GoldNumbers.AddStatus(new Point(0.8f, Screen.Area.Top + ScalePerLevel),
										prefix + MathHelper.Abs(gold),
										new Color(1, 0.8f, 0f),
										1f);
			}
		}

		/// <summary>
		/// Clears pending buy requests and orders, sets SkillPoints to 2 and shows the unit again
		/// with controls and AI reset. Only skills of the First and Common slots stay learned.
		/// </summary>
		public override void PrepareStartLevel()
		{
			base.PrepareStartLevel();

			if (MultiplayerSystem.Instance.OwnCharacter == this)
			{
				Camera.Current.Target = Position;
				Camera.Current.Position = Position;
				positionHistory.Add(Position);

				if (Program.RootScene.Strangers != null)
				{
					Program.RootScene.Strangers.AddPlayers(Program.RootScene.Players);
				}
			}

			if (Model == null || Model.Animation == null)
			{
				LoadResources();
			}
			modelAnimationsLoaded = false;
			LevelStartLevel = Level;
			Heal(GetMaxHealth(), false, null);
			IncreaseEnergy(StatProperties.GetStat(StatType.Energy), false);
			DealedDamage = 0;
			WaitForServerBuyItem = false;
			WaitForServerBuySkill = false;
			itemOrderPending = false;
			skillUpgradePending = false;
			expectedPostUpgradeSkillLevels = null;
			itemIndicesOrderedToBuy = null;
			SkillPoints = 2;
			LastSkillLevelUpIndex = -1;

			if (Model != null && Model.Animation != null)
			{
				Model.Animation.ResetAllAnimations();
				BlendAnimation("Idle", true);
			}
			IsSolid = true;
			IsVisible = true;
			IsActive = true;
			MovementData = ControllerData.Zero;
			DisableControls = false;
			AIControlled = false;
			OverrideAI = false;
			TargetUnit = null;

			if (fsm != null)
			{
				fsm.State = (Int32)UnitAIStates.Idle;
			}
			if (unitNumberManager != null)
			{
				unitNumberManager.Clear();
			}
			if (SoulNumbers != null)
			{
				SoulNumbers.Clear();
			}
			if (ExperienceNumbers != null)
			{
				ExperienceNumbers.Clear();
			}
			if (GoldNumbers != null)
			{
				GoldNumbers.Clear();
			}

			SkillSystem.Reset();

			// All slots are unlearned first, then only First and Common skills in SkillList are
			// learned again.
			foreach (ActiveSkill skill in SkillSystem.Skills)
			{
				if (skill != null)
				{
					skill.Learned = false;
				}
			}
			foreach (ActiveSkill skill in SkillSystem.SkillList.Values)
			{
				if (skill != null)
				{
					if (skill.Type == SkillSlotType.First || skill.Type == SkillSlotType.Common)
					{
						skill.Learned = true;
					}
				}
			}
		}

		/// <summary>
		/// Deactivates and resets every skill except OnDeath skills. The main player is moved to
		/// its team spawn point; the partner is moved there too, revived and hidden again. A server
		/// then broadcasts the revive.
		/// </summary>
		public override void Revive()
		{
			base.PrepareStartLevel();

			if ((Model != null) && (Model.AnimationGroups != null))
			{
				Model.AnimationGroups.RevertSwap();
			}
			
			SkillSystem.ForEachSkill((skill) => 
			{
				if (skill.Type == SkillSlotType.OnDeath)
				{
					return true;
				}
				skill.Deactivate(false);
				skill.Reset(false);
				return true;
			});

			base.Revive();

			IncreaseEnergy(StatProperties.GetStat(StatType.Energy));
			IsVisible = true;
			MovementData = ControllerData.Zero;
			DisableControls = false;
			if (unitNumberManager != null)
			{
				unitNumberManager.Clear();
			}

			if (SoulNumbers != null)
			{
				SoulNumbers.Clear();
			}

			if (ExperienceNumbers != null)
			{
				ExperienceNumbers.Clear();
			}

			if (GoldNumbers != null)
			{
				GoldNumbers.Clear();
			}

			if (ParentLevel != null && ParentLevel.PlayerCamera != null && IsOwnMultiplayerCharacterOrTitan && !isAlternativePlayer)
			{
				ParentLevel.PlayerCamera.TargetObject = this;
			}

			if (!IsAlternativePlayer && ParentLevel != null)
			{
				// The spawn point is chosen by SpawnPointId and team index.
				PlayerSpawnPoint spawnPoint = ParentLevel.GetPlayerSpawnPoint(SpawnPointId, (int)Team);

				Teleport(spawnPoint.Position, true);
				Direction = spawnPoint.Direction;
				RemoteTargetPosition = spawnPoint.Position;

				EditorEffect.Activate("HeroRespawn", spawnPoint.Position);
				if (MultiplayerSystem.Instance.OwnCharacter == this)
				{
					Sound.Play("teleport_charge");
				}

				if (AlternativePlayer != null)
				{
					AlternativePlayer.Teleport(spawnPoint.Position, true);
					AlternativePlayer.Direction = spawnPoint.Direction;
					AlternativePlayer.RemoteTargetPosition = spawnPoint.Position;
					AlternativePlayer.Revive();
					AlternativePlayer.IsSolid = false;
					AlternativePlayer.IsActive = false;
					AlternativePlayer.IsVisible = false;
				}

				if (MultiplayerSystem.IsServer)
				{
					MultiplayerSystem.Instance.EventManager.AddSendEvent(new UnitReviveEvent(this));
				}
			}
		}

		/// <summary>
		/// The partner gets the same team, so both forms stay on one side.
		/// </summary>
		public void UpdateTeam(UnitTeam NewTeam)
		{
			Team = NewTeam;
			if (AlternativePlayer != null)
			{
				AlternativePlayer.Team = NewTeam;
			}
		}

		private void FrameTriggerEventHandler(string animationName, bool isStarting)
		{
		}

		/// <summary>
		/// Only "Run" counts as a movement animation.
		/// </summary>
		protected override bool IsMovementAnimation(String animationName)
		{
			return animationName == "Run";
		}

		public override void GetPreloadData(LowLevelPreloadData data)
		{
			base.GetPreloadData(data);

			data.AddEffect("HeroRespawn", 1);
			data.AddEffect("LevelUpEffect", 1);
			data.AddEffect("OutOfCombatEffect", 1);
			data.AddEffect("SkillUpEffect", 1);
			data.AddEffect("ItemUpEffect", 1);
			data.AddEffect("HeroDeathRedEffect", 1);
			data.AddEffect("HeroDeathBlueEffect", 1);
			data.AddEffect("HeroDeathRedEffect", 1);
			data.AddEffect("HeroDeathNeutralEffect", 1);
			data.AddMaterial("MainfightAnimationCharge");
			data.AddMaterial("MainfightAnimationMana");
			data.AddMaterial("IngamebuttonClearNormal");
			data.AddMaterial("IngamebuttonClearPressed");
			data.AddMaterial("IngamebuttonClearMouseover");
			data.AddMaterial("IngamebuttonOneNormal");
			data.AddMaterial("IngamebuttonOnePressed");
			data.AddMaterial("IngamebuttonOneMouseover");
			data.AddSound("teleport_charge");

			if (StepSoundList != null)
			{
				foreach (string step in StepSoundList)
				{
					data.AddSound(step);
				}
			}

			// String parameters are taken as effect names and preloaded once each.
			foreach (BaseParameter parameter in EffectParameterList)
			{
				ParameterString stringParam = parameter as ParameterString;
				if (stringParam != null)
				{
					data.AddEffectCount(stringParam.Value, 1);
				}
			}
		}

		/// <summary>
		/// Makes the partner the playing unit. It revives a dead titan, resets the stance and moves
		/// the partner into place, then swaps the active, solid and visible flags. It copies spent
		/// souls and gold, moves active buffs as clones and points the camera at the partner.
		/// </summary>
		public void ActivateAlternativePlayer()
		{
			if (AlternativePlayer == null)
			{
				return;
			}
			//if the player is dead and his alternative has already been revived...
			if (AlternativePlayer.IsDead && AlternativePlayer.IsAlternativePlayer)
			{
				AlternativePlayer.Revive();
			}  

			ResetStance();

			AlternativePlayer.Teleport(Position, true);
			AlternativePlayer.Direction = Direction;

			IsSolid = false;
			IsActive = false;
			IsVisible = false;
			AlternativePlayer.IsSolid = true;
			AlternativePlayer.IsActive = true;
			AlternativePlayer.IsVisible = true;

			AlternativePlayer.UsedSouls = UsedSouls;
			AlternativePlayer.UsedGold = UsedGold;

			AlternativePlayer.unitNumberManager.Clear();
			unitNumberManager.Clear();
			SkillSystem.ResetInput();
			AlternativePlayer.SkillSystem.ResetInput();
			// The partner's health is restored to its cached maximum only when the partner is the
			// titan.
			if (AlternativePlayer.IsAlternativePlayer)
			{
				AlternativePlayer.Health = AlternativePlayer.maxHealth;
			}

			foreach (AttributeModifier buff in ActiveBuffs)
			{
				if (buff.IsActive)
				{
					// Each active buff is cloned onto the partner and then turned off here, so it
					// keeps running on the unit now in play.
					buff.Clone().Activate(AlternativePlayer);
					buff.Deactivate();
				}
			}
			ActiveBuffs.Clear();

			if (ParentLevel != null && MultiplayerSystem.IsClientOrSingle && IsOwnMultiplayerCharacterOrTitan)
			{
				ParentLevel.PlayerCamera.TargetObject = AlternativePlayer;
			}
		}

		public override void OnDeathDirect(BaseUnit killer, Damage damage, bool silent = false)
		{
			// When the partner is the main player, it is moved to where the titan died.
			if (AlternativePlayer != null && !AlternativePlayer.IsAlternativePlayer)
			{
				AlternativePlayer.Teleport(Position, true);
			}
			ResetStance();

			if (killer != null)
			{
				// Credit the kill to the last player who attacked this one, if the killer is no player.
				BasePlayer lastPlayerAttacker = ShortTermMemory.ReflectFirstObject<BasePlayer>((Int32)Memory.MemoryCategoryType.LastPlayerAttackers);
				if (!(killer is BasePlayer) && lastPlayerAttacker != null)
				{
					killer = lastPlayerAttacker;
				}
			}

			base.OnDeathDirect(killer, damage, silent);
			deaths++;

			SkillSystem.ResetInput();

			if (ParentLevel != null)
			{
				// Souls and experience go to the distributor with the killer; the instant-revive
				// cost is GoldForRespawn plus GoldForRespawnPerLevel × Level.
				ParentLevel.GameMode.Distributor.Distribute(
					new SoulDistributionItem(
						this,
						killer,
						ParentLevel.GameMode.BasePlayerSoul + StatProperties.GetStat(StatType.DropSouls)
					)
				);

				ParentLevel.GameMode.Distributor.Distribute(
					new ExperienceDistributionItem(
						this,
						killer,
						ParentLevel.GameMode.BasePlayerXp + StatProperties.GetStat(StatType.GrantXP)
					)
				);

				CurrentInstantReviveGoldCost = (int)(ParentLevel.GameMode.GoldForRespawn + ParentLevel.GameMode.GoldForRespawnPerLevel * Level);
			}

			BasePlayer otherPlayer = killer as BasePlayer;


			if (killer != null && !silent && ParentLevel != null && ParentLevel.GameMode.EnablePlayerKillMessages)
			{
				if (MultiplayerSystem.IsClientOrSingle)
				{
					// The sounds are checked in order: "Aced" when no living teammate remains,
					// then own death, a non-player killer, an enemy or an ally.
					bool playerKilled = true;
					foreach (BasePlayer player in Program.RootScene.Players)
					{
						if (player.Team == Team && !player.IsDead && player != this)
						{
							playerKilled = false;
						}
					}

					if (playerKilled)
					{
						Sound.Play("Aced");
					}
					else if (IsOwnMultiplayerCharacterOrTitan)
					{
						Sound.Play("YouWereKilled");
					}
					else if (otherPlayer == null)
					{
						Sound.Play("Executed");
					}
					else if (Team != MultiplayerSystem.Instance.OwnCharacter.Team)
					{
						Sound.Play("EnemyKilled");
					}
					else if (Team == MultiplayerSystem.Instance.OwnCharacter.Team)
					{
						Sound.Play("AllyKilled");
					}
				}
				PrintKillMessage(killer);
			}

			if (MultiplayerSystem.IsClientOrSingle && ParentLevel != null && killer != null)
			{
				// The death effect colour follows the killer's team: Team0 blue, Team1 red, any
				// other team neutral.
				if (killer.Team == UnitTeam.Team0)
				{
					EditorEffect.Activate("HeroDeathBlueEffect", Position);
					return;
				}
				else if (killer.Team == UnitTeam.Team1)
				{
					EditorEffect.Activate("HeroDeathRedEffect", Position);
					return;
				}
				EditorEffect.Activate("HeroDeathNeutralEffect", Position);
			}
		}

		/// <summary>
		/// Not run on clients. Single player records the points in the tracker. A server records
		/// them, sends the tracker event and sends a TakePointEvent to a killing player.
		/// </summary>
		public void EarnGamePoints(BaseUnit killer)
		{
			int items = (int)ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.PointsPerPlayerKill);
			if (!MultiplayerSystem.IsClient)
			{
				GamePointEvent gamePointEvent = new GamePointEvent(items, killer.Team);
				BasePlayer killerPlayer = killer as BasePlayer;
				if (MultiplayerSystem.IsSingle)
				{
					Program.RootScene.Level.GameTracker.AddProcessorEvent(gamePointEvent, false);
				}
				else
				{
					if (MultiplayerSystem.IsServer)
					{
						Program.RootScene.Level.GameTracker.AddProcessorEvent(gamePointEvent, false);

						MultiplayerSystem.Instance.EventManager.AddSendEvent(new GameTrackerEvent(gamePointEvent));
						if (killerPlayer != null)
						{
							MultiplayerSystem.Instance.EventManager.AddSendEvent(new TakePointEvent(killerPlayer, items));
						}
					}
					else if (!MultiplayerSystem.IsClient)
					{
						if (killerPlayer != null)
						{
							killerPlayer.TakePoints(items, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// For the main player it adds the titan's activation skill in the Titan slot. When the
		/// titan category is "BasePlayer" it creates the titan unit, and it then adds the hero
		/// skills with slot types from the SkillManager. For a titan it adds the titan skill list.
		/// </summary>
		public virtual void LoadSkills()
		{

			RootScene rootScene = Program.RootScene;
			if (!IsAlternativePlayer)
			{
				TitanData titanData = CharacterData.TitanData; //Player Titan

				ActiveSkill skill = new ActiveSkill(titanData.ActivationSkill, this, SkillSlotType.Titan);

				if (titanData.Category == "BasePlayer")
				{
					// The link is set before the titan's LoadSkills, because the titan reads
					// CharacterData through its partner.
					AlternativePlayer = new BasePlayer(titanData.TitanType, Vector.Zero, Vector.Zero, true);
					AlternativePlayer.LoadSkills();
				}

				SkillSystem.AddSkill(skill, titanData.TitanType);
				if (AlternativePlayer != null)
				{
					AlternativePlayer.Team = Team;
				}
				if (rootScene != null)
				{
					foreach (string skillType in CharacterData.HeroData.SkillList)
					{
						SkillSlotType sst = rootScene.SkillManager.SkillDataDictionary[skillType].SkillSlotType;

						ActiveSkill playerSkill = new ActiveSkill(skillType, this, sst);
						SkillSystem.AddSkill(playerSkill, skillType);
					}
				}
			}
			else
			{
				if (rootScene != null)
				{
					foreach (string skillType in CharacterData.TitanData.SkillList)
					{
						SkillSlotType sst = rootScene.SkillManager.SkillDataDictionary[skillType].SkillSlotType;

						ActiveSkill titanSkill = new ActiveSkill(skillType, this, sst);
						SkillSystem.AddSkill(titanSkill, skillType);
					}
				}
			}
		}

		/// <summary>
		/// Runs the constructor, then LoadSkills (creating the titan), then common skills; team is
		/// set first so LoadSkills can copy it to the titan.
		/// </summary>
		public static BasePlayer CreatePlayerAndTitan(CharacterData characterData, UnitTeam playerTeam)
		{
			BasePlayer player = new BasePlayer(characterData);
			player.Team = playerTeam;

			player.LoadSkills();

			Log.Info(LogCategory.Gameplay, 5, "CreatePlayerAndTitan created player with char id = " + player.CharacterData.CharacterId + " and hero id = " + player.CharacterData.HeroEquipmentId);

			player.SetupConsumableSkills();

			return player;
		}

		protected override void TickRegeneration()
		{
			// Base regeneration always applies; out of combat a second heal applies, each scaled
			// by its game-mode factor.
			float healthRegen = StatProperties.GetStat(StatType.HealthRegen) * ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.PlayerDefaultRegenerationScale);
			Heal(healthRegen, false, null);
			IncreaseEnergy(StatProperties.GetStat(StatType.EnergyRegen));

			if (!IsInCombat)
			{
				healthRegen = StatProperties.GetStat(StatType.OutOfCombatHealthRegen) * ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.PlayerOutOfCombatRegenerationScale);

				Heal(healthRegen, false, null);
			}
		}

		/// <summary>
		/// Fields are written in the order ReadFromStream reads them. Items go out as one boolean
		/// per slot index up to MaxEquipableItems. LeaveCount is sent as a single byte, so only its
		/// low 8 bits arrive.
		/// </summary>
		public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
		{
			base.WriteToStream(writer, mode);

			if (mode == ReadWriteMode.Network)
			{
				writer.Write(NetworkOwnerId);
				writer.Write(Name);
				writer.Write(PlayerReady);

				// Character data is sent only for a main player; the flag also tells the reader
				// whether the unit is an alternative player.
				Boolean isChar = !isAlternativePlayer && (CharacterData != null);
				writer.Write(isChar);
				if (isChar)
				{
					CharacterData.WriteToStream(writer, mode);
				}

				writer.Write(MeshName);

				writer.Write(UsedSouls);
				writer.Write(UsedGold);

				writer.Write((byte)Medal);
				writer.Write(EarlySupporter);
				writer.Write((byte)LeaveCount);
				for (int i = 0; i < EquipmentManager.MaxEquipableItems; i++)
				{
					writer.Write(OwnedItems.ContainsKey(i));
				}

				writer.Write(SkinName);

				// Network ids of the common skills are sent in SkillSystem order so the reader can
				// give them to its own common skills in the same order.
				IList<Int32> commonSkillNetworkIds = new List<Int32>();
				SkillSystem.ForEachSkill((skill) => 
				{
					if (skill.Type == SkillSlotType.Common)
					{
						commonSkillNetworkIds.Add(skill.NetworkId);
					}
					return true;
				});
				ObjectHelper.DataListToStream(writer, commonSkillNetworkIds);
			}
		}

		/// <summary>
		/// The flag decides whether this unit is a main player with new CharacterData or an
		/// alternative player. Defaults are then loaded by mesh name. Owned items are rebuilt from
		/// the deck by slot index, the skin is applied, and the health bar is disposed so it is
		/// rebuilt with skin values.
		/// </summary>
		public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
		{
			base.ReadFromStream(reader, mode);
			if (mode == ReadWriteMode.Network)
			{
				NetworkOwnerId = reader.ReadInt64();
				Name = reader.ReadString();
				PlayerReady = reader.ReadBoolean();
				isPlayerAddedRecently = true;

				Boolean isChar = reader.ReadBoolean();
				if (isChar)
				{
					IsAlternativePlayer = false;
					CharacterData = new CharacterData();
					CharacterData.ReadFromStream(reader, mode);
				}
				else
				{
					IsAlternativePlayer = true;
				}

				MeshName = reader.ReadString();
				GetDefaultValues(MeshName);
				StatProperties.ClearParameters();
				//Update status info ie mana orb
				foreach (BaseParameter parameter in EffectParameterList)
				{
					StatProperties.SetParameter(parameter);
				}

				UsedSouls = reader.ReadInt32();
				UsedGold = reader.ReadInt32();

				Medal = (MedalCategory)reader.ReadByte();
				EarlySupporter = reader.ReadBoolean();
				LeaveCount = reader.ReadByte();
				OwnedItems.Clear();
				for (int i = 0; i < EquipmentManager.MaxEquipableItems; i++)
				{
					if (reader.ReadBoolean())
					{
						ItemData item = GetItem(i);
						if (item != null)
						{
							OwnedItems.Add(i, item);
						}
					}
				}

				SkinName = reader.ReadString();
				UpdateSkin();
				if (HealthBar != null)
				{
					HealthBar.Dispose();
					HealthBar = null;
				}

				IList<Int32> commonSkillNetworkIds = ObjectHelper.DataListFromStreamInt(reader);
				SetupConsumableSkills(commonSkillNetworkIds);
			}
		}

		public override void LoadFromXml(XmlNode node, XmlInfo info)
		{
			base.LoadFromXml(node, info);
			if (CharacterData != null)
			{
				// For four hero meshes, particular scaling stats are adjusted by fixed factors or
				// offsets after the base XML load; other stats and heroes keep their loaded
				// values.
				if (CharacterData.HeroData.HeroMeshName == "DragonMonk")
				{
					foreach (ScalingStat ss in ScalingStatsList)
					{
						if (ss.StatType == StatType.Damage_Inner)
						{
							ss.Value *= 0.85f;
						}
						else if (ss.StatType == StatType.MovementSpeed)
						{
							ss.Value *= 0.96f;
						}
						else if (ss.StatType == StatType.EnergyRegen)
						{
							ss.Value *= 0.75f;
						}
						else if (ss.StatType == StatType.Damage)
						{
							ss.Value *= 0.9f;
						}
					}

					// The "skill_reptilemonk_melee" skill has all of its duration values set to
					// 1.5.
					foreach (ActiveSkill skill in SkillSystem.Skills)
					{
						if (skill != null && skill.Name == "skill_reptilemonk_melee")
						{
							foreach (SkillActionContainer sac in skill.SkillActionContainerList)
							{
								foreach (SkillAction sa in sac.SkillActionList)
								{
									foreach (BaseSkillValue sv in sa.SkillValueList)
									{
										if (sv is SkillValue && ((SkillValue)sv).Type == SkillValueType.Duration)
										{
											((SkillValue)sv).Value = 1.5f;
										}
									}
								}
							}
						}
					}

				}
				else if (CharacterData.HeroData.HeroMeshName == "WarcryWarrior")
				{
					foreach (ScalingStat ss in ScalingStatsList)
					{
						if (ss.StatType == StatType.Damage_Inner)
						{
							ss.Value *= 0.9f;
						}
						else if (ss.StatType == StatType.MovementSpeed)
						{
							ss.Value *= 0.96f;
						}
						else if (ss.StatType == StatType.Damage)
						{
							ss.Value *= 0.95f;
						}
					}

				}
				else if (CharacterData.HeroData.HeroMeshName == "ShieldMaster")
				{
					foreach (ScalingStat ss in ScalingStatsList)
					{
						if (ss.StatType == StatType.Damage_Inner)
						{
							ss.Value *= 0.95f;
						}
						else if (ss.StatType == StatType.MovementSpeed)
						{
							ss.Value *= 0.975f;
						}
						else if (ss.StatType == StatType.DamageResistance)
						{
							ss.Value *= 0.96f;
						}
					}
				}
				else if (CharacterData.HeroData.HeroMeshName == "HammerGirl")
				{
					foreach (ScalingStat ss in ScalingStatsList)
					{
						if (ss.StatType == StatType.Damage_Inner)
						{
							ss.Value *= 1.05f;
						}
						else if (ss.StatType == StatType.HealthRegen)
						{
							ss.Value *= 1.1f;
						}
						else if (ss.StatType == StatType.EnergyRegen)
						{
							ss.Value += 0.2f;
						}

						else if (ss.StatType == StatType.Damage)
						{
							ss.Value *= 0.99f;
						}
					}
				}


			}
			if (info.Mode == LoadSaveMode.Normal)
			{
				DefaultItemDeckName = node.GetAttribute(ItemDeckNameProperty, false);

				// The comma list is stripped of spaces and empty entries, e.g. "a, b,,c " becomes
				// [a, b, c]; the backwards loop keeps RemoveAt from shifting items that have not
				// been visited.
				List<string> sounds = new List<string>(node.GetAttribute(StepSoundsProperty, false).Split(new char[] { ',' }));

				for (int i = sounds.Count - 1; i >= 0; i--)
				{
					sounds[i] = sounds[i].Replace(" ", string.Empty);

					if (string.IsNullOrEmpty(sounds[i]))
					{
						sounds.RemoveAt(i);
					}
				}
				StepSoundList = sounds;
				EffectParameterList = info.ListFromXml<BaseParameter>(node, EffectParameterListProperty);
			}

			// Common skills are added after every XML load.
			SetupConsumableSkills();
		}

		public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = base.SaveToXml(parentNode, info);

			if (info.Mode == LoadSaveMode.Normal)
			{
				node.AddAttribute(ItemDeckNameProperty, DefaultItemDeckName);

				// Joins the names with ", " so LoadFromXml can read them back.
				string soundList = "";
				foreach (string sound in StepSoundList)
				{
					if (soundList == "")
					{
						soundList += sound;
					}
					else
					{
						soundList += ", " + sound;
					}
				}
				node.AddAttribute(StepSoundsProperty, soundList);
			}

			return node;
		}

		/// <summary>
		/// Adds one Common-slot skill per common type from the SkillManager; titans get none.
		/// </summary>
		private void SetupConsumableSkills()
		{
			if (IsAlternativePlayer)
			{
				return;
			}
			List<string> CommonSkillTypes = Program.RootScene.SkillManager.CommonSkillTypes;
			foreach (string commonSkillType in CommonSkillTypes)
			{
				ActiveSkill skill = new ActiveSkill(commonSkillType, this, SkillSlotType.Common);
				SkillSystem.AddSkill(skill, commonSkillType);
			}

		}

		/// <summary>
		/// Network ids are matched to common types by position; a type with no id gets a warning
		/// but is still added, without a network registration.
		/// </summary>
		private void SetupConsumableSkills(IList<Int32> commonSkillNetworkIds)
		{
			if (IsAlternativePlayer)
			{
				return;
			}

			Int32 index = 0;
			List<string> CommonSkillTypes = Program.RootScene.SkillManager.CommonSkillTypes;
			foreach (string commonSkillType in CommonSkillTypes)
			{
				ActiveSkill skill = new ActiveSkill(commonSkillType, this, SkillSlotType.Common);
				if (index < commonSkillNetworkIds.Count)
				{
					skill.NetworkId = commonSkillNetworkIds[index];
					MultiplayerSystem.Instance.ObjectManager.Register(skill);
				}
				else
				{
					Log.Warning(LogCategory.Gameplay, 2, "Could not find a network id for skill '" + skill.Name + "'", true);
				}
				SkillSystem.AddSkill(skill, commonSkillType);
				index++;
			}
		}

		public void SetStanceResetComponents(IList<BaseComponent> components)
		{
			stanceResetComponents = components;
		}

		/// <summary>
		/// Activates each component that has properties, then drops the list, so the same stance
		/// reset cannot run twice.
		/// </summary>
		public void ResetStance()
		{
			if (stanceResetComponents != null)
			{
				foreach (BaseComponent component in stanceResetComponents)
				{
					if (component.ComponentProperties != null)
					{
						component.Activate();
					}
				}
			}
			stanceResetComponents = null;
		}

		#endregion Methods
	}
}
