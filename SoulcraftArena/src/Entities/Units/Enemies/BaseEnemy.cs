using SoulcraftArena.Components;
using SoulcraftArena.Effects;
using SoulcraftArena.Engine;
using SoulcraftArena.UI.Scenes;
using Delta.Rendering;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Level.Distribution;
using System.Collections.Generic;
using Delta.UserInterface.Base;
using Matrix = Delta.Utilities.Datatypes.Matrix;
using RootScene = SoulcraftArena.UI.Scenes.RootScene;
using Timer = Delta.Engine.Timer;
using Sound = SoulcraftArena.Engine.Sound;
using Time = Delta.Engine.Time;
using Android.Runtime;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.AI;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.AI.States.Enemies.Boss;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Entities.Units.Enemies.JungleCreeps;
using SoulcraftArena.UI.InGame;

namespace SoulcraftArena.Entities.Units.Enemies
{
    /// <summary>
    /// Super class for all enemies in the game: Creeps and Towers
    /// </summary>
    [Preserve(AllMembers = true)]
    public abstract class BaseEnemy : BaseUnit
    {
        /// <summary>
        /// Gets or sets whether or not the enemy counts to the unit limit. Mostly true, except bosses / important mobs.
        /// </summary>
        public bool CountsToUnitLimit { get; protected set; }

        /// <summary>
        /// Size tier of the creeps in the primary lane
        /// </summary>
        private int creepSizeTier = 0;

        /// <summary>
        /// Whether this enemy is in the primary lane or not
        /// </summary>
        public bool PrimaryLane
        {
            // Read by UpdateBuffsAndStats to decide whether the primary lane size bonus is
            // applied.
            get;
            set;
        }

