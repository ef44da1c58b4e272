/*
 * Runs the main multiplayer page: a grid of game-mode, server, refresh, add-friend, friend and
 * stranger tiles, with a detail card and up to three buttons for the selected tile.
 * OnSelectedTileChanged decides which card and button labels to show, and HandleButtonClicked
 * walks the same branch structure to map each button index to an action, so the two must be
 * changed together. Friend-server commands and matchmaking replies are handled asynchronously:
 * sending code sets a flag or timer, and Tick polls shared state on Program.RootScene each frame
 * for results, timeouts, group changes, invitations and chat. A found game leads to a countdown,
 * then StartGame opens the multiplayer session.
 */
using System.Collections.Generic;
using Delta.Engine;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.I18n;
using Delta.Utilities;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers.Networking;
using SoulcraftArena.Multiplayer;
using Delta.Graphics.Camera;
using Delta.Engine.Dynamic;
using Delta.UserInterface.Controls;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Filters;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.Multiplayer.Lobby;
using SoulcraftArena.Player;
using SoulcraftArena.Social.Friends;
using SoulcraftArena.Social.RecentlyPlayed;
using SoulcraftArena.Engine;
using Android.Content;
using Android.Net.Wifi;
using Delta.Platforms.MonoDroid;
using Android.Content.Res;
using Android.Database;
using Android.Locations;
using Android.Net.Wifi.P2p;
using Android.Nfc;
using Android.OS;
using System;
using System.Linq;
using SoulcraftArena.Network;
using SoulcraftArenaServerDatatypes;
using SoulcraftArena.Authentication;
using Math = System.Math;

