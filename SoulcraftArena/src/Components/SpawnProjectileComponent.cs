/*
 * Spawns one projectile from a template when the component activates. Activate checks for a
 * template, a caster in a level and a current skill, skips local spawning of the player's own
 * projectiles on a client unless the server triggered it, and uses the skill's projectile id
 * counter both to name the new projectile and to refuse a second spawn under the same id. The
 * clone is placed above the target position, pointed along the component direction, given its own
 * copy of the component properties, activated and added to the caster's level. The template itself
 * travels through XML as a child node, through the socket stream as a type name plus parameters,
 * and into preload data through a throwaway clone.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Projectiles;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using SoulcraftArena.Skills;
using SoulcraftArenaServerDatatypes;
using System;
using System.IO;

namespace SoulcraftArena.Components
{
    public class SpawnProjectileComponent : BaseComponent
    {
        public BaseProjectile Projectile { get; set; }

        /// <summary>
        /// Declares that spawning is handled by the server.
        /// </summary>
        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get { return ServerSynchronizationMode.HandleByServer; }
        }

        public override void Activate()
        {
            if (Projectile == null) { return; }

            BaseUnit casterUnit = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            ActiveSkill currentSkill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            if (casterUnit == null || casterUnit.ParentLevel == null || currentSkill == null) { return; }

            // On a client, a spawn not triggered by the server is dropped for the player's own
            // character or titan, so those projectiles come only from server activation.
            if (!ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer) &&
                MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                if (casterUnit.IsOwnMultiplayerCharacterOrTitan) { return; }
            }

            // If a projectile is already registered under the current id, this activation has
            // already spawned it and nothing more is done.
            if (currentSkill.SpawnedProjectiles.ContainsKey(currentSkill.CurrentProjectileId)) { return; }

            #region create projectile

            // defines
            BaseProjectile spawnedProjectile = Projectile.Clone();
            // The id is assigned, registered and then incremented, so the next activation uses a
            // fresh key; for example ids 0 and 1 are taken after two spawns.
            spawnedProjectile.ProjectileId = currentSkill.CurrentProjectileId;
            currentSkill.SpawnedProjectiles.Add(currentSkill.CurrentProjectileId, spawnedProjectile);
            currentSkill.CurrentProjectileId += 1;

            // Height above the target is FlyHeight times the fly-height multiplier; a FlyHeight of
            // 2 with a multiplier of 1.5 places the projectile 3 units up.
            spawnedProjectile.Position = ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + Vector.UnitZ * spawnedProjectile.ProjectileProperties.GetValue(ProjectileValueType.FlyHeight, this.ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.ProjectileFlyHeight);
            spawnedProjectile.Direction = ComponentProperties.GetVector(ComponentVectorType.Direction);

            // The projectile gets its own copy of the properties, so later changes on this
            // component do not reach it.
            spawnedProjectile.ComponentProperties = this.ComponentProperties.Clone();

            spawnedProjectile.Activate();

            // add to level
            if (casterUnit != null && casterUnit.ParentLevel != null && spawnedProjectile != null)
            {
                casterUnit.ParentLevel.Add(spawnedProjectile);
            }

            #endregion
        }

        public override void Tick()
        {
        }

        #region XML

        public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
        {
            XmlNode result = base.SaveToXml(parentNode, info);

            if (this.Projectile != null)
            {
                this.Projectile.SaveToXml(result, info);
            }

            return result;
        }

        public override void LoadFromXml(XmlNode node, XmlInfo info)
        {
            base.LoadFromXml(node, info);

            XmlNode projectileNode = node.GetChild("Projectile");

            if (projectileNode != null)
            {
                this.Projectile = info.LoadFromXml<BaseProjectile>(projectileNode);
            }
        }

        #endregion

        #region Socket

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Full)
            {

                // An empty type name marks a missing template; ReadFromStream then creates
                // nothing.
                if (this.Projectile == null)
                {
                    writer.Write("");
                }
                else
                {
                    writer.Write(ObjectHelper.GetTypeName(this.Projectile));

                    this.Projectile.WriteComponentParamsToStream(writer, mode);
                }
            }
        }

        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);

            if (mode == ReadWriteMode.Full)
            {
                string projectileTypeString = reader.ReadString();

                if (!projectileTypeString.Equals(""))
                {
                    // The template is created from the type name written by WriteToStream, and
                    // then its parameters are read.
                    this.Projectile = ObjectHelper.CreateInstance<BaseProjectile>(projectileTypeString);

                    this.Projectile.ReadComponentParamsFromStream(reader, mode);
                }
            }
        }

        #endregion

        #region preload

        public override void GetPreloadData(LowLevelPreloadData data)
        {
            base.GetPreloadData(data);

            if (Projectile != null)
            {
                // A clone with cloned properties collects the preload data, so the template and
                // this component's properties are left untouched.
                BaseProjectile clone = Projectile.Clone();
                clone.ComponentProperties = ComponentProperties.Clone();

                clone.GetPreloadData(data);

                MultiplayerMode mode = MultiplayerSystem.Instance.Mode;
            }
        }

        #endregion

        #region clone

        public override BaseComponent Clone()
        {
            SpawnProjectileComponent result = base.Clone() as SpawnProjectileComponent;

            if (Projectile != null)
            {
                // The template is deep-cloned only when present; otherwise whatever the base Clone
                // left is kept.
                result.Projectile = Projectile.Clone();
            }

            return result;
        }

        #endregion

    }
}
