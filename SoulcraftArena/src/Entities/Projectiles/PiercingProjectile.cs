/*
 * Lets a projectile pass through units, hitting each unit at most once, and stop only when OnHit
 * is called with a null unit. A list owned by each instance remembers the units already struck. A
 * unit hit runs the hit components and keeps the projectile flying. The null-unit call sets the
 * remaining hit time, ends the flight and runs the deactivate and timeout components. On a server,
 * each accepted call also queues a hit event for the clients.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Models;
using Delta.Rendering.Models.Particles;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;

namespace SoulcraftArena.Entities.Projectiles
{
	[Preserve(AllMembers = true)]
	public class PiercingProjectile : BaseProjectile
    {
        #region Fields

        /// <summary>
        /// This holds the units already struck. Only non-null units are ever added, so a null call
        /// always passes the duplicate check.
        /// </summary>
        private List<BaseUnit> hitList;

        #endregion

        #region Constructor

        public PiercingProjectile()
        {
            hitList = new List<BaseUnit>();
        }

        #endregion

        #region Methods

        public override bool OnHit(BaseUnit unit, float renderDeactivateDelay)
        {
            // A unit already in the list returns false with no side effects, so a unit that
            // overlaps the projectile over several ticks runs the hit components only once.
            if (hitList.Contains(unit)) return false;

            //Remove projectile from collection
            ActiveSkill skill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);

            if (skill != null)
            {
                // The projectile leaves the skill's spawned collection only on the stopping call
                // with a null unit; pierced units leave it registered.
                if (unit == null && skill.SpawnedProjectiles.ContainsKey(ProjectileId))
                {
                    skill.SpawnedProjectiles.Remove(ProjectileId);
                }

                // An event is sent for every unit pierced. Once the stopping null hit has been
                // sent, sendHit blocks any further events from this projectile.
                if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server
                    && !sendHit)
                {
                    if (unit == null)
                    {
                        sendHit = true;
                    }

                    MultiplayerSystem.Instance.EventManager.AddSendEvent(
                        new ProjectileHitEvent(ProjectileId, skill, unit, renderDeactivateDelay, Position));
                }
            }

            if (unit != null)
            {
                hitList.Add(unit);
                hitUnit = unit;

                //Execute components on hit
                if (HitComponentList != null)
                {
                    foreach (var component in HitComponentList)
                    {
                        SetComponentData(component, false);
                        component.Activate();
                    }
                }
            }
            else
            {
                //Case projectile hits and deactivates
                remainingHitDuration = ProjectileProperties.GetValue(ProjectileValueType.HitDuration, ComponentProperties)
                                       *ComponentProperties.GetMultiplier(ComponentMultiplierType.ProjectileHitDuration);
                
                // Zeroing the remaining duration ends the flight, and clearing hitUnit ties the
                // following hit phase to no unit.
                remainingDuration = 0f;
                hitUnit = null;

                //Execute deactivate components
                if (ActiveComponentList != null)
                {
                    foreach (var component in ActiveComponentList)
                    {
                        SetComponentData(component, false);
                        component.Deactivate(renderDeactivateDelay);
                    }
                }

                //Execute components on timeout
                if (TimeoutComponentList != null)
                {
                    foreach (var component in TimeoutComponentList)
                    {
                        SetComponentData(component, false);
                        component.Activate();
                    }
                }
            }

            //Only deactivate when hit wall
            return unit == null;
        }

        #endregion
    }
}
