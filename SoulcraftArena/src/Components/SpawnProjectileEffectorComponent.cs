/*
 * Spawns a projectile from a template like a single spawn component, but first passes it through a
 * chain of effectors that may change or replace the list of projectiles. Activate applies the same
 * guards and id bookkeeping, builds a one-element list, feeds it through each effector in order
 * with this component's properties, then activates every resulting projectile and adds it to the
 * caster's level. The template and effector list travel through XML, the socket stream in Full
 * mode, Clone and preload.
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
using System.Collections.Generic;
using System.IO;

namespace SoulcraftArena.Components
{
    public class SpawnProjectileEffectorComponent : BaseComponent
    {
        private const string EffectorListKeyword = "EffectorList";

        public BaseProjectile Projectile { get; set; }

        public override ServerSynchronizationMode ServerSynchronizationMode
        {
            get { return ServerSynchronizationMode.HandleByServer; }
        }

        /// <summary>
        /// Ordered chain applied in Activate; each effector receives the list returned by the one
        /// before it.
        /// </summary>
        public IList<BaseProjectileEffector> EffectorList { get; set; }

        public SpawnProjectileEffectorComponent()
        {
            EffectorList = new List<BaseProjectileEffector>();
        }

        public override void Activate()
        {
            if (Projectile == null) { return; }

            BaseUnit casterUnit = ComponentProperties.GetUnit(ComponentUnitType.Caster);
            ActiveSkill currentSkill = ComponentProperties.GetSkill(ComponentSkillType.CurrentSkill);
            if (casterUnit == null || casterUnit.ParentLevel == null || currentSkill == null) { return; }

            // On a client, a spawn not triggered by the server is dropped for the player's own
            // character or titan.
            if (!ComponentProperties.GetBoolean(ComponentBooleanType.IsActiveByServer) &&
                MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                if (casterUnit.IsOwnMultiplayerCharacterOrTitan) { return; }
            }

            // Refuses a second spawn under an id already registered for this skill.
            if (currentSkill.SpawnedProjectiles.ContainsKey(currentSkill.CurrentProjectileId)) { return; }

            #region create projectiles

            // defines
            BaseProjectile spawnedProjectile = Projectile.Clone();
            // Only the clone made here gets an id and is entered in SpawnedProjectiles by this
            // method; projectiles produced by effectors are not registered here.
            spawnedProjectile.ProjectileId = currentSkill.CurrentProjectileId;
            currentSkill.SpawnedProjectiles.Add(currentSkill.CurrentProjectileId, spawnedProjectile);
            currentSkill.CurrentProjectileId += 1;

            // Height above the target is FlyHeight times the fly-height multiplier, for example 2
            // times 1.5 gives 3.
            spawnedProjectile.Position = ComponentProperties.GetVector(ComponentVectorType.TargetPosition) + Vector.UnitZ * spawnedProjectile.ProjectileProperties.GetValue(ProjectileValueType.FlyHeight, this.ComponentProperties) * ComponentProperties.GetMultiplier(ComponentMultiplierType.ProjectileFlyHeight);
            spawnedProjectile.Direction = ComponentProperties.GetVector(ComponentVectorType.Direction);

            spawnedProjectile.ComponentProperties = this.ComponentProperties.Clone();

            IList<BaseProjectile> spawnedProjectileList = new List<BaseProjectile>();
            spawnedProjectileList.Add(spawnedProjectile);
            foreach (BaseProjectileEffector effector in EffectorList)
            {
                // Effectors receive this component's properties themselves, not a copy, unlike the
                // spawned projectile.
                effector.ComponentProperties = this.ComponentProperties;
                // The returned list replaces the current one, so an effector can add, remove or
                // replace projectiles before the next effector runs.
                spawnedProjectileList = effector.Effect(spawnedProjectileList);
            }

            // Projectiles are activated before being added to the level, in list order.
            foreach (BaseProjectile bp in spawnedProjectileList)
            {
                bp.Activate();
                if (casterUnit != null && casterUnit.ParentLevel != null && bp != null)
                {
                    casterUnit.ParentLevel.Add(bp);
                }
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

            if (EffectorList != null)
            {
                // The effectors are stored as a list under the EffectorList keyword, next to the
                // projectile child node.
                info.ListToXml<BaseProjectileEffector>(result, EffectorListKeyword, EffectorList);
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

            // The effector list is replaced by whatever is read from XML under that keyword.
            EffectorList = info.ListFromXml<BaseProjectileEffector>(node, EffectorListKeyword);
        }

        #endregion

        #region Socket

        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            base.WriteToStream(writer, mode);

            if (mode == ReadWriteMode.Full)
            {

                // The effector list is written only when a template exists, and ReadFromStream
                // reads it only in that case, so the stream stays aligned.
                if (this.Projectile == null)
                {
                    writer.Write("");
                }
                else
                {
                    writer.Write(ObjectHelper.GetTypeName(this.Projectile));

                    this.Projectile.WriteComponentParamsToStream(writer, mode);

                    ObjectHelper.ListToStream<BaseProjectileEffector>(writer, mode, EffectorList);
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
                    this.Projectile = ObjectHelper.CreateInstance<BaseProjectile>(projectileTypeString);

                    this.Projectile.ReadComponentParamsFromStream(reader, mode);

                    // The effector list is replaced only when a template type name was read.
                    EffectorList = ObjectHelper.ListFromStream<BaseProjectileEffector>(reader, mode);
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
                // the component's properties stay unchanged; effectors are not asked for preload
                // data.
                BaseProjectile clone = Projectile.Clone();
                clone.ComponentProperties = ComponentProperties.Clone();
                
                clone.GetPreloadData(data);
            }
        }

        #endregion

        #region clone

        public override BaseComponent Clone()
        {
            SpawnProjectileEffectorComponent result = base.Clone() as SpawnProjectileEffectorComponent;

            if (Projectile != null)
            {
                result.Projectile = Projectile.Clone();
            }

            // Each effector is cloned and appended to the result's list, so the two components do
            // not share effector objects.
            foreach (BaseProjectileEffector effector in EffectorList)
            {
                BaseProjectileEffector newEffector = effector.Clone();
                result.EffectorList.Add(newEffector);
            }

            return result;
        }

        #endregion

    }
}
