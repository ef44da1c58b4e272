namespace SoulcraftArena.UI.InGame.UILayout.InfoPanelLayout
{
    using SoulcraftArena.Engine;

    /// <summary>
    /// Input actions of the info panel's buttons, as the ints that Input.AttachToButton takes.
    /// MuteEnemyTeam has no key of its own; only the button it is attached to fires it.
    /// </summary>
    public static class InputButtons
    {
        public const int Shop = (int)GameInputAction.ItemShop;
        public const int Scoreboard = (int)GameInputAction.GameStats;
        public const int Player = (int)GameInputAction.HeroInfo;
        public const int Chat = (int)GameInputAction.EmoticonsPanel;
        public const int Menu = (int)GameInputAction.Menu;
        public const int MuteEnemyTeam = (int)GameInputAction.Jump + 1;
    }
}
