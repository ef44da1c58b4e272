/*
 * Builds a wall as a thin collision mesh with two faces, plus a row of decorative effects along
 * its width, and animates those effects sinking or rising when the wall is switched off or on.
 * Changes to position, orientation, width or height go through ReCreatePhysicsMesh. That method
 * disposes the old mesh, builds a new one in the current rotation, enables or disables its body
 * from IsActive, and replaces the effect list. Tick moves and respawns the effects using
 * switchTime, which the IsActive setter resets, and Render runs them and copies the level's pause
 * state to them. Width and height are saved to XML and, in full mode, to the byte stream.
 */
using SoulcraftArena;
using SoulcraftArena.Engine;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.Runtime;
using Delta.Engine;
using Delta.Utilities;
using Delta.Rendering.Effects;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Xml;
using SoulcraftArenaServerDatatypes;
using SoulcraftPhysics.Geometry.Primitives;

namespace SoulcraftArena.Entities.Environment
{
  /// <summary>
  /// wall entities
  /// these entities spawn a visible decorated wall and a physical collision mesh.
  /// walls activate units if they walk against it.
  /// this allows for passive and active mechanics involving unit forcing.
  /// Note that the wall spawns effects along its way.
  /// </summary>
  [Preserve(AllMembers = true)]
  public class WallEntity : BaseEntity
  {
    private const string WidthProperty = "Width";
    private const string HeightProperty = "Height";

    /// <summary>
    /// Spacing between neighbouring effects along the wall; ReCreatePhysicsMesh creates floor(Width
    /// / EffectDistance) of them, so a wall 10 wide gets 6.
    /// </summary>
    private const float EffectDistance = 1.5f;

    /// <summary>
    /// Length in seconds of the sink or rise animation in Tick, and how long Render keeps running
    /// effects after the wall is switched off; MoveDistance is how far the effects travel over that
    /// time.
    /// </summary>
    private const float AnimationTime = 2f;
    private const float MoveDistance = 2f;

    private float width;
    private float height;

    private Physic.PhysicMesh wallPhysics;
    /// <summary>
    /// Replaced as a whole by ReCreatePhysicsMesh; Tick and Render index into it and GetPositions
    /// reads it.
    /// </summary>
    public List<Effects.EditorEffect> wallEffects;

    /// <summary>
    /// Seconds since IsActive last changed value; it starts at zero, so a new wall plays the
    /// animation once.
    /// </summary>
    private float switchTime;

    public override bool IsVisible
    {
      // Visibility only controls the debug drawing of the physics mesh in Render; the setter
      // ignores any assigned value.
      get
      {
        // always return debug mode
        return Setup.RenderDebug;
      }
      set
      {
        // nothing to do
      }
    }

    public override bool IsActive
    {
      get
      {
        return base.IsActive;
      }

      set
      {
        // Resetting only on a real change keeps a repeated assignment of the same value from
        // restarting the animation.
        if (value != base.IsActive)
        {
          switchTime = 0f;
        }

        base.IsActive = value;

        // The mesh is absent if ReCreatePhysicsMesh has not yet built one, for example while width
        // or height is not positive.
        if (wallPhysics != null)
        {
          if (value)
          {
            wallPhysics.Body.Enable();
          }
          else
          {
            wallPhysics.Body.Disable();
          }
        }
      }
    }

    public override Vector Position
    {
      get
      {
        return base.Position;
      }
      set
      {
        // Equal values are skipped so the mesh and effects are not disposed and rebuilt for
        // nothing.
        if (base.Position != value)
        {
          base.Position = value;
          ReCreatePhysicsMesh();
        }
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
        ReCreatePhysicsMesh();
      }
    }

    /// <summary>
    /// gets or sets the width (x-axis, actually not because it is defined, wall at origin faces y-axis)
    /// </summary>
    [BrowsableAttribute(true)]
    [Category("Wall")]
    [Description("Width of this wall")]
    public float Width
    {
      get
      {
        return width;
      }
      set
      {
        if (width != value)
        {
          width = value;
          ReCreatePhysicsMesh();
        }
      }
    }

