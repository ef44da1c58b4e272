/*
 * A sphere primitive defined by centre and radius, with axis-aligned boxes for its current
 * position and for the path from its last position. The nested Tests run two interactive demos.
 * One picks the sphere with a mouse ray through CollisionCheck.Intersect. The other registers
 * three sphere bodies with PhysicSystem, ticks it every frame and moves one sphere from the
 * keyboard.
 */
using Delta;
using Delta.Engine;
using Delta.Rendering.Basics.Drawing;
using Delta.Rendering.Basics.Fonts;
using Delta.Rendering.Cameras;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using System;

namespace SoulcraftPhysics.Geometry.Primitives
{
    public class Sphere : Primitive
    {
        #region Properties

        /// <summary>
        /// Gets or sets the radius of the sphere.
        /// </summary>
        public float Radius { get; set; }

        #endregion

        public Sphere( Vector setPosition, float setRadius )
            : base( PrimitiveType.Sphere )
        {
            this.Position = setPosition;
            // Matching LastPosition to Position makes the initial Movement zero, so a new sphere
            // does not report a change of position.
            this.LastPosition = setPosition;
            this.Radius = setRadius;
        }

        public override void Draw( Delta.Utilities.Datatypes.Color color )
        {
            Delta.Rendering.Basics.Drawing.Sphere.DrawOutline( Position, Radius, color );
        }

        /// <summary>
        /// Cube of half-extent Radius around the centre; for example, Position (1,2,3) and Radius
        /// 0.5 give min (0.5,1.5,2.5) and max (1.5,2.5,3.5).
        /// </summary>
        public override BoundingBox GetBoundingBox()
        {
            Vector min = Position - Vector.One * Radius;
            Vector max = Position + Vector.One * Radius;
            return new BoundingBox( min, max );
        }

        /// <summary>
        /// Covers the sphere at both LastPosition and Position by taking per-axis min/max of the
        /// two centres; for example, last (-3,0.2,0), current (-1,0.2,0) and radius 0.5 give min
        /// (-3.5,-0.3,-0.5) and max (-0.5,0.7,0.5).
        /// </summary>
        public override BoundingBox GetMovingBoundingBox()
        {
            Vector min = Vector.Min( LastPosition, Position ) - Vector.One * Radius;
            Vector max = Vector.Max( LastPosition, Position ) + Vector.One * Radius;
            return new BoundingBox( min, max );
        }

        #region Tests

        public static class Tests
        {
            public static void Intersect()
            {
                // Create a camera
                Camera camera = new LookAtCamera( new Vector( 0, -10, 10 ) );

                // Create a sphere
                Sphere sphere = new Sphere( Vector.Zero, 5.0f );

                // These locals are captured by the per-frame lambda, so the last hit result
                // persists between frames until the next click.
                bool intersect = false;
                Vector position = Vector.Zero;
                Vector normal = Vector.UnitX;

                // Start the application
                Application.Start( () =>
                {
                    // The ray is cast only on the frame the button is pressed; the marker stays
                    // drawn afterwards because the flag is not reset elsewhere.
                    if ( Delta.InputSystem.Input.Mouse.GetState( Delta.InputSystem.Buttons.MouseButton.Left ) == Delta.InputSystem.InputState.Pressed )
                    {
                        Ray ray = Screen.GetRayFromScreenPoint( Delta.InputSystem.Input.Mouse.Position );
                        if ( SoulcraftPhysics.Collision.CollisionCheck.Intersect( ray, sphere, out position, out normal ) )
                            intersect = true;
                        else
                            intersect = false;
                    }


                    // Draw sphere
                    sphere.Draw( Color.Green );
                    if ( intersect )
                    {
                        Font.Default.WriteTopLeft( "Intersect" );
                        Delta.Rendering.Basics.Drawing.Sphere.DrawOutline( position, 0.1f, Color.Red );
                        // Draws the returned normal as a line starting at the hit point.
                        Line.Draw( position, position + normal, Color.Red );
                    }
                } );
            }

