using SoulcraftArena.Effects;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Helpers;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Events;
using System;
using System.Linq;
using Android.Runtime;
using Delta.Engine;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Effects;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Entities.Environment.LifeTimeEntities
{
  /// <summary>
  /// laser entities
  /// they are used to spawn actual laser effects.
  /// </summary>
  [Preserve(AllMembers = true)]
  public class LaserEntity : RectangleExtendingDamageEntity
  {
    #region Constants

    private const string LaserTargetBeamEffectName = "EgyptLaserTarget";
    private const string LaserBeamEffectName = "EgyptLaserBeam";
    private const string LaserSoundName = "EgyptBossLaserBeam";

    /// <summary>
    /// damage we do per level
    /// </summary>
    private const int BaseDamage = 60;

    #endregion

    /// <summary>
    /// default laser rotation
    /// we use this to revert back to default rotation.
    /// </summary>
    private float defaultRotation;

    /// <summary>
    /// indicates whether we are firing
    /// an dhave targeted an enemy
    /// </summary>
    private bool firing;

    /// <summary>
    /// amount of time spent while firing
    /// </summary>
    private float firingTime;

    /// <summary>
    /// the target effect
    /// </summary>
    EditorEffect targetEffect;

    private EffectEntity linkedChargeEffectEntity;

    /// <summary>
    /// indicates whether we need to wait again, after switching the entity back on
    /// </summary>
    private bool needsWarmup;

    public override Vector Position
    {
      get
      {
        return base.Position;
      }
      set
      {
        base.Position = value;
        // The collision rectangles follow every move and rotation, including the temporary aim
        // rotation set in FireLaser.
        this.UpdateCollisionRectangle();
        this.UpdateCollisionRectangleFull();
      }
    }

    public override Vector Orientation
    {
      get
      {
        return base.Orientation;
      }
      set
      {
        base.Orientation = value;
        this.UpdateCollisionRectangle();
        this.UpdateCollisionRectangleFull();
      }
    }

    /// <summary>
    /// indicates whether the laser entity is active
    /// </summary>
    public override bool IsActive
    {
      get
      {
        return base.IsActive;
      }

      set
      {
        base.IsActive = value;

        // Each time the laser is switched on, it waits a random 2 to 4 seconds before its first
        // targeting.
        if (value)
        {
          this.needsWarmup = true;
          this.warmupTime = 2f + RandomHelper.RandomFloat() * 2f;
        }
      }
    }

    /// <summary>
    /// default contructor
    /// </summary>
    public LaserEntity()
      : this(null, Vector.Zero, new Size(1f, 10f), Vector.Zero, new Damage(LaserEntity.BaseDamage, new ArmorModifiers(1.0f), DamageType.Magical))
    {

    }

    private float targetRange = 45f;

    private float chargeDuration = 2f;

    private float warmupTime = 2f;

    /// <summary>
    /// default contructor
    /// </summary>
    public LaserEntity(BaseUnit setCaster, Vector setPosition, Size initialSize, Vector orientation, Damage setDamage)
      : base(setCaster, setPosition, initialSize, Size.Zero, 0f, orientation, -1f, setDamage, 0f)
    {
      this.IsManualEntity = true;
      this.needsWarmup = true;
    }

    /// <summary>
    /// network sync
    /// we had to spawn the local effect before spawning the entity because it relies on an effect reference
    /// </summary>
    /// <param name="newCaster"></param>
    public void SetCaster(BaseUnit newCaster)
    {
      this.Caster = newCaster;
    }

    /// <summary>
    /// fire the laser at the specified zRotation
    /// </summary>
    /// <param name="zRotation"></param>
    public void FireLaser(float zRotation, bool direct)
    {
      // While a shot is under way, only direct (queued) calls can restart it.
      if (this.firing && !direct)
      {
        return;
      }

      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !direct)
      {
        // client mode, and no direct usage (not from queue)
        // so only finish animation, do not use the server class per se
        return;
      }

      // server mode, forward event to clients!
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && !direct)
      {
        MultiplayerSystem.Instance.EventManager.AddSendEvent(new ShootLaserEvent(this, zRotation));
      }

      // start default rotation
      if (!this.firing)
      {
        this.defaultRotation = this.Orientation.Z;
      }

      // set oriented rotation
      this.Orientation = new Vector(0f, 0f, zRotation);

      if (this.Caster == null && this.ParentLevel != null)
      {
        this.Caster = this.ParentLevel.EnvironmentUnit;
      }

      // The damage is rescaled from BaseDamage by the caster's level on each shot. This line needs
      // a caster, which is the reason for the fallback just above it.
      this.Damage = new Damage(UnitHelper.GetValueForLevel(LaserEntity.BaseDamage, this.Caster.Level, true, true), this.Damage.ArmorModifiers, this.Damage.DamageType);

      if (this.linkedChargeEffectEntity == null)
      {
        // The charge effect is linked by naming convention: an EffectEntity named "Charge"
        // followed by this entity's name. Returning false stops the search at the first match.
        this.ParentLevel.ForEachEntity(delegate(BaseEntity entity)
        {
          EffectEntity effectEntity = entity as EffectEntity;
          if (effectEntity != null)
          {
            if (effectEntity.Name.Equals("Charge" + this.Name))
            {
              this.linkedChargeEffectEntity = effectEntity;
              return false;
            }
          }
          return true;
        });
      }

      if (this.linkedChargeEffectEntity != null && !linkedChargeEffectEntity.IsActive)
      {
        this.linkedChargeEffectEntity.IsActive = true;
      }

      // reset attack time
      this.firingTime = 0f;
      this.firing = true;
    }

    /// <summary>
    /// tick
    /// </summary>
    public override void Tick()
    {
      if (this.ParentLevel.IsFreezed)
      {
        return;
      }

      // other rendering if firing...
      if (firing)
      {
        this.firingTime += Time.TickDelta;

        // wait a while
        if (this.needsWarmup && this.firingTime < this.warmupTime)
        {
          return;
        }

        if (this.needsWarmup)
        {
          this.needsWarmup = false;
          // we start the updates after the warmup, so revert back by the warmup time
          this.firingTime -= this.warmupTime;
        }

        // start targeting - while charging
        if (this.targetEffect == null)
        {
          this.targetEffect = Effects.EditorEffect.Activate(LaserEntity.LaserTargetBeamEffectName, this.Position);
          if (this.targetEffect != null)
          {
            this.targetEffect.Effect.Rotation = -this.Orientation;
          }
        }

        // time to fire!
        if (this.firingTime >= chargeDuration)
        {
          if (this.targetEffect != null)
          {
            this.targetEffect.Deactivate();
          }
          this.targetEffect = null;

          // The charge effect is switched off only when the laser itself was switched off during
          // the shot; an active laser keeps it running.
          if (!this.IsActive && linkedChargeEffectEntity != null && linkedChargeEffectEntity.IsActive)
          {
            this.linkedChargeEffectEntity.IsActive = false;
          }

          this.firing = false;

          // The base tick applies the rectangle damage, so it runs only on the firing tick and
          // only when there is a caster.
          if (this.Caster != null)
          {
            // perform attack immediately
            base.Tick();
          }

          // play firing effect
          Effects.EditorEffect rayEffect = Effects.EditorEffect.Activate(LaserEntity.LaserBeamEffectName, this.Position);
          if (rayEffect != null)
          {
            rayEffect.Effect.Rotation = -this.Orientation;
          }

          // reset rotation
          this.Orientation = new Vector(0f, 0f, this.defaultRotation);

          if (this.ParentLevel != null && MultiplayerSystem.Instance.OwnCharacter != null)
          {
            Sound.Play(LaserEntity.LaserSoundName, Sound.GetVolume(Position, MultiplayerSystem.Instance.OwnCharacter.Position));
          }
        }
      }
      else if (this.IsActive)
      {
        // An idle active laser aims again at once, within plus or minus 45 degrees of its resting
        // rotation. On clients this non-direct call returns early.
        FireLaser(this.Orientation.Z + (RandomHelper.RandomFloat() * 2f - 1f) * targetRange, false);
      }
    }

    /// <summary>
    /// get preload data associated with this world entity
    /// </summary>
    /// <returns></returns>
    public override void GetPreloadData(LowLevelPreloadData data)
    {
      base.GetPreloadData(data);

      data.AddEffect(LaserEntity.LaserTargetBeamEffectName, 10);
      data.AddEffect(LaserEntity.LaserBeamEffectName, 10);
      data.AddSound(LaserSoundName);
    }
  }
}
