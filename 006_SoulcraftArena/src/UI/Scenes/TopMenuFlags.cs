using System;

namespace SoulcraftArena.UI.Scenes
{
    /// <summary>
    /// Bit flags; 16 is not used. All is 127, which sets that bit as well as every named one.
    /// </summary>
    [Flags]
    public enum TopMenuFlags
    {
        None = 0, PlayerStats = 1, BackButton = 2, GoldPanel = 4, TopMenu = 8, TopMenuBackground = 32,
        Settings = 64, All = 127
    }

} // namespace SoulcraftArena.UI.Scenes