            public static void SphereSphereIntersection()
            {
                Screen.BackgroundColor = Color.Black;

                // Create a static sphere
                Sphere       spherePrimStatic = new Sphere( new Vector ( 0, -1.2f, 0), 1 );
                Physics.Body<string> sphereStatic     = new Physics.Body<string>();
                sphereStatic.AddPrimitive( spherePrimStatic );
                sphereStatic.Data = "Sphere1";
                sphereStatic.IsStatic = false;

                // Create another static sphere
                Sphere       spherePrimStatic2 = new Sphere( new Vector( -10, -1.2f, 0 ), 1 );
                Physics.Body<string> sphereStatic2 = new Physics.Body<string>();
                sphereStatic2.AddPrimitive( spherePrimStatic2 );
                sphereStatic2.Data = "Sphere2";
                sphereStatic2.IsStatic = false;

                Sphere spherePrim = new Sphere( new Vector( -3f, 0.2f, 0 ), 0.5f );
                Physics.Body<string> sphere = new Physics.Body<string>();
                sphere.AddPrimitive( spherePrim );
                sphere.Data = "MovingSphere";


                // Bodies must be added before Tick runs; the system is a singleton keyed by the
                // string type used for Data.
                PhysicSystem<string>.Instance.AddBody( sphere );
                PhysicSystem<string>.Instance.AddBody( sphereStatic2 );
                PhysicSystem<string>.Instance.AddBody( sphereStatic );

                // Create a camera
                Camera camera = new LookAtCamera( new Vector( 0, -10, 10 ) );

                // Start the application
                Application.Start( () =>
                {
                    // Tick the engine
                    PhysicSystem<string>.Instance.Tick( Time.RenderDelta );

                    // Draw scene
                    Grid.Draw();
                    Grid.DrawCoordinateSystemGizmo();

                    spherePrimStatic.Draw(  Color.Red );
                    spherePrimStatic2.Draw( Color.Yellow );

                    spherePrim.Draw( Color.Green );

                    // Keys move the body by one unit per second, scaled by RenderDelta; this
                    // happens after Tick, so the physics sees the change on the next frame.
                    if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.D ) == Delta.InputSystem.InputState.Down )
                        sphere.Position += Vector.UnitX * Time.RenderDelta;
                    if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.A ) == Delta.InputSystem.InputState.Down )
                        sphere.Position -= Vector.UnitX * Time.RenderDelta;

                    if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.W ) == Delta.InputSystem.InputState.Down )
                        sphere.Position += Vector.UnitY * Time.RenderDelta;
                    if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.S ) == Delta.InputSystem.InputState.Down )
                        sphere.Position -= Vector.UnitY * Time.RenderDelta;

                    // Sphere2 drifts along +X on its own; its centre starts 10 units from Sphere1
                    // and the radii sum to 2, so they meet after about 8 units if nothing else
                    // moves it.
                    sphereStatic2.Position += Vector.UnitX * Time.RenderDelta;
                    
                    if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.Space ) == Delta.InputSystem.InputState.Pressed )
                    {
                        // Space resets Position and LastPosition together so Movement is zero and
                        // no sweep spans the jump; Enter below sets only Position, so the next
                        // moving box covers the whole jump.
                        sphere.Position = Vector.Zero;
                        sphere.LastPosition = Vector.Zero;
                        sphereStatic2.Position = new Vector( -10, -1.2f, 0 );
                        sphereStatic2.LastPosition = new Vector( -10, -1.2f, 0 );
                    }
                    else if ( Delta.InputSystem.Input.Keyboard.GetState( Delta.InputSystem.Buttons.KeyboardButton.Enter ) == Delta.InputSystem.InputState.Pressed )
                        sphere.Position = Vector.Zero;

                    Font.Default.WriteTopLeft( "\n\n\n Position: " + sphere.Position );
                    // Centre distance between the last positions of the moving sphere and Sphere1;
                    // with radii 0.5 and 1, values at or below 1.5 mean they touch.
                    Font.Default.Write( Point.Half, "Distance: " + (sphere.LastPosition - sphereStatic.LastPosition).Length );
                } );
            }
        }

        #endregion
    }
}
