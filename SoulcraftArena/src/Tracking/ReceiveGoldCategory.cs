/*
 * Reasons gold is received: new account, account level-up and match gold.
 */
namespace SoulcraftArena.Tracking
{
    public enum ReceiveGoldCategory
    {
        NewAccount,
        AccountLevelUp,
        MatchGold,
    }
}
