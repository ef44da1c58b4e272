/*
 * Builds the settings menu page. A grid on the right holds tiles for sub-pages, leaderboards,
 * achievements and external links, and a detail card on the left describes the selected tile. Each
 * refresh rebuilds the tile list, passes it through the page filter and fills the grid. Selecting
 * a tile fills the detail card and relabels the third action button, and clicking that button
 * performs the tile's action. Opening a leaderboard or achievement overlay arms a per-frame check
 * in Update that logs the user out once the Google session is gone, and Open clears that state
 * before the first refresh.
 */
using System.Collections;
using Delta.Engine;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.UI.Filters;
using Delta.UserInterface.I18n;
using Delta.Multimedia;
using System.Collections.Generic;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Multiplayer;
using Delta.Utilities.Helpers;
using SoulcraftArena.Engine.Achievements;
using Delta.Platforms.MonoDroid;
using SoulcraftArena.Authentication;
using Delta.Utilities.Authentication;
using Delta.Utilities.Datatypes;
using SoulcraftArena.Billing;
using SoulcraftArena.Equipment;
using Android.OS;
using Android.Content.PM;
using Android.Views;



namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    using Authentication = Delta.Utilities.Authentication.Authentication;
    /// <summary>
    /// Defines the <see cref="SettingsPage"/> class.
    /// </summary>
    [UICache]
    public class SettingsPage : BaseMainPage
    {
        /// <summary>
        /// The settings tiles.
        /// </summary>
        private IList<BaseTile> settingsTiles;

        /// <summary>
        /// The setting detail card.
        /// </summary>
        private SettingDetailCard settingDetailCard;

        /// <summary>
        /// Indicates if the user can logout with the button press.
        /// </summary>
        private bool isUserLogoutAllowed;

        /// <summary>
        /// Indicates if the user pressed the logout button.
        /// </summary>
        private bool userLogout;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPage"/> class.
        /// </summary>
        public SettingsPage() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsPage"/> class.
        /// </summary>
        /// <param name="constructFromContent"> If true, this page will be constructed from content loaded from the given file. </param>
        public SettingsPage(bool constructFromContent) : base(constructFromContent)
        {
            // Sets which top-menu entries this page uses and limits the action bar to the right
            // button. The page shows the filter control but not the menu button or the player and
            // titan models.
            this.MenuVisbilityFlags = TopMenuFlags.Statistics | TopMenuFlags.Exit | TopMenuFlags.Skip | TopMenuFlags.Replay | TopMenuFlags.Mainmenu | TopMenuFlags.CurrentHero;
            this.ButtonVisibilityFlags = ButtonFlags.Right;
            this.ShowMenuButton = false;
            this.ShowFilterControl = true;
            this.ShowPlayerModel = false;
            this.ShowTitanModel = false;

            // The page recorded as previous is MainHomePage, and the grid is filtered through a
            // SettingsFilter, which UpdatePageContent applies to every rebuilt tile list.
            this.PreviousPage = typeof(MainHomePage);
            this.PageFilter = new FilterControl() { ActiveFilter = new SettingsFilter() };
        }

        /// <summary>
        /// Initializes custom elements for page.
        /// </summary>
        public override void InitializeCustomElements()
        {
            // Base setup runs before the two cards are cloned from the root scene and added to the
            // right and left panels.
            base.InitializeCustomElements();

            // Grid card.
            this.gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            // The grid card sits in the right panel, and UpdatePageContent later fills it through
            // FillGrid.
            this.RightPanel.Visible = true;
            this.RightPanel.Add(this.gridCard);

            // Setting detail card for the left panel.
            this.settingDetailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            this.settingDetailCard.Visible = true;
            this.LeftPanel.Visible = true;
            this.LeftPanel.Add(this.settingDetailCard);
        }

        /// <summary>
        /// Called when this page is opened.
        /// </summary>
        public override void Open()
        {
            base.Open();
            // The header text belongs to the parent page, so it is set there from the localized
            // tab title.
            this.ParentPage.PageHeader = Localization.Get("tab_settings");

            // Both logout flags are cleared on every open, so the session check in Update stays
            // idle until a leaderboard or achievement overlay is opened from this page.
            this.isUserLogoutAllowed = false;
            this.userLogout = false;

            // The tile list is rebuilt on every open, so the authentication and web view checks in
            // GenerateSettingsTiles are evaluated again each time.
            UpdatePageContent();
        }

        /// <summary>
        /// Called every frame, updates the machine states.
        /// </summary>
        public override void Update()
        {
            // Runs only after Button3Clicked has opened an overlay and before a logout has been
            // issued. The userLogout flag makes the logout call happen at most once per opening of
            // the page.
            if (this.isUserLogoutAllowed && !this.userLogout) {
                MonoDroidActivity mda = MonoDroidActivity.Current;
                if (mda != null) {
                    // The check applies only in Google authentication mode. A missing or closed
                    // GoogleSession on the current MonoDroidActivity triggers the scene logout.
                    if (Authenticator.Instance.AuthenticationMode == Authentication.AuthenticationMode.Google) {
                        if (mda.GoogleSession == null || !mda.GoogleSession.IsOpened) {
                            // Logout.
                            this.userLogout = true;
                            Program.RootScene.Logout();
                        }
                    }
                }
            }

            // Base update runs after the check on every frame, whether or not a logout was
            // triggered.
            base.Update();
        }

        /// <summary>
        /// Fills the grid with tile.
        /// </summary>
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // The tile list is rebuilt from scratch, then the page filter returns the subset to
            // show, and only that subset reaches the grid.
            GenerateSettingsTiles();
            IList<BaseTile> visibleSettingsTiles = this.PageFilter.ApplyFilter<BaseTile>(this.settingsTiles);

            // The delegate receives the grid's element list and appends the filtered tiles in
            // their generated order, so the grid order follows GenerateSettingsTiles.
            this.FillGrid(false, null, delegate(List<BaseElement> tileList)
                                        {
                                            foreach (BaseControl tile in visibleSettingsTiles)
                                                {
                                                    tileList.Add(tile);
                                                }
                                        });
        }

        /// <summary>
        /// Called when a new tile got selected. Is used to update the page within the selection event.
        /// </summary>
        /// <param name="sender"> The control that send the event. </param>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            // The third button-bar entry is first reset to the generic continue label. The
            // branches below only change its text, except the final fallback, which hides it.
            SetupButton(this.ParentPage.ButtonBar[2], Localization.Get("button_continue"), true, true, ActionButtonState.None);

            this.settingDetailCard.Visible = true;
            // A SettingTile stands for another page, and its detail content comes from that page
            // via GetPage. It is applied only when the page implements ISettingDetails; otherwise
            // the card keeps the picture and text it showed before.
            SettingTile st = sender as SettingTile;
            if (st != null)
                {
                    ISettingDetails detailedPage = this.ParentPage.GetPage(st.SettingPageType) as ISettingDetails;

                    if (detailedPage != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = detailedPage.BigDetailMaterialName;
                            this.settingDetailCard.TopText = Localization.Get(detailedPage.DetailHeaderLocaIdentifier);
                            this.settingDetailCard.BottomText = Localization.Get(detailedPage.DetailDescriptionLocaIdentifier);
                        }
                }
            else
                {
                    // The other tile types are tested in this order, and the first match fills the
                    // card and sets the button label. TopPlayersTile, CommunityTile and ExitTile
                    // supply localization identifiers, DiscordTile supplies only its picture with
                    // fixed texts, and LeaderboardTile and AchievementTile supply finished texts.
                    TopPlayersTile topPlayerTile = sender as TopPlayersTile;
                    CommunityTile communityTile = sender as CommunityTile;
                    DiscordTile discordTile = sender as DiscordTile;
                    ExitTile exitTile = sender as ExitTile;
                    LeaderboardTile leaderboardTile = sender as LeaderboardTile;
                    AchievementTile achievementTile = sender as AchievementTile;

                    if (topPlayerTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = topPlayerTile.BigDetailMaterialName;
                            this.settingDetailCard.TopText = Localization.Get(topPlayerTile.DetailHeaderLocaIdentifier);
                            this.settingDetailCard.BottomText = Localization.Get(topPlayerTile.DetailDescriptionLocaIdentifier);

                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_top100");
                        }
                    else if (communityTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = communityTile.BigDetailMaterialName;
                            this.settingDetailCard.TopText = Localization.Get(communityTile.DetailHeaderLocaIdentifier);
                            this.settingDetailCard.BottomText = Localization.Get(communityTile.DetailDescriptionLocaIdentifier);

                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_forum");
                        }
                    else if (discordTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = discordTile.BigDetailMaterialName;
                            this.settingDetailCard.TopText = "Discord Channel";
                            this.settingDetailCard.BottomText = "Go to the official Discord chat server";

                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_open_message");
                        }
                    else if (exitTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = exitTile.BigDetailMaterialName;
                            this.settingDetailCard.TopText = Localization.Get(exitTile.DetailHeaderLocaIdentifier);
                            this.settingDetailCard.BottomText = Localization.Get(exitTile.DetailDescriptionLocaIdentifier);

                            // For the exit tile the button reads as giving up, and Button3Clicked
                            // quits the application for this tile.
                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_give_up");

                        }
                    else if (leaderboardTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = leaderboardTile.LargePictureName;
                            this.settingDetailCard.TopText = leaderboardTile.LeaderboardName;
                            this.settingDetailCard.BottomText = leaderboardTile.LeaderboardDescription;

                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_open_message");

                        }
                    else if (achievementTile != null)
                        {
                            this.settingDetailCard.BigPictureMaterialName = achievementTile.LargePictureName;
                            this.settingDetailCard.TopText = achievementTile.AchievementTitle;
                            this.settingDetailCard.BottomText = achievementTile.AchievementDescription;

                            this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_open_message");
                        }
                    else
                        {
                            // Any other tile type has no action, so both the button and the detail
                            // card are hidden.
                            this.ParentPage.ButtonBar[2].Visible = false;
                            this.settingDetailCard.Visible = false;
                        }
                }
        }

        /// <summary>
        /// Called when the button 3 was clicked.
        /// </summary>
        /// <param name="sender"> The button that was clicked. </param>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            // Dispatches on the currently selected tile using the same type tests as
            // OnSelectedTileChanged, so the action matches the label shown on the button.
            SettingTile st = this.selectedTile as SettingTile;
            if (st != null)
                {
                    // The static flag on HeroesCustomizePage is set before the switch, so it is
                    // already true when that page opens.
                    if (st.SettingPageType == typeof(HeroesCustomizePage))
                        HeroesCustomizePage.goToXpBoosterPage = true;

                    this.ParentPage.SwitchToPage(st.SettingPageType);
                }
            else
                {
                    TopPlayersTile topPlayerTile = this.selectedTile as TopPlayersTile;
                    CommunityTile communityTile = this.selectedTile as CommunityTile;
                    DiscordTile discordTile = this.selectedTile as DiscordTile;
                    ExitTile exitTile = this.selectedTile as ExitTile;
                    LeaderboardTile leaderboardTile = this.selectedTile as LeaderboardTile;
                    AchievementTile achievementTile = this.selectedTile as AchievementTile;

                    if (topPlayerTile != null)
                        {
                            // The top-players, community and DiscordTile entries open external web
                            // pages. The first two tiles are generated only when
                            // Settings.SupportsWebView is true.
                            Program.OpenWebsite("http://www.arena-game.example/League/Top100/");
                        }
                    else if (communityTile != null)
                        {
                            Program.OpenWebsite("http://forums.arena-game.example");
                        }
                    else if (discordTile != null)
                        {
                            Program.OpenWebsite("https://discordapp.com/invite/INVITE_CODE");
                        }
                    else if (exitTile != null)
                        {
                            // The exit tile ends the application outright.
                            Application.Quit();
                        }
                    else if (leaderboardTile != null)
                        {
                            // Open the leaderboard.
                            AchievementManager.SetActiveAPI(leaderboardTile.APIType);
                            // SetActiveAPI comes first so the overlay is shown through the API the
                            // tile was created for. The leaderboard is passed to the manager by
                            // its enum name.
                            AchievementManager.ShowLeaderboardOverlay(leaderboardTile.LeaderboardType.ToString());
                            // Arms the Google session check in Update from now until the next
                            // Open.
                            this.isUserLogoutAllowed = true;
                        }
                    else if (achievementTile != null)
                        {
                            // Open the achievements.
                            AchievementManager.SetActiveAPI(achievementTile.APIType);
                            // Same order as for leaderboards: the tile's API is selected, its
                            // overlay is shown, then the session check is armed.
                            AchievementManager.ShowAchievementOverlay();
                            this.isUserLogoutAllowed = true;
                        }
                }
        }

        /// <summary>
        /// Generates the settings tiles.
        /// </summary>
        private void GenerateSettingsTiles()
        {
            // A new list replaces the previous one on every call and every tile is a fresh clone,
            // so this page no longer references tiles from the previous build.
            this.settingsTiles = new List<BaseTile>();

            // The five page tiles below are always present. Each points at the page that
            // Button3Clicked switches to, and that page's ISettingDetails texts fill the detail
            // card.
            SettingTile accountTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
            accountTile.SettingPageType = typeof(AccountPage);
            this.settingsTiles.Add(accountTile);

            SettingTile audioSettings = Program.RootScene.GetClonedUIInstance<SettingTile>();
            audioSettings.SettingPageType = typeof(AudioSettingsPage);
            this.settingsTiles.Add(audioSettings);

            SettingTile ingameTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
            ingameTile.SettingPageType = typeof(IngameInterfacePage);
            this.settingsTiles.Add(ingameTile);

            SettingTile connectionTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
            connectionTile.SettingPageType = typeof(ServerSelectionPage);
            this.settingsTiles.Add(connectionTile);

            SettingTile progressTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
            progressTile.SettingPageType = typeof(ProgressPage);
            this.settingsTiles.Add(progressTile);

            // Leaderboard and achievement tiles exist only for an authenticated user in Google
            // mode. For each available achievement API, one leaderboard tile is cloned per
            // SoulcraftLeaderboard value from 0 to the count minus one, the MXP one is dropped,
            // and an achievement tile follows. For example, with two APIs and a count of 4, each
            // API adds 3 leaderboard tiles and 1 achievement tile, 8 tiles in all.
            if (Authenticator.Instance.IsAuthenticated && Authenticator.Instance.AuthenticationMode == Authentication.AuthenticationMode.Google)
                {
                    List<AchievementAPIType> apiTypes = AchievementManager.GetAvailableAchievementAPITypes();
                    int lbCount = EnumHelper.GetCount<SoulcraftLeaderboard>();

                    foreach (AchievementAPIType type in apiTypes)
                        {
                            for (int i = 0; i < lbCount; i++)
                                {
                                    LeaderboardTile lbt = Program.RootScene.GetClonedUIInstance<LeaderboardTile>();
                                    lbt.LeaderboardType = (SoulcraftLeaderboard)i;
                                    lbt.APIType = type;
                                    // The MXP tile is cloned and configured but never added, so it
                                    // does not appear in the grid.
                                    if (lbt.LeaderboardType != SoulcraftLeaderboard.MXP)
                                        this.settingsTiles.Add(lbt);
                                }
                            AchievementTile at = Program.RootScene.GetClonedUIInstance<AchievementTile>();
                            at.APIType = type;
                            this.settingsTiles.Add(at);
                        }
                }

            // Both web view blocks use the same condition. The video tile comes before the
            // community and top-players tiles, which fixes their order in the grid.
            if (Settings.SupportsWebView)
                {
                    SettingTile videoTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
                    videoTile.SettingPageType = typeof(VideoPage);
                    this.settingsTiles.Add(videoTile);
                }

            if (Settings.SupportsWebView)
                {
                    CommunityTile communityTile = Program.RootScene.GetClonedUIInstance<CommunityTile>();
                    this.settingsTiles.Add(communityTile);

                    TopPlayersTile topPlayerTile = Program.RootScene.GetClonedUIInstance<TopPlayersTile>();
                    this.settingsTiles.Add(topPlayerTile);
                }

            // The credits tile and DiscordTile close the list unconditionally. Without
            // authentication or web view support the list holds 7 tiles: the five page tiles plus
            // these two.
            SettingTile creditsTile = Program.RootScene.GetClonedUIInstance<SettingTile>();
            creditsTile.SettingPageType = typeof(CreditsPage);
            this.settingsTiles.Add(creditsTile);

            DiscordTile discordTile = Program.RootScene.GetClonedUIInstance<DiscordTile>();
            this.settingsTiles.Add(discordTile);
        }
    }
}
