using System;
using System.Collections.Generic;
using System.Globalization;
using Delta.Rendering.Basics.Drawing;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Xml;
using SoulcraftArena.Physic;

namespace SoulcraftArena.Engine.Pathfinding
{
	/// <summary>
	/// Path graph of a level: nodes on a grid of NodeDistance over the ground physics, linked to the
	/// nodes around them, searched with A*. The nodes are saved with the level.
	/// </summary>
	public class Pathfinder : IXmlSavable
	{
		#region Constants
		private const string Keyword = "Pathfinder";
		private const string NodeDistanceKeyword = "NodeDistance";
		private const string NodeKeyword = "Node";
		private const string PositionKeyword = "Position";
		/// <summary>Nodes this far apart (in grid steps) are linked: covers straight and diagonal neighbours.</summary>
		private const float LinkDistanceFactor = 1.5f;
		#endregion

		#region Fields
		private float nodeDistance;
		private readonly List<PathNode> nodes = new List<PathNode>();
		#endregion

		#region Constructors
		private Pathfinder()
			: this(3f)
		{
		}

		public Pathfinder(float setNodeDistance)
		{
			nodeDistance = setNodeDistance;
		}
		#endregion

		#region Graph
		public void Clear()
		{
			nodes.Clear();
		}

		/// <summary>
		/// Adds a node on every grid point above which the ground mesh lies (cast straight down);
		/// grid points that already hold a node are skipped.
		/// </summary>
		public void AddNode(PhysicMesh groundMesh)
		{
			HashSet<long> taken = new HashSet<long>();
			foreach (PathNode node in nodes)
			{
				taken.Add(GridKey(node.Position));
			}

			BoundingBox box = groundMesh.GetBoundingBox();
			for (float x = (float)Math.Ceiling(box.Min.X / nodeDistance) * nodeDistance; x <= box.Max.X; x += nodeDistance)
			{
				for (float y = (float)Math.Ceiling(box.Min.Y / nodeDistance) * nodeDistance; y <= box.Max.Y; y += nodeDistance)
				{
					Vector position;
					Vector normal;
					Ray down = new Ray(new Vector(x, y, box.Max.Z + 1f), -Vector.UnitZ);
					if (groundMesh.Intersect(down, out position, out normal) && taken.Add(GridKey(position)))
					{
						nodes.Add(new PathNode(position, nodeDistance * 0.5f));
					}
				}
			}
		}

		/// <summary>Links every node to the nodes around it (straight and diagonal grid neighbours).</summary>
		public void ProcessNodes()
		{
			float cellSize = nodeDistance * LinkDistanceFactor;
			float maxDistanceSquared = cellSize * cellSize;
			Dictionary<long, List<PathNode>> cells = new Dictionary<long, List<PathNode>>();
			foreach (PathNode node in nodes)
			{
				node.Neighbours.Clear();
				long key = CellKey((int)Math.Floor(node.Position.X / cellSize), (int)Math.Floor(node.Position.Y / cellSize));
				List<PathNode> cell;
				if (!cells.TryGetValue(key, out cell))
				{
					cells[key] = cell = new List<PathNode>();
				}
				cell.Add(node);
			}

			foreach (PathNode node in nodes)
			{
				int cellX = (int)Math.Floor(node.Position.X / cellSize);
				int cellY = (int)Math.Floor(node.Position.Y / cellSize);
				for (int x = cellX - 1; x <= cellX + 1; x++)
				{
					for (int y = cellY - 1; y <= cellY + 1; y++)
					{
						List<PathNode> cell;
						if (!cells.TryGetValue(CellKey(x, y), out cell))
						{
							continue;
						}
						foreach (PathNode other in cell)
						{
							if (other != node && Vector.DistanceSquared(node.Position, other.Position) <= maxDistanceSquared)
							{
								node.Neighbours.Add(other);
							}
						}
					}
				}
			}
		}
		#endregion

