using SoulcraftArena;
using SoulcraftArena.Helpers;
using SoulcraftArena.Level;
using SoulcraftArena.Multiplayer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Delta.Engine;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Graphics;
using Delta.Utilities.Xml;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Engine;
using Android.Runtime;

namespace SoulcraftArena.Entities.Environment
{
  /// <summary>
  /// way point entities
  /// they are used to move enemies around the map on predefined paths.
  /// all they need to know is their nextWayPoint, so enemies know what they need to move towards.
  /// enemies move in a straight line towards the next way point.
  /// this can be changed ofc.
  /// </summary>
  [Preserve(AllMembers = true)]
  public class WayPointEntity : BaseEntity, DORTEVIKInterfaces.IReferenceValueSupplier
  {
    private const string NextWayPointProperty = "NextWayPoint";

    /// <summary>
    /// gets or sets the next waypoint
    /// </summary>
    [BrowsableAttribute(true)]
    [Category("Trigger")]
    [Description("Next waypoint to move to.")]
    public WayPointEntity NextWayPoint { get; set; }

    /// <summary>
    /// default constructor
    /// </summary>
    public WayPointEntity()
            : this(Vector.Zero, null)
    {

    }

    /// <summary>
    /// default constructor
    /// </summary>
    public WayPointEntity(Vector position, WayPointEntity nextWayPoint)
            : base(position)
    {
      this.NextWayPoint = nextWayPoint;
      this.Sync = SyncMode.Level;
    }

    /// <summary>
    /// Render this entity
    /// </summary>
    public override void Render()
    {
      base.Render();

      if (Setup.RenderDebug && NextWayPoint != null)
      {
        Line.Draw(Position, NextWayPoint.Position, Color.White);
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

      // The next waypoint is resolved in a finished callback, after every entity in the file is
      // loaded, so a reference to a waypoint saved later in the file can still be found.
      info.AddFinishedCallback((info2) =>
      {
        // A missing child leaves NextWayPoint unchanged, which means null for a fresh entity and
        // marks the end of a path.
        XmlNode nextWayPointNode = node.GetChild(NextWayPointProperty, false);
        if (nextWayPointNode != null)
        {
          this.NextWayPoint = info2.ReferenceFromXml<WayPointEntity>(nextWayPointNode);
        }
      });
    }

    /// <summary>
    /// save to xml node
    /// </summary>
    /// <param name="node"></param>
    /// <param name="info"></param>
    public override XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
    {
      XmlNode node = base.SaveToXml(parentNode, info);

      // The reference is written in a finished callback so that every entity has its identity
      // assigned before references to it are saved.
      info.AddFinishedCallback((info2) =>
      {
        if (NextWayPoint != null)
        {
          info2.ReferenceToXml<WayPointEntity>(node, NextWayPointProperty, NextWayPoint);
        }
      });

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

      // Only Full mode carries the link; other modes leave NextWayPoint as it was.
      if (mode == ReadWriteMode.Full)
      {
        // The single link is sent as a list of zero or one entries, so that an empty list stands
        // for the end of the path.
        IList<WayPointEntity> wayPointList = new List<WayPointEntity>();
        if (NextWayPoint != null)
        {
          wayPointList.Add(NextWayPoint);
        }
        ObjectHelper.ReferenceListToStream<WayPointEntity>(writer, mode, wayPointList);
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
        // The reference is resolved through a callback, so NextWayPoint may be set after this
        // method returns.
        ObjectHelper.ReferenceListFromStream<WayPointEntity>(reader, mode, (wavePointList) =>
        {
          // An empty list keeps the current NextWayPoint and does not clear it.
          if (wavePointList.Count > 0)
          {
            this.NextWayPoint = wavePointList[0];
          }
        });
      }

    }

    /// <summary>
    /// get the list of entities for which references can be saved
    /// </summary>
    /// <returns></returns>
    public List<object> GetReferenceList(string propertyName)
    {
      // Any other property name gets an empty list, and so does a waypoint with no parent level.
      if (propertyName == NextWayPointProperty)
      {
        List<object> refList = new List<object>();

        if (this.ParentLevel != null)
        {
          this.ParentLevel.ForEachEntity((entity) =>
          {
            if (entity is WayPointEntity)
            {
              refList.Add(entity);
            }

            // Returning true keeps the iteration going over every entity.
            return true;
          });
        }

        return refList;
      }
      else
      {
        return new List<object>();
      }
    }
  }
}
