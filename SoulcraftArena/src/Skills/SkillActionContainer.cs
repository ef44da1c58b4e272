/*
 * Runs one chain of skill actions for its parent skill and keeps two sets of timers:
 * RemainingState with currentActionIndex for local play, and RemainingStateServer with
 * currentActionIndexServer for server-driven updates of a client's own character or titan.
 * Prepare, Activate, Cancel and Deactivate pick a set from the byServer flag and the caster, then
 * forward the call to the current SkillAction. Tick counts the timers down in a fixed order each
 * frame and recurses into the child containers, and Render, Reset and GetPreloadData also recurse.
 * Cooldown, duration and the other values come from the current action's SkillProperties at the
 * parent skill's level. The lists are stored as XML or in a binary stream, and Clone copies by a
 * round trip through XML.
 */
#region === USINGS ===

using System;
using System.Collections.Generic;
using SoulcraftArena.Engine;
using Delta;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Xml;
using SoulcraftArena.Helpers;
using Delta.ContentSystem;
using Delta.Engine;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArenaServerDatatypes;
using Delta.Rendering;

#endregion

namespace SoulcraftArena.Skills
{
	public class SkillActionContainer : IXmlSavable, IPreloadable<LowLevelPreloadData>, ICloneable<SkillActionContainer>, INetworkData
	{
		private static string SkillActionContainerKeyword = "SkillActionContainer";
		private static string SkillActionListProperty = "SkillActionList";

		/// <summary>
		/// Backing field for ParentSkill. LoadFromXml and ReadFromStream copy it into freshly
		/// loaded actions, so it must be set before loading for those actions to get a parent.
		/// </summary>
		private ActiveSkill parentSkill;
		/// <summary>
		/// Seconds spent active on the local path. Only UpdateDuration advances it, and only when
		/// byServer is false; Activate, Deactivate and Reset set it back to 0 on the local path.
		/// </summary>
		protected float activeTime;

		/// <summary>
		/// UpdateDuration, UpdateSkillActions, Deactivate and Render read IsActive when byServer is
		/// false and IsActiveServer when it is true.
		/// </summary>
		public bool IsActive { get; set; }
		public bool IsActiveServer { get; set; }

		public BaseUnit Caster
		{
			get
			{
				// Reads through ParentSkill, so ParentSkill must be assigned before any method
				// that touches the caster.
				return ParentSkill.Caster;
			}
		}

		public ActiveSkill ParentSkill
		{
			get
			{
				return this.parentSkill;
			}

			set
			{
				// Also pushes the new parent into every action already in SkillActionList; actions
				// added to the list later do not get it from this setter.
				this.parentSkill = value;

				if (SkillActionList != null)
				{
					foreach (SkillAction skillAction in SkillActionList)
					{
						skillAction.ParentSkill = this.parentSkill;
					}
				}
			}
		}


		public IList<SkillAction> SkillActionList { get; set; }
		/// <summary>
		/// Child containers that are ticked, rendered, reset and preloaded together with this one,
		/// and activated with it unless their current action is passive.
		/// </summary>
		public IList<SkillActionContainer> SkillActionContainerList { get; set; }
		public SkillAction CurrentSkillAction
		{
			get
			{
				// Returns null for an empty list; otherwise it indexes with currentActionIndex,
				// which IncreaseActionIndex wraps back to 0 when it reaches Count.
				if (SkillActionList.Count == 0)
					return null;

				return SkillActionList[currentActionIndex];
			}
		}
		public SkillAction CurrentSkillActionServer
		{
			get
			{
				if (SkillActionList.Count == 0)
					return null;

				return SkillActionList[currentActionIndexServer];
			}
		}
		public SkillProperties CurrentSkillValues
		{
			get
			{
				if (SkillActionList.Count == 0)
					return null;

				// Picks the current action's properties entry at the parent skill's SkillLevel.
				return SkillActionList[currentActionIndex].SkillProperties[parentSkill.SkillLevel];
			}
		}
		public SkillProperties CurrentSkillValuesServer
		{
			get
			{
				// Same lookup as CurrentSkillValues, keyed by currentActionIndexServer.
				return SkillActionList[currentActionIndexServer].SkillProperties[parentSkill.SkillLevel];
			}
		}
		public RemainingState RemainingState { get; set; }
		/// <summary>
		/// Only the constructor creates RemainingStateServer, and only in client mode.
		/// UpdatePrepare, UpdateCooldown and Deactivate skip their work when the state they pick is
		/// null.
		/// </summary>
		public RemainingState RemainingStateServer { get; set; }
		public float ActiveTime
		{
			get
			{
				return this.activeTime;
			}
		}
		/// <summary>
		/// Request flag for a pending step advance. UpdateSkillActions consumes it on the local
		/// path once the container is inactive: it clears the flag, then calls IncreaseActionIndex.
		/// </summary>
		public bool remToIncreaseActionIndex { private get; set; }

