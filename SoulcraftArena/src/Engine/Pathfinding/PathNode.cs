using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;

namespace SoulcraftArena.Engine.Pathfinding
{
	/// <summary>
	/// A walkable point of the Pathfinder's graph; a unit has reached it within ReachDistance.
	/// Pickable so the level editor can select it.
	/// </summary>
	public class PathNode : IPickable
	{
		#region Properties
		public Vector Position { get; set; }

		public Vector PositionInterpolated
		{
			get
			{
				return Position;
			}
		}

		public float ReachDistance { get; set; }

		public BoundingBox PickingBox
		{
			get
			{
				return new BoundingBox(Position - Vector.Half, Position + Vector.Half);
			}
		}

		/// <summary>Nodes reachable in a straight line from this one (filled by ProcessNodes).</summary>
		internal List<PathNode> Neighbours { get; private set; }
		#endregion

		#region Constructor
		public PathNode(Vector setPosition, float setReachDistance)
		{
			Position = setPosition;
			ReachDistance = setReachDistance;
			Neighbours = new List<PathNode>();
		}
		#endregion

		#region Methods
		public bool ForEachPickable(PickableDelegate pickableDelegate)
		{
			return pickableDelegate(this);
		}
		#endregion
	}
}