		#region Find
		/// <summary>
		/// Path from the node nearest to start to the node nearest to end (never empty). Where end
		/// can't be reached, the path leads to the reachable node nearest to it; without nodes it is
		/// the single point end.
		/// </summary>
		public PathNode[] Find(Vector start, Vector end)
		{
			if (nodes.Count == 0)
			{
				return new[] { new PathNode(end, nodeDistance * 0.5f) };
			}

			PathNode startNode = GetNearestNode(start);
			PathNode goalNode = GetNearestNode(end);
			Dictionary<PathNode, PathNode> cameFrom = new Dictionary<PathNode, PathNode>();
			Dictionary<PathNode, float> costs = new Dictionary<PathNode, float>();
			PriorityQueue<PathNode, float> open = new PriorityQueue<PathNode, float>();
			costs[startNode] = 0f;
			open.Enqueue(startNode, Vector.Distance(startNode.Position, goalNode.Position));
			PathNode best = startNode;
			float bestDistance = float.MaxValue;

			PathNode node;
			float priority;
			while (open.TryDequeue(out node, out priority))
			{
				float cost = costs[node];
				float distanceToGoal = Vector.Distance(node.Position, goalNode.Position);
				if (priority > cost + distanceToGoal)
				{
					// Stale entry: the node was queued again with a lower cost.
					continue;
				}
				if (distanceToGoal < bestDistance)
				{
					best = node;
					bestDistance = distanceToGoal;
				}
				if (node == goalNode)
				{
					break;
				}
				foreach (PathNode neighbour in node.Neighbours)
				{
					float newCost = cost + Vector.Distance(node.Position, neighbour.Position);
					float oldCost;
					if (!costs.TryGetValue(neighbour, out oldCost) || newCost < oldCost)
					{
						costs[neighbour] = newCost;
						cameFrom[neighbour] = node;
						open.Enqueue(neighbour, newCost + Vector.Distance(neighbour.Position, goalNode.Position));
					}
				}
			}

			List<PathNode> path = new List<PathNode>();
			for (PathNode step = best; step != null; cameFrom.TryGetValue(step, out step))
			{
				path.Add(step);
			}
			path.Reverse();
			return path.ToArray();
		}

		private PathNode GetNearestNode(Vector position)
		{
			PathNode nearest = null;
			float nearestDistance = float.MaxValue;
			foreach (PathNode node in nodes)
			{
				float distance = Vector.DistanceSquared(node.Position, position);
				if (distance < nearestDistance)
				{
					nearest = node;
					nearestDistance = distance;
				}
			}
			return nearest;
		}
		#endregion

		#region Editor
		public void DrawDebug(Color color)
		{
			foreach (PathNode node in nodes)
			{
				Box.DrawOutline(node.PickingBox.Min, node.PickingBox.Max, color);
				foreach (PathNode neighbour in node.Neighbours)
				{
					Line.Draw(node.Position, neighbour.Position, color);
				}
			}
		}

		/// <summary>The node nearest along the ray whose ReachDistance the ray passes through.</summary>
		public bool RayCast(Ray ray, out IPickable pickedNode, out Vector intersection)
		{
			pickedNode = null;
			intersection = Vector.Zero;
			float nearest = float.MaxValue;
			Vector direction = Vector.Normalize(ray.Direction);
			foreach (PathNode node in nodes)
			{
				float along = Vector.Dot(node.Position - ray.Position, direction);
				Vector closest = ray.Position + direction * along;
				if (along >= 0f && along < nearest && Vector.Distance(closest, node.Position) <= node.ReachDistance)
				{
					nearest = along;
					pickedNode = node;
					intersection = closest;
				}
			}
			return pickedNode != null;
		}
		#endregion

		#region IXmlSavable
		public XmlNode SaveToXml(XmlNode parentNode, XmlInfo info)
		{
			XmlNode node = info.SaveToXml(parentNode, Keyword, this);
			node.AddAttribute(NodeDistanceKeyword, nodeDistance.ToString(CultureInfo.InvariantCulture));
			foreach (PathNode pathNode in nodes)
			{
				node.AddChild(NodeKeyword).AddAttribute(PositionKeyword, pathNode.Position.ToString());
			}
			return node;
		}

		/// <summary>Reads the nodes and links them again (links are not saved).</summary>
		public void LoadFromXml(XmlNode node, XmlInfo info)
		{
			string distance = node.GetAttribute(NodeDistanceKeyword, false);
			if (distance.Length > 0)
			{
				nodeDistance = float.Parse(distance, CultureInfo.InvariantCulture);
			}
			nodes.Clear();
			foreach (XmlNode child in node.GetAllChildren(NodeKeyword))
			{
				nodes.Add(new PathNode(Vector.FromString(child.GetAttribute(PositionKeyword)), nodeDistance * 0.5f));
			}
			ProcessNodes();
		}

		public void SetIdentifier(int identifier)
		{
		}

		public int GetIdentifier(bool tellIfIdentifierNeeded)
		{
			return -1;
		}
		#endregion

		#region Helpers
		private long GridKey(Vector position)
		{
			return CellKey((int)Math.Round(position.X / nodeDistance), (int)Math.Round(position.Y / nodeDistance));
		}

		private static long CellKey(int x, int y)
		{
			return ((long)x << 32) | (uint)y;
		}
		#endregion
	}
}