    /// <summary>
    /// gets or sets the height (z-axis)
    /// </summary>
    [BrowsableAttribute(true)]
    [Category("Wall")]
    [Description("Height of this wall")]
    public float Height
    {
      get
      {
        return height;
      }
      set
      {
        if (height != value)
        {
          height = value;
          ReCreatePhysicsMesh();
        }
      }
    }

    /// <summary>
    /// default constructor
    /// </summary>
    public WallEntity()
            : this(Vector.Zero, Vector.Zero, 10f, 3f)
    {
    }

    /// <summary>
    /// default constructor
    /// </summary>
    public WallEntity(Vector setPosition)
      : this(setPosition, Vector.Zero, 10f, 3f)
    {
    }

    /// <summary>
    /// default constructor
    /// </summary>
    public WallEntity(Vector setPosition, Vector setOrientation, float width, float height)
            : base(setPosition, setOrientation)
    {
      // The list must exist before ReCreatePhysicsMesh runs, because that method clears and
      // refills it.
      wallEffects = new List<Effects.EditorEffect>();

      this.width = width;
      this.height = height;

      ReCreatePhysicsMesh();
      this.Sync = SyncMode.Level;
    }

    /// <summary>
    /// returns the current positions of the effects
    /// </summary>
    /// <returns></returns>
    public List<Vector> GetPositions()
    {
      // spawn wall effect positions
      List<Vector> positions = new List<Vector>();
      foreach (Effects.EditorEffect wallEffect in this.wallEffects)
      {
        // Each position includes the vertical animation offset that Tick last applied.
        positions.Add(wallEffect.Effect.Position);
      }

      return positions;
    }

    private void ReCreatePhysicsMesh()
    {
      // With a size that is not positive, the previous mesh and effects are left in place.
      if (Width <= 0 || Height <= 0)
      {
        return;
      }

      if (this.wallPhysics != null)
      {
        this.wallPhysics.Dispose();
      }

      // multiple meshes in one, one for each side
      TriangleMesh mesh = new TriangleMesh(this.Position);

      // Vertices 0 to 3 form the face at X = +0.1 and vertices 4 to 7 the face at X = -0.1. Each
      // face spans Y from -Width/2 to +Width/2 and Z from 0 to Height, so before rotation the wall
      // lies along the Y axis, centred on Position.
      Vector[] vectors = new Vector[8];
      float thickness = 0.1f;
      float widthHalf = this.Width / 2f;
      vectors[0].Y = -widthHalf;
      vectors[0].Z = this.Height; vectors[0].X = thickness;
      vectors[1].Y = widthHalf;
      vectors[1].Z = this.Height; vectors[1].X = thickness;
      vectors[2].Y = -widthHalf;
      vectors[2].X = thickness;
      vectors[3].Y = widthHalf;
      vectors[3].X = thickness;
      vectors[4].Y = -widthHalf;
      vectors[4].Z = height; vectors[4].X = -thickness;
      vectors[5].Y = widthHalf;
      vectors[5].Z = height; vectors[5].X = -thickness;
      vectors[6].Y = -widthHalf;
      vectors[6].X = -thickness;
      vectors[7].Y = widthHalf;
      vectors[7].X = -thickness;

      // Two triangles per face; the two faces are listed in opposite winding order (0,2,1 against
      // 4,5,6).
      ushort[] indices = new ushort[12];
      indices[0] = 0;
      indices[1] = 2;
      indices[2] = 1;

      indices[3] = 1;
      indices[4] = 2;
      indices[5] = 3;

      indices[6] = 4;
      indices[7] = 5;
      indices[8] = 6;

      indices[9] = 5;
      indices[10] = 7;
      indices[11] = 6;

      // Each vertex is rotated about the mesh origin, Position, using the entity's orientation
      // with the Z angle negated.
      Matrix rotation = Matrix.CreateRotationZYX(Orientation.X, Orientation.Y, -Orientation.Z);
      Vector transformedVertex = Vector.Zero;
      for (int i = 0; i < vectors.Length; i++)
      {
        Vector.Transform(ref vectors[i], ref rotation, ref transformedVertex);
        vectors[i] = transformedVertex;
      }

      mesh.CreateMesh(vectors, indices);

      this.wallPhysics = new Physic.PhysicMesh(mesh);
      // The new body takes the same enabled state that the IsActive setter would give it.
      if (this.IsActive)
      {
        this.wallPhysics.Body.Enable();
      }
      else
      {
        this.wallPhysics.Body.Disable();
      }

      // additionally: spawn wall effects along wall so it the length of the wall is easier to recognize.
      this.wallEffects.Clear();
      // Truncation drops any remainder: Width 4 gives floor(2.67) = 2 effects, and a width under
      // 1.5 gives none.
      int effectNumber = (int)System.Math.Floor(this.Width / EffectDistance);
      for (int i = 0; i < effectNumber; i++)
      {
        Effects.EditorEffect wallEffect = new Effects.EditorEffect("BlockingWallEffect", false);
        wallEffect.Effect.IsManaged = false;
        wallEffect.Effect.Rotation = new Vector(0f, 0f, 90 - AngleHelper.AngleFromDirection(this.Direction));
        this.wallEffects.Add(wallEffect);

        Vector normalizedDirection = this.Direction;
        normalizedDirection.Normalize();

        Vector directionOffset = normalizedDirection * (.75f + (this.Width - this.wallEffects.Count * WallEntity.EffectDistance) / 2f);
        wallEffect.Effect.Position = SoulcraftLevel.EffectOffsetFromGround + directionOffset + this.Position - (this.Width / 2) * normalizedDirection + WallEntity.EffectDistance * i * normalizedDirection;
      }
    }

