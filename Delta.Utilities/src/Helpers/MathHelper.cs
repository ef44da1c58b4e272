using System;

namespace Delta.Utilities.Helpers
{
    /// <summary>This static class contains a collection of mathematical helper functions.</summary>
    public static class MathHelper
    {
        #region Comparison

        /// <summary>Checks if the values are nearly equal.</summary>
        public static bool NearlyEqual(this float value1, float value2)
        {
            return Abs(value1 - value2) <= 0.0001f;
        }

        #endregion

        //  BASIC MATH HELPERS

        #region Clamping and Min/Max

        /// <summary>Clamps the given value between the minimum and maximum value.</summary>
        public static int Clamp(int value, int min, int max)
        {
            return Min(Max(value, min), max);
        }

        /// <summary>Clamps the given value between 0.0f and 1.0f.</summary>
        public static float Clamp(float value)
        {
            return Clamp(value, 0.0f, 1.0f);
        }

        /// <summary>Clamps the given value between the minimum and maximum value.</summary>
        public static float Clamp(float value, float min, float max)
        {
            return Min(Max(value, min), max);
        }

        /// <summary>Returns the lower value of the two values.</summary>
        public static float Min(float value1, float value2)
        {
            return (value1 < value2) ? value1 : value2;
        }

        /// <summary>Returns the lower value of the two values.</summary>
        public static int Min(int value1, int value2)
        {
            return (value1 < value2) ? value1 : value2;
        }

        /// <summary>Returns the higher value of the two values.</summary>
        public static int Max(int value1, int value2)
        {
            return (value1 > value2) ? value1 : value2;
        }

        /// <summary>Returns the higher value of the two values.</summary>
        public static float Max(float value1, float value2)
        {
            return (value1 > value2) ? value1 : value2;
        }

        #endregion

        #region Lerp and Power

        /// <summary>Calculates the linearly interpolated value between the minimum and the maximum value given the percentage from 0.0 to 1.0.</summary>
        public static float Lerp(float minValue, float maxValue, float percentage)
        {
            return minValue + (maxValue - minValue) * percentage;
        }

        /// <summary>Returns the square root of the given value.</summary>
        public static float Sqrt(float value)
        {
            return (float)Math.Sqrt(value);
        }

        /// <summary>Rounds the float value to an integer value.</summary>
        public static int Round(float value)
        {
            return (int)(Math.Round(value));
        }

        /// <summary>Rounds the float value to the next integer value, above the float value.</summary>
        public static int Ceiling(float value)
        {
            return (int)Math.Ceiling(value);
        }

        /// <summary>Returns the absolute value.</summary>
        public static float Abs(float value)
        {
            return (value >= 0.0f ? value : -value);
        }

        /// <summary>Returns the Pow power result.</summary>
        public static float Pow(float value, float power)
        {
            return (float)Math.Pow(value, power);
        }
        #endregion

        // TRIGONOMETRY
        #region Degrees, radians, sinus and cosinus

        /// <summary>Converts degrees to radians.</summary>
        public static float DegreeToRadians(this float degrees)
        {
            return degrees * 0.0174532925f; // pi / 180.0f
        }

        /// <summary>Converts radians to degrees.</summary>
        public static float RadiansToDegrees(this float radians)
        {
            return radians * (180.0f / ((float)Math.PI)); // 180.0f / pi
        }

        /// <summary>Calculates the sinus of a given value, the value is given in degrees (0 to 360).</summary>
        public static float Sin(float degreeValue)
        {
            return (float)Math.Sin(degreeValue.DegreeToRadians());
        }

        /// <summary>Calculates the cosinus of a given value, the value is given in degrees (0 to 360).</summary>
        public static float Cos(float degreeValue)
        {
            return (float)Math.Cos(degreeValue.DegreeToRadians());
        }

        /// <summary>Calculates the angle from a y to a x position.</summary>
        public static float Asin(float value)
        {
            return ((float)Math.Asin(value)).RadiansToDegrees();
        }

        /// <summary>Calculates the angle from a y to a x position.</summary>
        public static float Acos(float value)
        {
            return ((float)Math.Acos(value)).RadiansToDegrees();
        }

        /// <summary>Calculates the angle from a y to a x position.</summary>
        public static float Atan(float x, float y)
        {
            return ((float)Math.Atan2(x, y)).RadiansToDegrees();
        }

        #endregion

        // ROUNDING
        #region Rounding

        /// <summary>Gets the nearest multiple value compared to the given value, for example value * multiple(multipleValue) == value.</summary>
        public static int GetNearestMultiple(this int value, int multipleValue)
        {
            // Get low and high values, then find which one is closer.
            int lowResult = ((int)Math.Floor(value / (float)multipleValue)) * multipleValue;
            int highResult = (((int)Math.Floor(value / (float)multipleValue)) + 1) * multipleValue;
            return ((highResult - value) >= (value - lowResult) ? lowResult : highResult);
        }

        #endregion

        #region Sign

        /// <summary>Gets the sign of the value.</summary>
        public static float Sign(float value)
        {
            // NaN can return 0 or 1, depending on platform
            if (value == float.NaN)
                return 0.0f;

            if (value < 0.0f)
                return -1.0f;

            if (value > 0.0f)
                return 1.0f;

            return 0.0f;
        }
        #endregion
    }
}
