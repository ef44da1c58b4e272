/*
 * Lists tutorial videos, plus web link tiles when the engine supports a web view, in a grid with a
 * detail card and one action button that plays the chosen video or opens the chosen link.
 * UpdatePageContent fills the grid only when no video tile is selected yet; otherwise it finds the
 * existing tile for the requested tutorial. A tutorial set through PreselectedVideo is selected on
 * the next refresh only. The ISettingDetails members give the picture and text keys that pages
 * showing this page as a SettingTile read, as TitansPage does.
 */
using System.Collections.Generic;

using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;

using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Tiles;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    class VideoPage : BaseMainPage, ISettingDetails
    {
        #region ISettingDetails Implementation
        /// <summary>
        /// Fixed material and localization keys, read through ISettingDetails when another page
        /// describes this one.
        /// </summary>
        public string BigDetailMaterialName
        {
            get { return "LargepicTutorial"; }
        }

        public string DetailHeaderLocaIdentifier
        {
            get { return "tutorials_title"; }
        }

        public string DetailDescriptionLocaIdentifier
        {
            get { return "tutorials_desc"; }
        }
        #endregion


        #region Constructor and Destructor
        public VideoPage() : this(false)
        {

        }

        public VideoPage(bool constructFromContent) : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenuBackground | TopMenuFlags.TopMenu;
            // Only the right button is enabled, matching the single Go to button set on
            // ButtonBar[2].
            ButtonVisibilityFlags = ButtonFlags.Right;

            ShowFilterControl = false;
            PreviousPage = typeof(SettingsPage);
        }
        #endregion


        #region BaseElement Implementation
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            RightPanel.Add(gridCard);
            RightPanel.Visible = true;

            // Stays hidden until a video or link tile is selected.
            detailCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            detailCard.Visible = false;
            LeftPanel.Visible = true;
            LeftPanel.Add(detailCard);
        }
        #endregion


        #region IOpenPage Implementation
        public override void Open()
        {
            base.Open();

            if (ParentPage != null)
            {
                ParentPage.PageHeader = Localization.Get("tutorials_title");
            }

            UpdatePageContent();
        }
        #endregion


        #region BaseMainPage Implementation
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            BaseElement overwriteSelectedTile = null;
            // A selected VideoTile shows the grid is already filled, so tiles are reused and only
            // the one whose VideoType equals preselectedVideo is looked up; a null selection or a
            // selected WebLinkTile causes a full refill.
            if (gridCard.SelectedElement is VideoTile)
            {
                // reselect the last active tile when entering the screen again
                gridCard.ForEachElement(delegate (BaseElement element) {
                    VideoTile videoTile = element as VideoTile; ;
                    if (videoTile != null && videoTile.VideoType == preselectedVideo)
                    {
                        overwriteSelectedTile = videoTile;
                    }
                    return true;
                });
            }
            else
            {
                FillGrid(false, gridCard.SelectedElement, delegate (List<BaseElement> tileList)
                {
                    // Video tiles always come in Intro, Basic, Advanced order, each initialized
                    // before its type is set; the two link tiles follow only with web view
                    // support.
                    BaseElement introTile = Program.RootScene.GetClonedUIInstance<VideoTile>();
                    introTile.InitializeCustomElements();
                    VideoTile introTile_Tile = (VideoTile)introTile;
                    introTile_Tile.VideoType = VideoTile.TutorialVideoType.Intro;
                    tileList.Add(introTile);

                    BaseElement basicTile = Program.RootScene.GetClonedUIInstance<VideoTile>();
                    basicTile.InitializeCustomElements();
                    VideoTile basicTile_Tile = (VideoTile)basicTile;
                    basicTile_Tile.VideoType = VideoTile.TutorialVideoType.Basic;
                    tileList.Add(basicTile);

                    BaseElement advancedTile = Program.RootScene.GetClonedUIInstance<VideoTile>();
                    advancedTile.InitializeCustomElements();
                    VideoTile advancedTile_Tile = (VideoTile)advancedTile;
                    advancedTile_Tile.VideoType = VideoTile.TutorialVideoType.Advanced;
                    tileList.Add(advancedTile);

                    if (Delta.Engine.Settings.SupportsWebView)
                    {
                        BaseElement characterLinkTile = Program.RootScene.GetClonedUIInstance<WebLinkTile>();
                        characterLinkTile.InitializeCustomElements();
                        WebLinkTile characterLinkTile_Tile = (WebLinkTile)characterLinkTile;
                        characterLinkTile_Tile.LinkType = WebLinkTile.WebLinkType.Characters;
                        tileList.Add(characterLinkTile);

                        BaseElement titanLinkTile = Program.RootScene.GetClonedUIInstance<WebLinkTile>();
                        titanLinkTile.InitializeCustomElements();
                        WebLinkTile titanLinkTile_Tile = (WebLinkTile)titanLinkTile;
                        titanLinkTile_Tile.LinkType = WebLinkTile.WebLinkType.Titans;
                        tileList.Add(titanLinkTile);
                    }

                    // A value outside these three leaves no tile to select.
                    switch (preselectedVideo)
                    {
                        case VideoTile.TutorialVideoType.Basic:
                            overwriteSelectedTile = basicTile;
                            break;
                        case VideoTile.TutorialVideoType.Advanced:
                            overwriteSelectedTile = advancedTile;
                            break;
                        case VideoTile.TutorialVideoType.Intro:
                            overwriteSelectedTile = introTile;
                            break;
                    }
                });
            }
            // Example: setting PreselectedVideo to Advanced arms preselectionActive; the next
            // refresh selects the Advanced tile and clears the flag, so later refreshes no longer
            // force a selection.
            if (overwriteSelectedTile != null && preselectionActive)
            {
                gridCard.SelectElement(overwriteSelectedTile);
            }
            preselectionActive = false;
        }
        #endregion
        
        #region BaseOverlayPage implementation
        /// <summary>
        /// Hides the card and button first, then fills the card from the tile's own picture and
        /// text keys; any other sender leaves both hidden.
        /// </summary>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            detailCard.Visible = false;
            ParentPage.ButtonBar[2].Visible = false;

            VideoTile tile = sender as VideoTile;
            WebLinkTile linkTile = sender as WebLinkTile;

            if (tile != null)
            {
                detailCard.Visible = true;
                detailCard.BigPictureMaterialName = tile.BigDetailMaterialName;
                detailCard.TopText = Localization.Get(tile.DetailHeaderLocaIdentifier);
                detailCard.BottomText = Localization.Get(tile.DetailDescriptionLocaIdentifier);
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_goto"), true, true, ActionButtonState.None);
            }
            else if (linkTile != null)
            {
                detailCard.Visible = true;
                detailCard.BigPictureMaterialName = linkTile.BigDetailMaterialName;
                detailCard.TopText = Localization.Get(linkTile.DetailHeaderLocaIdentifier);
                detailCard.BottomText = Localization.Get(linkTile.DetailDescriptionLocaIdentifier);
                SetupButton(ParentPage.ButtonBar[2], Localization.Get("button_goto"), true, true, ActionButtonState.None);
            }
        }

        /// <summary>
        /// Plays the selected video or opens the selected link; with neither selected, nothing
        /// happens.
        /// </summary>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            // The selected tile comes from the base page's "selectedTile" field, not from sender.
            VideoTile tile = selectedTile as VideoTile;
            if (tile != null)
            {
                tile.ShowVideo();
            }
            else
            {
                WebLinkTile linkTile = selectedTile as WebLinkTile;
                if (linkTile != null)
                {
                   linkTile.OpenLink();
                }
            }
        }
        #endregion

        #region Privates
        private VideoTile.TutorialVideoType preselectedVideo;
        public VideoTile.TutorialVideoType PreselectedVideo
        {
            get { return preselectedVideo; }
            // Setting it, even to the current value, arms preselectionActive so the next
            // UpdatePageContent selects that tutorial once.
            set
            {
                preselectedVideo = value;
                preselectionActive = true;
            }
        }
        private bool preselectionActive = false;
        private SettingDetailCard detailCard;
        #endregion
    }
}
