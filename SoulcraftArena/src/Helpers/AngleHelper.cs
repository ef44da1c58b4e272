/*
 * Converts between 2D headings and direction vectors, finds the signed shortest turn between two
 * angles in degrees, and rotates a point about another.
 */
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Helpers
{
    public class AngleHelper
    {
        public static float DeltaBetweenAngles(float angle1, float angle2)
        {
            // C# % keeps the sign of the dividend, so -30 stays -30 here and the next step lifts
            // it to 330, bringing both angles into [0, 360).
            angle1 %= 360;
            if (angle1 < 0)
            {
                angle1 += 360;
            }
            angle2 %= 360;
            if (angle2 < 0)
            {
                angle2 += 360;
            }
            // Three candidate turns, the second and third offset by a full circle; the one with
            // the smallest magnitude wins, and ties go to d1. Example: 350 to 10 gives d1 -340, d2
            // -700, d3 20, so it returns 20.
            var d1 = angle2 - angle1;
            var d2 = angle2 - (angle1 + 360);
            var d3 = angle2 + 360 - angle1;
            if (MathHelper.Abs(d1) <= MathHelper.Abs(d2) && MathHelper.Abs(d1) <= MathHelper.Abs(d3))
            {
                return d1;
            }
            if (MathHelper.Abs(d2) <= MathHelper.Abs(d1) && MathHelper.Abs(d2) <= MathHelper.Abs(d3))
            {
                return d2;
            }
            return d3;
        }

        public static float AngleFromDirection(Vector direction)
        {
            Vector thisDirection = new Vector(direction.X, direction.Y, 0);
            float angleBetween = Vector.AngleBetweenVectors(-Vector.UnitY, thisDirection);
            return 360 - angleBetween;
        }

        public static Vector DirectionFromAngle(float zAngle)
        {
            Matrix rotMatrix = Matrix.CreateRotationZ(-zAngle);
            return -rotMatrix.Up;
        }

        public static Point RotateAroundAxis(Point source, Point axis, float angle)
        {
            // Shift so the axis is the origin, rotate, then shift back.
            var rotatedPoint = source - axis;
            rotatedPoint.Rotate(angle);
            return axis + rotatedPoint;
        }
    }
}
