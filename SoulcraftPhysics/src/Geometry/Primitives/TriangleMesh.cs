/*
 * Turns mesh geometry into a collision primitive. Vertex positions are shifted into place by this
 * mesh's Position and handed, with their index list, to an octree, which is then built; triangle
 * count, bounding box and drawing all read from that octree afterwards. Position must be set
 * before CreateMesh because it is baked into the vertices, and the constructor does this. The
 * nested Tests class holds interactive and timing scenes that load meshes, register bodies with
 * the PhysicSystem singleton and drive them each frame inside Application.Start.
 */
using Delta.Rendering.Cameras;
using Delta.Rendering.Models;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Delta.Engine;
using Delta.InputSystem;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Fonts;
using Delta.InputSystem.Buttons;
using Delta.Utilities.Helpers;
using SoulcraftPhysics.Collision;
using SoulcraftPhysics.Physics;

namespace SoulcraftPhysics.Geometry.Primitives
{
    /// <summary>
    /// A triangle mesh 
    /// </summary>
    public class TriangleMesh : Primitive
    {
        #region private member variables
        /// <summary>
        /// Holds every triangle once CreateMesh has run; NumTriangles, the bounding box and Draw
        /// all read from it.
        /// </summary>
        private Octree octree;
        #endregion

        #region properties
        /// <summary>
        /// The aount of triangles in this mesh
        /// </summary>
        public int NumTriangles { get { return octree.NumTriangles; } }

        /// <summary>
        /// The underlying octree
        /// </summary>
        public Octree Octree { get { return octree; } }
        #endregion

        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="position">The position offset of this triangle mesh</param>
        public TriangleMesh(Vector position) : base(PrimitiveType.TriangleMesh)
        {
            this.octree = new Octree();
            this.Position = position;
            this.LastPosition = position;
        }
        #endregion

        #region mesh creation
        /// <summary>
        /// Copies the first NumberOfUsedVertices positions and adds the mesh's PositionOffset and
        /// this primitive's Position, so the octree receives final placed coordinates. The mesh's
        /// index list is passed on unchanged before the octree is built.
        /// </summary>
        public void CreateMesh(Delta.Rendering.Models.Mesh deltaMesh)
        {
            List<Vector> vs = new List<Vector>();
            for (int i = 0; i < deltaMesh.Geometry.Data.NumberOfUsedVertices; i ++)
            {
                var v = deltaMesh.Geometry.Data.GetPosition(i) + deltaMesh.PositionOffset + Position;
                vs.Add(v);
            }
          
            this.octree.AddTriangles(vs.ToArray(), deltaMesh.Geometry.Data.Indices);
            this.octree.BuildOctreeHorizontal();
        }

        /// <summary>
        /// Shifts the caller's vertex array in place by Position before handing it to the octree,
        /// so the array holds offset values afterwards and passing the same array again would shift
        /// it twice. Indices are ushort, so at most 65536 vertices can be referenced.
        /// </summary>
        public void CreateMesh(Vector[] vertices, ushort[] indices)
        {
            for (int i = 0; i < vertices.Length; i++)
                vertices[i] += Position;

            this.octree.AddTriangles(vertices, indices);
            this.octree.BuildOctreeHorizontal();
        }
        #endregion

        #region public methods
        /// <summary>
        /// Returns the bounding box of the triangle mesh
        /// </summary>
        /// <returns>Returns the bounding box of the triangle mesh</returns>
        public override BoundingBox GetBoundingBox()
        {
            return octree.BoundingBox;
        }

        /// <summary>
        /// Visualizes this primitive for debugging purposes
        /// </summary>
        /// <param name="color">The primitves color</param>
        public override void Draw(Color color)
        {
            // Each triangle is fetched from the octree by index and draws its own three edges; the
            // tests draw the octree's cells separately.
            for (int i = 0; i < octree.NumTriangles; i++)
            {
                Triangle tri = octree.GetTriangle(i);
                tri.Draw(color);
            }
        }
        #endregion

        #region internal classes
        /// <summary>
        /// Each test builds its scene once, then hands a per-frame callback to Application.Start;
        /// locals captured by that callback carry state from one frame to the next.
        /// </summary>
        public static class Tests
        {
            public static void DrawTriangles()
            {
                Camera camera = new LookAtCamera(new Vector(0, -10, 10));
                var mesh = new Mesh("LevelMesh28");
                TriangleMesh triMesh = new TriangleMesh(Vector.Zero);
                triMesh.CreateMesh(mesh);

                Application.Start(() =>
                {
                    triMesh.Draw(Color.White);
                    triMesh.octree.Draw();
                });
            }

