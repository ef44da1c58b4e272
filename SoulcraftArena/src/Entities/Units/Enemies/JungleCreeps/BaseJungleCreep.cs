using SoulcraftArena.Components;
using SoulcraftArena.Effects;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Multiplayer;
using Delta.Engine;
using Android.Runtime;
using Delta.Utilities.Xml;
using SoulcraftArena.Skills;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.AI.States.JungleCreeps;
using Vector = Delta.Utilities.Datatypes.Vector;

namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// Specific jungle creep class. Jungle creeps are wild and respawn when killed, alongside all their
    /// skills cooldowns.
    /// </summary>
    [Preserve(AllMembers = true)]
    public abstract class BaseJungleCreep : BaseEnemy
    {
        /// <summary>
        /// The position of their home camp.
        /// </summary>
        public Delta.Utilities.Datatypes.Vector HomePosition { get; set; }

        /// <summary>
        /// Their JungleCreepSpawner
        /// </summary>
        public JungleCreepSpawner JungleCreepSpawner { get; set; }

        /// <summary>
        /// Creeps wait 5 seconds after combat before regening
        /// </summary>
        protected override float outOfCombatDelay { get { return 5f; } }

        /// <summary>
        /// Shadow alpha used by jungle creeps.
        /// </summary>
        protected float JungleCreepShadowAlpha = 0.7f;

        /// <summary>
        /// Shadow size used by jungle creeps.
        /// </summary>
        protected float JungleCreepShadowSize = 1.785f;

        /// <summary>
        /// Sets properties to their default value.
        /// </summary>
        public BaseJungleCreep()
            : this("Skeleton", Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties to their values.
        /// </summary>
        /// <param name="setPosition">Position of the unit.</param>
        /// <param name="setOrientation">Orientation of the unit.</param>
        public BaseJungleCreep(string setName, Vector setPosition)
            : this(setName, setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets properties to their values.
        /// </summary>
        /// <param name="setPosition">Position of the unit.</param>
        /// <param name="setOrientation">Orientation of the unit.</param>
        public BaseJungleCreep(string setName, Vector setPosition, Vector setOrientation)
            : base(setName, setPosition, setOrientation)
        {
            // setup states
            fsm = new SoulcraftArena.Engine.FSM.StateMachine(this);
            fsm.Add((int)JungleCreepState.Idling, new IdleState());
            fsm.Add((int)JungleCreepState.Awake, new AwakeState());
            fsm.Add((int)JungleCreepState.Attacking, new AttackState());
            fsm.Add((int)JungleCreepState.Returning, new ReturnState());

            CollisionGroup = UnitCollisionGroup.JungleCreeps;
        }

        /// <summary>
        /// Sets current values and tries to cast the cooldown finished skills.
        /// </summary>
        public override void Tick()
        {
            // Reset collision movement, otherwise it accumulates over ticks and the creep runs too fast
            insideCollideMovement = Delta.Utilities.Datatypes.Vector.Zero;
            // The collision movement is cleared before base.Tick so that only this tick's
            // collisions feed into the movement.
            base.Tick();
        }

        /// <summary>
        /// Regenerates health while idling out of combat.
        /// </summary>
        protected override void TickRegeneration()
        {
            base.TickRegeneration();

            // creep regen in shrine
            if (!MultiplayerSystem.IsClient)
            {
                // Healing runs only on the host side, and only while the creep is active, out of
                // combat and in the idle state. Any of these failing stops regeneration.
                if (IsActive && !IsInCombat && fsm.State == (int)JungleCreepState.Idling)
                {
                    // Each regeneration call heals 5% of max health: a 1000 health creep gains 50
                    // per call.
                    float hpRegen = StatProperties.GetStat(StatType.Health) * 0.05f;
                    Heal(hpRegen);
                }
            }
        }


        /// <summary>
        /// This prevents creeps from being rendered when they "believe" they are close
        /// to the camera.
        /// </summary>
        public override void Render()
        {
            // Render not only when visible, that's down by base function
            if (IsDead)
            {
                // A dead creep still draws its floating numbers, such as the last damage, but
                // skips its body.
                if (unitNumberManager != null)
                {
                    unitNumberManager.Render();
                }
                return;
            }

            base.Render();
        }

        protected override void UpdateBuffsAndStats()
        {
            base.UpdateBuffsAndStats();

            if (ParentLevel != null)
            {
                // scaling
                // core stats
                if (ScalingStatsList != null && (!scalingStatsRecalculatedByGameMode || levelChanged))
                {
                    foreach (ScalingStat stat in ScalingStatsList)
                    {
                        switch (stat.StatType)
                        {
                            case StatType.Health:
                                // Multiplies the stored value itself, so each extra pass
                                // compounds: a scaler of 1.5 applied twice gives 2.25 times.
                                stat.Value *= (float)ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleHPScaler);
                                break;

                            case StatType.Damage:
                                stat.Value *= (float)ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.JungleDamageScaler);
                                break;
                        }
                    }

                    scalingStatsRecalculatedByGameMode = true;
                }
            }
        }
    }
}
