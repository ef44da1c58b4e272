/*
 * Moves a projectile through a level each tick and decides when it ends: on reaching a unit, on
 * leaving ground, or when its duration or distance runs out. Along the way it drives three lists
 * of components through activation, ticking, rendering and deactivation. Activate works out
 * duration, distance and speed from ProjectileProperties and the multipliers in the shared
 * ComponentProperties. Tick then moves the projectile; on the server, in single player or with no
 * current skill it probes the path for units and calls OnHit, while other clients only count down
 * and call OnClientTimeout. Once wasHit is set, Tick hands over to TickHit, which runs the hit or
 * timeout components until the hit duration ends and removes the projectile. Definitions come from
 * XML assets or network streams, and Clone copies the definition but not the runtime state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;
using Delta.Engine;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.Towers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;
using ObjectHelper = SoulcraftArena.Helpers.ObjectHelper;

namespace SoulcraftArena.Entities.Projectiles
{
    /// <summary>
    /// Preserve keeps every member when the Android build trims unused code, including the
    /// parameterless constructor that Clone reaches through Activator.CreateInstance.
    /// </summary>
    [Preserve(AllMembers=true)]
	/// <summary>
	/// Base projectile class.
	/// </summary>
	public class BaseProjectile : BaseEntity, ICloneable<BaseProjectile>
    {
        #region Public properties

        /// <summary>
        /// Node name used by SaveToXml for this entity.
        /// </summary>
        public const string ProjectileKeyword = "Projectile";
        public ProjectileProperties ProjectileProperties { get; set; }
        /// <summary>
        /// Raw values loaded from XML or the network; UpdateProjectileProperties copies them into
        /// ProjectileProperties, which is what the rest of the class reads.
        /// </summary>
        public IList<ProjectileValue> ProjectileValueList { get; set; }
        /// <summary>
        /// Components that run while the projectile is in flight; they are still rendered after a
        /// hit.
        /// </summary>
        public IList<BaseComponent> ActiveComponentList { get; set; }
        /// <summary>
        /// Components used only when OnHit received a unit.
        /// </summary>
        public IList<BaseComponent> HitComponentList { get; set; }
        /// <summary>
        /// Components used when OnHit received null, that is on timeout, end of distance or leaving
        /// the ground.
        /// </summary>
        public IList<BaseComponent> TimeoutComponentList { get; set; }
        /// <summary>
        /// One shared object for every component of this projectile; SetComponentData rewrites its
        /// position, direction and hit unit before each component call.
        /// </summary>
        public ComponentProperties ComponentProperties { get; set; }
        /// <summary>
        /// Filters applied in order to each candidate unit; a unit is hit only if it survives all
        /// of them.
        /// </summary>
        public IList<BaseFilter> FilterList { get; set; }
        /// <summary>
        /// Key of this projectile in the current skill's SpawnedProjectiles and in the hit event
        /// sent to clients.
        /// </summary>
        public Int32 ProjectileId { get; set; }

        #endregion

        #region Protected properties

        /// <summary>
        /// Seconds left before a timeout; only counted down while infiniteDuration is false, and
        /// set to 0 by OnHit.
        /// </summary>
        protected Single remainingDuration;
        /// <summary>
        /// Distance left before the projectile ends; may go negative by the overshoot of the last
        /// tick.
        /// </summary>
        protected Single remainingDistance;
        /// <summary>
        /// Seconds TickHit keeps the hit or timeout components alive before removing the
        /// projectile.
        /// </summary>
        protected Single remainingHitDuration;
        /// <summary>
        /// Once true, Tick stops moving the projectile and only calls TickHit.
        /// </summary>
        protected Boolean wasHit;
        /// <summary>
        /// Unit passed to OnHit; null means the projectile ended without hitting a unit, which
        /// selects the timeout components.
        /// </summary>
        protected BaseUnit hitUnit;
        /// <summary>
        /// True when the Duration value came out as zero or negative and no speed and distance
        /// could replace it.
        /// </summary>
        protected Boolean infiniteDuration;
        protected Boolean infiniteDistance;
        /// <summary>
        /// Guards against sending more than one hit event from the server for this projectile.
        /// </summary>
        protected Boolean sendHit;

        /// <summary>
        /// Set by OnClientTimeout; switches Tick into the countdown that removes a client
        /// projectile.
        /// </summary>
        private Boolean clientTimeout;
        /// <summary>
        /// Seconds left, counted from 4, before a timed-out client projectile is removed.
        /// </summary>
        protected Single remainingClientRemoveDuration;

        #endregion

        #region Contrustors

        /// <summary>
        /// Base projectile constructor.
        /// </summary>
        /// <param name="setCaster">Caster unit</param>
        /// <param name="setPosition">Projectile position</param>
        /// <param name="setDirection">Projectile direction</param>
        public BaseProjectile(BaseUnit setCaster, Vector setPosition, Vector setDirection)
        {
            // Minus one until an id is assigned; Clone does not copy the id, so clones start at
            // minus one as well.
            ProjectileId = -1;
            Position = setPosition;
            Direction = setDirection;
            ProjectileProperties = new ProjectileProperties();
            ComponentProperties = new ComponentProperties();
            FilterList = new List<BaseFilter>();
            
            // The caster lives only in ComponentProperties; Activate reads it for the speed stat
            // and Tick skips it when scanning for units.
            ComponentProperties.SetUnit(ComponentUnitType.Caster, setCaster);
        }

        /// <summary>
        /// Base projectile constructor.
        /// </summary>
        public BaseProjectile()
            : this(null, Vector.Zero, Vector.Zero)
        {
        }

        #endregion

        #region Abstract method implementation

        /// <summary>
        /// Activate projectile.
        /// </summary>
        public virtual void Activate()
        {
            // Clears the unit of a previous hit so SetComponentData passes null to the active
            // components.
            hitUnit = null;

            BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            // Duration and distance are the stored values times their multipliers; for example a
            // Duration of 2 with a multiplier of 1.5 gives 3 seconds.
            remainingDuration = ProjectileProperties.GetValue(ProjectileValueType.Duration, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.Duration);
            remainingDistance = ProjectileProperties.GetValue(ProjectileValueType.Distance, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.Distance);

            // A zero or negative value means no limit of that kind; the steps below try to turn it
            // into a finite one.
            if (remainingDuration <= 0)
            {
                infiniteDuration = true;
            }
            else
            {
                infiniteDuration = false;
            }
            if (remainingDistance <= 0)
            {
                infiniteDistance = true;
            }
            else
            {
                infiniteDistance = false;
            }

            // Velocity includes the speed multiplier, so the derived duration or distance below
            // follows the effective speed.
            float velocity = ProjectileProperties.GetValue(ProjectileValueType.Speed, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.Speed);

            // With both limits finite and no speed, the speed is derived so the distance is
            // covered in exactly the duration: distance 10 and duration 2 store a Speed of 5.
            if (!infiniteDistance && !infiniteDuration)
            {
                if (velocity == 0)
                {

                    ProjectileProperties.SetValue(ProjectileValueType.Speed, remainingDistance / remainingDuration);
                }

            }

            // With only distance finite, duration becomes travel time: distance 12 at velocity 4
            // gives 3 seconds. With velocity 0 the duration stays unlimited.
            if (!infiniteDistance && infiniteDuration)
            {
                if (velocity != 0)
                {
                    infiniteDuration = false;
                    remainingDuration = remainingDistance / velocity;
                }
            }

            // With only duration finite, distance becomes how far the projectile gets: 3 seconds
            // at velocity 4 gives 12. With velocity 0 the distance stays unlimited.
            if (infiniteDistance && !infiniteDuration)
            {
                if (velocity != 0)
                {
                    infiniteDistance = false;
                    remainingDistance = remainingDuration * velocity;
                }
            }

            // Runs after the limits above, so they were worked out from the speed before this
            // stat. The increase is written back into the stored Speed; a base of 10 with a stat
            // of 0.2 becomes 12.
            if (caster != null)
            {
                // Apply increase projectiles speed stat
                float originalSpeed = ProjectileProperties.GetValue(ProjectileValueType.Speed, ComponentProperties);
                ProjectileProperties.SetValue(ProjectileValueType.Speed, originalSpeed + (originalSpeed * caster.StatProperties.GetStat(StatType.ProjectileSpeedIncrease)));
            }

            // Add position history
            this.positionHistory.Add(Position);
            // The first history entry is the starting pose, recorded before any component runs.
            this.orientationHistory.Add(Orientation);

            if (ActiveComponentList != null)
            {
                // Each active component is given the current pose through the shared properties
                // right before it is activated.
                foreach (BaseComponent component in ActiveComponentList)
                {
                    SetComponentData(component, false);
                    component.Activate();
                }
            }
        }

        /// <summary>
        /// Tick projectiles.
        /// </summary>
        public override void Tick()
        {
            // Add position history
            this.positionHistory.Add(Position);
            // History is recorded every tick, including ticks after a hit when the projectile no
            // longer moves.
            this.orientationHistory.Add(Orientation);

            if (wasHit)
            {
                // After a hit the projectile neither moves nor checks collisions; only the hit or
                // timeout phase runs.
                TickHit();
            }
            else
            {
                if (ActiveComponentList != null)
                {
                    foreach (BaseComponent component in ActiveComponentList)
                    {
                        SetComponentData(component, false);
                        component.Tick();
                    }
                }

                // Fly height changes by ZSpeed each tick but never drops below MinFlyHeight: 3
                // with ZSpeed -0.5 becomes 2.5, and so on until it rests at the minimum.
                float forgeHeight = ProjectileProperties.GetValue(ProjectileValueType.FlyHeight, ComponentProperties);
                forgeHeight += ProjectileProperties.GetValue(ProjectileValueType.ZSpeed, ComponentProperties);
                forgeHeight = MathHelper.Max(forgeHeight, ProjectileProperties.GetValue(ProjectileValueType.MinFlyHeight, ComponentProperties));
                ProjectileProperties.SetValue(ProjectileValueType.FlyHeight, forgeHeight);

                // Distance for this tick is speed times multiplier times tick length.
                float move = ProjectileProperties.GetValue(ProjectileValueType.Speed, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.Speed) * Time.TickDelta;

                // Once the tick overshoots the remaining distance, move is cut back so the
                // projectile stops at the end: remaining 0.3 and move 0.5 give remaining -0.2 and
                // move 0.3.
                if (!infiniteDistance)
                {
                    remainingDistance -= move;

                    if (remainingDistance < 0)
                    {
                        move += remainingDistance;
                    }
                }

                // Points to test for units this tick; the first entry is the new position.
                List<Vector> hitRoute = new List<Vector>();

                Position = Position + Direction * move;
                hitRoute.Add(Position);
                float hitRadius = ProjectileProperties.GetValue(ProjectileValueType.HitRadius, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.ProjectileHitRadius);

                ActiveSkill currentSkill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);

                // Collisions and timeouts are decided here on the server, in single player, or for
                // a projectile with no current skill. Other clients wait for the hit event and
                // only run their own timeout.
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server || MultiplayerMode.Single == MultiplayerSystem.Instance.Mode || currentSkill == null)
                {
                    // NOTE: Check projectile hit only on server-side or client-side if no multiplayer (in case of using client projectile that was spawned by server as a purely visual effect) or is not spawned!

                    if (hitRadius > 0 && move > hitRadius + hitRadius)
                    {
                        // When a tick covers more than one hit diameter, extra probe points are
                        // placed back along the path one diameter apart so no unit is skipped. For
                        // a move of 5 and a radius of 1, the count is 2 and the points lie 2 and 4
                        // behind the new position.
                        int totalTickCount = (int)(move / (hitRadius + hitRadius));

                        for (int index = 1; index < totalTickCount + 1; index++)
                        {
                            hitRoute.Add(Position - (Direction * ((hitRadius + hitRadius) * index)));
                        }
                    }

                    BaseUnit caster = ComponentProperties.GetUnit(ComponentUnitType.Caster);

                    // Check collisions with units
                    if (ParentLevel != null)
                    {
                        // Casts straight down from the new position to find the ground under the
                        // projectile.
                        Ray ray = new Ray(Position, -Vector.UnitZ);
                        Boolean hit;
                        Vector intersection_point;
                        Vector intersection_normal;
                        if (hit = ParentLevel.RayGroundCast(ray, out intersection_point, out intersection_normal))
                        {
                            // Keeps the projectile at FlyHeight above the ground; the probe points
                            // added above keep their heights from before this snap.
                            Position = intersection_point + (Vector.UnitZ * ProjectileProperties.GetValue(ProjectileValueType.FlyHeight, ComponentProperties));
                        }
                        else if (!(ComponentProperties.GetUnit(ComponentUnitType.Caster) is Tower))
                        {
                            // No ground below ends the projectile as a timeout, except for
                            // projectiles cast by a Tower.
                            wasHit = OnHit(null, Time.TickDelta * 2);
                        }

                        if (hitRadius > 0)
                        {
                            // Probes run from the point furthest back to the new position and stop
                            // at the first hit, so the earliest unit along the path is taken.
                            for (int index = hitRoute.Count - 1; index >= 0 && !wasHit; index--)
                            {
                                // Points further back get a shorter delay before the flight
                                // components stop rendering. With three points and a tick of 0.1:
                                // index 2 gives (0.1 - 0.0667) * 2, about 0.067; index 0 gives
                                // 0.2.
                                float hitOffset = (float)index / (float)hitRoute.Count;
                                float renderDeactivate = (Time.TickDelta - (Time.TickDelta * hitOffset)) * 2;

                                ParentLevel.ForEachEntity2D((BaseEntity entity) =>
                                { 
                                    BaseUnit unit = entity as BaseUnit;
                                    if (unit != null && unit != caster && !unit.IsDead && unit.IsSolid)
                                    {
                                        // Each candidate unit goes through the filter chain as a
                                        // one-element list; a filter can drop it, for example an
                                        // ally under the default team filter.
                                        IList<BaseUnit> filterList = new List<BaseUnit>();
                                        filterList.Add(unit);

                                        foreach (BaseFilter filter in FilterList)
                                        {
                                            filter.ComponentProperties = ComponentProperties;
                                            filterList = filter.Filter(filterList);
                                        }

                                        if (filterList.Count > 0)
                                        {
                                            wasHit = OnHit(filterList[0], renderDeactivate);
                                            // Returning false stops the entity scan once OnHit
                                            // reports a hit. The outer loop over probe points
                                            // then stops as well.
                                            return !wasHit;
                                        }
                                    }
                                    // Units that are not solid, are dead, are the caster or are
                                    // filtered out let the scan continue.
                                    return true;

                                }, hitRoute[index], hitRadius);
                            }
                        }
                    }

                    // Timeout checks are skipped after a hit in this same tick, so the hit is not
                    // turned into a timeout.
                    if (!infiniteDuration && !wasHit)
                    {
                        // Duration is only counted down while no hit has happened, so a projectile
                        // hit this tick keeps its hit.
                        remainingDuration -= Time.TickDelta;

                        if (remainingDuration <= 0)
                        {
                            wasHit = OnHit(null, Time.TickDelta * 2);
                        }
                    }

                    if (!infiniteDistance && !wasHit)
                    {
                        // The distance check uses the value already reduced by this tick's move.
                        if (remainingDistance <= 0)
                        {
                            wasHit = OnHit(null, Time.TickDelta * 2);
                        }
                    }
                }
                else if (clientTimeout)
                {
                    // NOTE: Client-side - remove projectile if is timed out or did hit!
                    remainingClientRemoveDuration -= Time.TickDelta;
                    // After the countdown the client takes the projectile out of the skill's
                    // registry and the level itself, since no hit phase runs for it.
                    if(remainingClientRemoveDuration <= 0)
                    {
                        // On this client branch, currentSkill is never null, because a null
                        // skill takes the server/hit branch above.
                        if (currentSkill.SpawnedProjectiles.ContainsKey(ProjectileId))
                        {
                            currentSkill.SpawnedProjectiles.Remove(ProjectileId);
                        }

                        DeactivateRender();

                        if (ParentLevel != null)
                        {
                            ParentLevel.Remove(this);
                        }
                    }
                }
                else
                {
                    // NOTE: Client-side - some of these checks are redundant, but better to read (and easier debug this way)

                    if (!infiniteDuration)
                    {
                        // Both checks can fire in the same tick; each call to OnClientTimeout
                        // restarts the countdown at 4 seconds.
                        remainingDuration -= Time.TickDelta;

                        if (remainingDuration <= 0)
                        {
                            OnClientTimeout();
                        }
                    }

                    if (!infiniteDistance)
                    {
                        if (remainingDistance <= 0)
                        {
                            OnClientTimeout();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stops rendering for every component list, whatever state the projectile is in; used on
        /// client removal.
        /// </summary>
        public void DeactivateRender()
        {
            if (ActiveComponentList != null)
            {
                foreach (BaseComponent component in ActiveComponentList)
                {
                    component.DeactivateRender();
                }
            }

            if (HitComponentList != null)
            {
                foreach (BaseComponent component in HitComponentList)
                {
                    component.DeactivateRender();
                }
            }

            if (TimeoutComponentList != null)
            {
                foreach (BaseComponent component in TimeoutComponentList)
                {
                    component.DeactivateRender();
                }
            }
        }

        /// <summary>
        /// Tick projectile after hit.
        /// </summary>
        private void TickHit()
        {
            // Only one of the hit or timeout lists is ticked, chosen by whether OnHit received a
            // unit.
            if (hitUnit != null)
            {
                if (HitComponentList != null)
                {
                    foreach (BaseComponent component in HitComponentList)
                    {
                        SetComponentData(component, false);
                        component.Tick();
                    }
                }
            }
            else
            {
                if (TimeoutComponentList != null)
                {
                    foreach (BaseComponent component in TimeoutComponentList)
                    {
                        SetComponentData(component, false);
                        component.Tick();
                    }
                }
            }

            // Counts down the value OnHit set from HitDuration; a zero or negative HitDuration
            // ends the hit phase on the first TickHit.
            remainingHitDuration -= Time.TickDelta;

            if (remainingHitDuration <= 0.0f)
            {
                // Without a level, render deactivation and removal are skipped but the components
                // below are still deactivated.
                if (ParentLevel != null)
                {
                    if (wasHit)
                    {
                        if (hitUnit != null)
                        {
                            if (HitComponentList != null)
                            {
                                foreach (BaseComponent component in HitComponentList)
                                {
                                    component.DeactivateRender();
                                }
                            }
                        }
                        else
                        {
                            if (TimeoutComponentList != null)
                            {
                                foreach (BaseComponent component in TimeoutComponentList)
                                {
                                    component.DeactivateRender();
                                }
                            }
                        }
                    }

                    if (ActiveComponentList != null)
                    {
                        foreach (BaseComponent component in ActiveComponentList)
                        {
                            component.DeactivateRender();
                        }
                    }

                    // Render is stopped for every list before the projectile leaves the level.
                    ParentLevel.Remove(this);
                }

                // Deactivates the same list that TickHit ticked above.
                if (hitUnit != null)
                {
                    if (HitComponentList != null)
                    {
                        foreach (BaseComponent component in HitComponentList)
                        {
                            component.Deactivate();
                        }
                    }
                }
                else
                {
                    if (TimeoutComponentList != null)
                    {
                        foreach (BaseComponent component in TimeoutComponentList)
                        {
                            component.Deactivate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// In case of client-side timeout - deactivate
        /// </summary>
        public void OnClientTimeout()
        {
            // Client-side end of flight: starts the 4 second countdown Tick uses to remove the
            // projectile.
            clientTimeout = true;
            remainingClientRemoveDuration = 4.00f;

            if (ActiveComponentList != null)
            {
                foreach (BaseComponent component in ActiveComponentList)
                {
                    SetComponentData(component, false);
                    // Active components are stopped with no render delay, unlike OnHit, which
                    // passes a delay.
                    component.Deactivate();
                }
            }
        }
        
        /// <summary>
        /// On hit.
        /// </summary>
        /// <param name="unit">Hit unit, otherwise null</param>
        public virtual Boolean OnHit(BaseUnit unit, float renderDeactivateDelay)
        {
            // Removes the projectile from the skill's registry so it is not treated as live any
            // more.
            ActiveSkill currentSkill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            if (currentSkill != null)
            {
                if (currentSkill.SpawnedProjectiles.ContainsKey(ProjectileId))
                {
                    currentSkill.SpawnedProjectiles.Remove(ProjectileId);
                }

                // Only the server sends the hit, and only once, with the unit, the render delay
                // and the position clients need to reproduce it.
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && !sendHit)
                {
                    sendHit = true;
                    MultiplayerSystem.Instance.EventManager.AddSendEvent(new ProjectileHitEvent(ProjectileId, currentSkill, unit, renderDeactivateDelay, Position));
                }
            }

            remainingHitDuration = ProjectileProperties.GetValue(ProjectileValueType.HitDuration, ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.ProjectileHitDuration);
            // Zeroes the flight duration so later duration checks see it as used up.
            remainingDuration = 0;
            // Set before SetComponentData below so hit components see the unit as HitByProjectile.
            hitUnit = unit;

            if (unit != null)
            {
                if (HitComponentList != null)
                {
                    foreach (BaseComponent component in HitComponentList)
                    {
                        SetComponentData(component, false);
                        component.Activate();
                    }
                }
            }
            else
            {
                if (TimeoutComponentList != null)
                {
                    foreach (BaseComponent component in TimeoutComponentList)
                    {
                        SetComponentData(component, false);
                        component.Activate();
                    }
                }
            }

            if (ActiveComponentList != null)
            {
                foreach (BaseComponent component in ActiveComponentList)
                {
                    SetComponentData(component, false);
                    // Flight components stop after the given delay, so they can finish rendering
                    // up to the point of impact.
                    component.Deactivate(renderDeactivateDelay);
                }
            }

            // Callers store this result in wasHit; an override that returns false keeps the
            // projectile flying and lets the unit scan go on.
            return true;
        }

        /// <summary>
        /// Retrieves a copy of the current object.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public virtual BaseProjectile Clone()
        {
            // Creates the copy through the parameterless constructor, so it starts with empty
            // ComponentProperties (no caster), an empty filter list and ProjectileId -1.
            BaseProjectile projectile = (BaseProjectile)Activator.CreateInstance(GetType());
            projectile.Position = this.Position;
            projectile.Direction = this.Direction;
            // Definition data is deep-copied item by item; runtime state such as remaining
            // duration, distance and hit flags is not copied.
            projectile.ProjectileProperties = ProjectileProperties.Clone();

            if (ProjectileValueList != null)
            {
                projectile.ProjectileValueList = new List<ProjectileValue>();

                foreach (ProjectileValue value in ProjectileValueList)
                {
                    projectile.ProjectileValueList.Add(value.Clone());
                }
            }

            if (ActiveComponentList != null)
            {
                projectile.ActiveComponentList = new List<BaseComponent>();

                foreach (BaseComponent component in ActiveComponentList)
                {
                    projectile.ActiveComponentList.Add(component.Clone());
                }
            }

            if (HitComponentList != null)
            {
                projectile.HitComponentList = new List<BaseComponent>();

                foreach (BaseComponent component in HitComponentList)
                {
                    projectile.HitComponentList.Add(component.Clone());
                }
            }

            if (TimeoutComponentList != null)
            {
                projectile.TimeoutComponentList = new List<BaseComponent>();

                foreach (BaseComponent component in TimeoutComponentList)
                {
                    projectile.TimeoutComponentList.Add(component.Clone());
                }
            }

            // FilterList is read without a null check; the constructor, LoadFromXml and
            // ReadComponentParamsFromStream all assign it.
            foreach (BaseFilter filter in FilterList)
            {
                BaseFilter clone_filter = filter.Clone();
                projectile.FilterList.Add(clone_filter);
            }

            return projectile;
        }

        /// <summary>
        /// Saves an object to the specified XML parent node
        /// </summary>
        /// <param name="parentNode">Parent node</param>
        /// <param name="info">XML info</param>
        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            // Base properties are always written; the lists below are written only when saving an
            // asset.
            XmlNode projectileNode = info.SaveToXml(parentNode, ProjectileKeyword, this);

            // Lists that are null are left out and come back as whatever ListFromXml returns for a
            // missing node.
            if (info.Mode == LoadSaveMode.Asset)
            {
                if (ProjectileValueList != null)
                {
                    info.ListToXml(projectileNode, "ProjectileValueList", ProjectileValueList);
                }

                if (ActiveComponentList != null)
                {
                    info.ListToXml(projectileNode, "ActiveComponentList", ActiveComponentList);
                }

                if (HitComponentList != null)
                {
                    info.ListToXml(projectileNode, "HitComponentList", HitComponentList);
                }

                if (TimeoutComponentList != null)
                {
                    info.ListToXml(projectileNode, "TimeoutComponentList", TimeoutComponentList);
                }

                if (FilterList != null)
                {
					info.ListToXml(projectileNode, "FilterList", FilterList);
                }
            }

            return projectileNode;
        }

        /// <summary>
        /// Loads the object properties from a XML tree node
        /// </summary>
        /// <param name="node">Node</param>
        /// <param name="info">XML info</param>
        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            if (info.Mode == LoadSaveMode.Asset)
            {
                // The raw values are applied at once so ProjectileProperties matches the loaded
                // asset.
                ProjectileValueList = info.ListFromXml<ProjectileValue>(node, "ProjectileValueList");

                if (ProjectileValueList != null)
                {
                    UpdateProjectileProperties();
                }

                ActiveComponentList = info.ListFromXml<BaseComponent>(node, "ActiveComponentList");
                HitComponentList = info.ListFromXml<BaseComponent>(node, "HitComponentList");
                TimeoutComponentList = info.ListFromXml<BaseComponent>(node, "TimeoutComponentList");
				FilterList = info.ListFromXml<BaseFilter>(node, "FilterList");

				// A projectile with no filters gets a team filter that keeps enemies and drops
				// allies, so it does not hit its own side.
				if (FilterList.Count == 0)
				{
					TeamFilter filter = new TeamFilter();
					filter.KeepAllies.Value = false;
                    filter.KeepEnemies.Value = true;
					FilterList.Add(filter);
				}
            }
        }

        /// <summary>
        /// Retrieves preload data.
        /// </summary>
        /// <param name="data">LowLevelPreloadData object to add the data to.</param>
        public override void GetPreloadData(LowLevelPreloadData data)
        {
            if (ActiveComponentList != null)
            {
                foreach (BaseComponent component in ActiveComponentList)
                {
                    // Each component gets the shared properties before it reports what must be
                    // preloaded.
                    component.ComponentProperties = ComponentProperties;
                    component.GetPreloadData(data);
                }
            }

            if (HitComponentList != null)
            {
                foreach (BaseComponent component in HitComponentList)
                {
                    component.ComponentProperties = ComponentProperties;
                    component.GetPreloadData(data);
                }
            }

            if (TimeoutComponentList != null)
            {
                foreach (BaseComponent component in TimeoutComponentList)
                {
                    component.ComponentProperties = ComponentProperties;
                    component.GetPreloadData(data);
                }
            }
        }

        private void UpdateProjectileProperties()
        {
            foreach (ProjectileValue value in ProjectileValueList)
            {
                // Values are applied in list order, so a later entry of the same type replaces an
                // earlier one.
                ProjectileProperties.SetValue(value.Type, value.Value);
            }
        }

        #endregion

        #region Projectile behaviour code

        /// <summary>
        /// Set data used for components.
        /// </summary>
        /// <param name="component">Component</param>
        /// <param name="interpolate">Interpolate</param>
        protected void SetComponentData(BaseComponent component, Boolean interpolate)
        {
            // Every component gets the same shared object, so these values must be written right
            // before each component call; otherwise a component would read the pose or hit unit
            // left by another call.
            component.ComponentProperties = ComponentProperties;
            component.ForceHandleChildComponents = true;
            ComponentProperties.SetVector(ComponentVectorType.TargetPosition, Position);
            ComponentProperties.SetVector(ComponentVectorType.Direction, Direction);
            ComponentProperties.SetUnit(ComponentUnitType.HitByProjectile, hitUnit);

            // Only Render asks for interpolated values; every other caller sets the interpolated
            // slots to the plain position and direction.
            if (interpolate)
            {
                ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, PositionInterpolated);
                ComponentProperties.SetVector(ComponentVectorType.DirectionInterpolated, DirectionInterpolated);
            }
            else
            {
                ComponentProperties.SetVector(ComponentVectorType.TargetPositionInterpolated, Position);
                ComponentProperties.SetVector(ComponentVectorType.DirectionInterpolated, Direction);
            }
        }

        /// <summary>
        /// Render
        /// </summary>
        public override void Render()
        {
            // After a hit, the hit or timeout components are rendered first, chosen by whether a
            // unit was hit.
            if (wasHit)
            {
                if (hitUnit != null)
                {
                    if (HitComponentList != null)
                    {
                        foreach (BaseComponent component in HitComponentList)
                        {
                            SetComponentData(component, false);
                            component.Render();
                        }
                    }
                }
                else
                {
                    if (TimeoutComponentList != null)
                    {
                        foreach (BaseComponent component in TimeoutComponentList)
                        {
                            SetComponentData(component, false);
                            component.Render();
                        }
                    }
                }
            }

            // Flight components are rendered every frame, also after a hit, using interpolated
            // pose for smooth motion.
            if (ActiveComponentList != null)
            {
                foreach (BaseComponent component in ActiveComponentList)
                {
                    SetComponentData(component, true);
                    component.Render();
                }
            }
        }

        
        /// <summary>
        /// Write projectile component params to binary stream
        /// </summary>
        /// <param name="writer">Binary Writer</param>
        /// <param name="mode">Read / Write mode</param>
        public void WriteComponentParamsToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Writes only in network mode, in a fixed order: values, active, hit and timeout
            // components, then filters. ReadComponentParamsFromStream reads them in the same
            // order.
            if (mode == ReadWriteMode.Net)
            {
                ObjectHelper.ListToStream(writer, mode, ProjectileValueList);
                ObjectHelper.ListToStream(writer, mode, ActiveComponentList);
                ObjectHelper.ListToStream(writer, mode, HitComponentList);
                ObjectHelper.ListToStream(writer, mode, TimeoutComponentList);
                ObjectHelper.ListToStream(writer, mode, FilterList);
            }
        }
        
        /// <summary>
        /// Read projectile component params from binary stream
        /// </summary>
        /// <param name="reader">Binary Reader</param>
        /// <param name="mode">Read / Write mode</param>
        public void ReadComponentParamsFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            // Must read in exactly the order WriteComponentParamsToStream writes, or every later
            // list is read from the wrong place.
            if (mode == ReadWriteMode.Net)
            {
                ProjectileValueList = ObjectHelper.ListFromStream<ProjectileValue>(reader, mode);
                if (ProjectileValueList != null)
                {
                    UpdateProjectileProperties();
                }

                ActiveComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
                HitComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
                TimeoutComponentList = ObjectHelper.ListFromStream<BaseComponent>(reader, mode);
				FilterList = ObjectHelper.ListFromStream<BaseFilter>(reader, mode);

				// Same default team filter as in LoadFromXml, so a projectile received over the
				// network also targets only enemies.
				if (FilterList.Count == 0)
				{
					TeamFilter filter = new TeamFilter();
					filter.KeepAllies.Value = false;
                    filter.KeepEnemies.Value = true;
					FilterList.Add(filter);
				}
            }
        }

        #endregion
    }
}
