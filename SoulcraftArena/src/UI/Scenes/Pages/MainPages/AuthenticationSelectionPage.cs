/*
 * Builds the login choice screen: a grid on the right with two login tiles, and a logo card or an
 * offline notice on the left depending on network state. Selecting a tile relabels the parent
 * page's button bar, and the button handlers either open AuthenticationPage in login or
 * registration mode or start a NativeClient/GoogleImplicit sign-in on a background thread. That
 * thread never navigates to the home page itself; it sets nativeClientLoginFinished, and
 * UpdateControl consumes the flag on the next update to release the wait lock and switch pages.
 * Open clears the flag before rebuilding the grid, so a stale result from an earlier visit does
 * not trigger navigation.
 */
using System.Linq;
using System.Threading;
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Devices;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Preloading;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.UserInterface.Base;
using SoulcraftArena.UI.Tiles;
using SoulcraftArena.Authentication;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes.Popups.Menu;
using AuthenticationMode = Delta.Utilities.Authentication.Authentication.AuthenticationMode;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICacheAttribute]
    public class AuthenticationSelectionPage : BaseMainPage
    {
        /// <summary>
        /// Written by the sign-in thread and read and cleared by UpdateControl; it is set only
        /// after a successful sign-in, never on an error path.
        /// </summary>
        private bool nativeClientLoginFinished;
        private LogoCard logoCard;
        private DescriptionCard descriptionCard;
        
        public AuthenticationSelectionPage() : this(false)
        {
        }

        /// <summary>
        /// The page starts the flow, so it has no PreviousPage and hides the top menu, the menu
        /// button and the filter; only the left and right buttons are used.
        /// </summary>
        public AuthenticationSelectionPage(bool constructFromContent) : base(constructFromContent)
        {
            this.MenuVisbilityFlags = TopMenuFlags.None;
            this.ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.Right;
            this.ShowMenuButton = false;
            this.ShowFilterControl = false;
            this.HandleInput = true;
            this.PreviousPage = null;
        }
        
        public override void AssignReferences()
        {
            base.AssignReferences();
            this.LeftPanel.Visible = true;
            this.RightPanel.Visible = true;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();
            // The logo card comes from GetUIInstance, while the description and grid cards are
            // clones; either card can be shown in the left panel, and UpdatePageContent and
            // OnSelectedTileChanged toggle them as opposites.
            this.logoCard = Program.RootScene.GetUIInstance<LogoCard>();
            this.logoCard.Visible = true;
            this.LeftPanel.Add(this.logoCard);
            // Add the Description Card
            this.descriptionCard = Program.RootScene.GetClonedUIInstance<DescriptionCard>();
            this.descriptionCard.Visible = false;
            this.LeftPanel.Add(this.descriptionCard);
            this.gridCard = Program.RootScene.GetClonedUIInstance<GridCard>();
            this.RightPanel.Add(this.gridCard);
        }

        public override void Open()
        {
            base.Open();
            if ((this.ParentPage != null) && (this.ParentPage.ButtonBar != null))
            {
                this.ParentPage.PageHeader = Localization.Get("button_give_up");
            }
            // Reset before UpdatePageContent so that only a sign-in started during this visit can
            // switch to MainHomePage.
            this.nativeClientLoginFinished = false;
            this.UpdatePageContent();
        }

        public override void UpdatePageContent()
        {
            base.UpdatePageContent();
            // Online shows the logo; offline shows the description card with the offline-check
            // text instead.
            var online = NetworkHelper.IsOnline();
            this.logoCard.Visible = online;
            this.descriptionCard.Visible = !online;
            this.descriptionCard.DescriptionText = Localization.Get("messagetext_offline_check");

            BaseElement selectedTile = null;
            // The callback adds the NativeClient tile first and the UsernamePassword tile second,
            // so selectedTile is the NativeClient tile. The selection is applied after FillGrid
            // returns, and only if the callback actually ran.
            this.FillGrid(false, null, tileList =>
            {
                var loginTileVisitor = Program.RootScene.GetClonedUIInstance<LoginTile>();
                loginTileVisitor.AuthenticationMode = AuthenticationMode.NativeClient;
                tileList.Add(loginTileVisitor);
                var loginTile = Program.RootScene.GetClonedUIInstance<LoginTile>();
                loginTile.AuthenticationMode = AuthenticationMode.UsernamePassword;
                tileList.Add(loginTile);
                selectedTile = tileList.First();
            });
            if (selectedTile != null)
            {
                this.gridCard.SelectElement(selectedTile);
            }
        }

        protected override void UpdateControl()
        {
            base.UpdateControl();
            // Runs on the UI update loop. The flag is cleared first, so the page switch and
            // auto-login happen once per successful sign-in.
            if (this.nativeClientLoginFinished)
            {
                this.nativeClientLoginFinished = false;
                Program.RootScene.DeactivateWaitLock();

                this.ParentPage.SwitchToPage(typeof(MainHomePage));
                // Auto-login is attempted only when the multiplayer state is still Disconnected
                // after the switch.
                if (Program.RootScene.LoginState == Multiplayer.LoginStateTypes.Disconnected)
                {
                    Program.RootScene.TryAutoLogin();
                }
            }
        }

        protected override void OnSelectedTileChanged(BaseControl sender)
        {
            base.OnSelectedTileChanged(sender);

            // Button slots 0 to 2 are hidden first. If the sender is not a LoginTile, all three
            // stay hidden.
            var tile = sender as LoginTile;
            var online = NetworkHelper.IsOnline();
            this.logoCard.Visible = online;
            this.descriptionCard.Visible = !online;
            this.ParentPage.ButtonBar[0].Visible = false;
            this.ParentPage.ButtonBar[1].Visible = false;
            this.ParentPage.ButtonBar[2].Visible = false;

            if (tile != null)
            {
                if (tile.AuthenticationMode == AuthenticationMode.UsernamePassword)
                {
                    // A UsernamePassword tile shows "login" in slot 0 and "register" in slot 2.
                    // The NativeClient tile shows only "login" in slot 2. The last argument passes
                    // the current online state taken from the logo card.
                    SetupButton(this.ParentPage.ButtonBar[0], Localization.Get("button_login"), true, this.logoCard.Visible);
                }
                SetupButton(this.ParentPage.ButtonBar[2], tile.AuthenticationMode == AuthenticationMode.UsernamePassword ? Localization.Get("button_register") : Localization.Get("button_login"), true, this.logoCard.Visible);
            }
        }

        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);
            var tile = this.SelectedControl as LoginTile;
            // Ignores the press when no LoginTile is selected, when touch is the active device
            // with a micro gamepad and no active button selection, or within 100 ms of
            // blockAButtonMs.
            if ((tile == null) || (Input.ActiveDevice == DeviceType.Touch && Input.GamePad.IsMicroGamePad && (this.ParentPage.activeButtonSelection == null)) || (Time.Milliseconds - blockAButtonMs < 100))
            {
                return;
            }
            // Only UsernamePassword uses slot 0, so other modes fall through to nothing here.
            if (tile.AuthenticationMode != AuthenticationMode.UsernamePassword)
            {
                return;
            }
            var authPage = Program.RootScene.GetUIInstance<AuthenticationPage>();
            authPage.AuthenticationMode = tile.AuthenticationMode;
            authPage.IsRegistrationMode = false;
            this.ParentPage.SwitchToPage(typeof(AuthenticationPage));
        }

        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);
            var tile = this.SelectedControl as LoginTile;
            // Same guard as Button1Clicked. Slot 2 then opens registration for UsernamePassword or
            // starts a sign-in for the NativeClient/GoogleImplicit modes.
            if ((tile == null) || (Input.ActiveDevice == DeviceType.Touch && Input.GamePad.IsMicroGamePad && (this.ParentPage.activeButtonSelection == null)) || (Time.Milliseconds - blockAButtonMs < 100))
            {
                return;
            }
            if (tile.AuthenticationMode == AuthenticationMode.UsernamePassword)
            {
                var authPage = Program.RootScene.GetUIInstance<AuthenticationPage>();
                authPage.AuthenticationMode = tile.AuthenticationMode;
                authPage.IsRegistrationMode = true;
                this.ParentPage.SwitchToPage(typeof(AuthenticationPage));
            }
            else if ((tile.AuthenticationMode == AuthenticationMode.NativeClient) || (tile.AuthenticationMode == AuthenticationMode.GoogleImplicit))
            {
                var rootScene = Program.RootScene;
                // The wait lock stays active until the thread hits an error branch or
                // UpdateControl sees the finished flag.
                rootScene.ActivateWaitLock();
                // use a new thread here
                new System.Threading.Thread(()=>
                {
                    // Signs in with empty username and password for the tile's mode; the call
                    // blocks, which is why it runs on a background thread.
                    var error = Authenticator.Instance.SignIn("", "", tile.AuthenticationMode);
                    if (error.IsError)
                    {
                        // A UsernamePasswordWrong status sends the user to AuthenticationPage in
                        // registration mode for the same authentication mode.
                        if (error.StatusCode == (byte)StatusCode.UsernamePasswordWrong)
                        {
                            rootScene.DeactivateWaitLock();
                            var authPage = rootScene.GetUIInstance<AuthenticationPage>();
                            authPage.AuthenticationMode = tile.AuthenticationMode;
                            authPage.IsRegistrationMode = true;
                            this.ParentPage.SwitchToPage(typeof(AuthenticationPage));
                            return;
                        }
                        else
                        {
                            rootScene.DeactivateWaitLock();
                            // With no status text, a timeout maps to the
                            // "messagetext_operation_timeout" key. Any other code becomes its
                            // numeric string, so a code of 7 is looked up as "7".
                            if (string.IsNullOrEmpty(error.StatusText))
                            {
                                error.StatusText = error.StatusCode == (byte)StatusCode.OperationTimeout ?
                                    "messagetext_operation_timeout" : 
                                    error.StatusCode.ToString();
                            }
                            rootScene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get(error.StatusText), MessageBoxPopup.MessageButton.OK);
                            return;
                        }
                    }
                    else
                    {
                        // Character settings are reset only on success, before the flag hands
                        // control back to UpdateControl.
                        SoulcraftArenaSettings.Instance.ResetCharacter();
                    }

                    this.nativeClientLoginFinished = true;
                }) { IsBackground = true }.Start();
            }
        }

        public override void OnBack()
        {
            base.OnBack();
        }
    }
}
