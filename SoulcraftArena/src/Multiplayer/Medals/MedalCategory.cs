/*
 * Medal tiers, from Iron at 0 up to Diamond at 5.
 */
namespace SoulcraftArena.Multiplayer.Medals
{
    public enum MedalCategory
    {
        Iron,
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond
    }
} // namespace SoulcraftArena.Multiplayer.Medals
