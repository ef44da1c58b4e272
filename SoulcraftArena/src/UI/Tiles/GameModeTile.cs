/*
 * Shows a matchmaking game mode as a tile. Assigning GameMode stores the mode and redraws the tile
 * at once, choosing a content material by mode and marking the tile if its mode is the last one
 * played according to settings. The redraw does nothing while contentPanel is null, so a mode set
 * before the panels exist shows only when UpdateGameMode is called again.
 */
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Player;
using SoulcraftArenaServerDatatypes;

namespace SoulcraftArena.UI.Tiles
{
    [UICache]
    public class GameModeTile : BaseTile
    {
        private MatchmakingGameMode gameMode;

        #region Properties

        /// <summary>
        /// Get or set the gamemode of the tile.
        /// </summary>
        public MatchmakingGameMode GameMode
        {
            get
            {
                return gameMode;
            }
            set
            {
                this.gameMode = value;
                this.UpdateGameMode();
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GameModeTile"/> class.
        /// </summary>
        public GameModeTile()
            : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GameModeTile"/> class.
        /// </summary>
        /// <param name="constructFromContent">
        /// if set to <c>true</c> [construct from content].
        /// </param>
        public GameModeTile(bool constructFromContent)
            : base(constructFromContent)
        {
            Selectable = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Hides the souls panel, when that panel exists, after the base has assigned the panels.
        /// </summary>
        public override void AssignReferences()
        {
            base.AssignReferences();
            if (soulsPanel != null)
            {
                soulsPanel.Visible = false;
            }
        }

        /// <summary>
        /// Updates the tile game mode and visualization.
        /// </summary>
        public void UpdateGameMode()
        {
            if (contentPanel != null)
            {
                // The locked panel doubles as a marker here: it shows the MiniOwned material only
                // on the tile whose mode equals the last game mode stored in settings.
                this.lockedPanel.Visible = SoulcraftArenaSettings.Instance.LastGameMode == GameMode;
                this.lockedPanel.DefaultMaterial.Name = "MiniOwned";
                this.contentPanel.Visible = true;
                switch (gameMode)
                {
                    case MatchmakingGameMode.TwoVsTwoOffline:
                        this.contentPanel.DefaultMaterial.Name = "Gamemode2vs2Offline";
                        break;
                    case MatchmakingGameMode.FourVsFourOffline:
                        this.contentPanel.DefaultMaterial.Name = "Gamemode4vs4Offline";
                        break;
                    // Handicap variants share the material of their plain online mode. Any mode
                    // not listed here leaves the previous content material in place.
                    case MatchmakingGameMode.TwoVsTwoHandicap:
                    case MatchmakingGameMode.TwoVsTwo:
                        this.contentPanel.DefaultMaterial.Name = "Gamemode2vs2Online";
                        break;
                    case MatchmakingGameMode.FourVsFourHandicap:
                    case MatchmakingGameMode.FourVsFour:
                        this.contentPanel.DefaultMaterial.Name = "Gamemode4vs4Online";
                        break;
                }
            }
        }
        #endregion
    }
}
