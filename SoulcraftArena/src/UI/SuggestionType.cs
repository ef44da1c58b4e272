/*
 * Suggestion tiers: undefined, basic, premium and VIP. Undefined is the default.
 */
namespace SoulcraftArena.UI
{
    public enum SuggestionType
    {
        Undefined,
        Basic,
        Premium,
        Vip,
    }
}
