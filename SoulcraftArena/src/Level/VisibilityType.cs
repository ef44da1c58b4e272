/*
 * Who may see something: everyone, the caster, allies or enemies.
 */
namespace SoulcraftArena.Level
{
    public enum VisibilityType
    {
        All,
        Caster,
        CasterVisibility,
        Allies,
        Enemies,
    }
} // namespace SoulcraftArena.Level
