/*
 * Abstract base for elite lane bots. After the lane-creep constructor runs, it swaps in a state
 * machine that prefers targets attacking players, marks the bot as score-relevant and large, and
 * puts it in the elite collision group. Stat updates apply the game mode's per-team multipliers
 * after the base scaling. On death it gives out a quarter of the base soul and experience, plays a
 * death effect coloured by the killer's team and can print a kill message.
 */
using Android.Runtime;
using Delta.Utilities.Datatypes;
using SoulcraftArena.AI.States.LaneCreeps;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Effects;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Multiplayer;
using SoulcraftArena;
using SM = SoulcraftArena.Multiplayer.MultiplayerSystem;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
    /// <summary>
    /// This is a base bot for testing, see LaneAbomination for a good one
    /// </summary>
    [Preserve(AllMembers = true)]
    public abstract class LaneBot : BaseLaneCreep
    {
        public LaneBot(string name, Vector position, Vector orientation)
            : base(name, position, orientation)
        {
            // Replaces the machine built in the BaseLaneCreep constructor, keeping ids 0 to 2 but
            // with states that favour units attacking players.
            fsm = new StateMachine(this);
            fsm.Add(0, new LaneStatePreferAimPlayerAggressors());
            fsm.Add(1, new EnemyApproachPreferAimPlayerAggressor());
            fsm.Add(2, new AttackState());

            ScoreRelevant = true;

            CollisionGroup = UnitCollisionGroup.EliteMinions;

            IsLargeMinion = true;
        }

        protected override void UpdateBuffsAndStats()
        {
            base.UpdateBuffsAndStats();

            // Buffs...
            if (ParentLevel != null && ParentLevel.GameMode != null)
            {
                // For punished team more defensive, for other team more weak
                foreach (ScalingStat cl in ParentLevel.GameMode.GetTeamMultipliers(Team))
                {
                    // Each multiplier is applied to the current value; for example, Damage 40 with
                    // a multiplier of 0.5 passes 20 to AddStat. Because base.UpdateBuffsAndStats
                    // ran first, the multipliers work on the minion-scaled values.
                    StatProperties.AddStat(cl.StatType, StatProperties.GetStat(cl.StatType) * cl.Value);
                }
            }
        }

        public override void OnDeathDirect(SoulcraftArena.Entities.Units.BaseUnit killer, Engine.Damage damage, bool silent = false)
        {
            base.OnDeathDirect(killer, damage, silent);

            // Without a level there is no game mode to hand out rewards, so nothing beyond the
            // base death handling happens.
            if (ParentLevel == null) return;

            // Hands out a quarter of the base player soul through the distributor; for example, a
            // BasePlayerSoul of 200 distributes 50. The experience below uses the same factor.
            ParentLevel.GameMode.Distributor.Distribute(new SoulDistributionItem(this,
                                                                                 killer,
                                                                                 ParentLevel.GameMode.BasePlayerSoul *
                                                                                 0.25f));
            ParentLevel.GameMode.Distributor.Distribute(new ExperienceDistributionItem(this,
                                                                                 killer,
                                                                                 ParentLevel.GameMode.BasePlayerXp *
                                                                                 0.25f));

            // Effects are visual only, so they are played only on clients or in single player.
            // Team0 kills show the blue effect, Team1 kills the red one, and any other team the
            // neutral one.
            if (MultiplayerSystem.IsClientOrSingle && ParentLevel != null && killer != null)
            {
                if (killer.Team == UnitTeam.Team0)
                    EditorEffect.Activate("HeroDeathBlueEffect", Position);
                else if (killer.Team == UnitTeam.Team1)
                    EditorEffect.Activate("HeroDeathRedEffect", Position);
                else
                    EditorEffect.Activate("HeroDeathNeutralEffect", Position);
            }

            // Kill message
            if (killer != null && killer != this && ParentLevel != null &&
                ParentLevel.GameMode.EnablePlayerKillMessages)
            {
                // Printed only when the killer is another unit and the game mode enables player
                // kill messages.
                PrintKillMessage(killer);
            }
        }

        public override void GetPreloadData(Engine.LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            // One of each death effect is preloaded, because exactly one plays per bot death.
            data.AddEffect("HeroDeathRedEffect", 1);
            data.AddEffect("HeroDeathBlueEffect", 1);
            data.AddEffect("HeroDeathNeutralEffect", 1);
        }
    }
}