    /// <summary>
    /// get preload data associated with this world entity
    /// </summary>
    /// <returns></returns>
    public override void GetPreloadData(LowLevelPreloadData data)
    {
      base.GetPreloadData(data);

      data.AddEffect("BlockingWallEffect", 20);
    }

    /// <summary>
    /// tick this wall entity. The wall effects are moved and respawned here.
    /// </summary>
    public override void Tick()
    {
      Vector moveDistance = Vector.Zero;
      // For AnimationTime seconds after a switch, the effects move. When the wall is off they sink
      // linearly from 0 to -MoveDistance, and when it is on they rise from -MoveDistance to 0; at
      // switchTime 1 both give -1. After that, moveDistance stays zero, and Render no longer runs
      // the effects of an inactive wall.
      if (switchTime <= AnimationTime)
      {
        this.switchTime += Time.TickDelta;
        // switch active/inactive
        if (!this.IsActive)
        {
          moveDistance = new Vector(0, 0, -(switchTime / AnimationTime) * MoveDistance);
        }
        else
        {
          moveDistance = new Vector(0, 0, -MoveDistance + (switchTime / AnimationTime) * MoveDistance);
        }
      }

      for (int i = 0; i < this.wallEffects.Count; i++)
      {
        Effects.EditorEffect wallEffect = this.wallEffects[i];

        // Any effect that has stopped is activated again at its own slot.
        if (!wallEffect.Effect.IsActive)
        {
          // spawn wall effect
          Vector normalizedDirection = this.Direction;
          normalizedDirection.Normalize();

          // With the full count, the slots are centred on Position. For Width 10 and 6 effects the
          // offset is 0.75 + (10 - 9) / 2 = 1.25, which puts the slots at -3.75, -2.25, -0.75,
          // 0.75, 2.25 and 3.75 along Direction.
          Vector directionOffset = normalizedDirection * (.75f + (this.Width - this.wallEffects.Count * WallEntity.EffectDistance) / 2f);
          Effects.EditorEffect.Activate(wallEffect, SoulcraftLevel.EffectOffsetFromGround + directionOffset + moveDistance + this.Position - (this.Width / 2) * normalizedDirection + WallEntity.EffectDistance * i * normalizedDirection);
        }

        // X and Y are kept and only the height is set, so the animation offset reaches every
        // effect on every tick, not just respawned ones.
        wallEffect.Effect.Position = new Vector(wallEffect.Effect.Position.X, wallEffect.Effect.Position.Y, this.Position.Z + SoulcraftLevel.EffectOffsetFromGround.Z + moveDistance.Z);
      }
    }

