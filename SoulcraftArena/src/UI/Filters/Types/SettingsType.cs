/*
 * Settings filters: all, gameplay, settings and other.
 */
namespace SoulcraftArena.UI.Filters.Types
{
    public enum SettingsType
    {
        All,

        Gameplay,
        Settings,
        Other
    }
}
