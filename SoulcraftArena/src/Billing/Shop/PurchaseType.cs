namespace SoulcraftArena.Billing.Shop
{
    /// <summary>
    /// What a shop purchase buys; values follow declaration order, so new kinds go at the end.
    /// </summary>
    public enum PurchaseType
    {
        /// <summary>
        /// A single item
        /// </summary>
        Equipment,
        
        /// <summary>
        /// A collection of items
        /// </summary>
        ItemPack,
        
        /// <summary>
        /// A predefined "Item Pack"
        /// </summary>
        Bundle,
        
        /// <summary>
        /// Pay to support us
        /// </summary>
        Donation,
        
        /// <summary>
        /// Gold Pack
        /// </summary>
        GoldPack,

        /// <summary>
        /// Buy XP for Gold
        /// </summary>
        HeroXPForGold,

        /// <summary>
        /// Buy a SD upgrade for the Hero for Gold
        /// </summary>
        HeroUpgradeDamageForGold,

        /// <summary>
        /// Buy a HP upgrade for the Hero for Gold
        /// </summary>
        HeroUpgradeHealthForGold,

        /// <summary>
        /// Buy a Speed upgrade for the Hero for Gold
        /// </summary>
        HeroUpgradeSpeedForGold,

        /// <summary>
        /// Buy a Death Cooldown upgrade for the Hero for Gold
        /// </summary>
        HeroUpgradeDeathCooldownForGold,

        /// <summary>
        /// Buy a Titan Cooldown upgrade for the Hero for Gold
        /// </summary>
        HeroUpgradeTitanCooldownForGold,

        /// <summary>
        /// Buy an Upgrade for the XP Booster for Gold
        /// </summary>
        UpgradeXPBoosterForGold,

        /// <summary>
        /// Buy an Upgrade for a gear item
        /// </summary>
        ItemUpgradeForGold,

        /// <summary>
        /// Buy an item crate
        /// </summary>
        ItemCrateBought
    }
}
