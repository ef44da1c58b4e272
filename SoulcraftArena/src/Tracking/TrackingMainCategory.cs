/*
 * Tracking categories, split into menu, in-game and bought groups. Unknown is zero, so an unset
 * category reads as Unknown.
 */
namespace SoulcraftArena.Tracking
{
    public enum TrackingMainCategory
    {
        Unknown,
        MenuHero,
        MenuTitan,
        MenuItemEquip,
        IngameTitan,
        IngameRevive,
        IngameCommunityBoost,
        IngameItemBuy,
        IngameConsumable,
        BoughtHeroXP,
        BoughtHeroUpgrade,
        BoughtXPBooster,
        BoughtItemUpgrade,
        BoughtItemCrate,
    }
}
