/*
 * A jungle creep that, on construction, adds two skills whose slot types come from the root
 * scene's skill data, and that throttles a localized "shrine under attack" HUD message. TakeDamage
 * may show the message only once the timer has reached MinTimeBetweenAttackMessages, and then
 * resets the timer to zero. Tick advances the timer by Time.TickDelta until it reaches that limit.
 * Because the timer starts at zero, no message can appear until that much tick time has passed
 * after construction.
 */
using Android.Runtime;
using SoulcraftArena.Engine;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.UI.Scenes;
using Delta.Rendering;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Entities.Trigger;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Skills;
using Vector = Delta.Utilities.Datatypes.Vector;
using Time = Delta.Engine.Time;

namespace SoulcraftArena.Entities.Units.Enemies.JungleCreeps
{
    /// <summary>
    /// Shrines require unit type Shrine.
    /// </summary>
    [Preserve(AllMembers = true)]
    public class Shrine : BaseJungleCreep
    {
        /// <summary>
        /// Minimum gap between two attack messages, measured in the same units as Time.TickDelta.
        /// </summary>
        private const float MinTimeBetweenAttackMessages = 15;
        private float timeSinceLastMessage;

        /// <summary>
        /// Sets properties to their default values
        /// </summary>
        public Shrine()
            : this(Vector.Zero, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets the position of the shrine
        /// </summary>
        /// <param name="setPosition">Starting position of the shrine</param>
        public Shrine(Vector setPosition)
            : this(setPosition, Vector.Zero)
        {
        }

        /// <summary>
        /// Sets the properties of the shrine
        /// </summary>
        /// <param name="setPosition">Starting position of the shrine</param>
        /// <param name="setOrientation">Starting facing of the shrine</param>
        public Shrine(Vector setPosition, Vector setOrientation)
            : base("Ghost", setPosition, setOrientation)
        {
            var root = Program.RootScene;
            if (root != null)
            {
                // SkillA
                string typeA = "ShrineSkillA";
                SkillSlotType slotType = root.SkillManager.SkillDataDictionary[typeA].SkillSlotType;
                var shrineSkillA = new ActiveSkill(typeA, this, slotType);
                SkillSystem.AddSkill(shrineSkillA, typeA);

                // OnDeath
                string typeOnDeath = "ShrineSkillOnDeath";
                slotType = root.SkillManager.SkillDataDictionary[typeOnDeath].SkillSlotType;
                var shrineSkillOnDeath = new ActiveSkill(typeOnDeath, this, slotType);
                SkillSystem.AddSkill(shrineSkillOnDeath, typeOnDeath);
            }

            PhysicObjectRadius = StatProperties.GetStat(StatType.PhysicsRadius);

            IsTower = false;

            timeSinceLastMessage = 0;
		}

        public override void TakeDamage(BaseUnit dealer, Damage damage, bool showGetHit = true)
        {
            base.TakeDamage(dealer, damage, showGetHit);

            // Only hits with showGetHit set, in game modes that enable shrine messages, take part
            // in the throttle; other hits neither show a message nor reset the timer.
            if (showGetHit && ParentLevel != null && ParentLevel.GameMode.EnableShrineAttackMessages)
            {
                // Example: with the timer at 14.9 a hit shows nothing; after a tick brings it to
                // 15 or more, the next hit shows the message.
                if (timeSinceLastMessage >= MinTimeBetweenAttackMessages)
                {
                    GameScene gameScene = Program.OverrideScene as GameScene;
                    if (gameScene != null)
                    {
                        // On a server no HUD text is shown, but the timer below is still reset, so
                        // the throttle behaves the same there.
                        if (MultiplayerSystem.Instance.Mode != MultiplayerMode.Server)
                            gameScene.PlayerHud.ActivateTalk("", "", Delta.UserInterface.I18n.Localization.Get("msg_game_shrine_under_attack"), Color.Red);
                    }
                    timeSinceLastMessage = 0;
                }
            }
        }

        /// <summary>
        /// Respawn hook for the shrine; performs no action.
        /// </summary>
        public void Respawn()
        {
        }

        public override void Tick()
        {
            base.Tick();

            // Accumulation stops once the limit is reached, so the value does not keep growing
            // through long quiet periods.
            if (timeSinceLastMessage < MinTimeBetweenAttackMessages)
            {
                timeSinceLastMessage += Time.TickDelta;
            }
        }
    }
}
