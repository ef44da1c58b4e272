using Delta;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Utilities.Helpers;
using System.Collections.Generic;

namespace SoulcraftPhysics.Geometry
{
	/// <summary>
	/// Spatial index over a triangle mesh. Call AddTriangles, then BuildOctree or
	/// BuildOctreeHorizontal, before any query; the query methods read nodes and nodeStack, which
	/// only the build methods allocate.
	/// </summary>
	public class Octree
	{
		#region Structs

		/// <summary>
		/// A Node in the Octree containing the indices to the children nodes and triangles.
		/// </summary>
		private struct Node
		{
			public BoundingBox Box;
			/// <summary>
			/// Indices into the nodes array of this node's children; each child's box lies inside
			/// this node's box.
			/// </summary>
			public int[]       NodeIndices;
			/// <summary>
			/// Indices into triangles and triangleBoxes of the triangles stored at this node rather
			/// than in a child.
			/// </summary>
			public int[]       TriangleIndices;
		}

		/// <summary>
		/// Indices for one triangle containing 3 indices to 3 Vertices.
		/// </summary>
		private struct TriangleVertexIndices
		{
			public int Index0;
			public int Index1;
			public int Index2;

			/// <summary>
			/// Set the indices of the triangle
			/// </summary>
			/// <param name="i0">Index to vertex 1</param>
			/// <param name="i1">Index to vertex 2</param>
			/// <param name="i2">Index to vertex 3</param>
			public TriangleVertexIndices( int i0, int i1, int i2 )
			{
				Index0 = i0;
				Index1 = i1;
				Index2 = i2;
			}
		};

		/// <summary>
		/// A BuildNode containing children nodes and triangle indices. Only used for building the octree.
		/// </summary>
		private class BuildNode
		{
			public BoundingBox     Box;
			public List<int>       NodeIndices = new List<int>();
			public List<int>       TriangleIndices = new List<int>();
			/// <summary>
			/// The childID (0-7, or 0-3 in the horizontal build) whose box this node was created
			/// from, used to find an existing child for the same octant.
			/// </summary>
			public int             ChildType;
		};

		#endregion

		#region Variables

		private      BoundingBox                  rootNodeBox;
		private      Vector[]                     vertices;
		private      TriangleVertexIndices[]      triangles;
		private      BoundingBox[]                triangleBoxes;
		private      Node[]                       nodes;
		/// <summary>
		/// Scratch queue for the queries, sized to the node count. Each node is pushed at most once
		/// per query, because it has exactly one parent, so it never overflows. Shared state makes
		/// concurrent queries on one instance unsafe.
		/// </summary>
		private      int[]                        nodeStack;

		#endregion

		#region Properties

		/// <summary>
		/// Gets an AABB for the full triangle mesh
		/// </summary>
		public BoundingBox BoundingBox { get { return rootNodeBox; } }

		/// <summary>
		/// Gets the number of triangles
		/// </summary>
		public int NumTriangles { get { return triangles.Length; } }

		#endregion

		#region Constructors

		/// <summary>
		/// Construct an Octree
		/// </summary>
		public Octree()
		{
		}

		#endregion

		/// <summary>
		/// Adds triangles to the octree
		/// </summary>
		/// <param name="vertices">List of all the vertices of the scene</param>
		/// <param name="indices">List of the indices from the vertices belonging to a triangle</param>
		public void AddTriangles( Vector[] vertices, ushort[] indices )
		{
			// NOTE: Triangle list cannot be more than 65,535 since we're using ushorts to index the array.
			this.vertices = vertices;

			// Pack the indices into a list of triangles
			List<TriangleVertexIndices> trianglesList = new List<TriangleVertexIndices>();
			// Assumes indices.Length is a multiple of 3; a trailing partial triangle makes
			// indices[i + 1] or indices[i + 2] throw.
			for ( int i = 0; i < indices.Length; i = i+3 )
				trianglesList.Add( new Octree.TriangleVertexIndices( indices[i], indices[i + 1], indices[i + 2] ) );
			// Replaces any earlier triangles, so calling this twice keeps only the second mesh.
			// Build again after calling it.
			triangles = trianglesList.ToArray();
		}

