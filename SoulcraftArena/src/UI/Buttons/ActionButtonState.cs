/*
 * Button states grouped under comments. None shows nothing, then come the bottom-left labels and
 * the bottom-right labels. Unlabeled extras follow, such as Targas, the five essence states and
 * GameGold.
 */
namespace SoulcraftArena.UI.Buttons
{
    public enum ActionButtonState
    {
        // --- default, nothing is shown
        None,

        // --- bottom left buttons
        Close, Continue, Delete, Dollar, Equip, Euro, Free, Gold, Locked,
        Owned, Read, Register, Souls, Unlocked,

        // --- bottom right buttons
        Back, Giveup, Logout, Reset, Unequip, Upgrade, Refresh, Play, Retry,
        Goldmember, Rename, Select, Create, Chapter, Skip,

        Targas,

        EssenceLight,
        EssenceFire,
        EssenceEarth,
        EssenceWater,
        EssenceAir,

        Preview,

        Coop,

        GameGold,
    }
}