using Delta.UserInterface.Animations;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    /// <summary>
    /// Friend page, displays game modes, server selection and friends
    /// </summary>
    [UICache]
    public class FriendPage : BaseMainPage
    {
        #region Public Fields
        /// <summary>
        /// Contains a list of all available gameplay modes when connected to
        /// a server
        /// </summary>
        public readonly MatchmakingGameMode[] AvailableOnlineGameModes =
        {
            MatchmakingGameMode.STANDARD_QUICK_PLAY_MATCH,
            MatchmakingGameMode.STANDARD_RANKED_MATCH,
            MatchmakingGameMode.DUEL_MATCH,
            MatchmakingGameMode.TEAM_DUEL_MATCH,
        };
        #endregion

        #region Private Constants
        /// <summary>
        /// Constant containing the name of the selection sound
        /// </summary>
        private const string SelectionSoundName = "itemavailible";

        /// <summary>
        /// Seconds a friend-server command may stay unanswered. Tick adds Time.TickDelta to
        /// friendCommandTimer and gives up once the sum reaches this value.
        /// </summary>
        private const float FriendConnectionTimeout = 15f;
        #endregion

        #region Private Fields
        // Game modes
        private GameModeTile[] gameModeTiles;
        /// <summary>
        /// Index into gameModeTiles for the mode that Start will search for. It is reset in
        /// UpdatePageContent and changed by SwitchActiveGameMode.
        /// </summary>
        private int activeGameModeIndex;

        // Friend and stranger tiles
        private List<UserTile> friendTiles;

        /// <summary>
        /// Left-panel cards created in InitializeCustomElements. They start hidden, and
        /// OnSelectedTileChanged hides all of them before showing the one that fits the selected
        /// tile.
        /// </summary>
        private GameModeDetailCard gameModeCard;
        private GroupCard groupCard;
        private bool isFriendGame;

        /// <summary>
        /// Set when a game search or game start times out in Tick. The next Start press then
        /// restores the grid and panels in PrepareSearchGame instead of searching again.
        /// </summary>
        private bool gameJoinFailed;
        /// <summary>
        /// Last whole second of the start countdown that was handled. SearchForGame sets it to
        /// int.MaxValue so the first countdown value always counts as new.
        /// </summary>
        private int lastSecondShown;
        /// <summary>
        /// Seconds spent searching, compared against 64 in Tick. A "soon" status subtracts 64 from it.
        /// </summary>
        private float gameSearchTimeout;
        /// <summary>
        /// Card that shows the selected friend, including the invitation message and the removal
        /// confirmation state.
        /// </summary>
        private FriendCard friendCard;
        private UserCard userCard;
        private AddFriendCard addFriendCard;
        private FriendTile lastSelectedFriendTile;
        /// <summary>
        /// True while an add, remove or search command is in flight. Tick only polls FriendClient
        /// for results while this is set, and the wait lock stays active until it is cleared.
        /// </summary>
        private bool isFriendCommandProcessing;
        /// <summary>
        /// Seconds since the current friend command was sent. SetFriendCommandProcessingState(true)
        /// resets it to zero.
        /// </summary>
        private float friendCommandTimer;
        #endregion

        /// <summary>
        /// True between a GAME_FOUND reply and the end of the join countdown. While it is set, Tick
        /// ignores further matchmaking replies.
        /// </summary>
        private bool tickingGameStartDelay;
        /// <summary>
        /// Seconds left before StartGame runs. It is loaded from NetworkClient.JoinConnectionDelay
        /// when a game is found.
        /// </summary>
        private float serverConnectCountdown;
        /// <summary>
        /// True while a matchmaking query is outstanding. Only while it is set does Tick advance
        /// gameSearchTimeout toward the 64-second limit.
        /// </summary>
        private bool isSearchingForGame;
        /// <summary>
        /// Group this page last applied to its tiles and chat card. Tick compares it with
        /// RootScene.CurrentGroup, so setting it to null makes the next Tick apply the group again.
        /// </summary>
        private Group currentGroup;

        /// <summary>
        /// Shorthand for RootScene.NetworkClient. Reads and writes go straight to the root scene,
        /// so this page shares the lobby client with the rest of the program.
        /// </summary>
        private SCClient client
        {
            get
            {
                return Program.RootScene.NetworkClient;
            }
            set
            {
                Program.RootScene.NetworkClient = value;
            }
        }

        /// <summary>
        /// Set by StartGame and cleared by a chat reset or a timeout. While it is set,
        /// mpConnectTimer counts up in Tick and a reading above 64 seconds is treated as a failed
        /// start.
        /// </summary>
        private bool startGameRunning;
        private float mpConnectTimer;
        bool setDefaultTiles;

        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public FriendPage() : this(false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the FriendPage class.
        /// </summary>
        /// <param name="constructFromContent">Flag indicating whether
        /// elements should be constructed</param>
        public FriendPage(bool constructFromContent)
            : base(constructFromContent)
        {
            // XOR removes Home from the All set, so every top menu control except Home is shown.
            // Open and the timeout paths in Tick restore this same mask after PrepareSearchGame
            // clears it to None.
            this.MenuVisbilityFlags = TopMenuFlags.All
                                      ^ TopMenuFlags.Home;
            this.ButtonVisibilityFlags = ButtonFlags.Right;

            this.ShowFilterControl = true;

            this.ShowPlayerModel = true;
            this.ShowTitanModel = true;

            this.ShowTabControl = true;

            // Page to return to when going back from here.
            this.PreviousPage = typeof(MainHomePage);

            // Filter
            this.PageFilter = new FilterControl();
            // The filter index this filter reports decides which tile groups appear.
            // UpdatePageContent shows game modes for indices 0 and 2 and shows the server, refresh
            // and add-friend tiles for any index except 1.
            this.PageFilter.ActiveFilter = new FriendTypeFilter();

            // Holds both FriendTile and plain UserTile instances, which shows FriendTile derives
            // from UserTile. GenerateFriendTiles rebuilds the list and UpdateFriendTiles updates
            // it in place.
            this.friendTiles = new List<UserTile>();

            currentGroup = null;
        }
        #endregion

        #region Methods
        #region Public Methods
        /// <summary>
        /// Builds the page's reusable parts once: one tile per available online game mode and the
        /// grid and detail cards. Open and UpdatePageContent later only add these existing tiles to
        /// the grid; they do not create new ones.
        /// </summary>
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            isFriendGame = false;

            // Initialize game mode tiles
            List<GameModeTile> tileList = new List<GameModeTile>();

            // Starts on the first mode. UpdatePageContent later picks the real active index from
            // account level and the saved last mode.
            this.activeGameModeIndex = 0;

            // Tiles are created in the same order as AvailableOnlineGameModes, so gameModeTiles[i]
            // and AvailableOnlineGameModes[i] refer to the same mode. UpdatePageContent relies on
            // this when it checks i against AvailableOnlineGameModes.Length - 1.
            for (int i = 0; i < this.AvailableOnlineGameModes.Length; i++)
            {
                // Each tile is a cloned UI instance, so every mode gets its own control that can
                // be selected on its own in the grid.
                GameModeTile tile = Program.RootScene.GetClonedUIInstance<GameModeTile>();
                tile.GameMode = this.AvailableOnlineGameModes[i];

                tileList.Add(tile);
            }

            this.gameModeTiles = tileList.ToArray();

            // Initialize right panel
            this.RightPanel.Visible = true;

            // The grid card in the right panel holds all tiles. Its selection drives
            // OnSelectedTileChanged and supplies SelectedElement to HandleButtonClicked.
            this.gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            this.RightPanel.Add(this.gridCard);

            // Initialize detail cards
            this.gameModeCard = Program.RootScene.GetClonedUIInstance<GameModeDetailCard>();
            // Each card is initialized, hidden and added to the left panel. They share that panel,
            // and the selection handler makes at most one of them visible at a time.
            gameModeCard.InitializeCustomElements();
            this.gameModeCard.Visible = false;
            this.LeftPanel.Add(this.gameModeCard);

            this.groupCard = Program.RootScene.GetClonedUIInstance<GroupCard>();
            groupCard.InitializeCustomElements();
            this.groupCard.Visible = false;
            this.LeftPanel.Add(this.groupCard);

            this.friendCard = Program.RootScene.GetClonedUIInstance<FriendCard>();
            friendCard.InitializeCustomElements();
            this.friendCard.Visible = false;
            this.LeftPanel.Add(this.friendCard);

            this.userCard = Program.RootScene.GetClonedUIInstance<UserCard>();
            userCard.InitializeCustomElements();
            this.userCard.Visible = false;
            this.LeftPanel.Add(this.userCard);

            this.addFriendCard = Program.RootScene.GetClonedUIInstance<AddFriendCard>();
            addFriendCard.InitializeCustomElements();
            this.addFriendCard.Visible = false;
            this.LeftPanel.Add(this.addFriendCard);

            // The panel itself stays visible even though every card in it starts hidden.
            this.LeftPanel.Visible = true;
            setDefaultTiles = true;
        }

        /// <summary>
        /// Gets all data that needs to be preloaded
        /// </summary>
        /// <param name="data">Data to preload</param>
        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            // Registers the sound Tick plays when the join countdown reaches its last second, so
            // it is loaded before first use.
            data.AddSound(SelectionSoundName);
        }

        /// <summary>
        /// Resets the selection and search state left from an earlier visit, shows the grid and
        /// filter again, restores the top menu and buttons, rebuilds the grid and subscribes to
        /// user info changes. It also asks for fresh friend status when the friend manager allows
        /// it and the client is online.
        /// </summary>
        public override void Open()
        {
            base.Open();

            // Reset last selected friend tile
            this.lastSelectedFriendTile = null;
            // A command still marked as processing from a previous visit would keep Tick polling
            // the friend client, so the flag is cleared on every open.
            isFriendCommandProcessing = false;

            // Clearing these flags means a search or a timeout from an earlier visit has no effect
            // on this one; for example, Start no longer acts as Back after a timeout.
            isSearchingForGame = false;
            gameSearchTimeout = 0.0f;
            gameJoinFailed = false;

            // Undoes the hiding done by SearchForGame, so the grid and filter are visible after
            // returning to the page mid-search.
            gridCard.Visible = true;
            ShowFilterControl = true;
            filterPanel.Visible = true;

            // Update the visibility of the top menu controls
            this.MenuVisbilityFlags = TopMenuFlags.All
                                      ^ TopMenuFlags.Home;
            // The flags are set before each update call because the parent reads them when
            // updating control and button visibility.
            this.ParentPage.UpdateControlVisbility();

            // Update the visibility of the buttons
            this.ButtonVisibilityFlags = ButtonFlags.Right;
            this.ParentPage.UpdateButtonVisibility();

            if (ParentPage != null)
            {
                ParentPage.PageHeader = Localization.Get("page_title_game");
            }

            // Update the page
            this.UpdatePageContent();

            // Set true in InitializeCustomElements and cleared here after the first grid fill.
            setDefaultTiles = false;

            // Register a listener for improved profile or reconnect
            if (Program.RootScene.UserInfo != null)
            {
                // Each Open adds a handler and each Close removes it. Without the matching
                // removal, repeated opens would attach the handler several times.
                Program.RootScene.UserInfo.UserInfoChangedEvent += this.OnUserInfoUpdated;
            }

            // Friend info is only requested when the friend manager's update window allows it and
            // the client is online; otherwise the tiles keep their last known status.
            if (Program.RootScene.FriendManager.ShouldUpdateFriendOnlineStatus && Program.RootScene.CheckOnlineState())
            {
                Program.RootScene.TryGetFriendsInfo();
            }
        }

        /// <summary>
        /// Closes the page and removes the user info handler added in Open.
        /// </summary>
        public override void Close()
        {
            base.Close();

            // Unregister listener
            if (Program.RootScene.UserInfo != null)
            {
                // Same instance method as in Open, so the -= removes exactly the delegate that
                // Open added.
                Program.RootScene.UserInfo.UserInfoChangedEvent -= this.OnUserInfoUpdated;
            }
        }

        /// <summary>
        /// Rebuilds the grid's contents. The order is: allowed game-mode tiles, then server,
        /// refresh and add-friend tiles, then sorted friend tiles, then sorted stranger tiles, each
        /// part shown or hidden by the filter index. The tile chosen as active game mode is
        /// selected once FillGrid returns.
        /// </summary>
        public override void UpdatePageContent()
        {
            base.UpdatePageContent();

            // Get current state
            var isOnline = IsOnline();

            // Fill grid
            BaseTile selectedTile = null;

            // The lambda adds tiles to the list FillGrid provides and records the tile to select
            // in selectedTile, which is read after this call.
            this.FillGrid(
            false, null,
            (tileList) =>
            {
                // Show game mode tiles only online
                if (this.PageFilter.GetActiveFilterIndex() == 0 ||
                    this.PageFilter.GetActiveFilterIndex() == 2)
                {
                    // Game mode tiles need a server connection, so offline the grid starts with
                    // the server tile.
                    if (isOnline)
                    {
                        // Account level decides which modes are listed. Level 5 or higher hides
                        // the first mode and makes the second the default; the last mode is listed
                        // only above level 30. Example: level 10 with last mode DUEL_MATCH lists
                        // tiles 1 and 2, the index moves from 0 to 1 and then to 2.
                        this.activeGameModeIndex = 0;
                        selectedTile = this.gameModeTiles[0];
                        for (int i = 0; i < this.gameModeTiles.Length; i++)
                        {
                            // The i == 0 branch adds nothing, so at level 5 or more the first tile
                            // is left out and cannot become active through the saved last mode.
                            if (i == 0 && Program.RootScene.UserInfo.AccountLevel >= 5)
                            {
                                this.activeGameModeIndex = 1;
                                selectedTile = this.gameModeTiles[1];
                            }

                            else if (i != this.AvailableOnlineGameModes.Length - 1 || Program.RootScene.UserInfo.AccountLevel > 30)
                            {
                                tileList.Add(this.gameModeTiles[i]);

                                // The saved mode overrides the default only if its tile was
                                // actually listed, so a saved TEAM_DUEL_MATCH has no effect at
                                // level 30 or below.
                                if (SoulcraftArenaSettings.Instance.LastGameMode == this.gameModeTiles[i].GameMode)
                                {
                                    this.activeGameModeIndex = i;
                                    selectedTile = this.gameModeTiles[i];
                                }
                                this.gameModeTiles[i].UpdateGameMode();
                            }
                        }
                    }
                }
                

                // Add server tile 
                if (this.PageFilter.GetActiveFilterIndex() != 1)
                {
                    // A new server tile is cloned on every rebuild and shows the saved server
                    // index.
                    ServerTile tile = Program.RootScene.GetClonedUIInstance<ServerTile>();
                    tile.ServerIndex = SoulcraftArenaSettings.Instance.LastSelectedServerIndex;
                    tileList.Add(tile);

                    RefreshTile rTile = Program.RootScene.GetClonedUIInstance<RefreshTile>();

                    tileList.Add(rTile);

                    AddFriendTile afTile = Program.RootScene.GetClonedUIInstance<AddFriendTile>();
                    afTile.InitializeCustomElements();

                    tileList.Add(afTile);
                }

                // Rebuilds friendTiles from the friend manager and the strangers map before
                // filtering, so the filter always sees current data.
                GenerateFriendTiles();

                // When the filter keeps no user tiles, nothing more is added and the grid holds
                // only the tiles added above.
                var friendTilesQueried = this.PageFilter.ApplyFilter(this.friendTiles);
                if (friendTilesQueried.Count > 0)
                {
                    // FriendTile is checked first because it also passes the UserTile test; any
                    // other control the filter returns is skipped.
                    foreach (BaseControl control in friendTilesQueried)
                    {
                        // Add friend tiles
                        var friendTile = control as FriendTile;
                        if (friendTile != null)
                        {
                            tileList.Add(friendTile);
                        }

                        // Add stranger tiles
                        else if (control is UserTile)
                        {
                            tileList.Add(control);
                        }
                    }
                }
            });

            // Stays null when no game mode tile was chosen, for example offline or with filter
            // index 1, and then this method changes no selection.
            if (selectedTile != null)
            {
                gridCard.SelectElement(selectedTile);
            }
        }

        /// <summary>
        /// Makes the tile at setIndex the active mode, saves it as the last game mode when it
        /// differs, and refreshes every game mode tile. The caller must pass a valid index, because
        /// a -1 from GetIndexFromGameModeTiles would be used directly.
        /// </summary>
        private void SwitchActiveGameMode(int setIndex)
        {
            this.activeGameModeIndex = setIndex;

            // Settings are saved only when the mode actually changes, so selecting the current
            // mode again writes nothing.
            if (SoulcraftArenaSettings.Instance.LastGameMode != this.gameModeTiles[this.activeGameModeIndex].GameMode)
            {
                SoulcraftArenaSettings.Instance.LastGameMode = this.gameModeTiles[this.activeGameModeIndex].GameMode;
                SoulcraftArenaSettings.Instance.Save();
            }

            // All tiles are refreshed, not only the new one, so the tile that was active before
            // also updates its look.
            for (int i = 0; i < this.gameModeTiles.Length; i++)
            {
                this.gameModeTiles[i].UpdateGameMode();
            }
        }

        /// <summary>
        /// Finds a tile by reference in gameModeTiles, so only the instances created in
        /// InitializeCustomElements match.
        /// </summary>
        private int GetIndexFromGameModeTiles(GameModeTile gameModeTile)
        {
            for (int i = 0; i < this.gameModeTiles.Length; i++)
            {
                if (gameModeTile == this.gameModeTiles[i])
                    return i;
            }

            // No tile matched.
            return -1;
        }

        /// <summary>
        /// Gets whether a connection to an server is active
        /// </summary>
        /// <returns>Whether a connection to an server is active</returns>
        private bool IsOnline()
        {
            // Forwards to the root scene's online check. Button handlers call it before sending
            // friend commands.
            return Program.RootScene.CheckOnlineState();
        }

        /// <summary>
        /// Called when the selected tile changed
        /// </summary>
        /// <param name="sender">Grid card firing the change</param>
        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            // Sets the cards and the labels, enabled state and confirm flag of the three bottom
            // buttons for the newly selected tile. Every button and card is hidden first, so each
            // branch only has to show what it needs. HandleButtonClicked reads the same tile
            // states to decide what a press does, so any button added here needs a matching case
            // there.
            base.OnSelectedTileChanged(sender);

            // Hidden first; SetupButton calls below make visible only the buttons this tile state
            // uses.
            this.ParentPage.ButtonBar[0].Visible = false;
            this.ParentPage.ButtonBar[1].Visible = false;
            this.ParentPage.ButtonBar[2].Visible = false;

            // At most one of the as-casts below is non-null, except that a FriendTile also casts
            // to UserTile; the if-chain checks refresh, server, game mode and then user tiles in
            // that order.
            var gameModeTile = sender as GameModeTile;
            var userTile = sender as UserTile;
            var selectedFriendTile = sender as FriendTile;
            var selectedAddFriendTile = sender as AddFriendTile;
            var selectedRefreshTile = sender as RefreshTile;
            var selectedServerTile = sender as ServerTile;

            // The null checks allow this to run before InitializeCustomElements has created the
            // cards.
            if (this.gameModeCard != null)
            {
                gameModeCard.Visible = false;
            }

            if (this.groupCard != null)
            {
                groupCard.Visible = false;
            }

            if (this.friendCard != null)
            {
                friendCard.Visible = false;
            }

            if (this.userCard != null)
            {
                userCard.Visible = false;
            }

            if (this.addFriendCard != null)
            {
                addFriendCard.Visible = false;
            }

            // Refresh tile selected
            if (selectedRefreshTile != null)
            {
                // The refresh tile shows the group card and a single button. Tick relabels that
                // button every second while the tile stays selected.
                if(groupCard != null)
                {
                    groupCard.Visible = true;
                    groupCard.UpdateCardContent();
                }
                // While the friend manager blocks updates, the label shows the wait in whole
                // seconds, rounded up, and the button is disabled. Example: 2300 ms left gives
                // Ceiling(2.3) = 3, so the label shows 3.
                SetupButton(
                    this.ParentPage.ButtonBar[2],
                    Program.RootScene.FriendManager.ShouldUpdateFriendOnlineStatus ? Localization.Get("button_refresh") :
                        Localization.Get("button_wait", MathHelper.Ceiling(Program.RootScene.FriendManager.RemainingMillisecondsToUpdate / 1000f).ToString()),
                    true,
                    Program.RootScene.FriendManager.ShouldUpdateFriendOnlineStatus);
            }

            // Server tile selected
            else if (selectedServerTile != null)
            {
                if (groupCard != null)
                {
                    groupCard.Visible = true;
                    groupCard.UpdateCardContent();
                }

                // Button 3 opens the server selection page from HandleButtonClicked.
                SetupButton(
                        this.ParentPage.ButtonBar[2],
                        Localization.Get("button_server"),
                        confirm: true,
                        enabled: true);
            }

            // Game mode tile selected
            else if (gameModeTile != null)
            {
                // Selected tile is active game mode
                if (gameModeTile == this.gameModeTiles[this.activeGameModeIndex])
                {
                    // The active mode offers chat on button 1 and Start on button 3.
                    if (groupCard != null)
                    {
                        groupCard.Visible = true;
                        groupCard.UpdateCardContent();
                    }

                    this.SetupButton(
                        this.ParentPage.ButtonBar[0],
                        Localization.Get("button_chat"),
                        confirm: true,
                        enabled: this.isFriendGame);
                    // confirm is false only for DUEL_MATCH below account level 2; for example, a
                    // level-1 player on the duel tile gets false, while any other mode or level
                    // passes true. The button stays enabled either way.
                    this.SetupButton(
                        this.ParentPage.ButtonBar[2],
                        Localization.Get("button_start"),
                        confirm: gameModeTile.GameMode != MatchmakingGameMode.DUEL_MATCH || Program.RootScene.UserInfo.AccountLevel >= 2,
                        enabled: true);
                }
                else
                {
                    // Update detail card
                    if (gameModeCard != null)
                    {
                        // A tile that is not the active mode shows its details and a Select
                        // button; pressing it makes the tile active through SwitchActiveGameMode.
                        this.gameModeCard.Visible = true;
                        this.gameModeCard.GameMode = gameModeTile.GameMode;
                    }

                    this.SetupButton(
                        this.ParentPage.ButtonBar[2],
                        Localization.Get("button_select"),
                        confirm: true,
                        enabled: true);
                }
            }

            // User tile selected (friend or stranger)
            else if (userTile != null)
            {
                // Friend
                if (selectedFriendTile != null)
                {
                    // Update detail card and button bar state
                    if (lastSelectedFriendTile != selectedFriendTile)
                    {
                        // Called only when switching from one friend tile to another; the first
                        // friend selection after Open skips it because lastSelectedFriendTile was
                        // cleared there.
                        if (lastSelectedFriendTile != null)
                        {
                            ResetFriendTile(selectedFriendTile);
                        }

                        // Remembered so the next selection change can tell whether the same friend
                        // tile was picked again.
                        lastSelectedFriendTile = selectedFriendTile;
                    }

                    // The card is given the friend even in branches that keep it hidden, so it
                    // already holds the right friend whenever it is shown later.
                    friendCard.Friend = selectedFriendTile.Friend;

                    // Host Join Game State Display
                    if ((selectedFriendTile.Friend.State == FriendState.Friend) &&
                        ((selectedFriendTile.JoinGameState != JoinGameState.Undefined) || (selectedFriendTile.HostGameState != HostGameState.None)))
                    {
                        // The host state buttons are set first. If the join state is also set, the
                        // block below sets buttons 1 to 3 again and overrides these labels.
                        if (selectedFriendTile.HostGameState == HostGameState.InvitationSent)
                        {
                            friendCard.Visible = true;

                            friendCard.ShowGroupInvitationMessage();

                            SetupButton(
                                this.ParentPage.ButtonBar[2],
                                Localization.Get("button_friend_join"),
                                confirm: true,
                                enabled: true);
                        }
                        else if (selectedFriendTile.HostGameState == HostGameState.Joined)
                        {
                            // Joined means this player is in the friend's group: button 1 leaves
                            // it and button 2 opens group chat.
                            if (groupCard != null)
                            {
                                groupCard.Visible = true;
                                groupCard.UpdateCardContent();
                            }

                            SetupButton(
                                this.ParentPage.ButtonBar[0],
                                Localization.Get("button_leave"),
                                confirm: true,
                                enabled: true);
                            SetupButton(
                                this.ParentPage.ButtonBar[1],
                                Localization.Get("button_chat"),
                                confirm: true,
                                enabled: true);
                        }

                        // Player Join Game State Display
                        if (selectedFriendTile.JoinGameState != JoinGameState.Undefined)
                        {
                            // A join state means this player invited the friend. Start is enabled
                            // only after the friend accepted, and kick and chat are shown only in
                            // that case.
                            if (groupCard != null)
                            {
                                groupCard.Visible = true;
                                groupCard.UpdateCardContent();
                            }

                            // Accepted is set by Tick when a group appears in which this player is
                            // host.
                            if (selectedFriendTile.JoinGameState == JoinGameState.Accepted)
                            {
                                SetupButton(
                                    this.ParentPage.ButtonBar[0],
                                    Localization.Get("button_kick"),
                                    confirm: true,
                                    enabled: true);
                                SetupButton(
                                    this.ParentPage.ButtonBar[1],
                                    Localization.Get("button_chat"),
                                    confirm: true,
                                    enabled: true);
                            }

                            // The label stays visible while invited but is disabled until the
                            // state becomes Accepted.
                            SetupButton(
                                this.ParentPage.ButtonBar[2],
                                Localization.Get("button_start"),
                                confirm: true,
                                enabled: selectedFriendTile.JoinGameState == JoinGameState.Accepted);
                        }
                    }

                    // Friend State Display
                    else if (selectedFriendTile.Friend.State != FriendState.Friend)
                    {
                        // Only the two pending request states get buttons here; for any other
                        // state only the card is shown.
                        friendCard.Visible = true;
                        switch (selectedFriendTile.Friend.State)
                        {
                            case FriendState.FriendRequestSent:
                                SetupButton(
                                    this.ParentPage.ButtonBar[0],
                                    Localization.Get("button_cancel_invite"),
                                    confirm: true,
                                    enabled: true);
                                break;
                            case FriendState.FriendRequestReceived:
                                SetupButton(
                                    this.ParentPage.ButtonBar[2],
                                    Localization.Get("button_friend_accept"),
                                    confirm: true,
                                    enabled: true);
                                SetupButton(
                                    this.ParentPage.ButtonBar[1],
                                    Localization.Get("button_friend_decline"),
                                    confirm: true,
                                    enabled: true);
                                break;

                        }
                    }

                    // Button Update
                    else
                    {
                        // DetailState is set by the Details button and makes the card show with
                        // invite and remove. VerifyRemoval then turns those into a Yes/No
                        // confirmation.
                        if (selectedFriendTile.DetailState)
                        {
                            friendCard.Visible = true;

                            // Show the verification buttons
                            if (selectedFriendTile.VerifyRemoval)
                            {
                                SetupButton(
                                    this.ParentPage.ButtonBar[2],
                                    Localization.Get("button_yes"),
                                    confirm: true,
                                    enabled: true);
                                SetupButton(
                                    this.ParentPage.ButtonBar[1],
                                    Localization.Get("button_no"),
                                    confirm: true,
                                    enabled: true);
                            }

                            // Show standard buttons
                            else
                            {
                                // Inviting needs the friend to be online, so the button is
                                // disabled for offline friends while remove stays enabled.
                                SetupButton(
                                    this.ParentPage.ButtonBar[2],
                                    Localization.Get("button_friend_invite_game"),
                                    confirm: true,
                                    enabled: selectedFriendTile.IsOnline);
                                SetupButton(
                                    this.ParentPage.ButtonBar[1],
                                    Localization.Get("button_friend_remove"),
                                    confirm: true,
                                    enabled: true);
                            }
                        }
                        else
                        {
                            if (groupCard != null)
                            {
                                groupCard.Visible = true;
                                groupCard.UpdateCardContent();
                            }

                            // Invoke all, invite and select
                            this.SetupButton(
                                    this.ParentPage.ButtonBar[2],
                                    Localization.Get("button_friend_invite_game"),
                                    confirm: true,
                                    enabled: selectedFriendTile.IsOnline);
                            this.SetupButton(
                                    this.ParentPage.ButtonBar[1],
                                    Localization.Get("button_details"),
                                    confirm: true,
                                    enabled: true);
                        }
                    }
                }
                else
                {
                    // A stranger tile fills the user card from the tile's fields.
                    // HandleButtonClicked later reads userCard.UserId to add this user, so the
                    // card must be filled before button 3 is pressed.
                    userCard.Visible = true;
                    userCard.UserId = userTile.UserId;
                    userCard.Name = userTile.Name;
                    userCard.LastPlayedHeroId = userTile.LastPlayedHeroId;
                    userCard.UpdateInfo();

                    // Adding is disabled when the user is already on the friend list, which avoids
                    // a duplicate request.
                    var enableAddFriend = !Program.RootScene.FriendManager.IsFriendOfPlayer(userCard.UserId);
                    SetupButton(
                        this.ParentPage.ButtonBar[2],
                        Localization.Get("button_friend_add"),
                        confirm: true,
                        enabled: enableAddFriend);
                }
            }

            // Add friend tile selected
            else if (selectedAddFriendTile != null)
            {
                // Only the Default and Success search states get buttons; in any other state the
                // card shows with no buttons.
                addFriendCard.Visible = true;
                // Success offers Add on button 3 and a retry on button 2 that goes back to the
                // Default state.
                switch (selectedAddFriendTile.SearchState)
                {
                    case FriendSearchState.Default:
                        SetupButton(
                            this.ParentPage.ButtonBar[2],
                            Localization.Get("button_search"),
                            confirm: true,
                            enabled: true);
                        break;

                    case FriendSearchState.Success:
                        SetupButton(
                            this.ParentPage.ButtonBar[2],
                            Localization.Get("button_friend_add"),
                            confirm: true,
                            enabled: true);
                        SetupButton(
                            this.ParentPage.ButtonBar[1],
                            Localization.Get("button_friend_search_retry"),
                            confirm: true,
                            enabled: true);
                        break;
                }
            }
        }

        /// <summary>
        /// Called when button 1 is clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            this.HandleButtonClicked(sender, 0);
        }

        /// <summary>
        /// Called when button 2 is clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);

            this.HandleButtonClicked(sender, 1);
        }

        /// <summary>
        /// Called when button 3 is clicked
        /// </summary>
        /// <param name="sender">Sender</param>
        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            this.HandleButtonClicked(sender, 2);
        }

        /// <summary>
        /// Carries out a button press for the grid's current selection. buttonIndex is 0, 1 or 2
        /// for the first, second and third button, following the same branch order as
        /// OnSelectedTileChanged. Friend-server actions are sent through ConnectToFriendsServer
        /// and, when that returns true, mark the page as processing so Tick can poll for the
        /// result.
        /// </summary>
        private void HandleButtonClicked(BaseControl sender, int buttonIndex)
        {
            // Get selected tiles
            var gameModeTile = this.gridCard.SelectedElement as GameModeTile;
            // The same type checks as the selection handler; a FriendTile is found through
            // userTile and cast again below.
            var userTile = this.gridCard.SelectedElement as UserTile;
            var selectedAddFriendTile = this.gridCard.SelectedElement as AddFriendTile;
            var selectedRefreshTile = this.gridCard.SelectedElement as RefreshTile;
            var selectedServerTile = this.gridCard.SelectedElement as ServerTile;

            // Handle refresh tile clicked
            if (selectedRefreshTile != null)
            {
                // Only button 3 does anything here, and only while online; the friend manager's
                // own rules decide whether the request is made.
                if(buttonIndex == 2)
                {
                    // Try to query friend information from server
                    if (Program.RootScene.CheckOnlineState())
                    {
                        Program.RootScene.TryGetFriendsInfo();
                    }
                }
            }

            // Handle server tile clicked
            else if (selectedServerTile != null)
            {
                if (buttonIndex == 2)
                {
                    // Leaves this page for server selection; the chosen server appears on the
                    // server tile after the next rebuild.
                    ParentPage.SwitchToPage(typeof(ServerSelectionPage));

                }
            }
            // Handle game mode tile clicked
            else if (gameModeTile != null)
            {
                // Active game mode tile
                if (gameModeTile == this.gameModeTiles[this.activeGameModeIndex])
                {
                    // Button 2 has no case here because the selection handler never shows it for
                    // the active mode.
                    switch (buttonIndex)
                    {
                        // Open chat
                        case 0:
                            groupCard.OpenChatKeyboard();
                            break;

                        case 2:
                            PrepareSearchGame();
                            break;
                    }
                }
                else
                {
                    if (buttonIndex == 2)
                    {
                        // The tile's index is looked up by reference; reselecting the now-active
                        // tile lets the selection handler show Chat and Start for it.
                        this.SwitchActiveGameMode(this.GetIndexFromGameModeTiles(gameModeTile));
                        this.gridCard.SelectElement(this.gameModeTiles[this.activeGameModeIndex]);
                    }
                }
            }
            else if (userTile != null)
            {
                // Handle friend tile press actions
                var friendTile = userTile as FriendTile;
                // The branches below match the friend tile states shown in OnSelectedTileChanged
                // and must stay in the same order.
                if (friendTile != null)
                {
                    // Host Join Game State Display
                    if ((friendTile.Friend.State == FriendState.Friend) &&
                        ((friendTile.JoinGameState != JoinGameState.Undefined) || (friendTile.HostGameState != HostGameState.None)))
                    {
                        // In the InvitationSent state button 3 accepts the friend's group
                        // invitation through JoinFriendGame.
                        if (friendTile.HostGameState == HostGameState.InvitationSent)
                        {
                            if (buttonIndex == 1)
                            {
                                groupCard.OpenChatKeyboard();
                            }
                            else if (buttonIndex == 2)
                            {
                                // button join
                                JoinFriendGame(friendTile);
                            }
                        }
                        else if (friendTile.HostGameState == HostGameState.Joined)
                        {
                            // Button 1 leaves the friend's group by sending a join request with
                            // false.
                            switch (buttonIndex)
                            {
                                // Leave group
                                case 0:
                                    LeaveFriendGame(friendTile);
                                    break;

                                case 1:
                                    groupCard.OpenChatKeyboard();
                                    break;
                            }
                        }

                        // When this player is host, button 1 also goes through LeaveFriendGame for
                        // the friend's id, and Start only searches once the friend has accepted.
                        if (friendTile.JoinGameState != JoinGameState.Undefined)
                        {
                            switch (buttonIndex)
                            {
                                // Leave group
                                case 0:
                                    LeaveFriendGame(friendTile);
                                    break;

                                case 1:
                                    groupCard.OpenChatKeyboard();
                                    break;

                                case 2:
                                    if (friendTile.JoinGameState == JoinGameState.Accepted)
                                        PrepareSearchGame();
                                    break;
                            }
                        }
                    }


                    // Friend State Display
                    else if (friendTile.Friend.State != FriendState.Friend)
                    {
                        // Cancel and decline both send a remove for the friend's id; accept sends
                        // an add. Each send needs to be online and is wrapped in a delegate passed
                        // to ConnectToFriendsServer.
                        switch (friendTile.Friend.State)
                        {
                            case FriendState.FriendRequestSent:
                                // The processing state is entered only when ConnectToFriendsServer
                                // returns true; if it returns false no wait lock is set and
                                // nothing is tracked.
                                if (buttonIndex == 0)
                                {
                                    if (this.IsOnline())
                                    {
                                        if (Program.RootScene.ConnectToFriendsServer(delegate
                                        {
                                            Program.RootScene.FriendClient.SendRemoveFriend(friendTile.Friend.UserId);
                                        }))
                                        {
                                            SetFriendCommandProcessingState(true);
                                        }
                                    }
                                }
                                break;
                            case FriendState.FriendRequestReceived:
                                // Decline on button 2 and accept on button 3 match the labels set
                                // for FriendRequestReceived.
                                if (buttonIndex == 1)
                                {
                                    if (this.IsOnline())
                                    {
                                        if (Program.RootScene.ConnectToFriendsServer(delegate
                                        {
                                            Program.RootScene.FriendClient.SendRemoveFriend(friendTile.Friend.UserId);
                                        }))
                                        {
                                            SetFriendCommandProcessingState(true);
                                        }
                                    }
                                }
                                else if (buttonIndex == 2)
                                {
                                    // Accepting a received request is sent as an add for the
                                    // requester's id.
                                    if (this.IsOnline())
                                    {
                                        if (Program.RootScene.ConnectToFriendsServer(delegate
                                        {
                                            Program.RootScene.FriendClient.SendAddFriend(friendTile.Friend.UserId);
                                        }))
                                        {
                                            SetFriendCommandProcessingState(true);
                                        }
                                    }
                                }
                                break;
                        }
                    }

                    // Button Update
                    else
                    {
                        // Removal needs two presses: Remove sets VerifyRemoval, and only Yes in
                        // that state sends the remove command.
                        if (friendTile.DetailState)
                        {
                            // Handle remove friend for verification
                            if (friendTile.VerifyRemoval)
                            {
                                // No clears the flag on both tile and card and reselects the tile
                                // so the invite and remove buttons return.
                                switch (buttonIndex)
                                {
                                    case 1:
                                        friendTile.VerifyRemoval = false;
                                        friendCard.VerifyRemoval = false;
                                        gridCard.SelectElement(friendTile);

                                        break;
                                    case 2:
                                        if (this.IsOnline())
                                        {
                                            if (Program.RootScene.ConnectToFriendsServer(delegate
                                            {
                                                Program.RootScene.FriendClient.SendRemoveFriend(friendTile.Friend.UserId);
                                            }))
                                            {
                                                SetFriendCommandProcessingState(true);
                                            }
                                        }
                                        break;
                                }
                            }

                            // Handle exposed button calls
                            else
                            {
                                // Remove does not send anything yet; it switches the tile and card
                                // into the confirmation state and reselects the tile.
                                switch (buttonIndex)
                                {
                                    // Handle invite friend
                                    case 2:
                                        this.InviteToGame(friendTile);
                                        break;

                                    // Handle remove friend
                                    case 1:
                                        friendTile.VerifyRemoval = true;
                                        friendCard.VerifyRemoval = true;
                                        gridCard.SelectElement(friendTile);

                                        break;
                                }
                            }
                        }
                        else
                        {
                            // Details sets DetailState and reselects the tile, which makes the
                            // selection handler show the friend card with invite and remove.
                            switch (buttonIndex)
                            {
                                // Handle invite friend
                                case 2:
                                    this.InviteToGame(friendTile);
                                    break;

                                // Show detail card
                                case 1:
                                    friendTile.DetailState = true;
                                    gridCard.SelectElement(friendTile);

                                    break;
                            }
                        }
                    }
                }

                // Handle add friend 
                else
                {
                    // A non-friend user tile only handles Add, using the id stored on userCard
                    // when the tile was selected.
                    if (buttonIndex == 2)
                    {
                        if (this.IsOnline())
                        {
                            // The result arrives later; Tick reads AddFriendResult and either
                            // refreshes the friend tiles or posts a not-found message.
                            if (Program.RootScene.ConnectToFriendsServer(delegate
                            {
                                Program.RootScene.FriendClient.SendAddFriend(userCard.UserId);
                            }))
                            {
                                SetFriendCommandProcessingState(true);
                            }
                        }
                    }
                }
            }
            else if (selectedAddFriendTile != null)
            {
                // The add-friend tile goes through two states: Default asks for a name and
                // searches, Success adds the found player or starts over.
                switch (selectedAddFriendTile.SearchState)
                {
                    // 1. trigger keyboard
                    case FriendSearchState.Default:
                        // The keyboard opens only online and only when the card's text box exists.
                        if (buttonIndex == 2)
                        {
                            if (this.IsOnline() && addFriendCard.FriendNameTextBox != null)
                            {
                                // The delegate runs after keyboard input and reads the text box
                                // again; an empty string starts no search.
                                Program.RootScene.ShowKeyboard(addFriendCard.FriendNameTextBox, delegate
                                {
                                    if (!addFriendCard.FriendNameTextBox.Text.Equals(""))
                                    {
                                        StartSearchFriendByName(addFriendCard.FriendNameTextBox.Text);
                                    }
                                });
                            }
                        }
                        break;
                    // 2. Confirm (Success State) -> Apply Add
                    // 3. Denie (Success State) -> Reset search to default
                    case FriendSearchState.Success:
                        // Retry sets the tile and card back to Default and reselects the tile so
                        // the Search button returns.
                        switch (buttonIndex)
                        {
                            case 1:
                                selectedAddFriendTile.SearchState = FriendSearchState.Default;
                                addFriendCard.SearchState = FriendSearchState.Default;
                                gridCard.SelectElement(selectedAddFriendTile);
                                break;
                            case 2:
                                // Add is sent only when the search actually found a player, using
                                // the id stored on the tile.
                                if (this.IsOnline() && selectedAddFriendTile.SearchSuccess)
                                {
                                    if (Program.RootScene.ConnectToFriendsServer(delegate
                                    {
                                        Program.RootScene.FriendClient.SendAddFriend(selectedAddFriendTile.Friend.UserId);
                                    }))
                                    {
                                        SetFriendCommandProcessingState(true);
                                    }
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sends a search-and-add by name to the friend server and, if the connect call returns
        /// true, waits for the result in Tick as an AddFriendByNameResult.
        /// </summary>
        public void StartSearchFriendByName(string name)
        {
            // No online check is made here; the only caller checks it before the keyboard opens.
            if (Program.RootScene.ConnectToFriendsServer(delegate
            {
                Program.RootScene.FriendClient.SendAddFriendByName(name);
            }))
            {
                SetFriendCommandProcessingState(true);
            }
        }

        /// <summary>
        /// Invites a friend to this player's group. Only the join state is set locally; the
        /// Accepted state comes from Tick when the server reports the group.
        /// </summary>
        private void InviteToGame(FriendTile friendTile)
        {
            // Offline, the tile is left unchanged and nothing is sent.
            if (Program.RootScene.CheckOnlineState())
            {
                long userID = friendTile.UserId;
                // The tile is marked as invited before the send, so its UI shows the invitation
                // without waiting for the server; selecting it again sets the button bar up for that state.
                friendTile.JoinGameState = JoinGameState.Invited;
                UpdateFriendTiles();
                gridCard.SelectElement(friendTile);
                Program.RootScene.NetworkClient.SendInviteFriendToGroup(userID);
            }
        }

        /// <summary>
        /// Asks the server to put this player in the group of the given friend; the true argument
        /// means join.
        /// </summary>
        private void JoinFriendGame(FriendTile friendTile)
        {
            if (Program.RootScene.CheckOnlineState())
            {
                long userID = friendTile.UserId;
                // The outcome arrives as RootScene.CurrentGroup, which Tick picks up and applies
                // to the friend tile.
                Program.RootScene.NetworkClient.SendJoinFriendGroup(userID, true);
            }
        }

        /// <summary>
        /// The same server call as joining but with false, used both to leave a friend's group and
        /// to drop an accepted friend from one's own.
        /// </summary>
        private void LeaveFriendGame(FriendTile friendTile)
        {
            if (Program.RootScene.CheckOnlineState())
            {
                long userID = friendTile.UserId;
                // Tile states are not reset here; Tick resets them when the group is reported
                // disbanded.
                Program.RootScene.NetworkClient.SendJoinFriendGroup(userID, false);
            }
        }

        /// <summary>
        /// Clears the detail and removal confirmation flags on the tile and the shared friend card,
        /// so the card does not keep a pending Yes/No for another friend.
        /// </summary>
        private void ResetFriendTile(FriendTile friendTile)
        {
            friendTile.DetailState = false;
            friendTile.VerifyRemoval = false;
            friendCard.VerifyRemoval = false;
        }

        /// <summary>
        /// Runs when Start is pressed. After a timeout it only restores the page; otherwise it
        /// checks login and the lobby connection, then hides the menus and buttons and calls
        /// SearchForGame. When PlayOffline is set, nothing happens.
        /// </summary>
        private void PrepareSearchGame()
        {
            // After a timeout the Start button reads Back, so this press only brings back the
            // grid, filter and tabs that SearchForGame hid and clears the flag.
            if (gameJoinFailed)
            {
                gameJoinFailed = false;

                gridCard.Visible = true;
                ShowFilterControl = true;
                filterPanel.Visible = true;
                ShowTabControl = true;
                tabControlPanel.Visible = true;

                return;
            }
            else
            {
                // Determine chosen game mode
                MatchmakingGameMode gameMode = this.gameModeTiles[this.activeGameModeIndex].GameMode;

                // The first block tries to open the lobby connection when logged in but
                // disconnected; the second block then checks the resulting state before searching.
                if (!Program.RootScene.PlayOffline)
                {
                    // Check authentication data
                    if (Authenticator.Instance.AuthenticationData == null)
                    {
                        Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"),
                            Localization.Get("messagetext_offline"), MessageBoxPopup.MessageButton.OK);
                    }
                    else
                    {
                        // Connects only when the client, its connection or its socket is missing
                        // or the socket reports not connected.
                        if (client == null || client.Connection == null ||
                            client.Connection.Socket == null || !client.Connection.Socket.Connected)
                        {
                            // The user info request is sent together with the reconnect.
                            Program.RootScene.ConnectToLobbyServer();
                            Program.RootScene.TryGetUserInfo();
                        }
                    }

                    // Make sure connection is valid
                    if (this.client == null || this.client.Connection == null ||
                        this.client.Connection.Socket == null || !this.client.Connection.Socket.Connected ||
                        Authenticator.Instance.AuthenticationData == null)
                    {
                        // Show error message and return if connection down
                        Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"),
                            Localization.Get("messagetext_offline"), MessageBoxPopup.MessageButton.OK);
                    }
                    else
                    {
                        // Update visibility for control bar
                        this.MenuVisbilityFlags = TopMenuFlags.None;
                        // Menus and all buttons are hidden for the search; Tick restores them with
                        // the same flag values when the search times out.
                        this.ParentPage.UpdateControlVisbility();

                        // Update visibility for buttons
                        this.ButtonVisibilityFlags = ButtonFlags.None;
                        this.ParentPage.UpdateButtonVisibility();

                        // Update buttons to reflect game status
                        this.gameSearchTimeout = 0.0f;

                        // Start the actual connection process
                        SearchForGame();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds friendTiles from scratch: one new tile per friend with online and invitation
        /// state, then one tile per stranger. Each group is sorted separately, and friends come
        /// before strangers. Earlier tiles, with their join and detail states, are discarded.
        /// </summary>
        private void GenerateFriendTiles()
        {
            // Clearing first means that calling this twice does not add the same friend twice.
            friendTiles.Clear();
            List<FriendTile> sortedFreindTiles = new List<FriendTile>();

            var friendManager = Program.RootScene.FriendManager;

            // Online state and pending invitations are read from the root scene at build time;
            // UpdateFriendTiles later updates them on these same tiles.
            foreach (Friend friend in friendManager.Friends)
            {
                FriendTile tile = Program.RootScene.GetClonedUIInstance<FriendTile>();
                tile.Friend = friend;
                tile.IsOnline = friendManager.IsFriendOnline(friend.UserId);

                // A friend whose id is in the pending invitation set shows the invited state so
                // the selection handler offers Join.
                if (Program.RootScene.PendingFriendGroupInvitations.Contains(friend.UserId))
                {
                    tile.HostGameState = Social.Friends.HostGameState.InvitationSent;
                }

                tile.UpdateUser();

                sortedFreindTiles.Add(tile);
            }

            // Strangers come from the root scene's strangers map and get plain user tiles, which
            // the selection handler treats as non-friends.
            List<UserTile> strangerTiles = new List<UserTile>();
            foreach (Social.Inconnu stranger in Program.RootScene.Strangers.StrangersMap.Values)
            {
                UserTile tile = Program.RootScene.GetClonedUIInstance<UserTile>();
                tile.Name = stranger.UserName;
                tile.UserId = stranger.UserId;
                tile.LastPlayedHeroId = stranger.HeroId;
                tile.TimeCreated = stranger.TimeCreated;
                tile.UpdateUser();

                strangerTiles.Add(tile);
            }

            // Sort uses the tiles' own comparison; friends and strangers are sorted apart so
            // strangers never mix into the friend list.
            sortedFreindTiles.Sort();
            strangerTiles.Sort();
            friendTiles.AddRange(sortedFreindTiles);
            friendTiles.AddRange(strangerTiles);
        }

        /// <summary>
        /// Starts matchmaking for the active mode: marks the search as running, hides the grid,
        /// filter and tabs, and sends a group query when in a group, otherwise a single-player
        /// query. The reply is handled in Tick.
        /// </summary>
        private void SearchForGame()
        {
            gameJoinFailed = false;
            isSearchingForGame = true;

            // Set here and again on each matchmaking reply; cleared only by the timeout paths in
            // Tick.
            Program.RootScene.IsConnectingToGame = true;

            // Update page
            gridCard.Visible = false;
            ShowFilterControl = false;
            filterPanel.Visible = false;
            ShowTabControl = false;
            tabControlPanel.Visible = false;

            // int.MaxValue makes the first countdown value after a found game always count as a
            // new second.
            lastSecondShown = int.MaxValue;

            groupCard.AddChatMessage(Localization.Get("server_searching_game"));

            // Check whether game mode is valid or undefined (in which case no search will be performed)
            if (this.gameModeTiles[this.activeGameModeIndex] != null)
            {
                // Try to query a game from the server
                if (Program.RootScene.CheckOnlineState())
                {
                    // A group queues together through the group query, which is sent without the
                    // local address argument.
                    if (Program.RootScene.CurrentGroup != null)
                    {
                        Program.RootScene.NetworkClient.SendGroupMatchmakingQuery(gameModeTiles[activeGameModeIndex].GameMode);
                    }
                    else
                    {
                        Program.RootScene.NetworkClient.SendMatchmakingQuery(gameModeTiles[activeGameModeIndex].GameMode,
                            GetLocalIpForTVMode());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the device's Wi-Fi IPv4 address as the int reported by Android's WifiManager for
        /// CHAT_DEBUG3, and 0 for every other mode.
        /// </summary>
        private int GetLocalIpForTVMode()
        {
            // Only this one mode reads the Android Wi-Fi service; every other search passes 0.
            if (gameModeTiles[activeGameModeIndex].GameMode == MatchmakingGameMode.CHAT_DEBUG3)
            {
                WifiManager wm = (WifiManager)MonoDroidActivity.CurrentContext.GetSystemService(Context.WifiService);
                return wm.ConnectionInfo.IpAddress;
            }

            return 0;
        }

        /// <summary>
        /// Runs when the root scene reports changed user info and requests a refresh by setting
        /// refreshPending.
        /// </summary>
        private void OnUserInfoUpdated()
        {
            // Request refresh
            this.refreshPending = true;
        }

        /// <summary>
        /// Enters or leaves the waiting state for a friend-server command. Entering resets the
        /// timer and locks input; leaving unlocks and requests fresh friend info, so the tiles show
        /// the command's outcome.
        /// </summary>
        private void SetFriendCommandProcessingState(bool processing)
        {
            isFriendCommandProcessing = processing;

            // Tick checks friendCommandTimer against FriendConnectionTimeout, so it is reset here
            // on each new command.
            if (processing)
            {
                friendCommandTimer = 0;

                Program.RootScene.ActivateWaitLock();
            }
            else
            {
                // Tick's timeout path does not call this method; it unlocks on its own and does
                // not request friend info.
                Program.RootScene.DeactivateWaitLock();

                Program.RootScene.TryGetFriendsInfo();
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Updates the page every tick
        /// </summary>
        protected override void Tick()
        {
            // Runs every frame and polls shared root-scene state in a fixed order: friend command
            // results, chat reset, matchmaking replies, the join countdown, search timeout, friend
            // status changes, incoming invitations, group found or disbanded, one chat message,
            // the refresh label and the start timeout.
            base.Tick();

            // Check for timeouts when adding friends
            if (isFriendCommandProcessing)
            {
                // The timer only advances while a friend client exists, so the 15-second limit
                // counts time with a client present.
                if (Program.RootScene.FriendClient != null)
                {
                    // Example: at 60 frames a second each tick adds about 0.0167, so 15 seconds
                    // without a result are about 900 ticks.
                    friendCommandTimer += Time.TickDelta;
                    if (friendCommandTimer < FriendConnectionTimeout)
                    {
                        // The command in the client's error data tells which result to wait for;
                        // add and add-by-name share one result flag.
                        var comandType = (FriendMessages)Program.RootScene.FriendClient.ErrorData.Command;
                        switch (comandType)
                        {
                            case FriendMessages.AddFriendResult:
                            case FriendMessages.AddFriendByNameResult:
                                // Nothing happens until the result flag is set, so each tick
                                // re-checks until the answer comes or the timeout hits.
                                if (Program.RootScene.FriendClient.FriendAddedResultAvailable)
                                {
                                    if (Program.RootScene.FriendClient.GetAddFriendResult())
                                    {
                                        UpdateFriendTiles();
                                    }
                                    else
                                    {
                                        groupCard.AddChatMessage(Localization.Get("friends_player_not_found"));
                                    }

                                    // The friend client is released before leaving the processing
                                    // state, which then requests fresh friend info.
                                    Program.RootScene.ReleaseFriendsClient();
                                    SetFriendCommandProcessingState(false);
                                }
                                break;

                            case FriendMessages.RemoveFriendResult:
                                if (Program.RootScene.FriendClient.FriendRemovedResultAvailable)
                                {
                                    // A successful remove rebuilds the whole grid so the removed
                                    // friend's tile disappears; a failed remove only ends the
                                    // wait.
                                    if (Program.RootScene.FriendClient.GetRemoveFriendResult())
                                    {
                                        UpdatePageContent();
                                    }

                                    Program.RootScene.ReleaseFriendsClient();
                                    SetFriendCommandProcessingState(false);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Timeout: the flag and wait lock are cleared here directly, a message is
                        // posted and selection returns to the active game mode tile.
                        isFriendCommandProcessing = false;

                        Program.RootScene.DeactivateWaitLock();

                        groupCard.AddChatMessage(Localization.Get("friend_server_timeout"));
                        // Moving the selection away from the friend tile resets the button bar
                        // through the selection handler.
                        gridCard.SelectElement(gameModeTiles[activeGameModeIndex]);

                        Program.RootScene.ReleaseFriendsClient();
                    }
                }
            }

            // A chat reset drops the cached group, clears chat and stops the start watch, so a
            // pending start timeout is not reported.
            if (Program.RootScene.ResetFriendChat)
            {
                currentGroup = null;
                Program.RootScene.ResetFriendChat = false;
                groupCard.ClearChatMessages(true);
                startGameRunning = false;
            }

            // Check whether a response regarding a server-side game match was received
            if (client != null && client.JoinGameDataAvailable && !tickingGameStartDelay)
            {
                // Check whether game mode will be available soon -> increase timeout until it actually starts
                if (client.ErrorData.StatusCode == (int)MatchmakingStatusCode.GAMEMODE_WILL_BE_AVAILABLE_SOON)
                {
                    // Each GAMEMODE_WILL_BE_AVAILABLE_SOON reply subtracts 64 seconds from the
                    // search timer. The timeout check below fires at 64 or more, so this pushes
                    // the limit back by one full window. For example, a timer at 30 becomes -34
                    // after the reply. This branch only runs while JoinGameDataAvailable is set
                    // and no start countdown is ticking.
                    gameSearchTimeout -= 64.0f;
                }

                // Check whether server found game which is about to be started
                else if (client.ErrorData.StatusCode == (int)MatchmakingStatusCode.GAME_STARTING)
                {
                    // Close the lobby client but backup the data the client received so it can be re-used
                    client.GetMatchmakingQueryResult();

                    // Posted once per GAME_STARTING reply; the search timer keeps running until
                    // GAME_FOUND.
                    groupCard.AddChatMessage(Localization.Get("server_game_startup"));

                    Program.RootScene.IsConnectingToGame = true;
                }

                // Check whether server found game
                else if (client.ErrorData.StatusCode == (int)MatchmakingStatusCode.GAME_FOUND)
                {
                    // GAME_FOUND stops the search timer and starts the join countdown;
                    // tickingGameStartDelay then blocks this whole reply block until the countdown
                    // ends.
                    groupCard.AddChatMessage(Localization.Get("server_game_received"));

                    // Start countdown with delay
                    serverConnectCountdown = Program.RootScene.NetworkClient.JoinConnectionDelay;
                    // The countdown is loaded just above; if the delay is positive, the block
                    // below counts it down.
                    tickingGameStartDelay = true;
                    isSearchingForGame = false;

                    Program.RootScene.IsConnectingToGame = true;
                }
            }

            if (tickingGameStartDelay)
            {
                // StartGame runs on the tick where the countdown reaches zero or less, and the
                // value is set to exactly 0.
                if (serverConnectCountdown > 0.0f)
                {
                    serverConnectCountdown -= Time.TickDelta;

                    // Example: with 0.01 left and a tick of 0.0167 the value becomes -0.0067,
                    // which is set to 0 before StartGame.
                    if (serverConnectCountdown <= 0)
                    {
                        serverConnectCountdown = 0;
                        tickingGameStartDelay = false;
                        StartGame();
                    }
                }

                // The int cast truncates, so the sound plays during the final second: a countdown
                // of 3 yields 2, 1 and then 0 at about 0.98 seconds left, while StartGame runs
                // only once it reaches zero.
                if ((int)serverConnectCountdown < lastSecondShown)
                {
                    // Play sound when the countdown reaches zero
                    lastSecondShown = (int)serverConnectCountdown;
                    if (lastSecondShown == 0)
                    {
                        Sound.Play(SelectionSoundName);
                    }
                }
            }

            // Update game matching timeout
            if (isSearchingForGame)
            {
                // Counts seconds of searching. Replies reporting that the mode will be available
                // soon push it back by 64.
                this.gameSearchTimeout += Time.TickDelta;
                // On timeout the search stops, menus and buttons return, and Start is relabeled
                // Back so the next press restores the page through PrepareSearchGame.
                if (this.gameSearchTimeout >= 64.0f)
                {
                    groupCard.AddChatMessage(Localization.Get("server_game_timeout"));
                    isSearchingForGame = false;

                    // Update visibility for control bar
                    this.MenuVisbilityFlags = TopMenuFlags.All ^ TopMenuFlags.Home;
                    this.ParentPage.UpdateControlVisbility();

                    // Update visibility for buttons
                    this.ButtonVisibilityFlags = ButtonFlags.Right;
                    this.ParentPage.UpdateButtonVisibility();

                    // Makes the next press of the Start button act as Back in PrepareSearchGame.
                    gameJoinFailed = true;

                    // Only the label is changed; the button keeps its other settings from the last
                    // selection.
                    this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_back");

                    Program.RootScene.IsConnectingToGame = false;
                }
            }

            // The sections below use the friend manager and root-scene flags that friend-server
            // and lobby code set.
            FriendManager friendManager = Program.RootScene.FriendManager;

            // Update state of tiles / perform action again as result of friend server action
            if (friendManager.OnlineFriendIdSetChanged)
            {
                // Reset notification flag
                friendManager.OnlineFriendIdSetChanged = false;

                // Update friend tiles
                UpdateFriendTiles();
            }

            // Inform user about incoming group invitations from friends
            if (Program.RootScene.PendingFriendGroupInvitationChanged)
            {
                // All queued invitations are drained in one tick; ids that match no friend are
                // discarded without a message.
                while (Program.RootScene.IncomingFriendGroupInvitations.Count > 0)
                {
                    long invitationID = Program.RootScene.IncomingFriendGroupInvitations.Dequeue();
                    // The lookup turns the inviter's id into a display name; a null result means
                    // the sender is not on the friend list.
                    Friend friend = friendManager.GetFriend(invitationID);
                    if (friend != null)
                    {
                        groupCard.AddChatMessage(Localization.Get("friends_player_invited_you", new[] { friend.Name }));
                    }
                }

                // Reset invitation flag
                Program.RootScene.PendingFriendGroupInvitationChanged = false;

                // Update friend tiles
                UpdateFriendTiles();

                // Try to query friend information from server
                if (Program.RootScene.CheckOnlineState())
                {
                    // Friend info is requested after invitations so the tiles soon show current
                    // online states as well.
                    Program.RootScene.TryGetFriendsInfo();
                }
            }

            // Group found
            if (Program.RootScene.CurrentGroup != null && Program.RootScene.CurrentGroup != currentGroup)
            {
                // Remember current group
                currentGroup = Program.RootScene.CurrentGroup;

                // Assign group to chat view
                groupCard.SetGroup(currentGroup);

                // Update member tiles
                if (currentGroup.Players.Count > 0)
                {
                    // Only the first entry in Players is matched against friend tiles. Example: a
                    // group with Players = [42] marks the tile with UserId 42.
                    long memberID = currentGroup.Players[0];

                    // Take ownership of a friend tile
                    foreach (FriendTile friendTile in friendTiles.OfType<FriendTile>())
                    {
                        // The host sees the friend as Accepted; a non-host sees themselves as
                        // Joined in the friend's group. These two states drive the button labels
                        // in OnSelectedTileChanged.
                        if (friendTile.UserId == memberID)
                        {
                            // Join state

                            if (currentGroup.Host)
                            {
                                // Accepted is the state that enables the Start button on this
                                // friend's tile.
                                friendTile.JoinGameState = JoinGameState.Accepted;
                            }
                            else
                            {
                                friendTile.HostGameState = HostGameState.Joined;
                            }

                            // Selecting the tile lets the selection handler show the group buttons
                            // at once.
                            friendTile.UpdateUser();

                            // Select tile
                            gridCard.SelectElement(friendTile);

                            break;
                        }
                    }
                }
            }

            //Group Disbanded
            if (Program.RootScene.CurrentGroup != null && Program.RootScene.CurrentGroup.Disbanded)
            {
                // Update member tiles
                if (currentGroup.Players.Count > 0)
                {
                    // Reverts the same tile states set when the group was found, using the same
                    // first player entry.
                    long memberID = currentGroup.Players[0];

                    // Take ownership of a friend tile
                    foreach (FriendTile friendTile in friendTiles.OfType<FriendTile>())
                    {
                        if (friendTile.UserId == memberID)
                        {
                            // Join state

                            if (currentGroup.Host)
                            {
                                // Undefined and None return the tile to plain friend buttons.
                                friendTile.JoinGameState = JoinGameState.Undefined;
                            }
                            else
                            {
                                friendTile.HostGameState = HostGameState.None;
                            }

                            friendTile.UpdateUser();

                            // Select tile
                            gridCard.SelectElement(friendTile);

                            break;
                        }
                    }
                }

                // The cached group, the group card and the root scene's group are all cleared, so
                // this branch runs once per disbanded group.
                currentGroup = null;
                groupCard.SetGroup(null);
                Program.RootScene.CurrentGroup = null;

                // The message is posted after the group is removed from the card.
                groupCard.AddChatMessage(Localization.Get("friends_group_disbanded"));
            }

            // Update group chat
            if (Program.RootScene.IncomingChatMessages.Count > 0)
            {
                // Receive next messages
                Multiplayer.Lobby.ChatMessage chatMessage = Program.RootScene.IncomingChatMessages.Dequeue();
                // Only one message is taken per tick, so a burst of messages appears one per frame
                // in arrival order.
                string name = "N/A";

                // A friend's name is shown when the sender id is on the friend list; any other
                // sender is shown with this player's own name.
                Friend senderFriend = friendManager.GetFriend(chatMessage.UserId);
                if (senderFriend != null)
                {
                    name = senderFriend.Name;
                }
                else
                {
                    name = friendManager.OwnInfo.Name;
                }

                // Messages are shown as "name: text".
                groupCard.AddChatMessage(name + ": " + chatMessage.Message);
            }

            // While the refresh tile is selected, its label is rebuilt once a second so the
            // remaining wait time counts down. This writes to ButtonBar[2], the same button
            // OnSelectedTileChanged sets up for this tile.
            if (Time.CheckEvery(1.0f) && gridCard.SelectedElement is RefreshTile)
            {
                SetupButton(
                    this.ParentPage.ButtonBar[2],
                    Program.RootScene.FriendManager.ShouldUpdateFriendOnlineStatus ? Localization.Get("button_refresh") :
                        Localization.Get("button_wait", MathHelper.Ceiling(Program.RootScene.FriendManager.RemainingMillisecondsToUpdate / 1000f).ToString()),
                    true,
                    Program.RootScene.FriendManager.ShouldUpdateFriendOnlineStatus);
            }

            // Watches the time from StartGame until the chat reset clears startGameRunning; above
            // 64 seconds it gives up with the same steps as a search timeout.
            if (startGameRunning)
            {
                mpConnectTimer += Time.TickDelta;
                // The check is strictly greater than 64, while the search timeout fires at 64 or
                // more.
                if (mpConnectTimer > 64)
                {                    
                    startGameRunning = false;
                    groupCard.AddChatMessage(Localization.Get("server_game_timeout"));
                    isSearchingForGame = false;

                    // Update visibility for control bar
                    this.MenuVisbilityFlags = TopMenuFlags.All ^ TopMenuFlags.Home;
                    this.ParentPage.UpdateControlVisbility();

                    // Update visibility for buttons
                    this.ButtonVisibilityFlags = ButtonFlags.Right;
                    this.ParentPage.UpdateButtonVisibility();

                    // As after a search timeout, this makes the next Start press restore the page
                    // instead of searching.
                    gameJoinFailed = true;

                    this.ParentPage.ButtonBar[2].ButtonLabel.Text = Localization.Get("button_back");

                    Program.RootScene.IsConnectingToGame = false;
                }
            }
        }

        /// <summary>
        /// Updates online state and pending invitations on the existing friend tiles without
        /// rebuilding them, so join and detail states set on those tiles are kept.
        /// </summary>
        private void UpdateFriendTiles()
        {
            var friendManager = Program.RootScene.FriendManager;
            foreach (var tile in friendTiles)
            {
                var friendTile = tile as FriendTile;
                if (friendTile != null)
                {
                    // Stranger tiles are skipped because they fail the FriendTile cast.
                    friendTile.IsOnline = friendManager.IsFriendOnline(friendTile.Friend.UserId);

                    // An invitation only sets InvitationSent here; this loop never clears it.
                    if (Program.RootScene.PendingFriendGroupInvitations.Contains(friendTile.UserId))
                    {
                        friendTile.HostGameState = Social.Friends.HostGameState.InvitationSent;
                    }

                    friendTile.UpdateUser();
                }
            }

            // Clearing the cached group makes the next Tick apply RootScene.CurrentGroup again to
            // the updated tiles and select the member's tile.
            currentGroup = null;
        }

        /// <summary>
        /// Runs when the join countdown ends: reads the joined game's data from the network client,
        /// opens a client multiplayer session and connects with the user's token and group details.
        /// </summary>
        private void StartGame()
        {
            Log.Info("FriendPage.StartGame called!");
            groupCard.AddChatMessage(Localization.Get("server_game_connected"));

            // Set before the data check, so the 64-second start watch in Tick also covers the case
            // where this method returns early.
            startGameRunning = true;
            mpConnectTimer = 0.0f;
            // Close keyboard
            Program.RootScene.CloseKeyboard();

            // Determine chosen game mode, determine joined game data, start multiplayer game
            SoulcraftArenaServerDatatypes.MatchmakingGameMode gameMode = Program.RootScene.NetworkClient.JoinGameMode;
            // The query result is read here after the countdown; the GAME_STARTING branch in Tick
            // also calls this method.
            SoulcraftArenaServerDatatypes.GameData gameData = Program.RootScene.NetworkClient.GetMatchmakingQueryResult();

            // Without game data no session is opened and only a log line is written.
            if (gameData == null)
            {
                Log.Info("StartGame called without join game data? Ignoring...");
                return;
            }

            // The session is opened with this mode, the data and 0 for the last argument before
            // the connect token is built.
            MultiplayerSystem.StartMultiplayerSession(MultiplayerMode.Client, gameData, gameMode, 0);

            // -1 and 0 mark a solo player. With a group, members is Players.Count + 1; for
            // example, one player entry gives 2.
            int groupId = -1;
            int members = 0;
            if (Program.RootScene.CurrentGroup != null)
            {
                groupId = Program.RootScene.CurrentGroup.Id;
                members = Program.RootScene.CurrentGroup.Players.Count + 1;
            }

            // The token data joins the authenticated user id and token with the group id and
            // member count.
            var data = new EncryptedMPUserIdTokenData(Authenticator.Instance.AuthenticationData.UserId, Authenticator.Instance.AuthenticationData.Token, groupId, members);

            // Connect is called on the session started above.
            MultiplayerSystem.Instance.Connect(data);
        }
        #endregion
        #endregion
    }
}
