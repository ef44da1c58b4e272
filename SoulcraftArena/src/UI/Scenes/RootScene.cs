/*
 * Acts as the top-level menu scene: it owns the menu page, the popup and message-box layers, the
 * wait lock, the purchase services and the client connections, and advances a login state machine
 * from Tick. A sign-in moves LoginState from Authenticating to LobbyServerLogin, then GetItems,
 * GetProductInfo and GetUserInfo, and through FriendsAuthentication and GetFriends to Ready. Each
 * step is polled every tick and starts the next request once the current result is available. A
 * failure shows a message and usually logs out. Popups, message boxes and UI commands are not
 * acted on at once. They are queued or stored and carried out in UpdateControl, which closes
 * before it opens.
 */
using System;
using System.Collections.Generic;
using Android.Media;
using Android.Telephony;
using SoulcraftArena.Authentication;
using SoulcraftArena.Billing;
using SoulcraftArena.Billing.Android;
using SoulcraftArena.Billing.Shop;
using SoulcraftArena.Effects;
using SoulcraftArena.Engine;
using SoulcraftArena.Entities;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Player;
using SoulcraftArena.Equipment;
using SoulcraftArena.Level;
using SoulcraftArena.Level.GameModes;
using SoulcraftArena.Multiplayer;
using SoulcraftArena.Multiplayer.Lobby;
using SoulcraftArena.Network;
using SoulcraftArena.Player;
using SoulcraftArena.Skills;
using SoulcraftArena.Social.Friends;
using SoulcraftArena.Social.RecentlyPlayed;
using SoulcraftArena.UI.Hooks;
using SoulcraftArena.UI.Scenes.Pages;
using SoulcraftArena.UI.Scenes.Pages.MainPages;
using SoulcraftArena.UI.Scenes.Popups.Base;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using Delta.Engine;
using Delta.Engine.Dynamic;
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.InputSystem.Platforms;
using Delta.Rendering.Effects;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Materials;
using Delta.UserInterface.Sounds;
using Delta.UserInterface.Styles;
using Delta.Utilities;
using Delta.Utilities.Authentication;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Friends;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Preloading;
using Delta.Utilities.Helpers.Threading;
using Delta.Utilities.Tracker;
using Delta.Platforms.MonoDroid.AdMob;
using Delta.Platforms.MonoDroid;
using Delta.PhysicsEngine;
using SoulcraftVersionInfo;
using Delta.ContentSystem;
using SoulcraftArena.Helpers;
using SoulcraftArenaServerDatatypes;
using AuthenticationMode = Delta.Utilities.Authentication.Authentication.AuthenticationMode;

namespace SoulcraftArena.UI.Scenes
{
    /// <summary>
    /// Many other parts reach it through Program.RootScene, so message boxes, wait locks and page
    /// switches requested elsewhere run through this instance.
    /// </summary>
    public class RootScene : NotificationScene
    {
        public const string MenuMusicName = "Soulcraft_Main";
        private const string OpenPopupSoundName = "menuselect";

        public const int TestingTimeInHrUTC = 19;
        public const bool CreateTestDummy = false;

        public string DisplayName { get; set; }
        public CharacterData CharacterData { get; set; }

        public IList<BasePlayer> Players
        {
            get { return players;}
            set { players = value; }
        }

        public SoulcraftLevel Level { get; set; }
        public EquipmentManager EquipmentManager { get; set; }
        public SkillManager SkillManager { get; set; }
        public ProfilePictureData ProfilePictureData { get; set; }

        public bool IsWaitLockActive
        {
            get { return isWaitLockActive; }
        }

        public bool IsConnectingToGame { get; set; }

        /// <summary>
        /// Returns false while an override scene other than the root scene is shown, even if the
        /// menu's active page is the home page underneath it.
        /// </summary>
        public bool IsMainPageOpen
        {
            get
            {
                if (Program.OverrideScene != null && Program.OverrideScene != Program.RootScene)
                    return false;
                return (Program.RootScene?.GetActivePage() is MainHomePage);
            }
        }

        public bool HasBeenIdleKicked { get; set; }
        /// <summary>
        /// Builds a new UserData on every read from the tracker configuration and the current
        /// account level; the lobby queries in Tick and HandleCommand send this value.
        /// </summary>
        public UserData TrackingInfo
        {
            get
            {
                return new UserData(Tracker.Instance.Config.UserId,
                                      Tracker.Instance.Config.Version,
                                      Tracker.Instance.Config.Platform,
                                      UserInfo.AccountLevel);
            }
        }

        /// <summary>
        /// The setter converts a UTC value to local time and stores any other kind unchanged, so
        /// countDownTimer always holds local or unspecified time.
        /// </summary>
        private DateTime CountDownTimer
        {
            get { return countDownTimer; }
            set { countDownTimer = value.Date.Kind == DateTimeKind.Utc ? value.ToLocalTime() : value; }
        }

        const string BackgroundEffectName = "MainMenuEffect";
        private IList<BasePlayer> players;
        public SoulcraftHookManager HookManager;
        public ProfilePictureManager ProfilePictureManager;
        public UIGamepadHandler GamepadInputHandler;
        public SCClient NetworkClient = null;
        public FriendClient FriendClient = null;
        public UserInfo UserInfo;
        public bool PlayOffline;

        public LoginStateTypes LoginState;

        public ProductManager ProductManager;
        public bool ShowTutorialVideo;
        public FriendManager FriendManager;

        /// <summary>
        /// Holds one shared element per concrete type, filled by GetUIInstance and AddUIInstance;
        /// popups fetched by type elsewhere in this class resolve to these same instances.
        /// </summary>
        Dictionary<Type, BaseElement> uiCache = new Dictionary<Type, BaseElement>();

        private BasePage menuPage;
        /// <summary>
        /// The one regular popup that may be open; ExecuteOpenPopup refuses a second one until this
        /// is cleared by ExecuteClosePopup.
        /// </summary>
        private BasePopupScene activePopupScene;
        /// <summary>
        /// The open message box, tracked apart from activePopupScene so a message can appear over a
        /// regular popup.
        /// </summary>
        private BasePopupScene messageBox;
        private Material darkenMaterial;
        private int switchToMenuId;
        /// <summary>
        /// A single pending open request; a second OpenPopupScene call before the next
        /// UpdateControl replaces the first.
        /// </summary>
        private BasePopupScene nextPopupToOpen;
        private bool nextPopupIsMessage = false;

        /// <summary>
        /// Pending close request: null means none, true closes the message box, false closes the
        /// regular popup.
        /// </summary>
        private bool? closePopupScene;

