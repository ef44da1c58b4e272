/*
 * A selectable tile that shows the achievements entry with a fixed icon, a large picture name and
 * a localized title and description.
 */
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine.Achievements;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class AchievementTile : BaseTile
    {
        private AchievementAPIType achievementAPIType;

        /// <summary>
        /// Setting the type refreshes the tile content; the content written is the same for every
        /// value.
        /// </summary>
        public AchievementAPIType APIType
        {
            get
            {
                return this.achievementAPIType;
            }
            set
            {
                this.achievementAPIType = value;
                this.UpdateTileContent();
            }
        }

        public string LargePictureName { get; private set; }
        public string AchievementTitle { get; private set; }
        public string AchievementDescription { get; private set; }

        public AchievementTile() : this(false) { }
        public AchievementTile(bool constructFromContent)
            : base(constructFromContent)
        {
            this.HandleInput = true;
            this.Selectable = true;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // BaseTile hides the content panel while assigning references, so it is shown again
            // here to display the icon.
            this.contentPanel.Visible = true;
        }

        /// <summary>
        /// Uses contentPanel directly, so it needs AssignReferences to have run before APIType is
        /// set.
        /// </summary>
        private void UpdateTileContent()
        {
            this.contentPanel.DefaultMaterial.Name = "Achievements";
            this.LargePictureName = "LargepicAchievements";

            this.AchievementTitle = Localization.Get("leaderboard_achievements");
            this.AchievementDescription = Localization.Get("leaderboard_achievements_desc");
        }
    }
}
