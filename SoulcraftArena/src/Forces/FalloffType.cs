namespace SoulcraftArena.Forces
{
    /// <summary>
    /// Values follow declaration order; Binary is the last one.
    /// </summary>
    public enum FalloffType
    {
        /// <summary>
        /// 1 / range
        /// </summary>
        Linear,

        /// <summary>
        /// linear * log
        /// </summary>
        Logarithm,

        /// <summary>
        /// simple default implementation
        /// </summary>
        Circle,

        /// <summary>
        /// full effect within the radius, zero outside
        /// </summary>
        Binary
    }
}
