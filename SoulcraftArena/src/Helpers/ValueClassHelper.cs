namespace SoulcraftArena.Helpers
{
    public static class ValueClassHelper
    {
        /// <summary>
        /// Formula usefull to determine toughness resistance with a dimishing return
        /// </summary>
        /// <returns>The returns.</returns>
        /// <param name="value">Value.</param>
        /// <param name="dimishingValue">Dimishing value, the threshold of dimishing</param>
        public static float DiminishingReturns(float value, float dimishingValue)
        {
            // Formula inspired by league of legends
            return 1f / ((value / dimishingValue) + 1);
        }
        /// <summary>
        /// Penetration scales the resisted value down before the falloff, so 1 ignores resistance
        /// entirely and the result is 1. For example, value 100, dimishing 100 and penetration 0.5
        /// give 1 / 1.5 ≈ 0.67.
        /// </summary>
        public static float DiminishingReturns(float value, float dimishingValue, float penetration)
        {
            // Formula inspired by league of legends
            return 1f / (((value * (1 - penetration)) / dimishingValue) + 1);
        }
        /// <summary>
        /// Gets the percentual multiplier- (asuming the base is 100.)
        /// </summary>
        /// <returns>The percentual multiplier.</returns>
        /// <param name="value">Value.</param>
        public static float GetPercentualMultiplier(float value)
        {
            // For example, 150 gives 1.5.
            return value / 100f;
        }
    }
}