		/// <summary>
		/// Builds the actual Octree. Must be called after adding triangles.
		/// </summary>
		public void BuildOctree()
		{
			// Get the AABB of the complete triangle mesh.
			this.rootNodeBox = new BoundingBox( new Vector( float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity ), new Vector( float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity ) );
			// The root box starts as an inverted box at +/- infinity so the first Min/Max always
			// takes the triangle's values. With no triangles it stays inverted.
			this.triangleBoxes = new BoundingBox[triangles.Length];
			for ( int i = 0; i < triangles.Length; i++ )
			{
				// Each triangle's AABB is the per-axis min and max of its three vertices.
				triangleBoxes[i].Min = Vector.Min( vertices[triangles[i].Index0], Vector.Min( vertices[triangles[i].Index1], vertices[triangles[i].Index2] ) );
				triangleBoxes[i].Max = Vector.Max( vertices[triangles[i].Index0], Vector.Max( vertices[triangles[i].Index1], vertices[triangles[i].Index2] ) );
				rootNodeBox.Min = Vector.Min( rootNodeBox.Min, triangleBoxes[i].Min );
				rootNodeBox.Max = Vector.Max( rootNodeBox.Max, triangleBoxes[i].Max );
			}
			
			// Create BuildNodes
			List<BuildNode> buildNodes = new List<BuildNode>();
			buildNodes.Add( new BuildNode() );
			buildNodes[0].Box = rootNodeBox;
			BoundingBox[] childBoxes = new BoundingBox[8];

			// Build the octree!
			for ( int i = 0; i < triangles.Length; i++ )
			{
				// Each triangle walks down from the root and ends up in the deepest node whose box
				// fully contains it.
				int        nodeIndex = 0;				// Always start at the root node
				BoundingBox nodeBox  = rootNodeBox;		// and with the root node box.
				bool       placed    = false;

				// Traverse the tree along the path best fitting the size of the triangle. Create nodes and child nodes if they don't exist yet.
				while ( ( nodeBox.Contains( triangleBoxes[i] ) == ContainmentType.Contains ) &&
						( nodeBox.Max - nodeBox.Min ).LengthSquared > 1.0f )
				{
					// Check all 8 children for containment of the triangle
					int containingNode = -1;
					// If more than one child contains the triangle (possible on the padded
					// overlaps), the last childID found wins, so placement is deterministic.
					for ( int childID = 0; childID < childBoxes.Length; childID++ )
					{
						// Create the child box for a child
						childBoxes[childID] = CreateAABox( nodeBox, childID );

						// See if the child contains the triangle - if so, follow this path
						if ( childBoxes[childID].Contains( triangleBoxes[i] ) == ContainmentType.Contains )
							containingNode = childID;
					}


					// If we did not find a child node containing the triangle, it means all child nodes are too small to contain the triangle. Place it in the current node.
					if ( containingNode == -1 )
					{
						// The triangle straddles a child boundary, so it stays at this level.
						// Queries therefore check triangles at inner nodes as well as at leaves.
						buildNodes[nodeIndex].TriangleIndices.Add( i );
						placed = true;
						break; // leave the while loop
					}

					// Check wether the node has not already been created ...
					int containingNodeIndex = -1;
					// Linear search of at most 8 children for one already made for this octant.
					// Without it, duplicate siblings would be created.
					for ( int buildNode = 0; buildNode < buildNodes[nodeIndex].NodeIndices.Count; buildNode++ )
					{
						if ( buildNodes[buildNodes[nodeIndex].NodeIndices[buildNode]].ChildType == containingNode )
						{
							// This is the position within NodeIndices, not a buildNodes index; it
							// is looked up again at the else branch.
							containingNodeIndex = buildNode;
							break; // The nodeindex is stored, so we can leave here.
						}
					}

					// Node was NOT found! We have to create it first.
					if ( containingNodeIndex == -1 )
					{
						BuildNode buildNode = buildNodes[nodeIndex];							// Store the oldnode.

						BuildNode newChildBuildNode = new BuildNode();							// Create a new node ...
						newChildBuildNode.ChildType = containingNode;							// ... with a child type ...
						newChildBuildNode.Box = childBoxes[containingNode];					// ... and the corresponding child box.

						buildNodes.Add( newChildBuildNode );									// Add the child node to the collection.

						// The new node is appended, so its index is Count - 1. Children always get
						// larger indices than their parent.
						nodeIndex = buildNodes.Count - 1;										// Push its new index on the stack,
						nodeBox = childBoxes[containingNode];								// process this box in the next pass.

						// Links the child to its parent. Without this line the node would be
						// unreachable from the root.
						buildNode.NodeIndices.Add( nodeIndex );								// Store the new index in the old node.
					}
					else // the node was found so
					{
						nodeIndex = buildNodes[nodeIndex].NodeIndices[containingNodeIndex]; // continue here,
						nodeBox = childBoxes[containingNode];								// process this box in the next pass.
					}
				}

				// A node too small to be split further keeps the triangle.
				if ( !placed )
					buildNodes[nodeIndex].TriangleIndices.Add( i );
			}

			// We've built the build tree. Now we have to convert it to an optimized tree.
			nodes = new  Node[buildNodes.Count];
			// Sized so every node can be enqueued once in a single query; see nodeStack.
			nodeStack = new int[buildNodes.Count];
			// Flattens the growable lists into arrays for the queries; index i keeps the same
			// meaning in both.
			for ( int buildNode = 0; buildNode < nodes.Length; buildNode++ )
			{
				nodes[buildNode].NodeIndices     = buildNodes[buildNode].NodeIndices.ToArray();
				nodes[buildNode].TriangleIndices = buildNodes[buildNode].TriangleIndices.ToArray();
				nodes[buildNode].Box             = buildNodes[buildNode].Box;
			}
		}

