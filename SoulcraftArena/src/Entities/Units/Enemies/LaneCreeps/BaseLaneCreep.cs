/*
 * Common base for creeps that walk a lane of waypoints. It keeps the point the creep came from and
 * the waypoint it heads to, and derives from them the distance to the current lane segment and the
 * nearest point on it. The constructor builds a three-state machine (walk the lane, walk to an
 * enemy, attack) and puts the creep in the lane-minion collision group; subclasses add skills and
 * may replace the machine. Stat updates scale health and damage by the game mode's minion scalers,
 * and dead creeps draw only their unit numbers.
 */
using Android.Runtime;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;
using SoulcraftArena.AI.States.LaneCreeps;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Environment;
using SoulcraftArena.Level;
using SoulcraftArena.Level.GameModes;

namespace SoulcraftArena.Entities.Units.Enemies.LaneCreeps
{
	/// <summary>
	/// Are minions, normal enemies from one way point value to another
	/// </summary>
    [Preserve(AllMembers = true)]
    public abstract class BaseLaneCreep : BaseEnemy
    {
        #region Fields and Properties


        /// <summary>
        /// Start of the current lane segment; together with TargetWayPoint it defines the segment
        /// used by DistanceToLane and NearestVectorOnLane.
        /// </summary>
        public Vector LastTargetPoint { get; set; }

        public WayPointEntity TargetWayPoint { get; set; }

        #region Derived
        /// <summary>
        /// Distance to the waypoint, if the next waypoint is existing, the way point will be the last way point
        /// </summary>
        public float DistanceToLaneOfNextWayPoint
        {
            get
            {
                // With no target waypoint the creep counts as being on the lane, at distance 0.
                if (TargetWayPoint == null)
                    return 0;

                // At the last waypoint there is no segment ahead, so the plain distance to that
                // waypoint is returned.
                if (TargetWayPoint.NextWayPoint == null)
                    return Vector.Distance(TargetWayPoint.Position, Position);

                // Otherwise it measures to the segment from the target waypoint to the one after
                // it, the part of the lane the creep walks next.
                return Vector.DistanceToLineSegment(TargetWayPoint.Position,
                                                    TargetWayPoint.NextWayPoint.Position,
                                                    Position);
            }
        }

        /// <summary>
        /// On the lane, this is the distance between the last and the current waypoint
        /// </summary>
        public float DistanceToLane
        {
            get
            {
                if (TargetWayPoint == null)
                    return 0;

                return Vector.DistanceToLineSegment(LastTargetPoint, TargetWayPoint.Position, Position);
            }
        }

        public Vector NearestVectorOnLane
        {
            get
            {
                // With no target, the creep's own position stands in as the nearest point on the
                // lane.
                if (TargetWayPoint == null)
                    return Position;

                return Vector.NearestVectorOnLineSegment(LastTargetPoint, TargetWayPoint.Position, Position);
            }
        }

        public Vector LastPositionOnLane { get; set; }
        #endregion
        #endregion

        public BaseLaneCreep()
            : this("DarkMeleeCreep", Vector.Zero, Vector.Zero)
        {
        }

        public BaseLaneCreep(string setName, Vector setPosition)
            : this(setName, setPosition, Vector.Zero)
        {
        }

        #region Possible Member-Overrides
        /// <summary>
        /// To overwrite from derived classes
        /// </summary>
        protected float LaneCreepShadowAlpha = 0.7f;
        /// <summary>
        /// Defaults that derived constructors copy into shadowMaterialAlpha and shadowMaterialSize.
        /// Field initializers run before any constructor body, so both values are already set when
        /// those constructors read them.
        /// </summary>
        protected float LaneCreepShadowSize = 1.785f;
        #endregion

        public BaseLaneCreep(string setName, Vector setPosition, Vector setOrientation)
            : base(setName, setPosition, setOrientation)
        {
            #region Initalize statemachine
            // The AI states use ids 0, 1 and 2 to switch between walking the lane, walking to an
            // enemy and attacking. LaneBot replaces this machine with its own states under the
            // same ids.
            fsm = new StateMachine(this);
            fsm.Add(0, new WalkOnLaneState());
            fsm.Add(1, new WalkToEnemyState());
            fsm.Add(2, new AttackState());
            #endregion

            CollisionGroup = UnitCollisionGroup.LaneMinions;
        }

        public override void Render()
        {
            // A dead creep skips the base rendering and draws only its unit number manager, if it
            // has one.
            if (IsDead)
            {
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

            if (ParentLevel != null && ScalingStatsList != null)
            {
                // Buffs... 
                if (!scalingStatsRecalculatedByGameMode || levelChanged)
                {
                    // This runs on the first update and again only while levelChanged is set. Each
                    // Health and Damage entry is multiplied in place; for example, Health 100 with
                    // MinionHpScaler 1.5 becomes 150. Other stat types are left as they are.
                    foreach (var cl in ScalingStatsList)
                    {
                        // Scale wave creep stats with the following GameModeSettings
                        switch (cl.StatType)
                        {
                            case StatType.Health:
                                cl.Value *=
                                    ParentLevel.GameMode.GameModeSettings.GetStat(GameModeScaleProperties.MinionHpScaler);
                                break;
                            case StatType.Damage:
                                cl.Value *= ParentLevel.GameMode.GameModeSettings.GetStat(
                                        GameModeScaleProperties.MinionDamageScaler);
                                break;
                        }
                    }
                    // Marks the scaling as done so later stat updates do not multiply the values
                    // again.
                    scalingStatsRecalculatedByGameMode = true;
                }
            }
        }
    }
}