        private bool isWaitLockActive = false;

        
        /// <summary>
        /// Messages wait here until no message box is shown; the lock lets ShowMessageBox enqueue
        /// while UpdateControl dequeues.
        /// </summary>
        private Queue<StoredMessage> messageQueue = new Queue<StoredMessage>();
        private object messageQueueLock = new object();

        public Cursor Cursor = new Cursor();
        private CommandQueue<UIMessage> commandQueue;
        private PlayerStatPackageManager playerStatPackageManager;

        private string TimeLabelText;
        private DateTime countDownTimer;
        private EditorEffect backgroundEffect;
        private bool firstFrame;
        /// <summary>
        /// Seconds spent waiting for the lobby authentication result, reset by ConnectToLobbyServer
        /// and compared against 64 in Tick.
        /// </summary>
        private float clientConnectionTimeout;
        private Dictionary<PurchaseServices, IPurchaseManager> purchaseServiceMap;
        /// <summary>
        /// Static, so the nickname page is offered at most once per process, even if the scene is
        /// rebuilt.
        /// </summary>
        private static bool alreadyShownNicknamePage;

        public Queue<ChatMessage> IncomingChatMessages = new Queue<ChatMessage>();
        public Queue<long> IncomingFriendGroupInvitations = new Queue<long>();
        public HashSet<long> PendingFriendGroupInvitations = new HashSet<long>();
        public bool PendingFriendGroupInvitationChanged = false;
        public Group CurrentGroup = null;
        public bool ResetFriendChat = true;

        public StrangerContainer Strangers = new StrangerContainer();

        public bool SuccessfulDonationPurchaseOccured = false;

        public RootScene() : this(false)
        {

        }

        /// <summary>
        /// Sets up managers and the initial login state but builds no child elements;
        /// InitializeCustomElements must run before Tick, Logout or OpenPage, which use menuPage.
        /// </summary>
        public RootScene(bool constructFromContent)
            : base(false)
        {
            contentName = ""; // We assign it manually, since we load via absolute paths

            HorizontalAlignment = Delta.UserInterface.LayoutProperties.HorizontalAlignmentType.Stretched;
            VerticalAlignment = Delta.UserInterface.LayoutProperties.VerticalAlignmentType.Stretched;

            // Commands passed to AddCommand are handled by HandleCommand when UpdateControl calls
            // ProcessCommands.
            commandQueue = new CommandQueue<UIMessage>(HandleCommand);

            isWaitLockActive = false;

            IsConnectingToGame = false;

            checkForNetworkConnection = false;

            firstFrame = true;

            LoginState = LoginStateTypes.Disconnected;

            UserInfo = new UserInfo();

            SkillManager = new SkillManager();
            EquipmentManager = new EquipmentManager();
            EquipmentManager.Load();

            ProductManager = new ProductManager();

            HookManager = new SoulcraftHookManager();
            // The hook manager is also stored in a static on BaseElement, so every element shares
            // this scene's hooks.
            BaseElement.HookManager = HookManager;

            ShowTutorialVideo = false;

            DisplayName = "";

            HookManager.RegisterElement(UIElementIdentifier.RootScene, this);

            // Online state is read once here; a scene built offline keeps PlayOffline set and
            // skips every later login and lobby request.
            PlayOffline = !NetworkHelper.IsOnline();

            Background = null;

            GamepadInputHandler = new UIGamepadHandler();

            playerStatPackageManager = new PlayerStatPackageManager();

            // A negative saved index keeps the default lobby address; an index past the end of
            // AvailableServers is reset to 0 and saved before use. For example, index 5 with three
            // servers becomes 0.
            if (SoulcraftArenaSettings.Instance.LastSelectedServerIndex >= 0)
            {
                if (SoulcraftArenaSettings.Instance.LastSelectedServerIndex >= NetworkHelper.AvailableServers.Length)
                {
                    SoulcraftArenaSettings.Instance.LastSelectedServerIndex = 0;
                }

                NetworkHelper.SoulcraftArenaLobbyServerAddress = NetworkHelper.AvailableServers[SoulcraftArenaSettings.Instance.LastSelectedServerIndex];
            }

            InitializePurchaseService();

            ProfilePictureData = new ProfilePictureData();
            ProfilePictureManager = new ProfilePictureManager();
            FriendManager = new FriendManager();
            ResetFriendChat = true;

            Strangers = new StrangerContainer();
            HasBeenIdleKicked = false;
        }

        /// <summary>
        /// Builds a fresh map with the Android purchase manager bound to the current activity. It
        /// also hooks the activity lifecycle so managers are disposed on destroy and rebuilt on
        /// create.
        /// </summary>
        public void InitializePurchaseService()
        {
            purchaseServiceMap = new Dictionary<PurchaseServices, IPurchaseManager>();

            purchaseServiceMap.Add(PurchaseServices.Default, new PurchaseManagerAndroid(MonoDroidActivity.Current));

            MonoDroidActivity.OnActivityDestroy = OnActivityDestroy;
            MonoDroidActivity.OnActivityCreate = OnActivityCreate;
        }

        /// <summary>
        /// Returns null when no manager is registered for the type, as happens between
        /// OnActivityDestroy clearing the map and OnActivityCreate refilling it.
        /// </summary>
        public IPurchaseManager GetPurchaseService(PurchaseServices serviceType)
        {
            IPurchaseManager purchaseService = null;
            purchaseServiceMap.TryGetValue(serviceType, out purchaseService);

            return purchaseService;
        }

        /// <summary>
        /// Disposes every purchase manager and empties the map, so nothing keeps a reference to the
        /// destroyed activity.
        /// </summary>
        void OnActivityDestroy()
        {
            foreach (IPurchaseManager purchaseManager in purchaseServiceMap.Values)
            {
                purchaseManager.Dispose();
            }

            purchaseServiceMap.Clear();
        }

        void OnActivityCreate()
        {
            InitializePurchaseService();
        }

        /// <summary>
        /// The darken material is made only once, on the first Open; Draw uses it and relies on
        /// Open having run.
        /// </summary>
        public override void Open()
        {
            base.Open();

            if (darkenMaterial == null)
                 darkenMaterial = new Material(new Color(0, 0, 0, .5f));
        }

