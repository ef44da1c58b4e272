/*
 * Marks a level position as a spawn location that can be picked, saved and synced over the
 * network. Its picking box is a unit cube centred on the position and is recomputed on every read.
 * Rendering draws that cube, a sphere of radius 1.5 and the type name at the projected screen
 * point. XML stores only the position attribute, and the stream carries only the position,
 * whatever the mode.
 */
using System;
using Android.Runtime;
using Delta.Engine;
using Delta.PhysicsEngine;
using Delta.Rendering.Basics.Drawing;
using Delta.UserInterface;
using Delta.UserInterface.Menus;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using Delta.Utilities.Xml;
using SoulcraftArena.Engine;

namespace SoulcraftArena.Entities.Trigger
{
	[Preserve(AllMembers = true)]
	public class SpawnPoint : IPickable, IPosition, IXmlSavable, SoulcraftArenaServerDatatypes.INetworkData
	{
		private const string SpawnPointKeyword = "SpawnPoint";
		private const string PositionProperty  = "Position";
		
		public Vector Position { get; set; }
		public Vector PositionInterpolated { get; set; }

		public BoundingBox PickingBox
		{
			// A new box is built on each read, so moving Position updates picking at once; for
			// example, position (2,0,0) gives a min of (1.5,-0.5,-0.5) and a max of (2.5,0.5,0.5).
			get{ return new BoundingBox(Position - Vector.Half, Position + Vector.Half); }
		}

		public SpawnPoint() : this(Vector.Zero)
		{
		}

		public SpawnPoint(Vector position)
		{
			Position = position;
		}

		public bool ForEachPickable(PickableDelegate pickableDelegate)
		{
			return pickableDelegate(this);
		}

		/// <summary>
		/// Renders the spawn point in 3D space.
		/// </summary>
		public void Render()
		{
			Box.DrawOutline(Position - Vector.Half, Position + Vector.Half, Color.Teal);

			Delta.Rendering.Basics.Drawing.Sphere.DrawOutline(Position, 1.5f, Color.Blue);

			Vector p = Screen.Project(Position);
			if (p.Z >= 0)
			{
				Delta.Rendering.Basics.Fonts.Font.Default.Write(new Point(p), GetType().Name);
			}
		}

		public void SetIdentifier(int identifier)
		{
			
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded) {
			// Every spawn point returns -1, and SetIdentifier ignores its argument, so no
			// identifier is kept.
			return -1;
		}

		/// <summary>
		/// Save the data to XML.
		/// </summary>
		/// <param name="parentNode">The parent node to save to.</param>
		/// <returns>The node, this object was saved to.</returns>
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml<SpawnPoint>(parentNode, SpawnPointKeyword, this);
			node.AddAttribute(PositionProperty, Position.ToString());

			return node;
		}

		/// <summary>
		/// Load the data from XML.
		/// </summary>
		/// <param name="node">The node for this object.</param>
		public void LoadFromXml(XmlNode node, XmlInfo info)
		{
			// Vector.FromString must accept the text that Position.ToString produces in SaveToXml.
			Position = Vector.FromString(node.GetAttribute(PositionProperty, false));
		}

		#region Implementation of INetworkObject

		public int NetworkId { get; set; }

		public SoulcraftArenaServerDatatypes.SyncMode Sync { get; set; }

		#endregion

		#region Implementation of INetworkData

		public virtual void WriteToStream(System.IO.BinaryWriter writer, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            // The position is written in every mode, so ReadFromStream reads it back
            // unconditionally, in the same order.
            Position.Save(writer);
		}

		public virtual void ReadFromStream(System.IO.BinaryReader reader, SoulcraftArenaServerDatatypes.ReadWriteMode mode)
        {
            Position = Vector.LoadProperty(reader);
		}

		#endregion
	}
}
