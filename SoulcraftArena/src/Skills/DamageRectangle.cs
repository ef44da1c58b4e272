using Delta.Utilities.Datatypes;
using Delta.Rendering.Basics.Drawing;
using SoulcraftArena.Helpers;
namespace SoulcraftArena.Skills
{
    /// <summary>
    /// A rotateable rectangle for collision check.
    /// </summary>
    public class DamageRectangle
    {
        /// <summary>
        /// The angle and matrix are cached from direction in the Direction setter. Set Direction
        /// rather than the fields, or they drift apart.
        /// </summary>
        private Vector direction;
        private float rotationAngle;
        private Matrix rotationMatrix;
        private Rectangle damageRect;

        /// <summary>
        /// Gets or sets the rectangle origin.
        /// </summary>
        public Vector Origin { get; set; }

        /// <summary>
        /// Gets or sets the rectangle direction.
        /// </summary>
        public Vector Direction
        {
            get
            {
                return direction;
            }
            set
            {
                // Recomputing only on change avoids rebuilding the rotation matrix every frame
                // when the direction is unchanged.
                if(direction != value)
                {
                    direction = value;
                    rotationAngle = AngleHelper.AngleFromDirection(value);
                    rotationMatrix = Matrix.CreateRotationZ(rotationAngle);
                }
            }
        }

        /// <summary>
        /// Gets or sets the rectangle offset.
        /// </summary>
        public Point RectangleOffset
        {
            get
            {
                return damageRect.Position;
            }
            set
            {
                damageRect.Position = value;
            }
        }

        /// <summary>
        /// Gets or sets the rectangle size.
        /// </summary>
        public Size RectangleSize
        {
            get
            {
                return damageRect.Size;
            }
            set
            {
                damageRect.Size = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DamageRectangle()
        {
            // Identity rotation with a zero-sized rectangle, so nothing intersects until size and
            // direction are set.
            Origin = Vector.Zero;
            direction = Vector.Zero;
            rotationAngle = 0;
            rotationMatrix = Matrix.Identity;
            damageRect = Rectangle.Zero;
        }

        /// <summary>
        /// Returns true if a circle defined by the position and circle radius collides with the DamageRectangle.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="hitRadius">The hit radius.</param>
        /// <returns>Returns true if a collision was detected, false otherwise.</returns>
        public bool Intersects(Vector position, float hitRadius)
        {
            // Get normalized coordinates of the position.
            Point normalizedOrigin = new Point(position.X - Origin.X, position.Y - Origin.Y);

            // Get the hit position vector by rotating this vector.
            Point.Transform(ref normalizedOrigin, ref rotationMatrix, out normalizedOrigin);

            // Invert here to synchronize it with the DamageRectangle, with has different axes at all.
            normalizedOrigin.Y = -normalizedOrigin.Y;

            // Return the collision check.
            return damageRect.Intersects(normalizedOrigin, hitRadius);
        }

        /// <summary>
        /// Renders debug information.
        /// </summary>
        public void RenderDebug()
        {
            // Calculate position.
            Vector position = new Vector(Origin.X + RectangleOffset.X, Origin.Y - RectangleOffset.Y, -1);

            // Calculate upper left, lower right points.
            Vector upperLeft = position;
            // The rectangle is drawn rotated by the negative of the cached angle, opposite to the
            // rotation applied in Intersects.
            Vector lowerRight = new Vector(upperLeft.X + RectangleSize.Width, upperLeft.Y + RectangleSize.Height, 1);
            Box.DrawOutline(upperLeft, lowerRight, Color.White, new Vector(-rotationAngle, 0, 0));
        }
    }
}
