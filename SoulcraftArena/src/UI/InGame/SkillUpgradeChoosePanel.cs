namespace SoulcraftArena.UI.InGame
{
    /// <summary>
    /// A panel, which allows the player to choose two skills after a level up
    /// </summary>
    public class SkillUpgradeChoosePanel : IngamePanel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SkillUpgradeChoosePanel"/> class.
        /// </summary>
        public SkillUpgradeChoosePanel() : this(false)
        {
             // Gamepad B never closes this panel; the chained constructor sets the same flag as
             // well.
             this.closeOnGamepadB = false;
          }

        /// <summary>
        /// Initializes a new instance of the <see cref="SkillUpgradeChoosePanel"/> class.
        /// </summary>
        public SkillUpgradeChoosePanel(bool constructFromContent) : base(constructFromContent)
        {
            // The panel only selects its content layout by name and adds no behavior of its own.
            this.contentName = "SkillUpgradeChoose";
            this.closeOnGamepadB = false;
        }
        
    }
}