            public static void RayIntersect()
            {
                Camera camera = new LookAtCamera(new Vector(0, -10, 10));
                var mesh = new Mesh("01ImperialPalaceCollisionGround");
                // The offset (-60, -370, -10) is added to every vertex of the loaded mesh before
                // the octree is built.
                TriangleMesh triMesh = new TriangleMesh(new Vector(-60, -370, -10));
                triMesh.CreateMesh(mesh);

                // Captured by the frame callback, so the last hit result stays on screen until the
                // next left click replaces it.
                bool intersect = false;
                Vector position = Vector.Zero;
                Vector normal = Vector.UnitX;
                Application.Start(() =>
                {
                    if (Input.Mouse.GetState(Delta.InputSystem.Buttons.MouseButton.Left) == Delta.InputSystem.InputState.Pressed)
                    {
                        Ray ray = Screen.GetRayFromScreenPoint(Input.Mouse.Position);

                        // A hit sets intersect and a miss clears it, so clicking on empty space
                        // hides the marker.
                        if (CollisionCheck.Intersect(ray, triMesh, out position, out normal))
                            intersect = true;
                        else
                            intersect = false;
                    }

                    triMesh.Draw(Color.White);
                    triMesh.octree.Draw();

                    if (intersect)
                    {
                        Delta.Rendering.Basics.Fonts.Font.Default.WriteTopLeft("Intersect");
                        Delta.Rendering.Basics.Drawing.Sphere.DrawOutline(position, 0.5f, Color.Red);
                        // Marks the hit with an outline sphere of radius 0.5 and a red line from
                        // the hit point along normal scaled by 2.
                        Line.Draw(position, position + normal * 2, Color.Red);
                    }

                    return;
                });
            }

            /// <summary>
            /// Times a grid of straight-down ray casts over the mesh's bounding box; the hit
            /// results are discarded, and only the count and elapsed milliseconds are logged.
            /// </summary>
            public static void PerformaceRayTest()
            {
                // Grid spacing in world units: a 10 by 10 footprint gives about 101 by 101,
                // roughly 10 thousand rays, and float accumulation can add or drop one row.
                float testResolution = 0.1f;
                int numTests = 0;
                var mesh = new Mesh("01ImperialPalaceCollisionGround");
                TriangleMesh triMesh = new TriangleMesh(new Vector(-60, -370, -10));
                triMesh.CreateMesh(mesh);
                var box = triMesh.GetBoundingBox();

                // Each ray starts on the box's top face at maxZ and points along -Z.
                float maxZ = box.Max.Z;
                Ray ray = new Ray();
                ray.Direction = -Vector.UnitZ;
                Stopwatch sw = new Stopwatch();
                sw.Restart();
                for (float x = box.Min.X; x <= box.Max.X; x += testResolution)
                    for (float y = box.Min.Y; y <= box.Max.Y; y += testResolution)
                    {
                        ray.Position = new Vector(x, y, maxZ);
                        Vector position, normal;
                        CollisionCheck.Intersect(ray, triMesh, out position, out normal);
                        numTests++;
                    }

                Log.Info(numTests + " ray casts in " + sw.ElapsedMilliseconds + "ms");
            }

