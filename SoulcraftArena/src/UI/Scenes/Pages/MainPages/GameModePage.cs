/*
 * Lets the player pick a matchmaking game mode. Each time the page opens, it builds one tile per
 * online mode into the grid card on the right panel and preselects the tile for the root scene's
 * current mode. Selecting a tile shows the detail card on the left and the third button, which is
 * enabled only when the mode is enabled. Pressing that button stores the mode on the root scene
 * and switches to the friend page. InitializeCustomElements must run before Open and the handlers,
 * because it assigns gridCard and gameModeCard.
 */
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Helpers;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Tiles;
using SoulcraftArenaServerDatatypes;
using System.Collections.Generic;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Achievements;
using Delta.Utilities.Authentication;
using SoulcraftArena.UI.Common;
using SoulcraftArena.UI.Scenes.Controllers;
using Delta.Utilities.Tracker;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class GameModePage : BaseMainPage
    {
        /// <summary>
        /// Open builds tiles in this order, so the first entry stays selected when the scene's
        /// current mode matches no entry.
        /// </summary>
        public readonly MatchmakingGameMode[] AvailableOnlineGameModes = new MatchmakingGameMode[] { MatchmakingGameMode.Showdown, MatchmakingGameMode.TeamShowdown };
        public readonly MatchmakingGameMode[] AvailableOfflineGameModes = new MatchmakingGameMode[] { MatchmakingGameMode.TeamShowdownBots, MatchmakingGameMode.Free };

        private GameModeDetailCard gameModeCard;

        public GameModePage() : this(false) { }

        /// <summary>
        /// Sets the same menu and button flags that Open applies again, and makes FriendPage the
        /// page to go back to.
        /// </summary>
        public GameModePage(bool constructFromContent) : base(constructFromContent)
        {
            MenuVisbilityFlags = TopMenuFlags.Main;
            ButtonVisibilityFlags = ButtonFlags.Right;
            ShowFilterControl = false;
            ShowPlayerModel = true;
            ShowTitanModel = true;
            PreviousPage = typeof(FriendPage);
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            gameModeCard = Program.RootScene.GetUIInstance<GameModeDetailCard>();

            // gameModeCard is shown or hidden together with the select button whenever the
            // selection changes.
            LeftPanel.Add(gameModeCard);
            LeftPanel.Visible = true;
            RightPanel.Visible = true;

            gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            RightPanel.Add(gridCard);
        }


        public override void Open()
        {
            base.Open();
            gridCard.Visible = true;
            MenuVisbilityFlags = TopMenuFlags.Main;
            ParentPage.UpdateControlVisbility();
            ButtonVisibilityFlags = ButtonFlags.Right;
            ParentPage.UpdateButtonVisibility();
            if (ParentPage != null)
            {
                ParentPage.PageHeader = Localization.Get("page_title_gamemode");
            }

            // If the online check fails, no tiles are built, and FillGrid gets an empty list and a
            // null selection.
            GameModeTile selectedTile = null;
            List<GameModeTile> allGameModeTiles = new List<GameModeTile>();

            //Create tiles for online GameModes
            bool onlineMode = Program.RootScene.CheckOnlineState(false);
            if (onlineMode)
            {
                GameModeTile gameModeTile;
                foreach (MatchmakingGameMode mode in AvailableOnlineGameModes)
                {
                    gameModeTile = Program.RootScene.GetClonedUIInstance<GameModeTile>();
                    gameModeTile.GameMode = mode;
                    allGameModeTiles.Add(gameModeTile);
                    //Select first active GameMode
                    if (selectedTile == null || mode == Program.RootScene.GameMode)
                    {
                        selectedTile = gameModeTile;
                    }

                }
            }

            // The callback appends the tiles built above to the list that FillGrid passes in.
            FillGrid(playerTiles: false, selectedElement:selectedTile, (tileList) =>
            {
                tileList.AddRange(allGameModeTiles);
            });
        }

        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);
            GameModeTile selectedGameModeTile = sender as GameModeTile;
            if (selectedGameModeTile != null)
            {
                
                // Index 2 is the third button, whose click is handled by Button3Clicked.
                ParentPage.ButtonBar[2].Visible = true;
                gameModeCard.Visible = true;
                ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_select");
                // For a disabled mode the button stays visible but cannot be pressed.
                ParentPage.ButtonBar[2].Enable = ValueHelper.IsGameModeEnabled(selectedGameModeTile.GameMode);
            }
            else
            {
                // A null sender or one that is not a game mode tile hides both the button and the
                // card.
                ParentPage.ButtonBar[2].Visible = false;
                gameModeCard.Visible = false;
            }
            
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            // Reads the grid's current selection, because the sender here is the button, not a
            // tile.
            GameModeTile selectedTile = gridCard.SelectedElement as GameModeTile;
            if (selectedTile != null)
            {
                // Open compares tiles against this stored mode the next time the page opens.
                Program.RootScene.GameMode = selectedTile.GameMode;
                ParentPage.SwitchToPage(typeof(FriendPage));
            }
        }
    }
}
