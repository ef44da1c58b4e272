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
using Range = Delta.Utilities.Datatypes.Range;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Effects;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Entities.Environment.LifeTimeEntities
{
  /// <summary>
  /// fire wave entities
  /// they are used to spawn a wavy fire effect infront of the cast spot
  /// </summary>
  [Preserve(AllMembers = true)]
  public class FireWaveEntity : BaseLifeTimeEntity
  {
    #region Constants

    private const string FireWaveEffectName = "DemoBossExplosionDirectional";
    private const string ChargeEffectName = "DemoBossExplosionCharge";
    private const string FireSoundName = "enmy_efx_human_tank_explode";

    #endregion

    /// <summary>
    /// the half value of range in which we will check for units to damage
    /// </summary>
    private const float SliceRangeHalf = 30f;

    /// <summary>
    /// amount of time before firing
    /// </summary>
    float chargeTime;

    /// <summary>
    /// indicates whether we are firing
    /// </summary>
    private bool firing;

    /// <summary>
    /// amount of time spent while firing
    /// </summary>
    private float firingTime;

    /// <summary>
    /// indicates whether we have fired
    /// </summary>
    private bool fired;

    /// <summary>
    /// amount of time before damage is applied
    /// </summary>
    private float damageTime;

    /// <summary>
    /// the damage to apply to units
    /// </summary>
    Damage damage;

    /// <summary>
    /// the charge effect
    /// </summary>
    Effects.EditorEffect chargeEffect;

    /// <summary>
    /// default constructor
    /// </summary>
    public FireWaveEntity()
      : this(null, Vector.Zero, Vector.Zero, new Damage(1f, new ArmorModifiers(1f), DamageType.Magical))
    {

    }

    /// <summary>
    /// default constructor
    /// </summary>
    public FireWaveEntity(BaseUnit caster, Vector position, Vector orientation, Damage damage)
      : base(caster, position, -1f)
    {
      this.IsManualEntity = true;

      // Charge takes 3 seconds, then damage lands 0.4 seconds after the visual fire, so about 3.4
      // seconds after Fire.
      this.chargeTime = 3f;
      this.damageTime = .4f;
      this.damage = damage;

      this.Orientation = orientation;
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
    /// fire the fire wave
    /// </summary>
    public void Fire(Damage damage, bool direct)
    {
      // Clients only act on calls replayed from the network queue (direct). The server forwards
      // non-direct calls to clients and then runs them locally.
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Client && !direct)
      {
        // client mode, and no direct usage (not from queue)
        // so only finish animation, do not use the server class per se
        return;
      }

      // server mode, forward event to clients!
      if (MultiplayerSystem.Instance.Mode == MultiplayerMode.Server && !direct)
      {
        MultiplayerSystem.Instance.EventManager.AddSendEvent(new ShootFireWaveEvent(this, damage));
      }

      // do not restart if already started...
      if (this.firing)
      {
        return;
      }

      this.damage = damage;

      // With no caster, the level's environment unit is used, so that TakeDamage receives a
      // source.
      if (this.Caster == null && this.ParentLevel != null)
      {
        this.Caster = this.ParentLevel.EnvironmentUnit;
      }

      this.chargeEffect = EditorEffect.Activate(FireWaveEntity.ChargeEffectName, this.Position);
      if (chargeEffect != null)
      {
        this.chargeEffect.Effect.Rotation = -this.Orientation;
      }

      this.firingTime = 0f;
      this.firing = true;
      this.fired = false;
    }

    /// <summary>
    /// tick
    /// </summary>
    public override void Tick()
    {
      // The slice is 60 degrees wide, centred on the Z orientation.
      Range slice = new Range(this.Orientation.Z - FireWaveEntity.SliceRangeHalf, this.Orientation.Z + FireWaveEntity.SliceRangeHalf);

      // check if caster died, and stop animation.
      if (this.Caster != null && this.Caster.IsDead && this.chargeEffect != null)
      {
        this.chargeEffect.Effect.Deactivate();
        this.chargeEffect = null;
      }

      // While frozen, base.Tick is skipped, so the charge and damage timers pause.
      if (this.ParentLevel.IsFreezed)
      {
        return;
      }

      base.Tick();

      if (this.firing && !this.fired)
      {
        this.firingTime += Time.TickDelta;

        // firingTime keeps counting through the charge, so the damage delay is measured against
        // chargeTime plus damageTime.
        if (this.firingTime < this.chargeTime)
        {
          return;
        }

        // play firing effect
        Effects.EditorEffect rayEffect = EditorEffect.Activate(FireWaveEntity.FireWaveEffectName, this.Position);
        if (rayEffect != null)
        {
          rayEffect.Effect.Rotation = -this.Orientation;
        }

        if (this.ParentLevel != null && MultiplayerSystem.Instance.OwnCharacter != null)
        {
          Sound.Play(FireWaveEntity.FireSoundName, Sound.GetVolume(Position, MultiplayerSystem.Instance.OwnCharacter.Position));
        }

        Level.SoulcraftLevel.AddShake(1f, 0.6f, 2f);

        this.fired = true;
      }

      if (this.fired)
      {
        this.firingTime += Time.TickDelta;

        // The fired branch can start in the same tick as firing, so this adds a second TickDelta
        // on that tick.
        if (this.firingTime < this.chargeTime + this.damageTime)
        {
          return;
        }

        this.ApplyDamage(slice, false);

        this.firing = false;
        this.fired = false;
      }
    }

    /// <summary>
    /// render this fire wave entity
    /// </summary>
    public override void Render()
    {
      base.Render();

      if (Setup.RenderDebug)
      {
        Range slice = new Range(this.Orientation.Z - FireWaveEntity.SliceRangeHalf, this.Orientation.Z + FireWaveEntity.SliceRangeHalf);
        // In debug mode this uses the same hit test without damage, and colours the slice edges
        // red when any unit is inside.
        bool hasUnits = this.ApplyDamage(slice, true);

        Line.Draw(this.Position, this.Position + AngleHelper.DirectionFromAngle(slice.Start) * 20f, hasUnits ? Color.Red : Color.Green);
        Line.Draw(this.Position, this.Position + AngleHelper.DirectionFromAngle(slice.End) * 20f, hasUnits ? Color.Red : Color.Green);
      }
    }

    /// <summary>
    /// applies the damage to units withing the slice
    /// </summary>
    /// <param name="slice"></param>
    public bool ApplyDamage(Range slice, bool noDamage)
    {
      bool hitAnyUnit = false;

      float sliceCenter = slice.Start + (slice.End - slice.Start) / 2f;
      // For example, an orientation of 350 gives a range of 320 to 380; its centre of 350 stays
      // 350, while a centre of 390 would become 30.
      sliceCenter %= 360f;
      float sliceRange = slice.End - slice.Start;

      // NOTE we apply damage to all entities in level, 
      // because entities from other players might be in the level.
      this.ParentLevel.ForEachEntity2D(delegate(BaseEntity entity)
      {
        BaseUnit unit = entity as BaseUnit;
        if (unit != null && unit != this.Caster)
        {
          if (CollisionHelper.InsideUnlimitedSlice(this.Position, AngleHelper.DirectionFromAngle(sliceCenter), sliceRange, unit.Position))
          {
            if (!noDamage)
            {
              unit.TakeDamage(this.Caster, this.damage, true);
            }

            hitAnyUnit = true;
          }
        }
        return true;
      }, this.Position, 40f);

      return hitAnyUnit;
    }

    /// <summary>
    /// get preload data associated with this world entity
    /// </summary>
    /// <returns></returns>
    public override void GetPreloadData(LowLevelPreloadData data)
    {
      base.GetPreloadData(data);

      data.AddEffect(ChargeEffectName, 6);
      data.AddEffect(FireWaveEffectName, 6);
      data.AddSound(FireSoundName);
    }
  }
}
