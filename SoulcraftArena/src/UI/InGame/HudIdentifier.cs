/*
 * String constants naming in-game HUD panels, buttons and controls. They are grouped by area:
 * shop, chat, skills, results, menu, hero panels and debug timing graphs.
 */
namespace SoulcraftArena.UI.InGame
{
    public static class HudIdentifier
    {
        /// <summary>
        /// Being const, these strings are copied into any compiled code that uses them, so changing
        /// a value means rebuilding the callers. Hud's value is "InGameHud", not its member name.
        /// </summary>
        public const string Hud = "InGameHud";
        public const string PlayerButton = "PlayerButton";

        /// <summary>
        /// The shop button has two child identifiers, one for its item icon and one for its soul
        /// label.
        /// </summary>
        public const string ShopButton = "ShopButton";
        public const string ShopButtonItemIcon = "ShopButtonItemIcon";
        public const string ShopButtonItemSoulLabel = "ShopButtonItemSoulLabel";
        public const string ChatButton = "ChatButton";

        public const string GameStatsButton = "GameStatsButton";
        public const string MenuButton = "MenuButton";

        public const string MinimapPanel = "MinimapPanel";

        public const string EmoticonsPanel = "EmoticonsPanel";

        public const string TalkButton = "TalkButton";

        public const string ItemShopPanel = "ItemShopPanel";
        public const string GoldShopPanel = "GoldShopPanel";

        public const string SkillCakePanel = "SkillCakePanel";
        public const string SkillUpgradePanel = "SkillUpgradePanel";
        public const string SkillUpgradeButton = "SkillUpgradeButton";

        /// <summary>
        /// ResultPanelGameScene's value is "GameSceneResultPanel", with the word order swapped
        /// relative to the member name.
        /// </summary>
        public const string ResultPanelGameScene = "GameSceneResultPanel";
        public const string ResultPanel = "ResultPanel";

        public const string MenuPanel = "MenuPanel";
        public const string SurrenderConfirmPanel = "SurrenderConfirmPanel";

        /// <summary>
        /// One button per skill slot plus the titan button, followed by the movement controller.
        /// </summary>
        public const string FirstSkillButton = "FirstSkillButton";
        public const string SecondSkillButton = "SecondSkillButton";
        public const string ThirdSkillButton = "ThirdSkillButton";
        public const string FouthSkillButton = "FouthSkillButton";
        public const string TitanButton = "TitanButton";
        public const string MovementController = "MovementController";

        public const string TeleportHomeButton = "TeleportHomeButton";

        public const string HeroOverviewPanel = "HeroOverviewPanel";
        public const string HeroInfoPanel = "HeroInfoPanel";
        public const string SkillInfoPanel = "SkillInfoPanel";
        public const string SkillUpgradeChoosePanel = "SkillUpgradeChoosePanel";

        public const string EndGamePanel = "EndGamePanel";
        public const string ChatPanel = "ChatPanel";

        /// <summary>
        /// Buttons for the tick and render time graphs, and for scaling them horizontally and
        /// vertically in both normal and fast steps.
        /// </summary>
        public const string TickTimesGraphButton = "TickTimesGraphButton";
        public const string RenderTimesGraphButton = "RenderTimesGraphButton";
        public const string GraphScaleUpHorizontalButton = "GraphScaleUpHorizontalButton";
        public const string GraphScaleDownHorizontalButton = "GraphScaleDownHorizontalButton";
        public const string GraphScaleUpFastHorizontalButton = "GraphScaleUpFastHorizontalButton";
        public const string GraphScaleDownFastHorizontalButton = "GraphScaleDownFastHorizontalButton";
        public const string GraphScaleUpVerticalButton = "GraphScaleUpVerticalButton";
        public const string GraphScaleDownVerticalButton = "GraphScaleDownVerticalButton";
        public const string GraphScaleUpFastVerticalButton = "GraphScaleUpFastVerticalButton";
        public const string GraphScaleDownFastVerticalButton = "GraphScaleDownFastVerticalButton";

        public const string HeroChoicePanel = "HeroChoicePanel";
        /// <summary>
        /// The value carries a Panel suffix that the member name lacks.
        /// </summary>
        public const string DebriefingChat = "DebriefingChatPanel";
    } // class HudIdentifier
} // namespace SoulcraftArena.UI.InGame