		public int currentActionIndex;
		private int currentActionIndexServer;

		/// <summary>
		/// Reads MultiplayerSystem.Instance.Mode, so the multiplayer system must exist before any
		/// container is built, including the copies made by Clone.
		/// </summary>
		public SkillActionContainer()
		{
			this.RemainingState = new RemainingState();

			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
			{
				this.RemainingStateServer = new RemainingState();
			}

			this.SkillActionList = new List<SkillAction>();
			this.SkillActionContainerList = new List<SkillActionContainer>();
		}

		public void Prepare(bool byServer)
		{
			// Drops locally started calls for another player's caster on a client. The server
			// state is used only for the own character or titan with byServer set; all other calls
			// use the local state.
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer)
				return;

			if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
			{
				if (this.CurrentSkillActionServer != null)
				{
					if (this.RemainingStateServer.RemainingPrepareTime > 0)
					{
						// Cancel prepare if in prepare phase
						Cancel(byServer);
					}

					this.RemainingStateServer.RemainingPrepareTime = GetValueServer(SkillValueType.PrepareTime);

					this.CurrentSkillActionServer.Prepare(byServer);
				}
			}
			else
			{
				if (this.CurrentSkillAction != null)
				{
					if (this.RemainingState.RemainingPrepareTime > 0)
					{
						// Cancel prepare if in prepare phase
						Cancel(byServer);
					}

					this.RemainingState.RemainingPrepareTime = GetValue(SkillValueType.PrepareTime);

					this.CurrentSkillAction.Prepare(byServer);
				}
			}
		}

		public void Cancel(bool byServer)
		{
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer)
				return;

