/*
 * Holds the shared tower logic for a defense countdown, a damage-immune shield, a timer panel and
 * an out-of-combat effect. Each Tick refills energy while shielded, advances the countdown, and on
 * clients adds or removes the shield effect and the out-of-combat effect before calling the base
 * Tick. UpdateCountdown lowers PendingDefenseTime once per elapsed whole second of game time and
 * calls CeremonialSuicide when it drops below zero. ActivateShield and DeactivateShield switch
 * IgnoreEnergyConsumption, which drives IsWeakened, the health bar and the shield visual.
 * PendingDefenseTime and IgnoreEnergyConsumption travel over the stream in a fixed order.
 */
using System;
using System.IO;
using Android.Runtime;
using Delta.Rendering;
using Delta.Rendering.Cameras;
using Delta.Rendering.Effects;
using Delta.UserInterface.Base;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Components;
using SoulcraftArena.Effects;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units.Enemies;
using SoulcraftArena.Level;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.UI.InGame;
using SoulcraftArenaServerDatatypes;

using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// Base class for all Towers (both player and creeps)
	/// </summary>
	[Preserve(AllMembers = true)]
    public abstract class BaseTower : BaseEnemy
    {
		
		#region Fields

		public TowerSpawnPointEntity CurrentSpawnPointEntity;
		public TowerSpawnPointEntity TargetSpawnPointEntity;
		public TowerCreepSpawner Spawner;
		/// <summary>
		/// Game time, in whole seconds, at which the countdown last stepped; UpdateCountdown
		/// subtracts only the seconds since this value.
		/// </summary>
		public int lastCountdownUpdateSeconds = 0;
		/// <summary>
		/// Client-side visual buff created and removed in Tick; shieldBuff below is the
		/// DamageImmune buff owned by ActivateShield and DeactivateShield.
		/// </summary>
		private EffectBuff shieldEffectBuff;
		private StaticBuff shieldBuff;
		private TimerPanel timerPanel;
		protected SoulcraftArena.Effects.EditorEffect outOfCombatEffect;
		#endregion

		#region Propeties

		/// <summary>
		/// remaining enemy spawn time after destruction
		/// </summary>
		public float PendingDefenseTime { get; set; }
		public int OrderId { get; set; }
		protected abstract string outOfCombatEffectName { get; }
        protected override float outOfCombatDelay
        {
            get
            {
				// With no level there is no game mode to ask, so the delay falls back to zero.
				if (ParentLevel == null)
				{
					return 0;
				}
                return ParentLevel.GameMode.TowerOutOfCombatDelay;
            }
        }

		public bool IsWeakened
		{
			get
			{
				// For example, with PendingDefenseTime at 0 and no shield the tower is weakened;
				// while the shield is up it never is.
				return ((!this.IgnoreEnergyConsumption) && (this.PendingDefenseTime <= 0));
			}
		}

		public bool IgnoreEnergyConsumption { get; set; }

		public bool RemoteCountdown { get; set; }
		public bool EnableTimerPanel { get; set; }

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTower"/> class.
		/// </summary>
		public BaseTower()
			: this("AngelTower", Vector.Zero, Vector.Zero)
		{
		}



		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTower"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		public BaseTower(string setName, Delta.Utilities.Datatypes.Vector setPosition)
			: this(setName, setPosition, Delta.Utilities.Datatypes.Vector.Zero)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseTower"/> class.
		/// </summary>
		/// <param name="setName">Name of the unit.</param>
		/// <param name="setPosition">Position of the unit.</param>
		/// <param name="setOrientation">Orientation of the unit.</param>
		public BaseTower(string setName, Delta.Utilities.Datatypes.Vector setPosition, Delta.Utilities.Datatypes.Vector setOrientation)
			: base(setName, setPosition, setOrientation)
		{
			this.LifestealAllowed = false;

			CollisionGroup = UnitCollisionGroup.Turrets;

			timerPanel = new TimerPanel(this);

			EnableTimerPanel = false;
		}


		#endregion

		#region Overrides

		public override void Tick()
		{
			// Resets the wanted angle to the current Z orientation on every tick, so any other
			// change to it lasts at most one tick.
			this.CurrentWantedAngle = this.Orientation.Z;


			if (IgnoreEnergyConsumption)
			{
				// Adds the full Energy stat each tick, so a shielded tower stays topped up.
				IncreaseEnergy(StatProperties.GetStat(StatType.Energy));
			}

			// The health bar is hidden while shielded, except in CaptureTheFlag, where it always
			// shows.
			bool showDefendText = !IgnoreEnergyConsumption || (Multiplayer.MultiplayerSystem.Instance.GameMode == MatchmakingGameMode.CaptureTheFlag);
			HealthBar.Visible = showDefendText;

            UpdateCountdown();

			if (EnableTimerPanel)
			{
				timerPanel.Update();
			}


			// Only clients manage effects; the server skips this whole block.
			if (!MultiplayerSystem.IsServer)
			{
				if (IgnoreEnergyConsumption)
				{
					// A null field means the shield visual is not showing, so it is created only
					// once per shield period.
					if (shieldEffectBuff == null)
					{
						shieldEffectBuff = new EffectBuff("TowerShieldEffect", "", 0f, 0f);
						shieldEffectBuff.Caster = this;
						shieldEffectBuff.Activate(this);
					}
				}
				else
				{
					if (shieldEffectBuff != null)
					{
						shieldEffectBuff.Deactivate();
						RemoveBuff(shieldEffectBuff);
						shieldEffectBuff = null;
					}
				}

				if (!IsInCombat)
				{
					// Expects LoadResources to have created outOfCombatEffect before the first
					// client tick.
					if (!outOfCombatEffect.Effect.IsActive)
					{
						EditorEffect.Activate(outOfCombatEffect, PositionInterpolated);
					}
				}
				else
				{
					if (((outOfCombatEffect != null) && (outOfCombatEffect.Effect != null)))
					{
						outOfCombatEffect.Effect.Deactivate();
					}
				}
			}

			base.Tick();
		}

		/// <summary>
		/// Moves the tower to a different goal point.
		/// </summary>
		/// <param name="targetSpawnPoint">Target spawn point.</param>
		public void MoveTo(TowerSpawnPointEntity targetSpawnPoint)
		{
			// Moving to the spawn point the tower already occupies changes nothing; otherwise the
			// target is stored before the state machine enters Moving.
			if (CurrentSpawnPointEntity != targetSpawnPoint)
			{
				TargetSpawnPointEntity = targetSpawnPoint;

				fsm.State = (int)TowerStates.Moving;
			}
		}



		public override void GetPreloadData(LowLevelPreloadData data)
		{
			base.GetPreloadData(data);

			data.AddEffect("TowerShieldEffect", 1);
		}



        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            // The short cast drops fractional seconds; ReadFromStream must read an Int16 and then
            // a Boolean in this same order.
            writer.Write((short)PendingDefenseTime);

			writer.Write(IgnoreEnergyConsumption);
        }



        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            PendingDefenseTime = reader.ReadInt16();
			IgnoreEnergyConsumption = reader.ReadBoolean();
        }



		protected override void UpdateBuffsAndStats()
		{
			base.UpdateBuffsAndStats();
      
            // Runs after the base update, so the game-mode multipliers are added on top of freshly
            // rebuilt stats.
            SetGameModeMultipliers();
		}

        protected virtual void SetGameModeMultipliers()
        {
            if (ParentLevel == null || ParentLevel.GameMode == null || ParentLevel.GameMode.GameModeSettings == null)
                return;

            // One is subtracted because the call adds to the multiplier: a setting of 1.5 adds
            // 0.5, and a setting of 1 adds nothing.
            StatProperties.AddStatMultiplier(StatType.Health, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.TowerHealthMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Damage, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.TowerDamageMultiplier)) - 1));
            StatProperties.AddStatMultiplier(StatType.Energy, ((ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.TowerEnergyMultiplier)) - 1));
        }


		/// <summary>
		/// Ceremonial suicide.
		/// Used by defender towers when there is nothing left to defend.
		/// Result may vary depending on tower type, but generally it should be the same as OnDeath.
		/// </summary>
		protected virtual void CeremonialSuicide()
		{
            // Keeps a dead tower from dying a second time.
            if (IsDead)
                return;

			Health = 0;
			OnDeath(this, default(Damage), false);
		}

		/// <summary>
		/// Updates the countdown.
		/// </summary>
		public virtual void UpdateCountdown()
		{
			if (ParentLevel != null)
			{
				int totalGameTime = ParentLevel.GameMode.TotalGameTime;

				// For example, with the last update at 10 and a total of 13, the countdown drops
				// by 3. The marker moves even when RemoteCountdown is off, so turning it on later
				// does not subtract the backlog.
				if (totalGameTime > lastCountdownUpdateSeconds)
				{
					if (RemoteCountdown)
					{
						PendingDefenseTime -= totalGameTime - lastCountdownUpdateSeconds;

						if (EnableTimerPanel)
						{
							// Shows the remaining time modulo 60.
							timerPanel.UpdateTimer((PendingDefenseTime % 60).ToString());
						}

						// For example, 2 seconds left and 3 elapsed gives -1, which is clamped to
						// 0 before the suicide. A countdown landing exactly on 0 waits for the
						// next elapsed second.
						if (PendingDefenseTime < 0)
						{
							PendingDefenseTime = 0;
							CeremonialSuicide();
						}
					}

					lastCountdownUpdateSeconds = totalGameTime;
				}
			}
		}

		public void ActivateShield()
		{
            // The buff is made once; repeated calls only set the flag again.
            if (shieldBuff == null)
            {
                shieldBuff = new StaticBuff();
                shieldBuff.Caster = this;
                shieldBuff.Type = BuffType.DamageImmune;
                shieldBuff.Activate(this);
            }

			IgnoreEnergyConsumption = true;
		}

		public void DeactivateShield()
		{
			if (shieldBuff != null)
			{
                shieldBuff.Deactivate();
                RemoveBuff(shieldBuff);
				shieldBuff = null;
			}

			IgnoreEnergyConsumption = false;
		}

		/// <summary>
		/// Renders the line or arrow indicating the target.
		/// </summary>
		public override void Render()
		{
			base.Render();

			if (EnableTimerPanel)
			{
				timerPanel.Draw();
			}

			if (IsActive && outOfCombatEffect != null)
			{
				// Allies always see the effect; other teams see it only while the tower has no
				// Stealth buff.
				bool isShared = MultiplayerSystem.Instance.OwnCharacter.Team == this.Team;

				if ((isShared || (!StatProperties.HasBuff(BuffType.Stealth))))
				{
					outOfCombatEffect.Effect.Position = PositionInterpolated;
					outOfCombatEffect.Effect.Run();
					outOfCombatEffect.Effect.Render();
				}
			}
		}
		#region Timer panel handling


		/// <summary>
		/// Revives this instance.
		/// </summary>
		public override void Revive()
		{
			base.Revive();
			// A revived tower starts with its timer panel hidden.
			EnableTimerPanel = false;
		}
		#endregion


		public override void LoadResources()
		{
			base.LoadResources();
			
			// Keeps one effect instance per tower across repeated loads.
			if (this.outOfCombatEffect != null)
			{
				return;
			}

		
			outOfCombatEffect = EditorEffect.CreateEffectInstance(outOfCombatEffectName);
			// Unmanaged, so the effect is positioned, run and drawn only by this class's Render.
			outOfCombatEffect.Effect.IsManaged = false;
		}

		#endregion
	}
}