    /// <summary>
    /// render this wall entity
    /// </summary>
    public override void Render()
    {
      base.Render();

      // Render runs the effects itself on each frame while the wall is on or still animating; the
      // pause flag is changed only when it differs from the level's.
      if (this.IsActive || switchTime <= AnimationTime)
      {
        for (int i = 0; i < this.wallEffects.Count; i++)
        {
          if (this.ParentLevel.IsPaused && !this.wallEffects[i].Effect.IsPaused)
          {
            this.wallEffects[i].Effect.IsPaused = true;
          }
          else if (!this.ParentLevel.IsPaused && this.wallEffects[i].Effect.IsPaused)
          {
            this.wallEffects[i].Effect.IsPaused = false;
          }

          this.wallEffects[i].Effect.Run();
        }
      }

      if (this.IsVisible)
      {
        // Blue marks an enabled collision mesh, light grey a disabled one.
        this.wallPhysics.DrawDebug(this.IsActive ? Color.Blue : Color.LightGrey);
      }
    }

    /// <summary>
    /// load resources
    /// </summary>
    public override void LoadResources()
    {
      base.LoadResources();
      // Rebuilds the mesh and effects from the current fields, including values set directly by
      // LoadFromXml or ReadFromStream.
      this.ReCreatePhysicsMesh();
    }

    /// <summary>
    /// unload
    /// </summary>
    public override void Unload()
    {
      base.Unload();

      if (this.wallPhysics != null)
      {
        this.wallPhysics.Dispose();
      }
    }

    /// <summary>
    /// load from xml node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="info"></param>
    public override void LoadFromXml(XmlNode node, XmlInfo info)
    {
      base.LoadFromXml(node, info);

      // The fields are set directly, bypassing the Width and Height setters, so nothing is rebuilt
      // here. The invariant culture keeps the decimal separator the same regardless of the device
      // locale.
      this.width = float.Parse(node.GetAttribute(WidthProperty, false), NumberFormatInfo.InvariantInfo);
      this.height = float.Parse(node.GetAttribute(HeightProperty, false), NumberFormatInfo.InvariantInfo);
    }

    /// <summary>
    /// save to xml node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="info"></param>
    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      node.AddAttribute(WidthProperty, this.width.ToString(NumberFormatInfo.InvariantInfo));
      node.AddAttribute(HeightProperty, this.height.ToString(NumberFormatInfo.InvariantInfo));

      return node;
    }

    /// <summary>
    /// write to byte stream
    /// </summary>
    /// <param name="stream"></param>
    /// <returns></returns>
    public override void WriteToStream(BinaryWriter writer, ReadWriteMode mode)
    {
      base.WriteToStream(writer, mode);

      // Width and height are written only in full mode, and ReadFromStream reads them back in this
      // same order.
      if (mode == ReadWriteMode.Full)
      {
        writer.Write(this.width);
        writer.Write(this.height);
      }
    }

    /// <summary>
    /// read from byte stream
    /// </summary>
    /// <param name="stream"></param>
    /// <returns></returns>
    public override void ReadFromStream(BinaryReader reader, ReadWriteMode mode)
    {
      base.ReadFromStream(reader, mode);

      if (mode == ReadWriteMode.Full)
      {
        // Like LoadFromXml, this bypasses the setters, so the mesh keeps its old size until
        // something rebuilds it.
        this.width = reader.ReadSingle();
        this.height = reader.ReadSingle();
      }
    }
  }
}
