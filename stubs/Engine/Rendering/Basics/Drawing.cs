// Stand-in for the Delta engine's debug and shape drawing: drawing does nothing, shape maths is real.
using System;
using System.Collections.Generic;
using Delta.ContentSystem.Graphics;
using Delta.ContentSystem.Graphics.Vertices;
using Delta.Graphics;
using Delta.Utilities.Datatypes;

namespace Delta.Rendering.Basics.Drawing
{
	public static class Line
	{
		public static void Draw(Vector start, Vector end, Color color) { }
		public static void Draw(Point start, Point end, Color color) { }
	}

	public static class Box
	{
		public static void DrawOutline(Vector min, Vector max, Color color) { }
		public static void DrawOutline(Vector min, Vector max, Color color, Vector rotation) { }
	}

	public static class Sphere
	{
		public static void DrawOutline(Vector center, float radius, Color color) { }
	}

	public static class Grid
	{
		public static void Draw() { }
		public static void DrawCoordinateSystemGizmo() { }
	}

	public static class Circle
	{
		/// <summary>Points evenly spaced on a circle in the XY plane, the first at angle 0.</summary>
		public static Vector[] GetCirclePoints(Vector center, float radius, int count)
		{
			Vector[] points = new Vector[count];
			for (int i = 0; i < count; i++)
			{
				double angle = 2 * Math.PI * i / count;
				points[i] = new Vector(center.X + radius * (float)Math.Cos(angle), center.Y + radius * (float)Math.Sin(angle), center.Z);
			}
			return points;
		}

		public static void DrawFilled(Vector center, float radius, Color color) { }
	}

	/// <summary>A coloured triangle.</summary>
	public class Polygon
	{
		public Vector position1;
		public Vector position2;
		public Vector position3;
		public Color color;

		/// <summary>Geometry with room for three vertices per polygon.</summary>
		public static Geometry CreateCachedPolygonMesh(List<Polygon> polygons) =>
			Geometry.Create(new GeometryData("<Polygons>", polygons.Count * 3,
				new VertexFormat(new[] { new VertexElement(VertexElementType.Position3D, false) }), polygons.Count * 3, false, true));

		/// <summary>Blends the cached mesh from the last towards the new polygons (nothing is drawn).</summary>
		public static void Lerp(ref Geometry geometry, ref List<Polygon> lastPolygons, ref List<Polygon> newPolygons, float amount) { }
	}
}
