/*
 * A lane tower that sits on one of the game mode's tower spawn slots and can advance slot by slot
 * toward the enemy side. Each tick it counts down a pending defense time, which keeps it
 * non-offensive and ends with the tower destroying itself. When offensive and in its static state,
 * a non-client moves it to the next slot that GetNextTargetSlot allows, which never lets a team
 * pass its half of the slot list. On death it may play an announcer sound and print a kill
 * message.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.AI.States.Towers;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Multiplayer;
using SoulcraftArena;

namespace SoulcraftArena.Entities.Units.Enemies.Towers
{
	/// <summary>
	/// A normal laner tower
	/// </summary>
    public class Tower : BaseTower
    {
        /// <summary>
        /// Timer field; nothing in this class reads or writes it.
        /// </summary>
        private float checkForOtherTowerTimer;
        /// <summary>
        /// When true, Tick tries to advance the tower one slot each tick while it is in state 0.
        /// The pending defense countdown forces it to false.
        /// </summary>
        protected bool isOffensive;

        protected override string outOfCombatEffectName
        {
            get { return ""; }
        }

        public Tower()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        public Tower(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        public Tower(Vector setPosition, Vector setOrientation)
            : this("AngelTower", setPosition, setOrientation)
        {
        }

        public Tower(string setName, Vector setPosition, Vector setOrientation)
            : base(setName, setPosition, setOrientation)
        {
            // The physics radius comes from the PhysicsRadius stat, so stat data must be loaded by
            // the time the base constructor returns.
            PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);

            IsTower = true;

            fsm = new StateMachine(this);
            // State 0 keeps the tower in place; state 1 walks it along the lane to a new slot.
            fsm.Add(0, new TowerStaticState());
            // Jump onto the Lane
            fsm.Add(1, new TowerWalkOnLaneState());

            // Look in the right direction !
            CurrentWantedAngle = setOrientation.Z;
        }

        public override void Tick()
        {
            base.Tick();

            // Collision push is cleared every tick, so it never builds up across ticks.
            insideCollideMovement = Vector.Zero;

            CheckDefenseTimePanelVisibility();
            // While defense time is pending, the tower cannot advance.
            if (this.PendingDefenseTime > 0)
            {
                // During the start the tower might move up and move back, until the counter has expired
                isOffensive = false;

                // With RemoteCountdown set the value is not reduced here, so whoever drives that
                // countdown must supply the new values.
                if (!RemoteCountdown)
                {
                    // Reduce...
                    PendingDefenseTime -= Delta.Engine.Time.TickDelta;

                    // Normieren
                    if (PendingDefenseTime < 0)
                    {
                        // Clamped to 0 so the countdown does not go negative, and the tower is
                        // destroyed in the same tick.
                        PendingDefenseTime = 0;

                        // The tower will kill itself
                        CeremonialSuicide();
                    }
                }
            }

            if (isOffensive == true)
            {
                // Bewegung weiterleiten
                if (fsm.State == 0 && MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
                {
                    // Will try to move on to the next field
                    MoveOnToNextSlot();
                }
            }
            HandleWeakenedMode();
        }

        protected virtual void CheckDefenseTimePanelVisibility()
        {
        }

        /// <summary>
        /// Asks GetNextTargetSlot for the next slot, calls MoveTo only if the move is allowed, and
        /// returns whether it was.
        /// </summary>
        public bool MoveOnToNextSlot()
        {
            bool movementAllowed;

            int newTargetSlotId = GetNextTargetSlot(Program.RootScene.Level.GameMode.TowerSpawnPoints.Count, out movementAllowed);
            if (movementAllowed)
            {
                MoveTo(Program.RootScene.Level.GameMode.TowerSpawnPoints[newTargetSlotId]);
            }

            return movementAllowed;
        }

        /// <summary>
        /// Slots are indexed by spawn point order id. Team0 advances upward but never past n/2-1,
        /// and Team1 advances downward but never below n/2+n%2. With 6 slots, Team0 stops at 2 and
        /// Team1 at 3. With 5 slots, Team0 stops at 1 and Team1 at 3, so neither reaches the middle
        /// slot 2. When a step would cross the limit, movementAllowed is false and the limit slot
        /// is returned.
        /// </summary>
        protected virtual int GetNextTargetSlot(int numberOfSlots, out bool movementAllowed, int currentId = -1)
        {
            if (currentId == -1)
            {
                // The default of -1 means to start from the spawn point the tower currently stands
                // on.
                currentId = this.CurrentSpawnPointEntity.SpawnPointOrderId;
            }

            if (this.Team == UnitTeam.Team0)
            {
                movementAllowed = true;

                int newTargetSlotId = MathHelper.Min(numberOfSlots - 1,
                                                     MathHelper.Max(0, currentId + 1));

                // Example with 6 slots: from 2 the step gives 3, which is above 2, so the move is
                // refused and the result is 2. From 1 the step gives 2, which is allowed.
                if (newTargetSlotId > numberOfSlots / 2 - 1)
                {
                    // Do not move, is already most close to team 1
                    movementAllowed = false;
                    // Stay fixed on 2. To last point
                    newTargetSlotId = numberOfSlots / 2 - 1;
                }

                return newTargetSlotId;
            }
            else if (this.Team == UnitTeam.Team1)
            {
                movementAllowed = true;

                int newTargetSlotId = Delta.Utilities.Helpers.MathHelper.Min(numberOfSlots - 1,
                                                                             MathHelper.Max(0, currentId - 1));

                // Example with 6 slots: from 4 the step gives 3, which is allowed. From 3 the step
                // gives 2, which is below 3, so the move is refused and the result is 3.
                if (newTargetSlotId < numberOfSlots / 2 + numberOfSlots % 2)
                {
                    // Do not move, is already most close to team 0
                    movementAllowed = false;
                    // Stay fixed on 2. To last point
                    newTargetSlotId = numberOfSlots / 2 + numberOfSlots % 2;
                }

                return newTargetSlotId;
            }

            // Towers of any other team never move and keep their current slot id.
            movementAllowed = false;
            return currentId;
        }

        /// <summary>
        /// Chains up to three GetNextTargetSlot steps, each starting from the last result, and
        /// stops chaining as soon as a step is refused. It then always moves to the final id. When
        /// the first step is refused, that id is the team's limit slot, and for other teams it is
        /// the current slot.
        /// </summary>
        protected void AdvanceToFront(int levelOfAdvance = 0)
        {
            // On clients the move is skipped, because the next update replaces local changes.
            if (MultiplayerSystem.IsClient)
            {
                // Local changes will be overriden.
                return;
            }

            bool movementAllowed;
            var id = this.GetNextTargetSlot(Program.RootScene.Level.GameMode.TowerSpawnPoints.Count, out movementAllowed);
            if (movementAllowed)
            {
                id = this.GetNextTargetSlot(Program.RootScene.Level.GameMode.TowerSpawnPoints.Count, out movementAllowed,
                                            id);
            }
            if (movementAllowed)
            {
                id = this.GetNextTargetSlot(Program.RootScene.Level.GameMode.TowerSpawnPoints.Count, out movementAllowed,
                                            id);
            }
            MoveTo(Program.RootScene.Level.GameMode.TowerSpawnPoints[id]);
        }

        /// <summary>
        /// Hook called at the end of every Tick; the base version does nothing.
        /// </summary>
        protected virtual void HandleWeakenedMode()
        {
        }

        public override void Render()
        {
            // Dead towers draw nothing at all.
            if (IsDead)
            {
                return;
            }

            base.Render();
        }

        public override void OnDeathDirect(SoulcraftArena.Entities.Units.BaseUnit killer, Engine.Damage damage, bool silent = false)
        {
            base.OnDeathDirect(killer, damage, silent);

            // Kill messages are skipped for silent deaths and when tower kill messages are off, as
            // well as when there is no killer, the tower killed itself or another tower killed it.
            if (!silent &&
                ParentLevel != null &&
                ParentLevel.GameMode.EnableTowerKillMessages &&
                killer != null &&
                killer != this &&
                !killer.IsTower)
            {
                if (MultiplayerSystem.IsClientOrSingle)
                {
                    // Only clients and single player play the announcer. The enemy sound is used
                    // when the local player's team differs from the tower's team.
                    PlayDestructionAnnouncer(MultiplayerSystem.Instance.OwnCharacter.Team != Team);
                }

                PrintKillMessage(killer);
            }
        }

        /// <summary>
        /// Plays TowerDestroyed for an enemy tower and TowerLost for one of the player's own
        /// towers.
        /// </summary>
        protected virtual void PlayDestructionAnnouncer(bool wasEnemy)
        {
            if (wasEnemy)
            {
                Engine.Sound.Play(@"TowerDestroyed");
            }
            else
            {
                Engine.Sound.Play(@"TowerLost");
            }            
        }
        
        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // These sounds are preloaded so playback at death does not need to load them.
            data.AddSound("TowerLost");
            data.AddSound("TowerDestroyed");
            data.AddSound("InhibitorLost");
            data.AddSound("InhibitorDestroyed");
        }
    }
}