		/// <summary>
		/// Alternative BuildOctree which produces a horizontal quad tree instead.
		/// </summary>
		public void BuildOctreeHorizontal()
		{
			// Get the AABB of the complete triangle mesh.
			this.rootNodeBox   = new BoundingBox( new Vector( float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity ), new Vector( float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity ) );
			this.triangleBoxes = new BoundingBox[triangles.Length];
			for (int i = 0; i < triangles.Length; i++)
			{
				triangleBoxes[i].Min = Vector.Min( vertices[triangles[i].Index0], Vector.Min( vertices[triangles[i].Index1], vertices[triangles[i].Index2] ) );
				triangleBoxes[i].Max = Vector.Max( vertices[triangles[i].Index0], Vector.Max( vertices[triangles[i].Index1], vertices[triangles[i].Index2] ) );
				rootNodeBox.Min = Vector.Min( rootNodeBox.Min, triangleBoxes[i].Min );
				rootNodeBox.Max = Vector.Max( rootNodeBox.Max, triangleBoxes[i].Max );
			}

			// Create BuildNodes
			List<BuildNode> buildNodes = new List<BuildNode>();
			buildNodes.Add( new BuildNode() );
			buildNodes[0].Box  = rootNodeBox;
			// Four children split X and Y only, so every node keeps the full Z extent of its
			// parent.
			BoundingBox[] childBoxes = new BoundingBox[4]; // NOTE: this is 4 now! We're creating a horizontal quad tree.

			// Build the octree!
			for ( int i = 0; i < triangles.Length; i++ )
			{
				int        nodeIndex = 0;				// Always start at the root node
				BoundingBox nodeBox = rootNodeBox;		// and with the root node box.
				bool       placed   = false;

				// Traverse the tree along the path best fitting the size of the triangle. Create nodes and child nodes if they don't exist yet.
				while (	( nodeBox.ContainsHorizontal( triangleBoxes[i] ) == ContainmentType.Contains ) && 
						( nodeBox.Max - nodeBox.Min ).LengthSquared > 1.0f )
				{
					// Check all 4 children for containment of the triangle
					int containingNode = -1;
					// Same descent as BuildOctree, but containment is tested in the horizontal
					// plane only.
					for ( int childID = 0; childID < childBoxes.Length; childID++ )
					{
						// Create the child box for a child
						childBoxes[childID] = CreateAABoxHorizontal( nodeBox, childID ); // NOTE: this is the 2D version

						// See if the child contains the triangle - if so, follow this path
						if ( childBoxes[childID].ContainsHorizontal( triangleBoxes[i] ) == ContainmentType.Contains ) // NOTE: this is the 2D version
							containingNode = childID;
					}

					// If we did not find a child node containing the triangle, it means all child nodes are too small to contain the triangle. Place it in the current node.
					if ( containingNode == -1 )
					{
						buildNodes[nodeIndex].TriangleIndices.Add( i );
						placed = true;
						break; // leave the while loop
					}

					// Check wether the node has not already been created ...
					int containingNodeIndex = -1;
					for ( int buildNode = 0; buildNode < buildNodes[nodeIndex].NodeIndices.Count; buildNode++ )
					{
						if ( buildNodes[buildNodes[nodeIndex].NodeIndices[buildNode]].ChildType == containingNode )
						{
							containingNodeIndex = buildNode;
							break; // The nodeindex is stored, so we can leave here.
						}
					}

					// Node was NOT found! We have to create it first.
					if ( containingNodeIndex == -1 )
					{
						BuildNode buildNode      = buildNodes[nodeIndex];			// Store the old node.

						BuildNode newChildBuildNode = new BuildNode();				// Create a new node ...
						newChildBuildNode.ChildType = containingNode;				// ... with a child type ...
						newChildBuildNode.Box       = childBoxes[containingNode];	// ... and the corresponding child box.

						buildNodes.Add( newChildBuildNode );						// Add the child node to the collection.

						nodeIndex = buildNodes.Count - 1;							// Push its new index on the stack,
						nodeBox = childBoxes[containingNode];						// process this box in the next pass.

						buildNode.NodeIndices.Add( nodeIndex );						// Store the new index in the old node.
					}
					else // the node was found so
					{
						nodeIndex = buildNodes[nodeIndex].NodeIndices[containingNodeIndex];	// continue here,
						nodeBox   = childBoxes[containingNode];								// process this box in the next pass.
					}
				}

				// A node too small to be split further keeps the triangle.
				if ( !placed )
					buildNodes[nodeIndex].TriangleIndices.Add( i );
			}

			// We've built the build tree. Now we have to convert it to an optimized tree.
			nodes     = new Node[buildNodes.Count];
			// Sized to the node count for the same reason as in BuildOctree.
			nodeStack = new int [buildNodes.Count];
			for ( int buildNode = 0; buildNode < nodes.Length; buildNode++ )
			{
				nodes[buildNode].NodeIndices     = buildNodes[buildNode].NodeIndices.ToArray();
				nodes[buildNode].TriangleIndices = buildNodes[buildNode].TriangleIndices.ToArray();
				nodes[buildNode].Box             = buildNodes[buildNode].Box;
			}
		}