        /// <summary>
        /// Sets all properties.
        /// </summary>
        public BaseEnemy()
            : this("BaseEnemy", Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets all properties.
        /// </summary>
        public BaseEnemy(string setName, Vector setPosition)
            : this(setName, setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets all properties.
        /// </summary>
        public BaseEnemy(string setName, Vector setPosition, Vector setOrientation)
            : base(setName, setPosition, setOrientation)
        {
            IsEnemy = true;
            CountsToUnitLimit = true;
            // The radius is taken from the stats as they are during construction.
            PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);
            // Every enemy gets the default weapon skill before any subclass constructor adds its
            // own skills.
            SkillSystem.AddSkill(new Skills.ActiveSkills.EnemySkills.DefaultWeaponSkill(this), "");
        }

        /// <summary>
        /// Sets the current value and forwards the call to the higher level class.
        /// </summary>
        public override void Tick()
        {
            // first call tick, so health etc will be updated and only then we will check destroy
            base.Tick();

            // Dead enemies stay in the level for 12 seconds of deadTime so that death animations
            // and effects can finish before removal.
            if (IsDead && deadTime > 12f && ParentLevel != null)
            {
                ParentLevel.Remove(this);
            }
        }

        public override void OnDeathDirect(BaseUnit killer, Damage damage, bool silent = false)
        {
            base.OnDeathDirect(killer, damage, silent);

            // When an enemy dies, we first collect all animation resources, so that animations
            // like death animations are still completed, and then we remove him from the level
            ClientAddToLevel = false;

            
            // Without a level there is no game mode, so no souls or experience are given out.
            if (ParentLevel != null)
            {
                // Distribute soul, experience and possibly items to the enemy who killed this enemy
                float soulDistrubution = 0f;
                float xpDistribution = 0f;
                // This check comes before IsTower, so a jungle creep always gets the jungle
                // values. Towers get no base souls or experience, only what their stats add.
                if (this is BaseJungleCreep)
                {
                    soulDistrubution = ParentLevel.GameMode.BaseJungleCreepSoul;
                    xpDistribution = ParentLevel.GameMode.BaseJungleCreepXp;
                }
                else if (!IsTower)
                {
                    soulDistrubution = ParentLevel.GameMode.BaseLaneCreepSoul;
                    xpDistribution = ParentLevel.GameMode.BaseLaneCreepXp;
                }

                // **** UNITDEATH
                if (killer != null)
                {
                    // Sound and last-hit effects play only for score-relevant killers or players,
                    // and never on a dedicated server, which has no local character.
                    if (killer.ScoreRelevant || killer is BasePlayer)
                    {
                        if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
                        {
                            // The soul sound plays only for the local player's own kill. The team
                            // effect below plays for any kill by a teammate.
                            if (killer == MultiplayerSystem.Instance.OwnCharacter)
                            {
                                Sound.Play(ParentLevel.GameMode.SoulSoundName, ParentLevel.GameMode.SoulSoundVolume);
                            }

                            // Lasthit message
                            if (killer.Team == MultiplayerSystem.Instance.OwnCharacter.Team)
                            {
                                // Only Team0 and Team1 have a last-hit effect; kills by any other
                                // team show none.
                                if (killer.Team == UnitTeam.Team0)
                                {
                                    // Lasthit message
                                    EditorEffect.Activate("LastHitEffect", Position);
                                }
                                else if (killer.Team == UnitTeam.Team1)
                                {
                                    // Lasthit message
                                    EditorEffect.Activate("LastHitRedEffect", Position);
                                }
                            }
                        }
                    }
                }
                // **** UNITDEATH

                if (!ScoreRelevant)
                {
                    // The base value from the game mode is added to the unit's own DropSouls and
                    // GrantXP stats. For example, a base of 10 souls plus a DropSouls stat of 5
                    // gives 15.
                    ParentLevel.GameMode.Distributor.Distribute(new SoulDistributionItem(this, killer, soulDistrubution + StatProperties.GetStat(StatType.DropSouls)));
                    ParentLevel.GameMode.Distributor.Distribute(new ExperienceDistributionItem(this, killer, xpDistribution + StatProperties.GetStat(StatType.GrantXP)));
                }
            }
        }

        /// <summary>
        /// Draws the object.
        /// </summary>
        public override void Render()
        {
            base.Render();

            if (IsVisible)
            {
                bool isLongTermHidden = StatProperties.HasBuff(BuffType.Stealth);
            }
        }

        /// <summary>
        /// Overrides the base method. Only loads the own skin.
        /// </summary>
        public override void LoadResources()
        {
            base.LoadResources();

            // The skin's default scale replaces any scale set before the resources were loaded.
            Scale = DefaultScale;

            IsSolid = true;
        }

        /// <summary>
        /// Sets the current value and forwards the call to the higher level class.
        /// </summary>
        public override void Spawn()
        {
            base.Spawn();
            IsActive = true;
            IsSolid = true;
            CastToGround = true;
            // Resetting deadTime is needed for reused instances; otherwise a respawned unit could
            // meet the 12 second removal check in Tick straight away.
            deadTime = 0;

            if (fsm != null)
            {
                // The Boss idle state id is used for every state machine, including jungle creeps,
                // so those ids must keep matching values.
                fsm.State = (int)BossState.Idling;
            }

            // Stats must be brought up to date before Health and Energy are filled from them.
            UpdateBuffsAndStats();

            if (StatProperties == null)
            {
                Log.Info("Stats are null");
            }

            // A spawn always begins at full health and energy for the current stats.
            Health = StatProperties.GetStat(StatType.Health);
            Energy = StatProperties.GetStat(StatType.Energy);

            IsDead = false;
        }

        /// <summary>
        /// Removes the animation controller and forwards the call to the higher
        /// level class.
        /// </summary>
        public override void Unload()
        {
            SkillSystem.Deactivate();
            foreach (AttributeModifier mod in ActiveBuffs)
            {
                mod.Deactivate();
            }

            // Reused instances deactivate skills and buffs but keep their resources for the next
            // spawn.
            if (ReuseInstance)
            {
                return;
            }

            base.Unload();
        }

        protected override void UpdateBuffsAndStats()
        {
            // Health is kept as a fraction so that a rise in max health scales current health. If
            // max health is 0, the division gives NaN or infinity.
            float healthBeforeUpdate = Health / StatProperties.GetStat(StatType.Health);
            var lastHealth = Health;
            base.UpdateBuffsAndStats();
            float healthChange = lastHealth - Health;

            if (ParentLevel != null && ParentLevel.GameMode != null)
            {
                if (PrimaryLane && ParentLevel.GameMode.PrimaryLaneTeamBonusCount != null && ParentLevel.GameMode.PrimaryLaneTeamBonusCount.Length > (int)Team)
                {
                    // The tier is the per-team bonus count, indexed by the team value; the length
                    // check guards against teams outside the array.
                    creepSizeTier = ParentLevel.GameMode.PrimaryLaneTeamBonusCount[(int)Team];

                    // Each bonus scales linearly with the tier. For example, tier 2 with 50 health
                    // per inhibitor adds 100 health.
                    StatProperties.AddStat(StatType.Damage, ParentLevel.GameMode.PrimaryLaneDamagePerInhibitor * creepSizeTier);
                    StatProperties.AddStat(StatType.Health, ParentLevel.GameMode.PrimaryLaneHealthPerInhibitor * creepSizeTier);
                    StatProperties.AddStat(StatType.MovementSpeed, ParentLevel.GameMode.PrimaryLaneMovementSpeedPerInhibitor * creepSizeTier);
                    StatProperties.AddStat(StatType.MeshScale, ParentLevel.GameMode.PrimaryLaneMeshScalePerInhibitor * creepSizeTier);

                    // The old health fraction is applied to the new max health, minus any change
                    // the base update made. For example, at 0.5 of 200 max with no change, raising
                    // max to 300 gives 150.
                    Health = StatProperties.GetStat(StatType.Health) * healthBeforeUpdate - healthChange;
                }
            }
        }

        /// <summary>
        /// Overrides load to reloads attacks,
        /// </summary>
        /// <param name="node">The xml node from which to load the unit's information.</param>
        /// <param name="info">The xml info from which to load the unit's information.</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            if (info.Mode == LoadSaveMode.Default)
            {
                // DefaultScale on the unit node is read only when the XML version check for 1.6
                // passes.
                if (info.CheckVersion(1, 6))
                {
                    DefaultScale = Vector.FromString(node.GetAttribute(DefaultScaleProperty));
                }
            }
        }

        /// <summary>
        /// Gets preload data from the unit and stores it.
        /// </summary>
        /// <param name="data">In which the preload data shall be stored.</param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            if (HealthBarInfo != null)
            {
                // A health bar instance is built only so that its assets can be gathered for
                // preloading.
                HealthBar hpBar = new HealthBar(this);
                hpBar.GetPreloadData(data);
            }
        }
    }
}
