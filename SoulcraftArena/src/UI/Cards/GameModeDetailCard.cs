/*
 * Fills a game mode card. Setting GameMode immediately runs UpdateGameMode, which writes the mode
 * name, a map picture and a description, then a requirement line whose colour shows whether the
 * mode is enabled. AssignReferences must have run before GameMode is set, because UpdateGameMode
 * uses the child fields without null checks. Modes not handled by the switch keep the previous
 * picture and description.
 */
namespace SoulcraftArena.UI.Cards
{
    using Delta.UserInterface.Controls;
    using Delta.UserInterface.I18n;
    using Delta.Utilities.Datatypes;
    using Delta.Utilities.Helpers.Preloading;

    using SoulcraftArena;
    using SoulcraftArena.Helpers;
    using SoulcraftArenaServerDatatypes;

    [UICache]
    public class GameModeDetailCard : Panel
    {
        private MatchmakingGameMode gameMode;

        private Label infoLabel;

        private Label gameModeLabel;

        private Label serverNameLabel;

        private Panel mapPicturePanel;

        private Label descriptionLabel;

        public MatchmakingGameMode GameMode
        {
            get
            {
                return this.gameMode;
            }

            set
            {
                this.gameMode = value;
                this.UpdateGameMode();
            }
        }

        public GameModeDetailCard()
            : this(false)
        {
        }

        public GameModeDetailCard(bool constructFromContent)
            : base(constructFromContent)
        {
            this.contentName = "GamemodeCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            this.infoLabel = this.GetChild<Label>("InfoLabel", true);
            this.gameModeLabel = this.GetChild<Label>("GamemodeLabel", true);
            this.serverNameLabel = this.GetChild<Label>("ServerLabel", true);
            this.mapPicturePanel = this.GetChild<Panel>("MapPicture");
            this.descriptionLabel = this.GetChild<Label>("DescriptionLabel", true);
        }

        public void UpdateGameMode()
        {
            this.gameModeLabel.Text = ValueHelper.GetStringFromGameMode(this.GameMode);
            switch (this.GameMode)
            {
                case MatchmakingGameMode.Quickplay2v2Newbie:
                    this.mapPicturePanel.DefaultMaterial.Name = "2vs2MiniMapRendering";
                    this.descriptionLabel.Text = Localization.Get("gamemode_quickplay2v2_desc") + " Newbie players only (<level 5)";
                    break;
                case MatchmakingGameMode.Quickplay4v4:
                    this.mapPicturePanel.DefaultMaterial.Name = "4vs4MapRendering";
                    // Replace swaps every '4' character in the localized text for '5', so a text
                    // containing 4v4 would read 5v5.
                    this.descriptionLabel.Text = Localization.Get("gamemode_quickplay4v4_desc").Replace("4", "5") + " Diamond Players only (level 30+)";
                    break;
                case MatchmakingGameMode.Quickplay3v3:
                case MatchmakingGameMode.Quickplay3v3BB:
                case MatchmakingGameMode.Quickplay3v3CP:
                    this.mapPicturePanel.DefaultMaterial.Name = "2vs2MiniMapRendering";
                    // Follows the same pattern as above with '2' turned into '3', reusing the
                    // two-versus-two description and minimap.
                    this.descriptionLabel.Text = Localization.Get("gamemode_quickplay2v2_desc").Replace("2", "3");
                    break;
                case MatchmakingGameMode.CustomGame:
                    this.mapPicturePanel.DefaultMaterial.Name = "4vs4MapRendering";
                    this.descriptionLabel.Text = Localization.Get("gamemode_quickplay4v4_desc").Replace("4", "5");
                    break;
            }

            var minimumRam = 1;
            // The colour is white when ValueHelper reports the mode as enabled and red otherwise;
            // the text is the system requirement string with the minimum as its argument.
            this.serverNameLabel.FontColor = ValueHelper.IsGameModeEnabled(this.GameMode) ? Color.White : Color.Red;
            this.serverNameLabel.Text = Localization.Get("system_requirement_ram", minimumRam.ToString());
            // For a custom game below account level 2, the requirement line is replaced by a red
            // hint: level 1 shows the hint, while level 2 keeps the requirement line. The hint is
            // in German only when Setup.Language is exactly "German", and in English otherwise.
            if (this.GameMode == MatchmakingGameMode.CustomGame && Program.RootScene.UserInfo.AccountLevel < 2)
            {
                this.serverNameLabel.FontColor = Color.Red;
                this.serverNameLabel.Text = Setup.Language == "German" ? "Hole Dir den Gratis-Helden auf Level 2" : "Get your free hero at account level 2 to play";
            }
        }

        /// <summary>
        /// Sets the text and colour together, and does nothing while the label is unassigned.
        /// </summary>
        private void SetHintText(string setText, Color setFontColor)
        {
            if (this.serverNameLabel != null)
            {
                this.serverNameLabel.Text = setText;
                this.serverNameLabel.FontColor = setFontColor;
            }
        }
    }
}