		/// <summary>
		/// Create an axis-aligned bounding box child box.
		/// </summary>
		/// <param name="parentBox">Parent box.</param>
		/// <param name="childID">The index of the child.</param>
		/// <returns>The new axis-aligned bounding box for the specified child.</returns>
		private BoundingBox CreateAABox( BoundingBox parentBox, int childID )
		{
			Vector  parentSize    = parentBox.Max - parentBox.Min;
			Vector  childBoxSize  = ( parentSize ) * 0.5f;
			Vector  offset        = new Vector();
			switch ( childID )
			{
				case 0: offset = new Vector( 1.0f, 1.0f, 1.0f );				break;
				case 1: offset = new Vector( 1.0f, 1.0f, 0.0f );				break;
				case 2: offset = new Vector( 1.0f, 0.0f, 1.0f );				break;
				case 3: offset = new Vector( 1.0f, 0.0f, 0.0f );				break;
				case 4: offset = new Vector( 0.0f, 1.0f, 1.0f );				break;
				case 5: offset = new Vector( 0.0f, 1.0f, 0.0f );				break;
				case 6: offset = new Vector( 0.0f, 0.0f, 1.0f );				break;
				case 7: offset = new Vector( 0.0f, 0.0f, 0.0f );				break;
				// Out-of-range IDs only log and fall through with a zero offset, which yields the
				// lower-corner child.
				default : Log.Warning("Can't create a child for the octree. ChildID: " + childID);			break;
			}
			BoundingBox childBox = new BoundingBox();
			childBox.Min = parentBox.Min + new Vector( offset.X * childBoxSize.X, offset.Y * childBoxSize.Y, offset.Z * childBoxSize.Z );
			childBox.Max = childBox.Min + childBoxSize;

			// Little wobble so that not boxes of a level share their outer boundaries.
			const float gap = 0.00001f;
			// Pads each side by 0.001% of the child size. For a child of size 10 that is 0.0001,
			// so siblings overlap slightly and a triangle lying exactly on a split plane can still
			// be contained.
			childBox.Min = childBox.Min - gap * childBoxSize;
			childBox.Max = childBox.Max + gap * childBoxSize;

			return childBox;
		}

