/*
 * Holds reward constants and picks a reward type by level. Only level IterationStartLevel (2)
 * yields a hero reward; every other level, including 0 and negative ones, yields gold.
 */
namespace SoulcraftArena.Rewards
{
    public static class RewardGenerator
    {
        public const int GoldRewardStartValue = 50;
        public const int NewAccountGold = 50;
        public const int IterationStartLevel = 2;
        private const int MaximumPredefinedRewardLevel = 19;

        public static RewardTypes GetRewardTypeFor(int level)
        {
            if (level == IterationStartLevel)
            {
                return RewardTypes.HeroReward;
            }
            return RewardTypes.GoldReward;
        }
    }
}
