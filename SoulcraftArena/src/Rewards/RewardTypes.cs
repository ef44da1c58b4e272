/*
 * Byte-backed reward kinds: gold, titan, hero, item and achievement.
 */
namespace SoulcraftArena.Rewards
{
    public enum RewardTypes : byte
    {
        GoldReward,
        TitanReward,
        HeroReward,
        ItemReward,
        AchievementReward,
    }
}