            /// <summary>
            /// Builds a wall from two quads and lets the player push a sphere against it with W, A,
            /// S and D, while the physics tick resolves contact each frame.
            /// </summary>
            public static void SimpleWallSphereIntersection()
            {
                Screen.BackgroundColor = Color.Black;

                TriangleMesh wallPrim = new TriangleMesh(Vector.Zero);
                float zPos = 2f;
                Point p0 = new Point(0f, 0f);
                Point p1 = new Point(-4f, -1f);
                Point p2 = new Point(4f, 1f);
                // p1, p0 and p2 lie on one line through the origin, so vertices 0 to 3 and 4 to 7
                // form two quads in one vertical plane, running from (-4,-1) to (4,1) and spanning
                // z from -2 to 2.
                Vector[] vertices = new Vector[8];
                vertices[0].X = p2.X; vertices[0].Y = p2.Y; vertices[0].Z = zPos;
                vertices[1].X = p0.X; vertices[1].Y = p0.Y; vertices[1].Z = zPos;
                vertices[2].X = p2.X; vertices[2].Y = p2.Y; vertices[2].Z = -zPos;
                vertices[3].X = p0.X; vertices[3].Y = p0.Y; vertices[3].Z = -zPos;

                vertices[4].X = p1.X; vertices[4].Y = p1.Y; vertices[4].Z = zPos;
                vertices[5].X = p0.X; vertices[5].Y = p0.Y; vertices[5].Z = zPos;
                vertices[6].X = p1.X; vertices[6].Y = p1.Y; vertices[6].Z = -zPos;
                vertices[7].X = p0.X; vertices[7].Y = p0.Y; vertices[7].Z = -zPos;

                ushort[] indices = new ushort[12];
                // Both quads face the same way: for triangle 0,2,1 the edges are (0,0,-4) and
                // (-4,-1,0), whose cross product is (-4,16,0), and the second quad's triangle
                // 4,5,6 yields the same vector.
                indices[0] = 0; indices[1] = 2; indices[2] = 1;
                indices[3] = 1; indices[4] = 2; indices[5] = 3;

                indices[6] = 4; indices[7] = 5; indices[8] = 6;
                indices[9] = 5; indices[10] = 7; indices[11] = 6;

                wallPrim.CreateMesh(vertices, indices);

                Body<Primitive> wallBody = new Body<Primitive>();
                wallBody.AddPrimitive(wallPrim);
                // AddPrimitive makes the body active and resets IsStatic to false, so IsStatic has
                // to be set afterwards.
                wallBody.IsStatic = true;

                // The centre (-1,1,0) lies on the side the wall faces: its dot product with
                // (-4,16,0) is 20, about 1.21 units from the plane, which is more than the 0.5
                // radius.
                Sphere spherePrim = new Sphere(new Vector(-1, 1, 0), 0.5f);
                Body<Primitive> sphere = new Body<Primitive>();
                sphere.AddPrimitive(spherePrim);

                PhysicSystem<Primitive>.Instance.AddBody(wallBody);
                PhysicSystem<Primitive>.Instance.AddBody(sphere);

                Camera camera = new LookAtCamera(new Vector(0, -10, 10));

                Application.Start(() =>
                {
                    Grid.Draw();
                    Grid.DrawCoordinateSystemGizmo();

                    wallPrim.Draw(Color.Red);
                    spherePrim.Draw(Color.Green);

                    // Each step is scaled by Time.RenderDelta, so the sphere's speed follows
                    // elapsed time rather than frame count.
                    if (Input.Keyboard.GetState(KeyboardButton.D) == InputState.Down)
                        sphere.Position += Vector.UnitX * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.A) == InputState.Down)
                        sphere.Position -= Vector.UnitX * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.W) == InputState.Down)
                        sphere.Position += Vector.UnitY * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.S) == InputState.Down)
                        sphere.Position -= Vector.UnitY * Time.RenderDelta;

                    // Space or Enter puts the sphere back at the origin, which in this scene lies
                    // on the wall's plane.
                    if (Input.Keyboard.GetState(KeyboardButton.Space) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    else if (Input.Keyboard.GetState(KeyboardButton.Enter) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    Font.Default.WriteTopLeft("\n\n\n Position: " + sphere.Position);

                    // Tick runs after the keys have moved the sphere, so the move is resolved in
                    // the same frame and drawn corrected on the next.
                    PhysicSystem<Primitive>.Instance.Tick(Time.RenderDelta);
                });
            }

            /// <summary>
            /// Uses the same controls as the wall test but against a single Triangle body, and the
            /// tick runs first in the frame, so a key move is resolved on the following frame.
            /// </summary>
            public static void SphereTriangleIntersection()
            {
                Screen.BackgroundColor = Color.Black;

                Vector v0 = new Vector(1, -2, -1);
                Vector v1 = new Vector(-1, 2, -1);
                Vector v2 = new Vector(0, 0, 2);
                // Edges (-2,4,0) and (-1,2,3) give the normal (12,6,0), and v0 puts the plane
                // through the origin; the sphere at (-1,0,-0.3) starts about 0.89 units behind it,
                // so pressing D moves it toward the triangle.
                Triangle trianglePrim = new Triangle(v0, v1, v2);
                Body<Primitive> triangle = new Body<Primitive>();
                triangle.AddPrimitive(trianglePrim);
                triangle.IsStatic = true;

                Sphere spherePrim = new Sphere(new Vector(-1, 0, -0.3f), 0.5f);
                Body<Primitive> sphere = new Body<Primitive>();
                sphere.AddPrimitive(spherePrim);

                PhysicSystem<Primitive>.Instance.AddBody(triangle);
                PhysicSystem<Primitive>.Instance.AddBody(sphere);

                Camera camera = new LookAtCamera(new Vector(0, -10, 10));

                Application.Start(() =>
                {
                    PhysicSystem<Primitive>.Instance.Tick(Time.RenderDelta);
                    Grid.Draw();
                    Grid.DrawCoordinateSystemGizmo();

                    trianglePrim.Draw(Color.Red);
                    spherePrim.Draw(Color.Green);

                    if (Input.Keyboard.GetState(KeyboardButton.D) == InputState.Down)
                        sphere.Position += Vector.UnitX * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.A) == InputState.Down)
                        sphere.Position -= Vector.UnitX * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.W) == InputState.Down)
                        sphere.Position += Vector.UnitY * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.S) == InputState.Down)
                        sphere.Position -= Vector.UnitY * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.Space) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    else if (Input.Keyboard.GetState(KeyboardButton.Enter) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    Font.Default.WriteTopLeft("\n\n\n Position: " + sphere.Position);
                });
            }

            /// <summary>
            /// Like the triangle test, with a second, larger sphere added before the green one that
            /// moves toward -X on its own every frame.
            /// </summary>
            public static void MultiSphereWallIntersection()
            {
                Screen.BackgroundColor = Color.Black;

                // Edges (-2,4,0) and (-1,2,1.1) give the normal (4.4,2.2,0) through the origin;
                // the green sphere at (2,0,-0.3) starts about 1.79 units in front of the plane.
                Vector v0 = new Vector(1, -2, -0.1f);
                Vector v1 = new Vector(-1, 2, -0.1f);
                Vector v2 = new Vector(0, 0, 1);
                Triangle trianglePrim = new Triangle(v0, v1, v2);
                Body<Primitive> triangle = new Body<Primitive>();
                triangle.AddPrimitive(trianglePrim);
                triangle.IsStatic = true;

                Sphere spherePrim = new Sphere(new Vector(2, 0, -0.3f), 0.5f);
                Body<Primitive> sphere = new Body<Primitive>();
                sphere.AddPrimitive(spherePrim);

                Sphere spherePrimStatic2 = new Sphere(new Vector(10, -1.2f, 0), 1f);
                Body<Primitive> sphereStatic2 = new Body<Primitive>();
                sphereStatic2.AddPrimitive(spherePrimStatic2);
                // It is left non-static and is moved by the callback after each Tick, so its
                // motion is checked on the following frame.
                sphereStatic2.IsStatic = false;

                PhysicSystem<Primitive>.Instance.AddBody(triangle);
                PhysicSystem<Primitive>.Instance.AddBody(sphereStatic2);
                PhysicSystem<Primitive>.Instance.AddBody(sphere);

                Camera camera = new LookAtCamera(new Vector(0, -10, 10));

                Application.Start(() =>
                {
                    PhysicSystem<Primitive>.Instance.Tick(Time.RenderDelta);
                    Grid.Draw();
                    Grid.DrawCoordinateSystemGizmo();

                    trianglePrim.Draw(Color.Red);
                    spherePrimStatic2.Draw(Color.Yellow);
                    spherePrim.Draw(Color.Green);

                    sphereStatic2.Position -= Vector.UnitX * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.D) == InputState.Down)
                        sphere.Position += Vector.UnitX * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.A) == InputState.Down)
                        sphere.Position -= Vector.UnitX * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.W) == InputState.Down)
                        sphere.Position += Vector.UnitY * Time.RenderDelta;
                    if (Input.Keyboard.GetState(KeyboardButton.S) == InputState.Down)
                        sphere.Position -= Vector.UnitY * Time.RenderDelta;

                    if (Input.Keyboard.GetState(KeyboardButton.Space) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    else if (Input.Keyboard.GetState(KeyboardButton.Enter) == InputState.Pressed)
                        sphere.Position = Vector.Zero;
                    Font.Default.WriteTopLeft("\n\n\n Position: " + sphere.Position);
                });
            }
        }
        #endregion

    }
}
