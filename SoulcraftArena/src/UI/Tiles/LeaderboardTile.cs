using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Engine.Achievements;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class LeaderboardTile : BaseTile
    {
        private AchievementAPIType achievementAPIType;

        private SoulcraftLeaderboard leaderboardType;

        #region Properties

        /// <summary>
        /// Gets or sets the API get which leaderboard is retrieved.
        /// </summary>
        /// <value>
        /// The type of the API.
        /// </value>
        public AchievementAPIType APIType
        {
            get
            {
                return achievementAPIType;
            }
            // Each setter redraws the tile, so it must not be set before contentPanel exists.
            set
            {
                this.achievementAPIType = value;
                UpdateTileContent();
            }
        }

        /// <summary>
        /// Gets or sets the type of the leaderboard.
        /// </summary>
        /// <value>
        /// The type of the leaderboard.
        /// </value>
        public SoulcraftLeaderboard LeaderboardType
        {
            get
            {
                return this.leaderboardType;
            }
            set
            {
                this.leaderboardType = value;
                UpdateTileContent();
            }
        }

        /// <summary>
        /// Gets the picture for the detailed view of the tile.
        /// </summary>
        /// <value>
        /// The large picture.
        /// </value>
        public string LargePictureName { get; private set; }

        /// <summary>
        /// Gets the leaderboard name.
        /// </summary>
        /// <value>
        /// The name of the leaderboard.
        /// </value>
        public string LeaderboardName { get; private set; }

        /// <summary>
        /// Gets or sets the leaderboard description.
        /// </summary>
        /// <value>
        /// The leaderboard description.
        /// </value>
        public string LeaderboardDescription { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaderboardTile"/> class.
        /// </summary>
        public LeaderboardTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeaderboardTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public LeaderboardTile(bool constructFromContent)
            : base(constructFromContent)
        {
            HandleInput = true;
            Selectable = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Unknown leaderboard types leave the previous art and texts as they were.
        /// </summary>
        private void UpdateTileContent()
        {
            switch (leaderboardType)
            {
                case SoulcraftLeaderboard.AccountLevel:
                    this.contentPanel.DefaultMaterial.Name = "LeaderboardAccount";
                    this.LargePictureName = "LargepicLeaderboardAccount";
                    this.LeaderboardName = Delta.UserInterface.I18n.Localization.Get("leaderboard_account_level");
                    this.LeaderboardDescription = Delta.UserInterface.I18n.Localization.Get("leaderboard_account_level_decs");
                    break;
                case SoulcraftLeaderboard.MXP:
                    this.contentPanel.DefaultMaterial.Name = "Leaderboard";
                    this.LargePictureName = "LargepicLeaderboard";
                    this.LeaderboardName = Delta.UserInterface.I18n.Localization.Get("leaderboard_mxp");
                    this.LeaderboardDescription = Delta.UserInterface.I18n.Localization.Get("leaderboard_mxp_decs");
                    break;
                case SoulcraftLeaderboard.Wins:
                    this.contentPanel.DefaultMaterial.Name = "LeaderboardWins";
                    this.LargePictureName = "LargepicLeaderboardWins";
                    this.LeaderboardName = Delta.UserInterface.I18n.Localization.Get("leaderboard_wins");
                    this.LeaderboardDescription = Delta.UserInterface.I18n.Localization.Get("leaderboard_wins_desc");
                    break;
            }
        }

        /// <summary>
        /// Keeps the content visible; the art itself comes from LeaderboardType.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            contentPanel.Visible = true;            
        }
        #endregion
    }
}