		/// <summary>
		/// Create an axis-aligned bounding box child box, but only in 2 dimensions.
		/// </summary>
		/// <param name="parentBox">Parent box.</param>
		/// <param name="childID">The index of the child.</param>
		/// <returns>The new axis-aligned bounding box for the specified child.</returns>
		private BoundingBox CreateAABoxHorizontal( BoundingBox parentBox, int childID )
		{
			Vector  parentSize    = parentBox.Max - parentBox.Min;
			Vector  childBoxSize  = ( parentSize ) * 0.5f;
			Vector  offset        = new Vector();
			// Offsets only set X and Y; Z always starts at the parent's Min.Z.
			switch ( childID )
			{
				case 0: offset = new Vector( 0.0f, 0.0f, 0.0f );				break;
				case 1: offset = new Vector( 0.0f, 1.0f, 0.0f );				break;
				case 2: offset = new Vector( 1.0f, 0.0f, 0.0f );				break;
				case 3: offset = new Vector( 1.0f, 1.0f, 0.0f );				break;
				default : Log.Warning("Can't create a child for the octree. ChildID: " + childID);			break;
			}
			BoundingBox childBox = new BoundingBox();
			childBox.Min = parentBox.Min + new Vector( offset.X * childBoxSize.X, offset.Y * childBoxSize.Y, offset.Z * childBoxSize.Z );
			// The child box keeps the parent's full height in Z.
			childBox.Max = childBox.Min + new Vector( childBoxSize.X, childBoxSize.Y, parentSize.Z );

			// Little wobble so that not boxes of a level share their outer boundaries.
			const float gap = 0.00001f;
			childBox.Min = childBox.Min - gap * childBoxSize;
			childBox.Max = childBox.Max + gap * childBoxSize;

			return childBox;
		}

		#region Retrieval