			if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
			{
				// With byServer true the remaining-prepare test is bypassed, so a server cancel
				// clears the timer and cancels the current action even outside the prepare phase.
				// A local cancel acts only while the action is preparing.
				if (this.CurrentSkillActionServer != null && (this.RemainingStateServer.RemainingPrepareTime > 0 || byServer))
				{
					this.RemainingStateServer.RemainingPrepareTime = 0;

					this.CurrentSkillActionServer.Cancel(byServer);
				}
			}
			else
			{
				if (this.CurrentSkillAction != null && (this.RemainingState.RemainingPrepareTime > 0 || byServer))
				{
					this.RemainingState.RemainingPrepareTime = 0;

					this.CurrentSkillAction.Cancel(byServer);
				}
			}
		}

		public void Activate(bool byServer)
		{
			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !this.Caster.IsOwnMultiplayerCharacterOrTitan && !byServer)
				return;

			var remToUse = this.RemainingState;

			if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
			{
				remToUse = this.RemainingStateServer;
			}

			// A positive SkillLifetime holds the cooldown back, and UpdateSkillLifetime starts it
			// once the lifetime runs out. For example, lifetime 0 and cooldown 8 set
			// RemainingCooldown and RemainingMaxCooldown to 8 here at once.
			remToUse.RemainingSkillLifetime = GetValue(SkillValueType.SkillLifetime);

			if (remToUse.RemainingSkillLifetime <= 0)
			{
				remToUse.RemainingCooldown = GetValue(SkillValueType.Cooldown);
				remToUse.RemainingMaxCooldown = GetValue(SkillValueType.Cooldown);
			}

			remToUse.RemainingDuration = GetValue(SkillValueType.Duration);
			remToUse.RemainingAnimationDuration = GetValue(SkillValueType.AnimationDuration);
			remToUse.RemainingComboLifeTime = GetValue(SkillValueType.ComboLifetime);

			// Like the other branches, this accepts both the own character and the own titan.
			if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
			{
				this.IsActiveServer = true;

				if (CurrentSkillActionServer != null)
				{
					this.CurrentSkillActionServer.Activate(byServer);
				}

				// Non-passive children are activated with this container. Passive and
				// selected-passive children activate themselves from their own UpdateSkillActions.
				if (SkillActionContainerList != null)
				{
					foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
					{
						if (skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.Passive && skillActionContainer.CurrentSkillActionServer.InputInfo.Type != InputType.SelectedPassive)
						{
							skillActionContainer.Activate(byServer);
						}
					}
				}
			}
			else
			{
				// Only the local path restarts activeTime; the server path leaves it as it is.
				this.activeTime = 0;
				this.IsActive = true;

				if (CurrentSkillAction != null)
				{
					this.CurrentSkillAction.Activate(byServer);
				}

				if (SkillActionContainerList != null)
				{
					foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
					{
						if (skillActionContainer.CurrentSkillAction.InputInfo.Type != InputType.Passive && skillActionContainer.CurrentSkillAction.InputInfo.Type != InputType.SelectedPassive)
						{
							skillActionContainer.Activate(byServer);
						}
					}
				}
			}
		}

		private void UpdatePrepare(bool byServer)
		{
			// For byServer this picks RemainingStateServer, which is null outside client mode; the
			// null return below covers that case.
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;
			var skillActionToUse = byServer ? this.CurrentSkillActionServer : this.CurrentSkillAction;

			if (remToUse == null)
				return;

			// Counts the prepare timer down by the frame delta and ticks the action's prepare
			// step. Reaching zero cancels the action.
			if (remToUse.RemainingPrepareTime > 0)
			{
				remToUse.RemainingPrepareTime -= Delta.Engine.Time.TickDelta;

				if (skillActionToUse != null)
				{
					skillActionToUse.TickPrepare(byServer);
				}

				if (remToUse.RemainingPrepareTime <= 0)
				{
					if (skillActionToUse != null)
					{
						skillActionToUse.Cancel(byServer);
					}
				}
			}

			// For Prepare-type input, releasing the button during the prepare phase cancels the
			// action. On the local path, holding the button after the timer has run out starts a
			// fresh Prepare, so a held button repeats the preparation.
			if (!ParentSkill.IsPressed && remToUse.RemainingPrepareTime > 0 && skillActionToUse != null && skillActionToUse.InputInfo.Type == InputType.Prepare)
			{
				remToUse.RemainingPrepareTime = 0;

				skillActionToUse.Cancel(byServer);
			}

			if (ParentSkill.IsPressed && !byServer && remToUse.RemainingPrepareTime <= 0 && skillActionToUse != null && skillActionToUse.InputInfo.Type == InputType.Prepare)
				Prepare(byServer);
		}

		private void UpdateCooldown(bool byServer)
		{
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;
			var skillActionToUse = byServer ? this.CurrentSkillActionServer : this.CurrentSkillAction;

			if (remToUse != null && remToUse.RemainingCooldown > 0)
			{
				// When the cooldown crosses below zero in this tick, the prepare of a Prepare-type
				// action is cancelled. For example, 0.05 left with a 0.1 delta gives -0.05, which
				// triggers the cancel.
				remToUse.RemainingCooldown -= Delta.Engine.Time.TickDelta;

				if (remToUse.RemainingCooldown < 0)
				{
					if (skillActionToUse != null && skillActionToUse.InputInfo.Type == InputType.Prepare)
					{
						remToUse.RemainingPrepareTime = 0;

						skillActionToUse.Cancel(byServer);
					}
				}
			}
		}

		private void UpdateSkillLifetime(bool byServer)
		{
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;

			if (remToUse.RemainingSkillLifetime > 0)
			{
				remToUse.RemainingSkillLifetime -= Delta.Engine.Time.TickDelta;

				// Once the lifetime drops below zero, the cooldown held back in Activate starts
				// and the lifetime is clamped to 0. This happens once per activation.
				if (remToUse.RemainingSkillLifetime < 0)
				{
					remToUse.RemainingCooldown = GetValue(SkillValueType.Cooldown);
					remToUse.RemainingMaxCooldown = GetValue(SkillValueType.Cooldown);

					remToUse.RemainingSkillLifetime = 0;
				}
			}
		}

		private void UpdateDuration(bool byServer)
		{
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;

			// While active, runs the duration down and deactivates at zero or below. For example,
			// a duration of 2 with 0.5-second ticks deactivates on the fourth tick.
			if ((this.IsActive && !byServer) || (this.IsActiveServer && byServer))
			{
				remToUse.RemainingDuration -= Delta.Engine.Time.TickDelta;

				if (!byServer)
				{
					this.activeTime += Delta.Engine.Time.TickDelta;
				}

				if (remToUse.RemainingDuration <= 0)
				{
					Deactivate(byServer);
				}
			}
		}

		private void UpdateSkillActionCooldowns(bool byServer)
		{
			// Every action's own cooldown ticks, not just the current one, so earlier combo steps
			// keep cooling down while later steps run.
			foreach (SkillAction skillAction in this.SkillActionList)
			{
				if (byServer)
				{
					if (skillAction.RemainingCooldownServer > 0)
						skillAction.RemainingCooldownServer -= Delta.Engine.Time.TickDelta;
				}
				else
				{

					if (skillAction.RemainingCooldown > 0)
						skillAction.RemainingCooldown -= Delta.Engine.Time.TickDelta;
				}
			}
		}

		private void UpdateSkillActions(bool byServer)
		{
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;
			var skillActionToUse = byServer ? this.CurrentSkillActionServer : this.CurrentSkillAction;
			// The current action and this index are read before any index increase below, so the
			// rest of this tick works with the step as it stood at the start of the tick.
			var currentActionIndexToUse = byServer ? currentActionIndexServer : currentActionIndex;
			// While active, this only ticks the current action. While inactive it runs the combo
			// window and self-activating passives, and deactivates every other kind of action.
			if ((this.IsActive && !byServer) || (this.IsActiveServer && byServer))
			{
				if (skillActionToUse != null)
				{
					skillActionToUse.Tick(byServer);
				}
			}
			else
			{
				if (!byServer && this.remToIncreaseActionIndex)
				{
					this.remToIncreaseActionIndex = false;

					IncreaseActionIndex(byServer);
				}

				// The combo window comes from ComboLifetime in Activate. For example, with 1.5
				// left and 0.5-second inactive ticks, the third tick reaches 0; if the chain had
				// moved past step 0, the parent skill is cancelled and the chain restarts at step
				// 0.
				remToUse.RemainingComboLifeTime -= Delta.Engine.Time.TickDelta;

				if (remToUse.RemainingComboLifeTime <= 0)
				{
					remToUse.RemainingComboLifeTime = 0;

					if (currentActionIndexToUse != 0)
					{
						ParentSkill.Cancel(byServer);

						if (byServer)
						{
							this.currentActionIndexServer = 0;
						}
						else
						{
							this.currentActionIndex = 0;
						}
					}
				}

				if (skillActionToUse != null)
				{
					// Passive actions, and selected-passive ones while their skill is selected,
					// activate again once their cooldown is done, as long as the caster is a
					// living, active entity that still holds this skill in its slot.
					if ((skillActionToUse.InputInfo.Type == InputType.Passive || (skillActionToUse.InputInfo.Type == InputType.SelectedPassive && ParentSkill.IsSelected)) && Caster != null && !Caster.IsDead && Caster.SkillSystem.Skills[(int)this.ParentSkill.Type] == this.ParentSkill && Caster is BaseEntity && Caster.IsActive)
					{
						if (byServer)
						{
							if (skillActionToUse.RemainingCooldownServer <= 0)
								this.Activate(true);
						}
						else
						{
							if (skillActionToUse.RemainingCooldown <= 0)
							{
								// On the local path, with tick server synchronization the local
								// state is activated. Otherwise a client activates through the
								// server path, which uses the server state only for its own
								// caster, and other modes use the local state.
								if (this.ParentSkill.TickServerSynchronization)
								{
									this.Activate(false);
								}
								else
								{
									if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
										this.Activate(true);
									else
										this.Activate(false);
								}
							}
						}
						skillActionToUse.Tick(byServer);
					}
					else
					{
						skillActionToUse.Deactivate(byServer);
					}

					// For the main container, a held button on a local tick presses the skill
					// again for Hold and IsPressed input. On a client this applies only to its own
					// caster.
					if (this.ParentSkill.MainSkillActionContainer == this && ParentSkill.IsPressed && !byServer)
					{
						if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client || Caster.IsOwnMultiplayerCharacterOrTitan)
						{
							if (CurrentSkillAction.InputInfo.Type == InputType.Hold)
							{
								ParentSkill.Press();
							}
							else if (CurrentSkillAction.InputInfo.Type == InputType.IsPressed)
							{
								ParentSkill.Press();
							}
						}
					}
				}
			}
		}

		public void Tick(bool byServer)
		{
			// Order matters. Cooldown runs before lifetime, so a cooldown started by an expiring
			// lifetime first drops on the next tick. Duration runs before the actions, so a
			// container that deactivates here already takes the inactive combo and passive branch
			// in this same tick.
			UpdatePrepare(byServer);
			UpdateCooldown(byServer);
			UpdateSkillLifetime(byServer);
			UpdateDuration(byServer);

			if (SkillActionList != null)
			{
				UpdateSkillActionCooldowns(byServer);
				UpdateSkillActions(byServer);
			}

			if (SkillActionContainerList != null)
			{
				foreach (SkillActionContainer skillActionContainer in SkillActionContainerList)
				{
					skillActionContainer.Tick(byServer);
				}
			}
		}

		/// <summary>
		/// Returns true only if the chosen side was active and has a state. In that case it zeroes
		/// the remaining duration, clears the active flag and deactivates the current action.
		/// </summary>
		public bool Deactivate(bool byServer)
		{
			var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;
			var skillActionToUse = byServer ? this.CurrentSkillActionServer : this.CurrentSkillAction;
			var isActiveToUse = (this.IsActive && !byServer) || (this.IsActiveServer && byServer);
			if (remToUse != null && isActiveToUse)
			{
				remToUse.RemainingDuration = 0;

				if (this.Caster.IsOwnMultiplayerCharacterOrTitan && byServer)
				{
					this.IsActiveServer = false;
				}
				else
				{
					this.activeTime = 0;
					this.IsActive = false;
				}

				if (skillActionToUse != null)
				{
					skillActionToUse.Deactivate(byServer);
				}

				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Draws the prepare effect during the prepare phase. It then draws the action while
		/// active, or while inactive for a passive action that passes the same caster checks
		/// UpdateSkillActions uses. Children always render afterwards.
		/// </summary>
		public void Render(bool byServer)
		{
			if (SkillActionList != null)
			{
				var remToUse = byServer ? this.RemainingStateServer : this.RemainingState;
				var skillActionToUse = byServer ? this.CurrentSkillActionServer : this.CurrentSkillAction;
				var isActiveToUse = (this.IsActive && !byServer) || (this.IsActiveServer && byServer);

				if (skillActionToUse != null && remToUse != null)
				{
					if (remToUse.RemainingPrepareTime > 0)
					{
						skillActionToUse.RenderPrepare(byServer);
					}
				}
					

				if (isActiveToUse)
				{
					if (skillActionToUse != null)
					{
						skillActionToUse.Render(byServer);
					}
				}
				else
				{
					if (skillActionToUse != null && (skillActionToUse.InputInfo.Type == InputType.Passive || (skillActionToUse.InputInfo.Type == InputType.SelectedPassive && ParentSkill.IsSelected)) && Caster != null && !Caster.IsDead && Caster.SkillSystem.Skills[(int)this.ParentSkill.Type] == this.ParentSkill && Caster is BaseEntity && Caster.IsActive)
					{
						skillActionToUse.Render(byServer);
					}
				}
			}

			if (SkillActionContainerList != null)
			{
				foreach (SkillActionContainer skillActionContainer in this.SkillActionContainerList)
				{
					skillActionContainer.Render(byServer);
				}
			}
		}

		/// <summary>
		/// A titan-slot cooldown is scaled by the game mode's TitanSkillCooldownMultiplier and is
		/// never shorter than the duration; for example, cooldown 10, multiplier 0.5 and duration 6
		/// give max(5, 6) = 6. With no level or game mode the value is unscaled, and with no
		/// current values the result is 0.
		/// </summary>
		public float GetValue(SkillValueType skillValueType)
		{
			if (this.CurrentSkillValues != null)
			{
				if (skillValueType == SkillValueType.Cooldown && ParentSkill != null && ParentSkill.Type == SkillSlotType.Titan && ParentSkill.Caster != null)
				{
					if (ParentSkill.Caster.ParentLevel != null && ParentSkill.Caster.ParentLevel.GameMode != null)
					{
						var totalCooldown = CurrentSkillValues.GetValue(skillValueType, Caster) * ParentSkill.Caster.ParentLevel.GameMode.TitanSkillCooldownMultiplier;

						var duration = CurrentSkillValues.GetValue(SkillValueType.Duration, Caster);

						return Math.Max(totalCooldown, duration);
					}
				}

				return this.CurrentSkillValues.GetValue(skillValueType, Caster);
			}

			return 0;
		}

		/// <summary>
		/// Needs a non-empty SkillActionList, since CurrentSkillValues is null when the list is
		/// empty.
		/// </summary>
		public bool GetBoolean(SkillBooleanType skillBooleanType)
		{
			return this.CurrentSkillValues.GetBoolean(skillBooleanType, Caster);
		}

		/// <summary>
		/// Reads the values at the server step index and skips the titan cooldown scaling that
		/// GetValue applies.
		/// </summary>
		public float GetValueServer(SkillValueType skillValueType)
		{
			return CurrentSkillValuesServer.GetValue(skillValueType, Caster);
		}

		public bool GetBooleanServer(SkillBooleanType skillBooleanType)
		{
			return CurrentSkillValuesServer.GetBoolean(skillBooleanType, Caster);
		}

		/// <summary>
		/// Reads the current action's input properties, or returns 0 when there is no current
		/// action.
		/// </summary>
		public float GetInputValue(InputValueType inputValueType)
		{
			if (this.CurrentSkillAction != null)
			{
				return this.CurrentSkillAction.InputInfo.InputProperties.GetValue(inputValueType, Caster);
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Jumps straight to a step, choosing the index from tick server synchronization rather
		/// than from a byServer flag. Asking for the step already set does nothing. Otherwise the
		/// current step is cancelled through the server path before the switch, and resetRemainings
		/// clears every timer, the new step's own cooldown and the active flag, so the new step can
		/// fire at once.
		/// </summary>
		public void ForceSkillActionIndex(byte skillActionIndex, bool resetRemainings)
		{
			if (ParentSkill.TickServerSynchronization)
			{
				if (this.currentActionIndexServer == skillActionIndex)
					return;

				this.Cancel(true);

				this.currentActionIndexServer = skillActionIndex;

				if (resetRemainings)
				{
					this.RemainingStateServer.RemainingCooldown = 0;
					this.RemainingStateServer.RemainingComboLifeTime = 0;
					this.RemainingStateServer.RemainingAnimationDuration = 0;
					this.RemainingStateServer.RemainingDuration = 0;
					this.RemainingStateServer.RemainingMaxCooldown = 0;
					this.RemainingStateServer.RemainingSkillLifetime = 0;

					if (CurrentSkillActionServer != null)
						CurrentSkillActionServer.RemainingCooldownServer = 0;

					IsActiveServer = false;
				}
			}
			else
			{
				if (this.currentActionIndex == skillActionIndex)
					return;

				this.Cancel(true);

				this.currentActionIndex = skillActionIndex;

				if (resetRemainings)
				{
					this.RemainingState.RemainingCooldown = 0;
					this.RemainingState.RemainingComboLifeTime = 0;
					this.RemainingState.RemainingAnimationDuration = 0;
					this.RemainingState.RemainingDuration = 0;
					this.RemainingState.RemainingMaxCooldown = 0;
					this.RemainingState.RemainingSkillLifetime = 0;

					if (CurrentSkillAction != null)
						CurrentSkillAction.RemainingCooldown = 0;

					IsActive = false;
				}
			}
		}

		/// <summary>
		/// Cancels the parent skill, then moves to the next step, wrapping to 0 after the last step
		/// and closing the combo window. For example, with 3 actions index 2 becomes 3, wraps to 0
		/// and RemainingComboLifeTime is set to 0. The server index is used only when both sync and
		/// byServer are set.
		/// </summary>
		public void IncreaseActionIndex(bool byServer)
		{
			ParentSkill.Cancel(byServer);

			if (ParentSkill.TickServerSynchronization && byServer)
			{
				currentActionIndexServer++;
				if (currentActionIndexServer >= SkillActionList.Count)
				{
					currentActionIndexServer = 0;
					RemainingStateServer.RemainingComboLifeTime = 0;
				}
			}
			else
			{
				currentActionIndex++;
				if (currentActionIndex >= SkillActionList.Count)
				{
					currentActionIndex = 0;
					RemainingState.RemainingComboLifeTime = 0;
				}
			}
		}

		/// <summary>
		/// Clears both indices, the pending increase and the timers. The server state is reset only
		/// on clients, where the constructor created it, and children are reset in turn.
		/// </summary>
		public void Reset()
		{
			this.currentActionIndex = 0;
			this.currentActionIndexServer = 0;
			this.remToIncreaseActionIndex = false;

			this.activeTime = 0;

			this.RemainingState.Reset();

			if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
			{
				this.RemainingStateServer.Reset();
			}

			if (SkillActionContainerList != null)
			{
				foreach (SkillActionContainer skillActionContainer in SkillActionContainerList)
				{
					skillActionContainer.Reset();
				}
			}
		}

		public void SetIdentifier(int identifier)
		{
			// no identifier needed
		}

		/// <summary>
		/// -1 reports that the container carries no identifier.
		/// </summary>
		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}

		/// <summary>
		/// Writes a SkillActionContainer node and, in Save mode, puts the action list and the child
		/// list under it. Only these lists are stored, not indices, timers or flags. The child list
		/// uses ActiveSkill's property name.
		/// </summary>
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode determineLevelNode = info.SaveToXml(parentNode, SkillActionContainerKeyword, this);

			if (info.Mode == LoadSaveMode.Save)
			{
				if (SkillActionList != null)
				{
					info.ListToXml(determineLevelNode, SkillActionListProperty, SkillActionList);
				}

				if (SkillActionContainerList != null)
				{
					info.ListToXml(determineLevelNode, ActiveSkill.SkillActionContainerListProperty, SkillActionContainerList);
				}
			}

			return determineLevelNode;
		}

		public void LoadFromXml(XmlNode node, XmlInfo info)
		{
			if (info.Mode == LoadSaveMode.Save)
			{
				// Loaded actions get the current parentSkill, which is why Clone assigns
				// ParentSkill before loading.
				this.SkillActionList = info.ListFromXml<SkillAction>(node, SkillActionListProperty);

				foreach (SkillAction skillAction in this.SkillActionList)
				{
					skillAction.ParentSkill = this.parentSkill;
				}

				this.SkillActionContainerList = info.ListFromXml<SkillActionContainer>(node, ActiveSkill.SkillActionContainerListProperty);
			}
		}

		public void GetPreloadData(LowLevelPreloadData data)
		{
			if (SkillActionList != null)
			{
				foreach (SkillAction skillAction in SkillActionList)
				{
					skillAction.GetPreloadData(data);
				}
			}

			if (SkillActionContainerList != null)
			{
				foreach (SkillActionContainer skillActionContainer in SkillActionContainerList)
				{
					skillActionContainer.GetPreloadData(data);
				}
			}
		}

		public SkillActionContainer Clone()
		{
			// Copies by writing to an in-memory XML node and reading it back. The clone shares the
			// parent skill and starts with fresh runtime state, since SaveToXml stores only the
			// lists.
			XmlNode node = new XmlNode(SkillActionContainerKeyword, true);

			XmlInfo cloneInfo = new XmlInfo(node, 163, LoadSaveMode.Save);

			this.SaveToXml(node, cloneInfo);

			cloneInfo.LoadSaveFinished();

			SkillActionContainer clone = new SkillActionContainer();

			clone.ParentSkill = this.ParentSkill;

			cloneInfo = new XmlInfo(node);

			// SaveToXml put its output under node as a child, so the clone loads from that child.
			// Without it, the clone keeps the empty lists from its constructor.
			XmlNode determineLevelNode = node.GetChild(SkillActionContainerKeyword, false);

			if (determineLevelNode != null)
			{
				clone.LoadFromXml(determineLevelNode, cloneInfo);
			}

			cloneInfo.LoadSaveFinished();

			return clone;
		}

		public void WriteToStream(System.IO.BinaryWriter writer, ReadWriteMode mode)
		{
			// Writes the action list, then the child list. ReadFromStream reads them back in this
			// order, and both act only in Write mode.
			if (mode == ReadWriteMode.Write)
			{
				ObjectHelper.ListToStream(writer, mode, SkillActionList);
				ObjectHelper.ListToStream(writer, mode, SkillActionContainerList);
			}
		}

		public void ReadFromStream(System.IO.BinaryReader reader, ReadWriteMode mode)
		{
			if (mode == ReadWriteMode.Write)
			{
				// Like LoadFromXml, this copies the parent into each action that is read.
				SkillActionList = ObjectHelper.ListFromStream<SkillAction>(reader, mode);

				foreach (SkillAction skillAction in SkillActionList)
				{
					skillAction.ParentSkill = parentSkill;
				}

				SkillActionContainerList = ObjectHelper.ListFromStream<SkillActionContainer>(reader, mode);
			}
		}
	}
}
