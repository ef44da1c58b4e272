/*
 * Gives each top-menu element its own bit in a long, so a screen can OR several flags into one
 * value and test each one with AND; combining values such as All and Main keeps both parts
 * distinct.
 */
using System;

namespace SoulcraftArena.UI.Scenes
{
    /// <summary>
    /// Bit flags. All is 127, the seven lowest bits; the flags after it lie outside All.
    /// </summary>
    [Flags]
    public enum TopMenuFlags : long
    {
        None = 0, PlayerStats = 1, BackButton = 2, GoldPanel = 4, TopMenu = 8, Home = 16, TopMenuBackground = 32,
        Settings = 64, All = 127,
        Main = 1L << 7, RssButton = 1L << 8, Statistics = 1L << 9, Exit = 1L << 10, Skip = 1L << 11,
        Replay = 1L << 12, Mainmenu = 1L << 13, CurrentHero = 1L << 14, Trophies = 1L << 15,
        Level = 1L << 16, LevelDisplay = 1L << 17, Roundstreak = 1L << 18, Titanium = 1L << 19,
        OnlinePremiumCurrency = 1L << 20, Money = 1L << 21, ScoreMulti = 1L << 22, Skulls = 1L << 23,
        Crystals = 1L << 24, GemsDisplay = 1L << 25, Currencies = 1L << 26, CurrencyFrame = 1L << 27,
        SkillButton = 1L << 28, HelpButton2 = 1L << 29, Heroes = 1L << 30, Backpack = 1L << 31,
        /// <summary>
        /// Shop and later flags sit at bit 32 or higher, which needs the long base and the 1L
        /// shifts; an int 1 &lt;&lt; 32 would wrap to 1.
        /// </summary>
        Shop = 1L << 32, Titans = 1L << 33, Items = 1L << 34, Skills = 1L << 35
    }

} // namespace SoulcraftArena.UI.Scenes
