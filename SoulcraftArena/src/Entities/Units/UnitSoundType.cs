namespace SoulcraftArena.Entities.Units
{
    /// <summary>
    /// Specifies the available situations for unit sounds.
    /// </summary>
    public enum UnitSoundType
    {
        /// <summary>
        /// Members have no explicit values, so their numbers follow declaration order.
        /// </summary>
        MenuHeroPreview,
        MenuHeroClick,
        MenuHeroIdle
    }
}
