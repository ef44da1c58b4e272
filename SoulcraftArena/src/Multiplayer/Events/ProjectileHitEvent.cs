namespace SoulcraftArena.Multiplayer.Events
{
    using System.IO;

    using Entities.Units;

    using Skills;

    using SoulcraftArenaServerDatatypes;
    using Delta.Utilities.Datatypes;

    /// <summary>
    ///     Projectile hit event.
    /// </summary>
    public class ProjectileHitEvent : BaseNetworkWithIdEvent
    {
        /// <summary>
        ///     The projectile id
        /// </summary>
        private int projectileId;

        /// <summary>
        ///     The skill
        /// </summary>
        private ActiveSkill usedSkill;

        /// <summary>
        ///     The unit.
        /// </summary>
        private BaseUnit hitUnit;

        /// <summary>
        ///     The position
        /// </summary>
        private Vector hitPosition;

        /// <summary>
        ///     The render deactivate delay.
        /// </summary>
        private float renderDeactivateDelay;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectileHitEvent" /> class.
        /// </summary>
        public ProjectileHitEvent() : this(0, null, null, 0, Vector.Zero)
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="ProjectileHitEvent" /> class.
        /// </summary>
        /// <param name="projectileId">
        ///     The projectile id.
        /// </param>
        /// <param name="usedSkill">
        ///     The use skill.
        /// </param>
        /// <param name="hitUnit">
        ///     The hit unit.
        /// </param>
        /// <param name="renderDeactivateDelay">
        ///     The render deactivate delay.
        /// </param>
        /// <param name="hitPosition">
        ///     The hit position.
        /// </param>
        public ProjectileHitEvent(int projectileId, ActiveSkill usedSkill, BaseUnit hitUnit,
          float renderDeactivateDelay, Vector hitPosition)
        {
            this.projectileId = projectileId;
            this.usedSkill = usedSkill;
            this.hitUnit = hitUnit;
            this.renderDeactivateDelay = renderDeactivateDelay;
            this.hitPosition = hitPosition;

            // Execute reads index 0 as the skill and index 1 as the hit unit, so the skill id must
            // be added first.
            if (usedSkill != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(usedSkill);
                this.NetworkIdList.Add(usedSkill.NetworkId);
            }

            if (hitUnit != null)
            {
                MultiplayerSystem.Instance.ObjectManager.Register(hitUnit);
                this.NetworkIdList.Add(hitUnit.NetworkId);
            }
        }

        /// <summary>
        ///     The execute.
        /// </summary>
        public override void Execute()
        {
            // Only clients apply the hit; a missing skill drops the event.
            if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client)
            {
                ActiveSkill skill = this.NetworkIdList.Count > 0
                                        ? MultiplayerSystem.Instance.ObjectManager.Get<ActiveSkill>(
                                            this.NetworkIdList[0])
                                        : null;
                // A hit without a unit passes null to OnHit or to the queued HitProjectile.
                BaseUnit unit = this.NetworkIdList.Count > 1
                                    ? MultiplayerSystem.Instance.ObjectManager.Get<BaseUnit>(this.NetworkIdList[1])
                                    : null;

                if (skill != null)
                {
                    // The position is synced before OnHit so the hit plays at the server's hit
                    // point.
                    if (skill.SpawnedProjectiles.ContainsKey(this.projectileId))
                    {
                        // sync position
                        skill.SpawnedProjectiles[this.projectileId].Position = this.hitPosition;
                        // OnHit returning true means the projectile is finished, and it is removed
                        // so a later hit with the same id finds nothing.
                        if (skill.SpawnedProjectiles[this.projectileId].OnHit(unit, this.renderDeactivateDelay))
                        {
                            // remove projectile
                            skill.SpawnedProjectiles.Remove(this.projectileId);
                        }
                    }
                    else
                    {
                        // it can happen that the event is received faster than the projectile from the server
                        // in that case add the hit to a wait queue to check if it is reached when spawned
                        skill.HitProjectiles.Add(new HitProjectile(this.projectileId, unit, this.hitPosition));
                    }
                }
            }
        }

        /// <summary>
        ///     The write to stream.
        /// </summary>
        /// <param name="writer">
        ///     The writer.
        /// </param>
        /// <param name="mode">
        ///     The mode.
        /// </param>
        public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
        {
            // Field order is projectile id, deactivate delay, then hit position; ReadFromStream
            // must match it.
            base.WriteToStream(writer, mode);
            writer.Write(this.projectileId);
            writer.Write(this.renderDeactivateDelay);
            this.hitPosition.Save(writer);
        }

        /// <summary>
        ///     The read from stream.
        /// </summary>
        /// <param name="reader">
        ///     The reader.
        /// </param>
        /// <param name="mode">
        ///     The mode.
        /// </param>
        public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
        {
            base.ReadFromStream(reader, mode);
            this.projectileId = reader.ReadInt32();
            this.renderDeactivateDelay = reader.ReadSingle();
            this.hitPosition.Load(reader);
        }
    }
}