		/// <summary>
		/// Gets a specified triangle from the mesh
		/// </summary>
		/// <param name="index">Index of the triangle</param>
		/// <returns>A triangle</returns>
		public SoulcraftPhysics.Geometry.Primitives.Triangle GetTriangle( int index )
		{
			// index is a triangle index (0..NumTriangles-1), as returned by the queries, not a
			// vertex index.
			Vector pos1 = vertices[triangles[index].Index0];
			Vector pos2 = vertices[triangles[index].Index1];
			Vector pos3 = vertices[triangles[index].Index2];
			return new SoulcraftPhysics.Geometry.Primitives.Triangle( pos1, pos2, pos3 );

		}

		/// <summary>
		/// Gets all the indices to all the triangles the specified ray intersects with.
		/// </summary>
		/// <param name="ray">Intersection ray.</param>
		/// <returns>List of indices of triangles that the ray intersected</returns>
		public int[] GetTrianglesIntersectRay( Ray ray )
		{
			// No nodes?
			if ( nodes.Length == 0 )
				return null;

			// Prepare
			int stack = 0;		// current stack
			// stackID is the write end and stack the read end, so nodes are visited breadth-first
			// rather than as a LIFO stack.
			int stackID = 1;	// number of stacks
			nodeStack[0] = 0;	// start node

			List<int> indexList = new List<int>();

			// Go through the node stack
			while ( stack < stackID )
			{
				int curNode = nodeStack[stack];
				stack++;

				// If the current node is intersecting the ray
				if ( Intersection.RayBoxIntersection( ray, nodes[curNode].Box.Min, nodes[curNode].Box.Max ) )
				{
					// Add the triangles to be intersected
					for ( int i = 0; i < nodes[curNode].TriangleIndices.Length; i++ )
					if ( Intersection.RayBoxIntersection( ray, triangleBoxes[nodes[curNode].TriangleIndices[i]].Min, triangleBoxes[nodes[curNode].TriangleIndices[i]].Max ) )
					{
						indexList.Add( nodes[curNode].TriangleIndices[i] );
					}

					// Add the childnodes to the stack
					int numChildNodes = nodes[curNode].NodeIndices.Length;
					for ( int i = 0; i < numChildNodes; i++ )
					{
						nodeStack[stackID++] = nodes[curNode].NodeIndices[i];
					}
				}
			}

			return indexList.ToArray();
		}

		/// <summary>
		/// Alternative GetTrianglesIntersectRay which only tests in the horizontal plane instead.
		/// </summary>
		public int[] GetTrianglesIntersectRayHorizontal( Ray ray )
		{
			// No nodes?
			if ( nodes.Length == 0 )
				return null;

			// Prepare
			int stack = 0;		// current stack
			int stackID = 1;	// number of stacks
			nodeStack[0] = 0;	// start node

			List<int> indexList = new List<int>();

			// Go through the node stack
			while ( stack < stackID )
			{
				int curNode = nodeStack[stack];
				stack++;

				// If the current node is intersecting the ray
				if ( nodes[curNode].Box.ContainsHorizontal( ray ) )
				{
					// Add the triangles to be intersected
					for ( int i = 0; i < nodes[curNode].TriangleIndices.Length; i++ )
					{
						if ( triangleBoxes[nodes[curNode].TriangleIndices[i]].ContainsHorizontal( ray ) )
						{
							indexList.Add( nodes[curNode].TriangleIndices[i] );
						}
					}

					// Add the childnodes to the stack
					int numChildNodes = nodes[curNode].NodeIndices.Length;
					for ( int i = 0; i < numChildNodes; i++ )
					{
						nodeStack[stackID++] = nodes[curNode].NodeIndices[i];
					}
				}
			}

			return indexList.ToArray();
		}



