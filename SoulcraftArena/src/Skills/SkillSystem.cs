/*
 * Manages the skills of one caster. Skills holds the skill currently placed in each slot, indexed
 * by SkillSlotType, and defaultSkills remembers what AddSkill put there so Reset can restore it.
 * SkillList maps names to skills and is the only collection that ForEachSkill, and so Tick, Render
 * and the reset and teardown passes, walks through. Input runs through PressSkill and
 * ReleaseSkill, which record held slots with their press times. Tick advances every skill and,
 * once none is preparing or running, activates again the most recently pressed slot still held, so
 * holding a key repeats the attack.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Helpers;
using Delta.InputSystem;
using Delta.Engine;
using System.ComponentModel;
using Delta.Rendering.Renderer;
using Delta.Graphics.Color;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Memory;
using SoulcraftArena.Multiplayer;
using Delta.Serialization;
using SoulcraftArena.Entities.Units.Player;
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Skills
{
    /// <summary>
    /// Returning false stops ForEachSkill before the remaining skills are visited.
    /// </summary>
    public delegate bool SkillDelegate(ActiveSkill skill);

    public class SkillSystem
    {
        /// <summary>
        /// Set by AddSkill to the last skill added outside the OnDeath slot, and by SelectSkill.
        /// </summary>
        public ActiveSkill SelectedSkill = null;

        public BaseUnit Caster = null;

        [BrowsableAttribute(false)]
        public ActiveSkill[] Skills { get; protected set; }
        /// <summary>
        /// The skill AddSkill last placed in each slot; UseSkill leaves these alone, so Reset can
        /// swap a dynamically used skill back out.
        /// </summary>
        private ActiveSkill[] defaultSkills;

        /// <summary>
        /// Keys are the names given to AddSkill or AddSkillToList; adding under an existing key
        /// replaces the earlier skill.
        /// </summary>
        public Dictionary<string, ActiveSkill> SkillList { get; set; }

        /// <summary>
        /// Per slot, whether the key is held; set by PressSkill, cleared by ReleaseSkill and
        /// ResetInput.
        /// </summary>
        private bool[] skillTypesPressed;
        /// <summary>
        /// Per slot, the Time.Milliseconds value of the last press, used to find the most recent
        /// held slot.
        /// </summary>
        private long[] skillTypeActivationTimes;

        [BrowsableAttribute(false)]
        public ActiveSkill ActiveSkill { get; set; }

        [BrowsableAttribute(false)]
        public bool IsInAnyAttack { get; private set; }

        public ShortTermMemory<string> ShortTermMemory { get; set; }

        public SkillSystem(BaseUnit caster)
        {
            // Seven slots, indexed by casting SkillSlotType to int, so every slot type used must
            // be below 7. The other per-slot arrays take the same length to stay aligned with
            // Skills.
            Skills = new ActiveSkill[7];
            defaultSkills = new ActiveSkill[this.Skills.Length];

            SkillList = new Dictionary<string, ActiveSkill>();

            ShortTermMemory = new ShortTermMemory<string>();

            skillTypesPressed = new bool[this.Skills.Length];
            skillTypeActivationTimes = new long[this.Skills.Length];

            this.Caster = caster;
        }

        /// <summary>
        /// Load the skill resources.
        /// </summary>
        public void LoadResources()
        {
            this.ForEachSkill(skill =>
          {
              skill.LoadResources();
              return true;
          });
        }

        /// <summary>
        /// Iterate through all skills.
        /// </summary>
        public void ForEachSkill(SkillDelegate skillDelegate)
        {
            // Walks SkillList, not the Skills slots. The delegate must not add to or remove from
            // SkillList, since changing a Dictionary while enumerating it throws.
            foreach (ActiveSkill skill in SkillList.Values)
            {
                if (skillDelegate(skill) == false) break;
            }
        }

        /// <summary>
        /// Get casting move speed factor.
        /// </summary>
        public float GetCastingMoveSpeedFactor()
        {
            // Starting at 1.0 and keeping the minimum means the slowest active skill wins and no
            // factor above 1 can speed the caster up.
            float minCastingMoveSpeedFactor = 1.0f;

            this.ForEachSkill(skill =>
            {
                // A skill counts once its ActiveTime reaches the delay. With a positive duration
                // it counts only until delay plus duration: delay 0.2, duration 0.5 and factor 0.3
                // give 0.3 at ActiveTime 0.4 and nothing at 0.8.
                if (skill.IsActive && skill.MainSkillActionContainer.ActiveTime >= skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedDelay))
                {
                    if (skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedDuration) > 0.0f)
                    {
                        if (skill.MainSkillActionContainer.ActiveTime < (skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedDelay) + skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedDuration)))
                        {
                            minCastingMoveSpeedFactor = MathHelper.Min(minCastingMoveSpeedFactor, skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedFactor));
                        }
                        else
                        {
                            // Returning true only moves on to the next skill; it does not end the
                            // loop.
                            return true;
                        }
                    }
                    else
                    {
                        minCastingMoveSpeedFactor = MathHelper.Min(minCastingMoveSpeedFactor, skill.MainSkillActionContainer.GetValue(SkillValueType.CastingMoveSpeedFactor));
                    }
                }
                return true;
            });

            return minCastingMoveSpeedFactor;
        }

        /// <summary>
        /// Get casting turn speed factor.
        /// </summary>
        public float GetCastingTurnSpeedFactor()
        {
            // Only ActiveSkill is considered, and its ActiveTime must be strictly past the delay,
            // unlike the move factor's >= test. The factor is returned as is, not capped at 1.
            if (ActiveSkill != null && ActiveSkill.IsActive && ActiveSkill.MainSkillActionContainer.ActiveTime > ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedDelay))
            {
                if (ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedDuration) > 0.0f)
                {
                    if (ActiveSkill.MainSkillActionContainer.ActiveTime < (ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedDelay) + ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedDuration)))
                    {
                        return ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedFactor);
                    }
                    else
                    {
                        return 1.0f;
                    }
                }
                else
                {
                    return ActiveSkill.MainSkillActionContainer.GetValue(SkillValueType.CastingTurnSpeedFactor);
                }
            }
            else
            {
                return 1.0f;
            }
        }

        /// <summary>
        /// Tick the skills.
        /// </summary>
        public void Tick()
        {
            // The memory ticks once per system tick, before any skill runs.
            ShortTermMemory.Tick();

            // Recomputed each tick from the remaining prepare time and duration that every skill
            // has when it is visited, before that skill's own Tick.
            IsInAnyAttack = false;

            this.ForEachSkill(skill =>
            {
                // First and Common slot skills are marked learned every tick, so they never need
                // to be learned.
                if (skill.Type == SkillSlotType.First || skill.Type == SkillSlotType.Common)
                {
                    skill.Learned = true;
                }

                if (skill.MainSkillActionContainer.RemainingState.RemainingPrepareTime > 0.0f || skill.MainSkillActionContainer.RemainingState.RemainingDuration > 0.0f)
                {
                    IsInAnyAttack = true;
                }

                // The false pass always runs; the true pass runs only for skills that take part in
                // server synchronization, the same pattern Render uses.
                skill.Tick(false);

                if (skill.TickServerSynchronization)
                {
                    skill.Tick(true);
                }

                return true;
            });
            // Only when no skill is preparing or running is a held key given another chance to
            // start its skill.
            if (!IsInAnyAttack)
            {
                StartNextPressedSkill();
            }
        }

        private void StartNextPressedSkill()
        {
            // Picks the held slot with the largest press time. Because the test is strict and
            // starts at 0, a time of 0 is never picked, and ties keep the lower index. Slots 1 at
            // 1000 ms and 3 at 1500 ms held give slot 3.
            float latestActivationTime = 0;
            int latestIndex = -1;

            for (int i = 0; i < skillTypesPressed.Length && i < skillTypeActivationTimes.Length; i++)
            {
                if (skillTypesPressed[i] && skillTypeActivationTimes[i] > latestActivationTime)
                {
                    latestActivationTime = skillTypeActivationTimes[i];
                    latestIndex = i;
                }
            }

            if (latestIndex >= 0)
            {
                ActivateSkillIfAllowed((SkillSlotType)latestIndex);
            }
        }

        /// <summary>
        /// Render the skills.
        /// </summary>
        public void Render()
        {
            this.ForEachSkill(skill =>
            {
                skill.Render(false);

                if (skill.TickServerSynchronization)
                {
                    skill.Render(true);
                }

                return true;
            });
        }

        /// <summary>
        /// Press the skill.
        /// </summary>
        public void PressSkill(SkillSlotType type)
        {
            // The press is recorded before activation is tried, so even a refused press stays
            // queued for StartNextPressedSkill.
            skillTypesPressed[(int)type] = true;
            skillTypeActivationTimes[(int)type] = Time.Milliseconds;
            ActivateSkillIfAllowed(type);
        }

        private void ActivateSkillIfAllowed(SkillSlotType type)
        {
            ActiveSkill skill = this.Skills[(int)type];
            // Any other skill whose current action uses double-tap input and is still in its
            // prepare time is deselected and cancelled first.
            bool cancelAnyOtherDoubleTapSkill = false;
            //cancel any double tap skills that has not been activated yet
            this.ForEachSkill(activeSkill =>
            {
                if (activeSkill != skill && activeSkill.MainSkillActionContainer.CurrentSkillAction != null && activeSkill.MainSkillActionContainer.CurrentSkillAction.InputInfo.Type == InputType.DoubleTap && activeSkill.MainSkillActionContainer.RemainingState.RemainingPrepareTime > 0.0f)
                {
                    activeSkill.IsSelected = false;
                    activeSkill.Cancel(false);
                    cancelAnyOtherDoubleTapSkill = true;
                }
                return true;
            });

            // After such a cancel, selection returns to slot 0 and this press does not activate
            // its skill, though the slot stays held and can start on a later tick.
            if (cancelAnyOtherDoubleTapSkill && this.Skills[0] != null)
            {
                this.Skills[0].IsSelected = true;
            }

            // An empty slot or an unlearned skill ignores the press.
            if (skill == null || skill.Learned == false || cancelAnyOtherDoubleTapSkill == true)
            {
                return;
            }

            skill.Press();
        }

        /// <summary>
        /// Release the skill. 
        /// </summary>
        public void ReleaseSkill(SkillSlotType type)
        {
            // The held flag is cleared before the null and learned checks, so releasing always
            // stops Tick from repeating that slot.
            skillTypesPressed[(int)type] = false;
            ActiveSkill skill = this.Skills[(int)type];

            if (skill == null)
            {
                return;
            }

            if (skill.Learned == false)
            {
                return;
            }

            skill.Release();
        }

        /// <summary>
        /// Select skill with the skill type.
        /// </summary>
        public void SelectSkill(SkillSlotType type)
        {
            // OnDeath skills cannot be selected, and choosing the already selected skill does
            // nothing, so Caster.SkillChanged runs only on a real change.
            if ((type == SkillSlotType.OnDeath || this.Skills[(int)type] == null || SelectedSkill == this.Skills[(int)type]))
            {
                return;
            }

            SelectedSkill = this.Skills[(int)type];

            this.Caster.SkillChanged(SelectedSkill);
        }

        /// <summary>
        /// Add skill to skills list.
        /// </summary>
        public void AddSkill(ActiveSkill newSkill, string skillName = "")
        {
            // The skill gets this caster and takes the slot named by its Type. Unless it is in the
            // OnDeath slot, it becomes selected. It goes into SkillList under the given name, or
            // under its own Name when the name is empty, and is recorded as that slot's default.
            if (newSkill != null)
            {
                newSkill.SetCaster(Caster);
                Skills[(int)newSkill.Type] = newSkill;

                if (newSkill.Type != SkillSlotType.OnDeath)
                {
                    SelectedSkill = newSkill;
                }

                skillName = skillName != "" ? skillName : newSkill.Name;
                AddSkillToList(newSkill, skillName);
                defaultSkills[(int)newSkill.Type] = newSkill;
            }
            else
            {
                Log.Warning("Trying to set null skill?");
            }
        }

        /// <summary>
        ///  Add skill only to skill list, not as an active skill.
        /// </summary>
        public void AddSkillToList(ActiveSkill newSkill, string skillType)
        {
            // Removing before Add keeps Add from throwing on a duplicate key, so the newest skill
            // wins.
            if (SkillList.ContainsKey(skillType))
            {
                SkillList.Remove(skillType);
            }

            SkillList.Add(skillType, newSkill);
        }

        /// <summary>
        /// Used to activate skills dynamically from the skill list, 
        /// e.g. to have the same skill as a consumable and as a regular skill.
        /// </summary>
        public void UseSkill(string name)
        {
            // Unknown names are ignored. The current occupant's input is reset before the swap so
            // its pressed state does not carry over. defaultSkills is not changed, so Reset brings
            // back the slot's original skill.
            ActiveSkill skill = null;

            if (!SkillList.TryGetValue(name, out skill))
            {
                return;
            }

            if (Skills[(int)skill.Type] != null)
            {
                Skills[(int)skill.Type].ResetInput();
            }

            skill.SetCaster(Caster);
            Skills[(int)skill.Type] = skill;
        }

        /// <summary>
        /// Get skill preloading data.
        /// </summary>
        public void GetPreloadData(LowLevelPreloadData data)
        {
            this.ForEachSkill(skill =>
            {
                skill.GetPreloadData(data);
                return true;
            });
        }

        /// <summary>
        /// Reset caster and all skills.
        /// </summary>
        public void ResetInput()
        {
            this.ForEachSkill(skill =>
            {
                skill.ResetInput();
                return true;
            });

            // Fresh arrays clear every held flag and press time, so no slot is repeated after the
            // reset.
            skillTypesPressed = new bool[this.Skills.Length];
            skillTypeActivationTimes = new long[this.Skills.Length];
        }

        /// <summary>
        /// Reset character.
        /// </summary>
        public void Reset()
        {
            // Slots with a default get it back, after the current occupant's input is reset; slots
            // without a default keep whatever they hold.
            for (int i = 0; i < defaultSkills.Length; i++)
            {
                if (defaultSkills[i] != null)
                {
                    if (Skills[i] != null)
                    {
                        Skills[i].ResetInput();
                    }
                    defaultSkills[i].SetCaster(Caster);
                    Skills[i] = defaultSkills[i];
                }
            }

            // Every listed skill is reset, and only skills in slot First end up with IsSelected;
            // the SelectedSkill field itself is not changed here.
            this.ForEachSkill(skill =>
            {
                skill.Reset(true);

                if (skill.Type == SkillSlotType.First)
                {
                    skill.IsSelected = true;
                }
                else
                {
                    skill.IsSelected = false;
                }
                return true;
            });
        }

        /// <summary>
        /// Deactivates the skills.
        /// </summary>
        public void Deactivate()
        {
            this.ForEachSkill(skill =>
            {
                skill.Deactivate(false);
                return true;
            });
        }

        /// <summary>
        /// Deactivates the skill.
        /// </summary>
        public void DeactivateStun()
        {
            // Only skills whose InterruptedByStun flag is set are stopped. On a client, for the
            // player's own character or titan, the call with true, the same flag Tick uses for the
            // server synchronization pass, is stopped as well.
            this.ForEachSkill(skill =>
            {
                if (skill != null && skill.MainSkillActionContainer != null && skill.MainSkillActionContainer.GetBoolean(SkillBooleanType.InterruptedByStun))
                {
                    skill.Deactivate(false);
                    skill.Cancel(false);

                    if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && Caster.IsOwnMultiplayerCharacterOrTitan)
                    {
                        skill.Deactivate(true);
                        skill.Cancel(true);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Deactivates the skills that are interrupted by death.
        /// </summary>
        public void DeactivateDeath()
        {
            // Same pattern as DeactivateStun, but keyed on InterruptedByDead.
            this.ForEachSkill(skill =>
            {
                if (skill != null && skill.MainSkillActionContainer != null && skill.MainSkillActionContainer.GetBoolean(SkillBooleanType.InterruptedByDead))
                {
                    skill.Deactivate(false);
                    skill.Cancel(false);

                    if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && Caster.IsOwnMultiplayerCharacterOrTitan)
                    {
                        skill.Deactivate(true);
                        skill.Cancel(true);
                    }
                }
                return true;
            });
        }

        /// <summary>
        /// Teardown skill system.
        /// </summary>
        public void Teardown()
        {
            // Only a non-client removes skills from the network object manager, and skills with
            // NetworkId -1 are skipped. Memory and projectiles are cleared in every mode.
            if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Client)
            {
                this.ForEachSkill(skill =>
                {
                    if (skill.NetworkId == -1)
                    {
                        return true;
                    }

                    MultiplayerSystem.Instance.ObjectManager.RemoveObject(skill.NetworkId);
                    return true;
                });
            }


            ShortTermMemory.ForgetAll();
            RemoveAllProjectiles();
        }

        private void RemoveAllProjectiles()
        {
            this.ForEachSkill(skill =>
            {
                // Each projectile stops rendering and leaves the caster's level when there is one.
                // The dictionary is cleared only after the loop, because clearing it during
                // enumeration would throw.
                foreach (var spawnedProjectile in skill.SpawnedProjectiles.Values)
                {
                    spawnedProjectile.DeactivateRender();

                    if (Caster.ParentLevel != null)
                    {
                        Caster.ParentLevel.Remove(spawnedProjectile);
                    }
                }

                skill.SpawnedProjectiles.Clear();
                return true;
            });
        }

        // Check the remaining cooldown, prepare time, energy and gold to see if the skill is ready.
        public bool IsSkillReady(SkillSlotType slotType)
        {
            // Gold compares the sum of account and game gold.
            bool skillReady = ((Skills[(int)slotType].MainSkillActionContainer.RemainingState.RemainingCooldown <= 0.0f) //no skill on cooldown
            && (Skills[(int)slotType].MainSkillActionContainer.RemainingState.RemainingPrepareTime <= 0.0f) //not before an attack has begun
            && (Caster.Energy >= Skills[(int)slotType].MainSkillActionContainer.GetValue(SkillValueType.EnergyCost))); //enough energy

            // The slot must hold a skill, since the checks above read it without a null test.
            // Non-player casters skip the gold check. Cost 100 with 40 account gold and 70 game
            // gold gives 110, which is enough.
            BasePlayer myCharacter = Caster as BasePlayer;

            if (myCharacter != null && myCharacter.AccountGold + myCharacter.GameGold < Skills[(int)slotType].MainSkillActionContainer.GetValue(SkillValueType.GoldCost))
            {
                return false;
            }

            return skillReady;
        }
    }
}