        /// <summary>
        /// Draw order: a half-transparent black overlay while a regular popup is open, then the
        /// scene, then one multiplayer run, optional highlights, the gamepad overlay, the cursor
        /// and finally the background effect.
        /// </summary>
        public override void Draw()
        {
            if(IsAnyPopupOpen())
                darkenMaterial.Draw(Screen.Area, Screen.Area);

            base.Draw();

            MultiplayerSystem.Instance.Run();

            // Special hack - highlight ui elements

            if (BaseElement.HighlightElements != null)
            {
                // The screen is darkened again and each listed element is drawn a second time
                // above the darkening, so only those elements stay bright.
                darkenMaterial.Draw(Screen.Area, Screen.Area);

                foreach (BaseElement itemToHighlight in BaseElement.HighlightElements)
                {
                    if (itemToHighlight != null)
                    {
                        itemToHighlight.Draw();
                    }
                }
            }

            if (Input.ActiveDevice == DeviceType.Gamepad)
            {
                GamepadInputHandler.Draw();
            }

            if (Cursor != null)
                Cursor.Draw();

            if (backgroundEffect != null)
                backgroundEffect.Effect.Render();
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this runs on every CheckEvery(30) hit while
        /// checking is enabled, and also on any tick where the token has expired. A live connection
        /// gets a session heartbeat and a token refresh. A lost one logs out if still
        /// authenticated.
        /// </summary>
        private void CheckLobbyConnection()
        {
            if (checkForNetworkConnection && Time.CheckEvery(30.0f) || Authenticator.Instance.IsTokenExpired)
            {
                if (CheckOnlineState(false))
                {
                    NetworkClient.Connection.SendHeartbeat((byte)HeartbeatTypes.Session);
                    Authenticator.Instance.RefreshToken();
                }
                else
                {
                    if (Authenticator.Instance.IsAuthenticated)
                    {
                        Logout();
                    }
                }
            }
        }
        
        /// <summary>
        /// The login state machine below depends on each request having been sent by the step
        /// before it; each branch waits until its result flag is set and then moves LoginState on.
        /// </summary>
        protected override void Tick()
        {
            base.Tick();

            // The menu background effect is started lazily on the first tick and never on a server
            // instance.
            if (backgroundEffect == null && !MultiplayerSystem.IsServer)
            {
                backgroundEffect = EditorEffect.Activate(BackgroundEffectName, Vector.Zero);
            }

            if (UserInfo != null)
            {
                UserInfo.CheckForPendingUpdate();
            }

            if (isWaitLockActive == false && ShowTutorialVideo == true)
            {
                ShowTutorialVideo = false;
            }

            // The initial page is opened on the first tick rather than in
            // InitializeCustomElements, once the menu page has been added and opened.
            if (firstFrame)
            {
                firstFrame = false;
                menuPage.OpenInitialPage();
            }




            if (Cursor != null)
            {
                Cursor.Update();
            }

            CheckLobbyConnection();

            if (backgroundEffect != null)
            {
                backgroundEffect.Effect.Run();
            }


            // On each case, we are still waiting for a response / task to complete, until user has responded
            if (LoginState == LoginStateTypes.Authenticating)
            {
                // UpdateProfilePicture and TryGetUserInfo run here. TryGetUserInfo normally moves
                // the state to LobbyServerLogin. If no connection can start, the state stays
                // Authenticating and this runs again next tick.
                if (Authenticator.Instance.IsAuthenticated)
                {
                    UpdateProfilePicture(Authenticator.Instance.AuthenticationMode, Authenticator.Instance.NativeUserId);

                    TryGetUserInfo();
                }
                else
                {
                    // An error only ends authentication when the authentication page is not
                    // showing. On that page the page itself presents the failure.
                    if (Authenticator.Instance.ErrorData.StatusCode != (byte)StatusCode.Ok && !(GetActivePage() is AuthenticationPage))
                    {
                        LoginState = LoginStateTypes.AuthenticationFailed;
                        DeactivateWaitLock();
                        Logout();

                        // A message box still open is closed before the login error is queued, so
                        // the error can be shown next.
                        if (IsAnyMessageBoxOpen())
                        {
                            ClosePopupScene();
                        }

                        NetworkErrorData error = Authenticator.Instance.ErrorData;
                        Program.RootScene.ShowMessageBox("Login error",
                            "Login failed(" + error.StatusCode + "): " + AuthHelper.GetLocalizedError(error),
                            Popups.Menu.MessageBoxPopup.MessageButton.OK);
                    }
                }
            }
            else if (LoginState == LoginStateTypes.FriendsAuthentication)
            {
                if (FriendClient.AuthenticationResultAvailable)
                {
                    
                    // Ok moves to fetching the friend list; UserInfoRequired means the friends
                    // server has no nickname yet.
                    if (FriendClient.ErrorData.StatusCode == (byte)StatusCode.Ok)
                    {
                        FriendClient.SendGetFriends();
                        LoginState = LoginStateTypes.GetFriends;
                    }
                    else if (FriendClient.ErrorData.StatusCode == (byte)StatusCode.UserInfoRequired)
                    {
                        // On a repeat visit the nickname is settled without the page, in this
                        // order: UserInfo.DisplayName, then DisplayName, then the friends server
                        // name. The chosen value is written into the other two.
                        if (alreadyShownNicknamePage)
                        {
                            if (!string.IsNullOrEmpty(UserInfo.DisplayName))
                            {
                                FriendManager.OwnInfo.Name = DisplayName = UserInfo.DisplayName;
                            }
                            else if (!string.IsNullOrEmpty(DisplayName))
                            {
                                FriendManager.OwnInfo.Name = UserInfo.DisplayName = DisplayName;
                            }
                            else
                            {
                                UserInfo.DisplayName = DisplayName = FriendManager.OwnInfo.Name;
                            }

                            UserInfo.TriggerUserInfoChanged();
                            LoginState = LoginStateTypes.Ready;
                        }
                        else
                        {
                            // The first time, the friends client is released and the state is set
                            // to GetFriendsFailed, so this branch stops polling while the nickname
                            // page is open.
                            alreadyShownNicknamePage = true;
                            ReleaseFriendsClient();
                            LoginState = LoginStateTypes.GetFriendsFailed;
                            OpenPage(typeof(NicknamePage));
                        }
                    }
                }
            }
            else if (LoginState == LoginStateTypes.GetFriends)
            {
                if(FriendClient.GetFriendsResultAvailable)
                {
                    if (FriendClient.ErrorData.StatusCode == (byte)StatusCode.Ok)
                    {
                        // The friends client is released right after its result is read; later
                        // steps only use the lobby client.
                        FriendManager.Friends = FriendClient.GetFriendsResult();
                        ReleaseFriendsClient();
                        {
                            foreach (Friend friend in FriendManager.Friends)
                            {
                                ProfilePictureManager.TryGetProfilePictureData(friend.PictureData);
                            }

                            DisplayName = FriendManager.OwnInfo.Name;
                            UserInfo.DisplayName = DisplayName;
                            UserInfo.TriggerUserInfoChanged();

                            LoginState = LoginStateTypes.Ready;
                            // With the friend list known, the lobby is asked for their online
                            // status using the ids from FriendManager.
                            NetworkClient.SendGetOnlineStatus(FriendManager.GetFriendIds());
                        }
                    }
                    else
                    {
                        ShowMessageBox(Localization.Get("messageheader_info"), AuthHelper.GetLocalizedError(FriendClient.ErrorData), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                        ReleaseFriendsClient();
                        Logout();
                    }
			    }
            }
            else if (LoginState == LoginStateTypes.UpdateFriendsProfile)
            {
            }
            else if (LoginState == LoginStateTypes.LobbyServerLogin)
            {
                if (NetworkClient != null && NetworkClient.AuthenticationResultAvailable)
                {
                    if (NetworkClient.GetAuthenticationResult() == false)
                    {
                        LoginState = LoginStateTypes.LobbyServerLoginFailed;
                        DeactivateWaitLock();
                        ShowMessageBox(Localization.Get("messageheader_info"), AuthHelper.GetLocalizedError(NetworkClient.ErrorData), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                        Logout();
                    }
                    else
                    {
                        checkForNetworkConnection = true;
                        TryGetAvailableItems();
                    }
                }
                else
                {
                    // Only counts while no result has arrived. After more than 64 accumulated
                    // seconds the client is disposed and the login fails.
                    clientConnectionTimeout += Time.TickDelta;

                    if (clientConnectionTimeout > 64.0f)
                    {
                        NetworkClient.Dispose();
                        NetworkClient = null;

                        LoginState = LoginStateTypes.LobbyServerLoginFailed;
                        DeactivateWaitLock();
                        ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_connection_failed"), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                        Logout();
                    }
                }
            }
            else if (LoginState == LoginStateTypes.GetItems)
            {
                if (NetworkClient != null && NetworkClient.ItemInfoAvailable)
                {
                    if (NetworkClient.ErrorData.StatusCode == (byte)StatusCode.Ok)
                    {
                        // Each query is sent only after the previous answer succeeded: items, then
                        // product info, then user info. A failed step parks the state in its
                        // matching Failed value.
                        LoginState = LoginStateTypes.GetProductInfo;
                        NetworkClient.SendProductInfoQuery(TrackingInfo);
                    }
                    else
                    {
                        LoginState = LoginStateTypes.GetItemsFailed;
                    }
                }
            }
            else if (LoginState == LoginStateTypes.GetProductInfo)
            {
                if (NetworkClient != null && NetworkClient.ProductInformationAvailable)
                {
                    if (NetworkClient.ErrorData.StatusCode == (byte)StatusCode.Ok)
                    {
                        LoginState = LoginStateTypes.GetUserInfo;
                        NetworkClient.SendUserInfoQuery(TrackingInfo);

                        // Store prices are requested alongside the user info query, and only when
                        // the default purchase service can retrieve prices.
                        if (GetPurchaseService(PurchaseServices.Default).SupportsPriceRetrieval)
                        {
                            GetPurchaseService(PurchaseServices.Default).GetAvailablePurchases();
                        }
                    }
                    else
                    {
                        LoginState = LoginStateTypes.GetProductInfoFailed;
                    }
                }
            }
            else if (LoginState == LoginStateTypes.GetUserInfo)
            {
                if (NetworkClient.UserInfoAvailable)
                {
                    if (NetworkClient.ErrorData.StatusCode == (byte)StatusCode.Ok)
                    {
                        // The played character, else the first owned one, as HeroesPage.OnBack restores it.
                        CharacterData = UserInfo.GetCharacterData(SoulcraftArenaSettings.Instance.LastPlayedCharacterId);
                        // The friends login comes last; TryGetFriendsInfo sets
                        // FriendsAuthentication before connecting.
                        TryGetFriendsInfo();
                    }
                    else
                    {
                        LoginState = LoginStateTypes.GetUserInfoFailed;
                    }
                }
            }
            
            // A delegate given to ConnectToFriendsServer runs once, on the first tick where the
            // friends authentication result is available, and is then cleared.
            if (friendsConnectionDelegate != null && FriendClient.AuthenticationResultAvailable)
            {
                friendsConnectionDelegate();
                friendsConnectionDelegate = null;
            }

            // Stranger data is saved from the tick whenever it is marked as changed.
            if (Strangers != null && Strangers.NeedSave)
            {
                Strangers.Save();
            }
        }

        /// <summary>
        /// Sets the profile picture source from the login provider: Facebook and GooglePlay keep
        /// the native id as data, and all other modes, an empty id or a disabled setting give
        /// PictureType.None with empty data.
        /// </summary>
        public void UpdateProfilePicture(AuthenticationMode authenticationMode, string nativeUserId)
        {
            if (nativeUserId.Equals("") || !Delta.Engine.Settings.UseProfilePicture)
            {
                ProfilePictureData.Type = PictureType.None;
                ProfilePictureData.Data = "";

                return;
            }

            switch (authenticationMode)
            {
                case AuthenticationMode.Facebook:
                    {
                        ProfilePictureData.Type = PictureType.Facebook;
                        ProfilePictureData.Data = nativeUserId;
                        break;
                    }
                case AuthenticationMode.GooglePlay:
                    {
                        ProfilePictureData.Type = PictureType.GooglePlay;
                        ProfilePictureData.Data = nativeUserId;
                        break;
                    }
                default:
                    {
                        ProfilePictureData.Type = PictureType.None;
                        ProfilePictureData.Data = "";
                        break;
                    }
            }
        }

        bool checkForNetworkConnection;
        public bool CheckOnlineState() { return CheckOnlineState(true); }
        /// <summary>
        /// Any missing link counts as offline: no authentication, no client, no connection, no
        /// socket, or a socket that is not connected. Offline also turns off the periodic heartbeat
        /// until a lobby login succeeds again.
        /// </summary>
        public bool CheckOnlineState(bool showErrorMessage)
        {
            if (!Authenticator.Instance.IsAuthenticated ||
                NetworkClient == null ||
                NetworkClient.Connection == null ||
                NetworkClient.Connection.Socket == null ||
                !NetworkClient.Connection.Socket.Connected)
            {
                if(showErrorMessage)
                {
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_offline"), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                }
                checkForNetworkConnection = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Signs out, clears the display name in both places, disposes the lobby client and returns
        /// to the authentication selection page with LoginState Disconnected. Needs menuPage to
        /// exist.
        /// </summary>
        public void Logout()
        {
            checkForNetworkConnection = false;
            Authenticator.Instance.SignOut();
            DisplayName = "";
            UserInfo.DisplayName = DisplayName;
            UserInfo.TriggerUserInfoChanged();

            if (NetworkClient != null)
            {
                NetworkClient.Dispose();
                NetworkClient = null;
            }

            LoginState = LoginStateTypes.Disconnected;
            menuPage.SwitchToPage(typeof(AuthenticationSelectionPage));
        }

        public void AddPlayerStatPackage(PlayerStatPackage playerStatPackage)
        {
            playerStatPackageManager.AddPlayerStatPackage(playerStatPackage);
        }

        public BaseMainPage GetActivePage()
        {
            return menuPage.GetActivePage();
        }

        /// <summary>
        /// Builds the fixed children through GetUIInstance, so later lookups of these popup types
        /// return the same hidden instances. The wait lock popup is put on layer 2 to sit above the
        /// others. Only the menu page is opened here.
        /// </summary>
        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            BasePage basePage = this.GetUIInstance<BasePage>();
            basePage.Visible = false;
            basePage.InitializeCustomElements();
            this.menuPage = basePage;
            this.Add(menuPage);

            BasePopupScene messageBoxPopup = this.GetUIInstance<MessageBoxPopup>();
            messageBoxPopup.Visible = false;
            this.Add(messageBoxPopup);

            KeyboardPopup keyboardPopup = this.GetUIInstance<KeyboardPopup>();
            keyboardPopup.Visible = false;
            this.Add(keyboardPopup);

            WaitLockPopup waitLockPopup = this.GetUIInstance<WaitLockPopup>();
            waitLockPopup.Layer = 2;
            waitLockPopup.Visible = false;
            this.Add(waitLockPopup);

            menuPage.Open();

            GamepadInputHandler.UpdateGamepadButtonContext();
            HookManager.RegisterNotificationHooks();
        }

        /// <summary>
        /// Preloads only for LowLevelPreloadData. For any other data type the base preload runs and
        /// the popup sound, cursor, effects and equipment are not added.
        /// </summary>
        public override void GetPreloadData(BasePreloadData data)
        {
            base.GetPreloadData(data);

            LowLevelPreloadData hdData = data as LowLevelPreloadData;

            if (hdData == null)
                return;

            data.AddSound(OpenPopupSoundName);

            if (Cursor != null)
            {
                Cursor.GetPreloadData(data);
            }

            hdData.AddEffect(BackgroundEffectName, 1);
            hdData.AddEffect("TheWatcherMenuEffect", 1);

            EquipmentManager.GetPreloadData(hdData);
        }

        /// <summary>
        /// Registers an element under its runtime type; if that type is already cached the existing
        /// element stays and the new one is ignored.
        /// </summary>
        public void AddUIInstance(BaseElement uiElement)
        {
            if (uiCache.ContainsKey(uiElement.GetType()) == false)
            {
                uiCache.Add(uiElement.GetType(), uiElement);
            }
        }

        /// <summary>
        /// Returns the cached element for T. On a miss it creates, loads and caches a new T, so
        /// later calls return that same instance.
        /// </summary>
        public T GetUIInstance<T>() where T : BaseElement, new()
        {
            BaseElement foundElement = null;

            if (uiCache.TryGetValue(typeof(T), out foundElement))
            {
                return foundElement as T;
            }

            T newElement = new T();
            newElement.Load();
            uiCache.Add(typeof(T), newElement);

            return newElement;
        }

        /// <summary>
        /// A cached instance yields a clone, so the caller's changes don't affect the shared one.
        /// Without a cache entry a new, loaded T is returned but not cached.
        /// </summary>
        public T GetClonedUIInstance<T>() where T : BaseElement, new()
        {
            BaseElement foundElement = null;

            if (uiCache.TryGetValue(typeof(T), out foundElement))
            {
                return foundElement.Clone() as T;
            }

            T newElement = new T();
            newElement.Load();
            return newElement;
        }
        /// <summary>
        /// Pushes each owned character flagged for a server update and clears its flag first. If
        /// anything was sent, user info is re-queried. With no lobby client nothing is sent and the
        /// flags stay set.
        /// </summary>
        public void CheckCharacterUpdateStates()
        {
            bool needsUpdate = false;

            if (NetworkClient != null)
            {
                if (!Authenticator.Instance.IsAuthenticated)
                {
                    return;
                }

                if (UserInfo != null && UserInfo.OwnedCharacters != null)
                {
                    foreach (CharacterData character in UserInfo.OwnedCharacters)
                    {
                        if (character.ServerUpdatePending)
                        {
                            character.ServerUpdatePending = false;
                            needsUpdate = true;
                            NetworkClient.SendUpdateCharacter(character);
                        }
                    }
                }
            }

            if (needsUpdate)
            {
                TryGetUserInfo();
            }
        }



        /// <summary>
        /// Pending close runs before pending open, so a close and an open requested in the same
        /// frame work: the old popup is gone before the new one is checked.
        /// </summary>
        protected override void UpdateControl()
        {
            ExecuteClosePopup();
            ExecuteOpenPopup();

            base.UpdateControl();

            lock (messageQueueLock)
            {
                // At most one stored message is shown per update, and only once no message box is
                // open; the rest wait in order.
                if (messageQueue.Count > 0)
                {
                    if (messageBox == null || !messageBox.IsOpen)
                    {
                        StoredMessage message = messageQueue.Dequeue();
                        ShowMessageBoxInternal(message.Title, message.Message, message.Buttons, message.ResultDelegate);
                    }
                }
            }

            commandQueue.ProcessCommands();
            playerStatPackageManager.Tick();

            // The multiplayer system is processed, ticked and sent in that order once per update,
            // besides the Run call in Draw.
            MultiplayerSystem.Instance.Process();
            MultiplayerSystem.Instance.Tick();
            MultiplayerSystem.Instance.Send();
        }

        /// <summary>
        /// The gamepad handler sees every input command before normal handling; the base result is
        /// what is returned.
        /// </summary>
        protected override bool OnHandleInputCommand(BaseControl childControl, InputCommand command, BaseControl compareControl = null)
        {
            GamepadInputHandler.HandleGamepadInput(childControl, command);
            return base.OnHandleInputCommand(childControl, command, compareControl);
        }

        public void OpenPage(Type pageToOpen)
        {
            menuPage.SwitchToPage(pageToOpen);
        }

        /// <summary>
        /// Only records the request; the popup opens in the next UpdateControl through
        /// ExecuteOpenPopup.
        /// </summary>
        public void OpenPopupScene( BasePopupScene popup )
        {
            OpenPopupScene(popup, false);
        }

        public void OpenPopupScene( BasePopupScene popup, bool isMsg )
        {
            nextPopupToOpen = popup;
            nextPopupIsMessage = isMsg;
        }

        /// <summary>
        /// Message boxes open even over a regular popup. A second regular popup is logged and
        /// dropped, not retried, because the pending slot was already cleared. The open sound plays
        /// only for regular popups.
        /// </summary>
        private void ExecuteOpenPopup()
        {
            if (nextPopupToOpen != null)
            {
                BasePopupScene popup = nextPopupToOpen;
                nextPopupToOpen = null;

                if (activePopupScene != null && nextPopupIsMessage == false)
                {
                    Log.Warning("You tried to open a popupscene, while another popup is already open. Please close the currently active Popup first!");
                    return;
                }
                else
                {
                    if (nextPopupIsMessage == false)
                    {
                        activePopupScene = popup;
                        Sound.Play(OpenPopupSoundName);
                    }
                    else
                    {
                        messageBox = popup;
                    }

                    popup.Open();
                    GamepadInputHandler.UpdateGamepadButtonContext();
                }
            }
        }

        /// <summary>
        /// Closing a regular popup makes the menu page visible again. The gamepad context is
        /// cleared first and rebuilt after the close so it matches what is left on screen.
        /// </summary>
        private void ExecuteClosePopup()
        {
            if (closePopupScene.HasValue)
            {
                bool isMsg = (bool)closePopupScene;
                closePopupScene = null;
                GamepadInputHandler.ClearGamepadButtonContext();

                if (activePopupScene == null && isMsg == false)
                {
                    Log.Warning("Tried to close popup, while no popup was open?!");
                    return;
                }

                if (isMsg)
                {
                    messageBox.Close();
                    messageBox = null;
                }
                else
                {
                    activePopupScene.Close();
                    activePopupScene = null;

                    menuPage.Visible = true;
                }

                GamepadInputHandler.UpdateGamepadButtonContext();
            }
        }

        public BasePopupScene GetActivePopup()
        {
            return activePopupScene;
        }

        public BasePopupScene GetActiveMessageBox()
        {
            return messageBox;
        }

        /// <summary>
        /// Counts only the regular popup; an open message box alone does not darken the screen in
        /// Draw.
        /// </summary>
        public bool IsAnyPopupOpen()
        {
            return (activePopupScene != null);
        }

        public bool IsAnyMessageBoxOpen()
        {
            return (messageBox != null);
        }

        public void ClosePopupScene()
        {
            ClosePopupScene(false);
        }

        public void ClosePopupScene( bool isMsg )
        {
            closePopupScene = isMsg;
        }

        internal void ShowMessageBox(string title, string message, MessageBoxPopup.MessageButton buttons)
        {
            ShowMessageBox(title, message, buttons, null);
        }

        /// <summary>
        /// Ends any wait lock on Program.RootScene, then queues the message. The lock lets this be
        /// called from outside the update, and the box appears in a later UpdateControl.
        /// </summary>
        public void ShowMessageBox(string title, string message, MessageBoxPopup.MessageButton buttons, MessageBoxPopup.MessageResultDelegate resultDelegate)
        {
            Program.RootScene.DeactivateWaitLock();

            lock (messageQueueLock)
            {
                messageQueue.Enqueue(new StoredMessage(title, message, buttons, resultDelegate));
            }
        }

        /// <summary>
        /// Returns without showing anything while messageBox is still set. Otherwise it fills the
        /// shared MessageBoxPopup and subscribes OnMessageBoxClosed. It then requests the open as a
        /// message, so messageBox is set on the following update.
        /// </summary>
        private void ShowMessageBoxInternal(string title, string message, MessageBoxPopup.MessageButton buttons, MessageBoxPopup.MessageResultDelegate resultDelegate)
        {
            if (messageBox != null)
            {
                return;
            }

            MessageBoxPopup messageBoxPopup = GetUIInstance<MessageBoxPopup>();
            messageBoxPopup.ShowMessageBox(title, message, buttons, resultDelegate);
            messageBoxPopup.ResultDelegate += OnMessageBoxClosed;

            OpenPopupScene(messageBoxPopup, true);
        }

        public void ShowKeyboard(TextBox usedTextbox)
        {
            ShowKeyboard(usedTextbox, null, true);
        }

        public void ShowKeyboard(TextBox usedTextbox, KeyboardPopup.KeyboardPopupClosed closeDelegate)
        {
            ShowKeyboard(usedTextbox, closeDelegate, true);
        }

        /// <summary>
        /// Shows the shared keyboard popup for the given text box; the gamepad context is refreshed
        /// unless the caller turns that off.
        /// </summary>
        public void ShowKeyboard(TextBox usedTextbox, KeyboardPopup.KeyboardPopupClosed closeDelegate, bool updateGamepadButton)
        {
            KeyboardPopup popup = GetUIInstance<KeyboardPopup>();
            popup.Show(usedTextbox, closeDelegate);

            if (updateGamepadButton)
            {
                GamepadInputHandler.UpdateGamepadButtonContext();
            }
        }

        public void CloseKeyboard()
        {
            KeyboardPopup popup = GetUIInstance<KeyboardPopup>();
            popup.Close(true);
        }

        /// <summary>
        /// Removes its own subscription so each shown message adds exactly one handler, then
        /// requests the message-box close for the next update.
        /// </summary>
        internal void OnMessageBoxClosed(MessageBoxPopup.MessageResult result)
        {
            MessageBoxPopup activeMsgBox = GetUIInstance<MessageBoxPopup>();
            activeMsgBox.ResultDelegate -= OnMessageBoxClosed;
            ClosePopupScene(true);
        }

        /// <summary>
        /// Goes to the home page if the lobby socket is still connected, else to the authentication
        /// page. Friends, chat and stranger state are reset, user info is re-queried and the
        /// multiplayer system is disposed.
        /// </summary>
        public void ReturnFromGame()
        {
            // Now either reconnect to lobby / networking server, or load menu page
            menuPage.NeedsCameraReset = true;
            Type openPageType = typeof(MainHomePage);

            if (HasBeenIdleKicked)
            {
                openPageType = typeof(MainHomePage);
            }

            SCClient localPNpClient = Program.RootScene.NetworkClient;
            if (localPNpClient == null || localPNpClient.Connection == null || localPNpClient.Connection.Socket == null || localPNpClient.Connection.Socket.Connected == false)
            {
                openPageType = typeof(AuthenticationPage);
            }

            menuPage.SwitchToPage(openPageType);

            // An interstitial ad is shown only when returning home, in a build that is not
            // ad-free, and not on Android TV.
            if (openPageType == typeof(MainHomePage))
            {
                if (SoulcraftVersion.IsAdFree == false)
                {
                    Log.Info("Showing ad from returning from game");

                    if (MonoDroidActivity.isAndroidTV == false)
                    {
                        AdMobInterstitialHelper.Show();
                    }
                }
            }

            FriendManager.ResetUpdateTimeIndex();

            ResetFriendChat = true;
            IsConnectingToGame = false;

            if (Strangers != null)
            {
                Strangers.CleanUp();
            }

            TryGetUserInfo();

            MultiplayerSystem.Instance.Dispose();
        }

        /// <summary>
        /// Returns true without signing in when offline, in the editor or when playing offline. It
        /// returns false and logs out when no usable stored login exists. Otherwise it shows the
        /// wait lock and starts sign-in, which Tick follows.
        /// </summary>
        public bool TryAutoLogin()
        {
            if (PlayOffline || IsInEditor || !NetworkHelper.IsOnline())
            {
                return true;
            }

            // Get login data
            LoginData loginData = new LoginData();
            loginData.Load();

            // A username-password login also needs both a stored username and an encrypted
            // password; missing either counts as no login.
            if (loginData.AuthenticationMode == AuthenticationMode.None ||
                (loginData.AuthenticationMode == AuthenticationMode.UsernamePassword
                && (loginData.Username == "" || loginData.EncryptedPassword == "")))
            {
                DeactivateWaitLock();
                Logout();
                return false;
            }

            ActivateWaitLock();

            LoginState = LoginStateTypes.Authenticating;

            Authenticator.Instance.SignIn();

            return true;
        }

        /// <summary>
        /// Needs authentication and an online device. Any existing client with a connection is
        /// disposed before a new one is created, and the state is set for Tick to poll its result.
        /// </summary>
        public bool ConnectToLobbyServer()
        {
            if (PlayOffline || !Authenticator.Instance.IsAuthenticated || !NetworkHelper.IsOnline())
            {
                return false;
            }

            if (NetworkClient != null && NetworkClient.Connection != null)
            {
                NetworkClient.Dispose();
                NetworkClient = null;
            }

            var saLobbyAddress = NetworkHelper.SoulcraftArenaLobbyServerAddress;

            // The port is fixed at 5042.
            // The timeout is reset so this attempt gets the full 64 s.
            NetworkClient = new SCClient(saLobbyAddress.Item1, 5042, Authenticator.Instance.AuthenticationData);
            clientConnectionTimeout = 0;
            LoginState = LoginStateTypes.LobbyServerLogin;

            return true;
        }

        private Delta.Engine.Dynamic.RunDelegate friendsConnectionDelegate;

        /// <summary>
        /// Replaces any existing friends client with a new one and stores the delegate that Tick
        /// runs once authentication has a result.
        /// </summary>
        public bool ConnectToFriendsServer(Delta.Engine.Dynamic.RunDelegate friendsConnectionDelegate)
        {
            if (PlayOffline || !NetworkHelper.IsOnline())
            {
                return false;
            }

            ReleaseFriendsClient();

            this.friendsConnectionDelegate = friendsConnectionDelegate;
            FriendClient = new FriendClient(Authenticator.Instance.AuthenticationData, 16000);

            return true;
        }

        public void ReleaseFriendsClient()
        {
            if (FriendClient == null)
                return;

            FriendClient.Dispose();
            FriendClient = null;
        }

        /// <summary>
        /// The state is set before the connection attempt, so it stays FriendsAuthentication even
        /// when offline returns false.
        /// </summary>
        public bool TryGetFriendsInfo()
        {
            LoginState = LoginStateTypes.FriendsAuthentication;
            return ConnectToFriendsServer(null);
        }

        /// <summary>
        /// Returns true only when a new lobby connection was started. With an existing connected
        /// client it sends a user info query and returns false.
        /// </summary>
        public bool TryGetUserInfo()
        {
            if (PlayOffline || !NetworkHelper.IsOnline())
            {
                return false;
            }

            bool connecting = false;

            if (Authenticator.Instance.IsAuthenticated && (NetworkClient == null || NetworkClient.Connection == null))
            {
                connecting = ConnectToLobbyServer();
            }
            else if (NetworkClient != null)
            {
                NetworkClient.SendUserInfoQuery(TrackingInfo);
            }

            return connecting;
        }

        /// <summary>
        /// Expects NetworkClient to exist; it is reached from a successful lobby login in Tick.
        /// </summary>
        public void TryGetAvailableItems()
        {
            if (PlayOffline)
            {
                return;
            }

            LoginState = LoginStateTypes.GetItems;
            NetworkClient.SendAvailableItemListQuery();
        }

        public bool GetForFree()
        {
            return true;
        }

        /// <summary>
        /// Builds a one-player list with the current character and its titan on Team0. It then
        /// starts a single-player session, sets the own character and starts loading.
        /// </summary>
        public void TryStartTrainingLevel(MatchmakingGameMode gameMode)
        {
            Players = new List<BasePlayer>();

            BasePlayer newPlayer = BasePlayer.CreatePlayerAndTitan(CharacterData, UnitTeam.Team0);
            newPlayer.Name = CharacterData.CharacterName;

            Players.Add(newPlayer);

            MultiplayerSystem.StartMultiplayerSession(MultiplayerMode.Single, null, gameMode, 0);
            MultiplayerSystem.Instance.Characters = Players;
            MultiplayerSystem.Instance.SetOwnCharacter(newPlayer);

            this.StartLevel();
        }

        private BaseGameMode pendingGameMode;

        /// <summary>
        /// queueId stays 0, so the game mode is stored and StartLevel runs at once.
        /// </summary>
        public void TryStartLevel(BaseGameMode gameMode)
        {
            int queueId = 0;

            pendingGameMode = gameMode;

            if (queueId == 0)
            {
                StartLevel();
            }
        }

        /// <summary>
        /// Stops all active effects first. A new loading scene is only made when no LoadingScene is
        /// the override scene; the is test binds before == false.
        /// </summary>
        public void StartLevel()
        {
            Effect.KillAllActives();

            if (Program.OverrideScene == null || Program.OverrideScene is LoadingScene == false)
            {
                GamepadInputHandler.ClearGamepadButtonContext();

                // Every player in the list is prepared before the loading scene is created, and
                // the scene takes this Players list.
                foreach (BasePlayer player in players)
                {
                    player.PrepareStartLevel();
                }

                LoadingScene loadingScene = new LoadingScene(pendingGameMode, this.Players);
                loadingScene.Load();
                loadingScene.AssignReferences();

                loadingScene.Open();
            }
            else
            {
                Log.Warning("Can not start a new loading scene, while an other loading scene instance is currently running.");
            }
        }

        public void ActivateWaitLock()
        {
            ActivateWaitLock(false);
        }

        /// <summary>
        /// Sets the flag and opens the shared wait lock popup if it is not already open.
        /// allowCancel gives it the right button, otherwise no buttons.
        /// </summary>
        public void ActivateWaitLock(bool allowCancel)
        {
            isWaitLockActive = true;

            WaitLockPopup lockPopup = GetUIInstance<WaitLockPopup>();

            if (!lockPopup.IsOpen)
            {
                lockPopup.Visible = true;
                lockPopup.Open(allowCancel ? ButtonFlags.Right : ButtonFlags.None);
            }
        }

        /// <summary>
        /// Clears the flag and hides and closes the wait lock popup if it is open; calling it with
        /// no lock open only clears the flag.
        /// </summary>
        public void DeactivateWaitLock()
        {
            isWaitLockActive = false;

            WaitLockPopup lockPopup = GetUIInstance<WaitLockPopup>();

            if (lockPopup.IsOpen)
            {
                lockPopup.Visible = false;
                lockPopup.Close();
            }
        }

        public void AddCommand(Command<UIMessage> cmd)
        {
            commandQueue.Enqueue(cmd);
        }

        /// <summary>
        /// Handles queued UI messages from purchase flows during UpdateControl. Most failures end
        /// the wait lock and show an error. Retry answers show the wait lock again and send the
        /// purchase service a new command.
        /// </summary>
        private void HandleCommand(Command<UIMessage> cmd)
        {
            switch (cmd.Type)
            {
                case UIMessage.GoldPriceResponse:
                    // Param1 is used to look up the native price package and Param2 is stored as
                    // its localized price; an unknown package is ignored.
                    CommandTwo<UIMessage, string, string> goldPriceResponse = cmd as CommandTwo<UIMessage, string, string>;
                    NativePricePackage nativePricePackage = ProductManager.GetNativePricePackage(goldPriceResponse.Param1);

                    if (nativePricePackage != null)
                    {
                        nativePricePackage.LocalizedPrice = goldPriceResponse.Param2;
                    }
                    break;
                case UIMessage.PurchaseFailed:
                    DeactivateWaitLock();
                    // The failure text reuses the canceled-purchase text and rewrites its cancel
                    // wording by string replacement.
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_purchasecanceled").Replace("canceled", "failed").Replace("wurde abgebrochen", "gescheitert"), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                    break;
                case UIMessage.PurchaseCanceled:
                    DeactivateWaitLock();
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_purchasecanceled"), Popups.Menu.MessageBoxPopup.MessageButton.OK);
                    break;
                case UIMessage.NoUnconsumedPurchaseAvailable:
                    DeactivateWaitLock();
                    break;
                case UIMessage.NoPurchaseFound:
                    DeactivateWaitLock();
                    // Retry re-queues a CheckPurchases command with false; Cancel only closes the
                    // box.
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_nopurchasefound"), Popups.Menu.MessageBoxPopup.MessageButton.RetryCancel, (result) =>
                        {
                            if (result == Popups.Menu.MessageBoxPopup.MessageResult.Retry)
                            {
                                ActivateWaitLock();
                                GetPurchaseService(PurchaseServices.Default).AddCommand(new CommandOne<PurchaseCommands, bool>(PurchaseCommands.CheckPurchases, false));
                            }
                        });
                    break;
                case UIMessage.ConsumeJsonParseFailed:
                    DeactivateWaitLock();
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_parsejsonfailed"), Popups.Menu.MessageBoxPopup.MessageButton.RetryCancel, (result) =>
                        {
                            if (result == Popups.Menu.MessageBoxPopup.MessageResult.Retry)
                            {
                                ActivateWaitLock();
                                GetPurchaseService(PurchaseServices.Default).AddCommand(new CommandOne<PurchaseCommands, bool>(PurchaseCommands.CheckPurchases, false));
                            }
                        });
                    break;
                case UIMessage.ConsumeFailed:
                    DeactivateWaitLock();
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_consumefailed"), Popups.Menu.MessageBoxPopup.MessageButton.RetryCancel, (result) =>
                        {
                            if (result == Popups.Menu.MessageBoxPopup.MessageResult.Retry)
                            {
                                ActivateWaitLock();
                                GetPurchaseService(PurchaseServices.Default).AddCommand(new CommandOne<PurchaseCommands, bool>(PurchaseCommands.CheckPurchases, false));
                            }
                        });
                    break;
                case UIMessage.ProcessOnServerLoginFailed:
                    DeactivateWaitLock();
                    // If the lookup returns the key itself, the Replace swaps in a fixed fallback
                    // text. Retry asks the service to process the purchase on the server again.
                    Program.RootScene.ShowMessageBox(Localization.Get("messageheader_error"), Localization.Get("messagetext_processonserverfailed").Replace("messagetext_processonserverfailed", "Purchase could not be completed on the server side, please contact support@studio.example!"), Popups.Menu.MessageBoxPopup.MessageButton.RetryCancel, (result) =>
                    {
                        if (result == Popups.Menu.MessageBoxPopup.MessageResult.Retry)
                        {
                            ActivateWaitLock();
                            GetPurchaseService(PurchaseServices.Default).AddCommand(new Command<PurchaseCommands>(PurchaseCommands.ProcessPurchaseOnServer));
                        }
                    });
                    break;
                // Both outcomes set the purchase flag on Program.RootScene and re-query user info,
                // so the account state is reloaded from the server.
                case UIMessage.PurchaseFinishedMaybeSuccessful:
                case UIMessage.PurchaseFinishedSuccessful:
                    Program.RootScene.SuccessfulDonationPurchaseOccured = true;
                    NetworkClient.SendUserInfoQuery(TrackingInfo);
                    break;
                default:
                    Log.Info("Unknown UIMessage: " + cmd.Type.ToString());
                    break;
            }
        }
    }
}