		/// <summary>
		/// Gets all the indices to all the triangles the specified box intersects with.
		/// </summary>
		/// <param name="testBox">Intersection box.</param>
		/// <returns>List of indices of triangles that the box intersected</returns>
		public int[] GetTrianglesIntersectBox( BoundingBox testBox )
		{
			// No nodes?
			if ( nodes.Length == 0 )
				return null;

			// Prepare
			int stack = 0;		// current stack
			int stackID = 1;	// number of stacks
			nodeStack[0] = 0;	// start node

			List<int> indexList = new List<int>();

			// Go through the node stack
			while ( stack < stackID )
			{
				int curNode = nodeStack[stack];
				stack++;

				// If the current node is intersecting the box
				if ( nodes[curNode].Box.Contains( testBox ) != ContainmentType.Disjoint )
				{
					// Add the triangles to be intersected
					for ( int i = 0; i < nodes[curNode].TriangleIndices.Length; i++ )
					{
						if ( triangleBoxes[nodes[curNode].TriangleIndices[i]].Contains( testBox ) != ContainmentType.Disjoint )
						{
							indexList.Add( nodes[curNode].TriangleIndices[i] );
						}
					}

					// Add the childnodes to the stack
					int numChildNodes = nodes[curNode].NodeIndices.Length;
					for ( int i = 0; i < numChildNodes; i++ )
					{
						nodeStack[stackID++] = nodes[curNode].NodeIndices[i];
					}
				}
			}
			return indexList.ToArray();
		}

		/// <summary>
		/// Alternative GetTrianglesIntersectBox which only tests in the horizontal plane instead.
		/// </summary>
		public int[] GetTrianglesIntersectBoxHorizontal( BoundingBox testBox )
		{
			// No nodes?
			if ( nodes.Length == 0 )
				return null;

			// Prepare
			int stack   = 0;		// current stack
			int stackID = 1;		// number of stacks
			nodeStack[0] = 0;		// start node

			List<int> indexList = new List<int>();

			// Go through the node stack
			while ( stack < stackID )
			{
				int curNode = nodeStack[stack];
				stack++;

				// If the current node is intersecting the box
				if ( nodes[curNode].Box.ContainsHorizontal( testBox ) != ContainmentType.Disjoint )
				{
					// Add the triangles to be intersected
					for ( int i = 0; i < nodes[curNode].TriangleIndices.Length; i++ )
					{
						if ( triangleBoxes[nodes[curNode].TriangleIndices[i]].ContainsHorizontal( testBox ) != ContainmentType.Disjoint )
						{
							indexList.Add( nodes[curNode].TriangleIndices[i] );
						}
					}

					// Add the childnodes to the stack
					int numChildNodes = nodes[curNode].NodeIndices.Length;
					for ( int i = 0; i < numChildNodes; i++ )
					{
						nodeStack[stackID++] = nodes[curNode].NodeIndices[i];
					}
				}
			}
			return indexList.ToArray();
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws every node box, including inner nodes. This requires a prior build.
		/// </summary>
		internal void Draw()
		{
			for ( int i = 0; i < nodes.Length; i++ )
			{
				Box.DrawOutline( nodes[i].Box.Min, nodes[i].Box.Max, Color.Blue );
			}
		}

		#endregion

		#region Tests

		public static class Tests
		{
			/// <summary>
			/// Visual check that CreateAABox tiles the parent box into eight padded octants.
			/// </summary>
			public static void CreateChildren()
			{
				// Create a camera
				Camera camera = new LookAtCamera( new Vector( 0, -15, 15 ) );

				// Create an Octree
				Octree octree = new Octree();

				// create the parent box
				BoundingBox parent = new BoundingBox( new Vector( -10, -10, -10 ), new Vector( 10, 10, 10 ) );

				// Create the child boxes
				BoundingBox[] children = new BoundingBox[8];
				for ( int i = 0; i < children.Length; i++ )
					children[i] = octree.CreateAABox( parent, i );


				// Start the application
				Application.Start( () =>
				{
					Line.Draw( parent.Min, parent.Max, Color.Red );
					for ( int i = 0; i < children.Length; i++ )
						Line.Draw( children[i].Min, children[i].Max, Color.Red );
				} );
			}
		}

		#endregion
	}
}
