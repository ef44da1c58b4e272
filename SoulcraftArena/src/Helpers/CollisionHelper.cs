/*
 * Point-in-shape tests on the 2D plane: a rectangle given by one corner and its two neighbouring
 * corners, and circular slices centred on a direction, with or without a radius limit. Z is
 * ignored for the slices.
 */
using Delta.Utilities.Datatypes;

namespace SoulcraftArena.Helpers
{
    public class CollisionHelper
    {
        /// <summary>
        /// Projects p - a onto the edges a→b and a→c, taken as the rectangle's sides. p is inside
        /// when each projection lies between 0 and that edge's squared length. Example: a=(0,0),
        /// b=(2,0), c=(0,1), p=(1,0.5) gives d1=2 ≤ d2=4 and d3=0.5 ≤ d4=1, so the result is true.
        /// </summary>
        public static bool InsideRectangle(Point p, Point a, Point b, Point c)
                {
                        var ab = b - a;
                        var bc = p - a;
                        var ap = c - a;

                        var d1 = Point.Dot(ab, bc);
                        var d2 = Point.Dot(ab, ab);

                        var d3 = Point.Dot(ap, bc);
                        var d4 = Point.Dot(ap, ap);

                        return 0 <= d1 && d1 <= d2 && 0 <= d3 && d3 <= d4;
                }
        

        public static bool InsideUnlimitedSlice(Vector circlePosition, Vector zeroAngleDirection, float angle, Vector positionToCheck)
        {
            var distanceToTarget = positionToCheck - circlePosition;
            distanceToTarget.Z = 0;

            float betweenAngle = AngleHelper.DeltaBetweenAngles(0, Vector.AngleBetweenVectors(zeroAngleDirection, distanceToTarget));
            // Shifting by half the slice width makes the test pass when the angle to the target is
            // within ±angle/2 of zeroAngleDirection.
            betweenAngle += angle / 2.0f;
            return (betweenAngle >= 0) && (betweenAngle <= angle);
        }

        public static bool InsideSlice(Vector circlePosition, float circleRadius, Vector zeroAngleDirection, float angle, Vector positionToCheck)
        {
            var distanceToTarget = positionToCheck - circlePosition;
            distanceToTarget.Z = 0;

            // Comparing squared lengths avoids a square root, and the angle test only runs inside
            // the radius.
            if (distanceToTarget.LengthSquared <= circleRadius * circleRadius)
            {
                float betweenAngle = AngleHelper.DeltaBetweenAngles(0, Vector.AngleBetweenVectors(zeroAngleDirection, distanceToTarget));
                betweenAngle += angle / 2.0f;
                return (betweenAngle >= 0) && (betweenAngle <= angle);
            }
            return false;
        }
    }
}
