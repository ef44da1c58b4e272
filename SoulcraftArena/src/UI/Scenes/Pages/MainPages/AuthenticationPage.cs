/*
 * Runs the login and registration screen. Depending on IsRegistrationMode, Open shows either the
 * register card with the terms card, or the login card with a detail card, and labels the bottom
 * buttons to match. DownloadTerms fetches the terms text on a background thread, and UpdateControl
 * feeds it to the terms card one line per call. Submitting starts a background thread under the
 * scene's wait lock that registers and signs in. On success the thread only sets
 * registrationLoginFinished, and UpdateControl then finishes the login.
 */
using Delta.Engine;
using Delta.InputSystem;
using Delta.InputSystem.Buttons;
using Delta.InputSystem.Devices;
using Delta.UserInterface.Base;
using Delta.UserInterface.Buttons;
using Delta.UserInterface.Commands;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Authentication;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Networking;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Authentication;
using SoulcraftArena.Helpers;
using SoulcraftArena.Player;
using SoulcraftArena.UI.Buttons;
using SoulcraftArena.UI.Cards;
using SoulcraftArena.UI.Scenes;
using SoulcraftArena.UI.Scenes.Pages;
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
    [UICache]
    public class AuthenticationPage : BaseMainPage
    {
        // Members

        private enum TermsState
        {
            /// <summary>
            /// No download has been started. Button2Clicked only calls DownloadTerms in this state.
            /// </summary>
            None,
            Donwloading,
            Succeded,
            /// <summary>
            /// After a failure TermsText holds an error message, and Open later resets the state to
            /// None so the download can be tried again.
            /// </summary>
            Failed,
        }

        private RegisterCard registerCard;
        private LoginCard loginCard;
        private SettingDetailCard logCard;

        private TermsCard termsCard;

        /// <summary>
        /// Copied into both cards on every Open, so a change takes effect the next time the page
        /// opens.
        /// </summary>
        public Delta.Utilities.Authentication.Authentication.AuthenticationMode AuthenticationMode { get; set; }
        /// <summary>
        /// Selects the branch taken by Open, gamepad input and all three button handlers. Open
        /// reads it, so it must be set before the page opens.
        /// </summary>
        public bool IsRegistrationMode { get; set; }

        private const string TermsUrl = "http://www.game-terms.example/agb.txt";

        /// <summary>
        /// Written by the download thread and polled by UpdateControl.
        /// </summary>
        private TermsState termsState;
        /// <summary>
        /// Static, so downloaded text is shared by every instance of this page.
        /// </summary>
        private static string TermsText = "";
        /// <summary>
        /// Becomes true once every line has been walked. After that, UpdateControl leaves the terms
        /// card alone until Open resets a failed download.
        /// </summary>
        private bool termsFilled;


        // Methods
        public AuthenticationPage() : this(false) { }
        public AuthenticationPage(bool constructFromContent) : base(constructFromContent)
        {
            ShowMenuButton = false;
            MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
            ButtonVisibilityFlags = ButtonFlags.Left | ButtonFlags.LeftMiddle | ButtonFlags.Right;
            ShowFilterControl = false;
            HandleInput = true;
            PreviousPage = typeof(AuthenticationSelectionPage);
            AuthenticationMode = Delta.Utilities.Authentication.Authentication.AuthenticationMode.UsernamePassword;
            termsState = TermsState.None;
            termsFilled = false;
            termLines = null;
            currentAddedLine = 0;
        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            RightPanel.Visible = true;
            LeftPanel.Visible = true;
        }

        public override void InitializeCustomElements()
        {
            base.InitializeCustomElements();

            // Register Card
            RootScene scene = Program.RootScene;

            registerCard = scene.GetClonedUIInstance<RegisterCard>();
            registerCard.Visible = false;
            LeftPanel.Add(registerCard);

            loginCard = scene.GetClonedUIInstance<LoginCard>();
            loginCard.Visible = false;
            LeftPanel.Add(loginCard);

            logCard = Program.RootScene.GetClonedUIInstance<SettingDetailCard>();
            logCard.Visible = false;
            RightPanel.Add(logCard);

            
            termsCard = Program.RootScene.GetClonedUIInstance<TermsCard>();
            termsCard.Visible = false;
            RightPanel.Add(termsCard);
        }

        /// <summary>
        /// Set by the sign-in thread and consumed in UpdateControl, so the lock release and page
        /// switch happen there rather than on the worker thread.
        /// </summary>
        bool registrationLoginFinished = false;

        public override void Open()
        {
            base.Open();
            // Cleared so a success left over from an earlier attempt cannot switch pages right
            // after opening.
            registrationLoginFinished = false;
            ParentPage.PageHeader = Delta.UserInterface.I18n.Localization.Get("button_back");

            // Only a failed download is forgotten, so it can be retried. Text that downloaded
            // successfully is kept and not fetched again.
            if (termsState == TermsState.Failed)
            {
                termsState = TermsState.None;
                termsFilled = false;
                termLines = null;
            }

            if (ParentPage != null && ParentPage.ButtonBar != null)
            {
                // All three slots are hidden first, and each mode then labels slots 1 and 2. Slot
                // 0 is labelled only later, by OnUpdateButtonsBasedOnControl.
                ParentPage.ButtonBar[0].Visible = false;
                ParentPage.ButtonBar[1].Visible = false;
                ParentPage.ButtonBar[2].Visible = false;
            }

            registerCard.Visible = false;
            registerCard.AuthenticationMode = AuthenticationMode;
            logCard.Visible = false;
            termsCard.Visible = false;
            loginCard.Visible = false;
            loginCard.AuthenticationMode = AuthenticationMode;

            // Subscribed on every Open and removed in Close, so the handlers are not added twice.
            registerCard.SelectionChanged += OnUpdateButtonsBasedOnControl;
            loginCard.SelectionChanged += OnUpdateButtonsBasedOnControl;

            if (IsRegistrationMode)
            {
                registerCard.Visible = true;
                termsCard.Visible = true;
                termsCard.Reset();

                if (ParentPage != null && ParentPage.ButtonBar != null)
                {
                    SetupButton(ParentPage.ButtonBar[1], Delta.UserInterface.I18n.Localization.Get("button_read_terms"));
                    SetupButton(ParentPage.ButtonBar[2], Delta.UserInterface.I18n.Localization.Get("button_register"));
                }
            }
            else
            {
                loginCard.Visible = true;
                logCard.Visible = true;
                logCard.BigPictureMaterialName = "LargepicAccount";
                logCard.TopText = Delta.UserInterface.I18n.Localization.Get("account_title");
                logCard.BottomText = Delta.UserInterface.I18n.Localization.Get("account_desc");

                if (ParentPage != null && ParentPage.ButtonBar != null)
                {
                    SetupButton(ParentPage.ButtonBar[1], Delta.UserInterface.I18n.Localization.Get("button_reset_password"));
                    SetupButton(ParentPage.ButtonBar[2], Delta.UserInterface.I18n.Localization.Get("button_login"));
                }
            }

            // Prefills the login card with the last authenticated username when nobody is
            // currently signed in.
            if (!Authenticator.Instance.IsAuthenticated)
            {
                loginCard.SetUsername(Authenticator.Instance.LastAuthenticatedUsername);
            }

            // && binds tighter than ||, so cached user fields are wiped in two cases. The first is
            // when the last error was INVALID_CREDENTIALS. The second is when there is no error
            // data, or it is not an error, and nobody is signed in.
            if (Authenticator.Instance.ErrorData != null && Authenticator.Instance.ErrorData.IsError &&
                Authenticator.Instance.ErrorData.StatusCode == (short)NetworkErrorData.NetworkError.INVALID_CREDENTIALS ||
                (Authenticator.Instance.ErrorData == null ||
                !Authenticator.Instance.ErrorData.IsError) && !Authenticator.Instance.IsAuthenticated)
            {
                registerCard.WipeUserInformations(false, true);
                loginCard.WipeUserInformations(false, true);
            }

            ParentPage.SelectNewButton(null);
        }


        /// <summary>
        /// Lines of TermsText. It is split on CR and LF separately, so CRLF text yields an empty
        /// entry between lines: "a\r\nb" becomes "a", "", "b".
        /// </summary>
        string[] termLines = null;
        int currentAddedLine = 0;
        /// <summary>
        /// Does two jobs per call. It adds at most one terms line, and it completes a finished
        /// login.
        /// </summary>
        protected override void UpdateControl()
        {
            base.UpdateControl();

            if (!termsFilled)
            {
                if (termsState == TermsState.Succeded || termsState == TermsState.Failed)
                {
                    if (termLines == null)
                    {
                        termLines = TermsText.Split(new char[] { '\r', '\n' });
                        currentAddedLine = 0;
                    }

                    // Each call walks one entry, and AddLine is called with its own return value
                    // until it returns an empty string, so empty entries add nothing. For example,
                    // three CRLF-separated lines give five entries, so the walk takes five calls
                    // plus one more to reach the reset.
                    if (currentAddedLine < termLines.Length)
                    {
                        string line = termLines[currentAddedLine];

                        while (line != "")
                        {
                            line = termsCard.AddLine(line);
                        }

                        currentAddedLine++;
                    }
                    else
                    {
                        // After the last entry the card is reset, and termsFilled stops any
                        // further work.
                        termsCard.Reset();
                        termsFilled = true;
                    }
                }
            }

            if (registrationLoginFinished)
            {
                registrationLoginFinished = false;

                // Releases the wait lock set in Button3Clicked, then opens the home page and tries
                // auto-login.
                Program.RootScene.DeactivateWaitLock();
                ParentPage.SwitchToPage(typeof(MainHomePage));
                Program.RootScene.TryAutoLogin();
            }
        }

        public override void Close()
        {
            base.Close();
            registerCard.SelectionChanged -= OnUpdateButtonsBasedOnControl;
            loginCard.SelectionChanged -= OnUpdateButtonsBasedOnControl;
        }

        public override void OnGamepadInput(BaseControl sender, InputCommand command)
        {
            // Y clears any selected bottom button before the focus logic below runs.
            if (ParentPage.activeButtonSelection != null && command.button == GamePadButton.Y )
            {
                ParentPage.SelectNewButton(null);
            }

            bool wasHandled = true;
            bool selectionMoved = false;
            // Card focus only moves when no bottom button is selected and the button is B (not on
            // a micro gamepad), X or Y. Position Y >= 0.1 selects the previous control, and Y <=
            // -0.1 selects the next.
            if (((command.button == GamePadButton.B && !Input.GamePad.IsMicroGamePad) || command.button == GamePadButton.X || command.button == GamePadButton.Y) &&
                ParentPage.activeButtonSelection == null)
            {
                if (IsRegistrationMode)
                {
                    if (command.Position.Y >= 0.1f) { registerCard.SelectPreviousControl(); }
                    else if (command.Position.Y <= -0.1f) 
                    { 
                        int oldIndex = registerCard.selectedControlIndex;
                        registerCard.SelectNextControl(); 

                        // If the index drops, for example from 3 back to 0, the selection has
                        // wrapped. Focus then moves to the button bar via ChangeButtonSelection
                        // with Point(1, 0), and the stamp makes Button3Clicked ignore presses for
                        // 500 ms.
                        if (registerCard.selectedControlIndex < oldIndex)
                        {
                            selectionMoved = true;
                            blockAButtonMs = Time.Milliseconds;
                            ParentPage.ChangeButtonSelection(new Point(1, 0));
                        }
                    }
                    else
                    {
                        // No vertical movement beyond the dead zone, so the command is passed on
                        // as unhandled.
                        wasHandled = false; 
                    }
                }
                else
                {
                    if (command.Position.Y >= 0.1f) { loginCard.SelectPreviousControl(); }
                    else if (command.Position.Y <= -0.1f) 
                    {
                        int oldIndex = loginCard.selectedControlIndex;
                        loginCard.SelectNextControl(); 

                        if (loginCard.selectedControlIndex < oldIndex)
                        {
                            selectionMoved = true;
                            blockAButtonMs = Time.Milliseconds;
                            ParentPage.ChangeButtonSelection(new Point(1, 0));
                        }
                    }
                    else
                    {
                        wasHandled = false;
                    }
                }
            }
            else if (command.button == GamePadButton.RS)
            {
                if (IsRegistrationMode)
                {
                    // Y is inverted and scaled by 0.3, so Y 0.5 adds -0.15 to the terms card
                    // velocity. In login mode the command does nothing but still counts as
                    // handled.
                    termsCard.Velocity += command.Position.Y * 0.3f * -1;
                }
            }
            else
            {
                wasHandled = false;
            }

            HandleMicroGamePadSelection(command, true, wasHandled, selectionMoved);
        }

        private void OnUpdateButtonsBasedOnControl(BaseControl control)
        {
            if (ParentPage == null) return;

            // Any selection change in either card labels slot 0 as the change button, which
            // Button1Clicked uses to activate the focused control.
            SetupButton(ParentPage.ButtonBar[0], Delta.UserInterface.I18n.Localization.Get("button_change"));
        }


        public override void Button1Clicked(BaseControl sender)
        {
            base.Button1Clicked(sender);

            if (IsRegistrationMode)
            {
                registerCard.ActivateSelectedControl();
            }
            else
            {
                loginCard.ActivateSelectedControl();
            }
        }

        public override void Button2Clicked(BaseControl sender)
        {
            base.Button2Clicked(sender);

            if (IsRegistrationMode)
            {
                // The download starts only from None. While downloading, or after success, this
                // button does nothing.
                if (termsState == TermsState.None)
                {
                    DownloadTerms();
                }
            }
            else
            {
                RequestPasswordReset();
            }
        }

        public override void Button3Clicked(BaseControl sender)
        {
            base.Button3Clicked(sender);

            // Ignores presses within 500 ms of the last stamp, for example right after focus
            // wrapped to the button bar.
            if (Time.Milliseconds - blockAButtonMs < 500) return;

            // On a micro gamepad with no bottom button selected, the press activates the focused
            // card control instead of submitting, and it stamps the block time again.
            if (Input.ActiveDevice == DeviceType.GamePad && Input.GamePad.IsMicroGamePad && ParentPage.activeButtonSelection == null)
            {
                blockAButtonMs = Time.Milliseconds;
                if (IsRegistrationMode)
                {
                    registerCard.ActivateSelectedControl();
                }
                else
                {
                    loginCard.ActivateSelectedControl();
                }

                return;
            }

            RootScene scene = Program.RootScene;

            string email = "";
            string password = "";
            Delta.Utilities.Authentication.Authentication.AuthenticationMode authMode = Delta.Utilities.Authentication.Authentication.AuthenticationMode.UsernamePassword;
            if (IsRegistrationMode)
            {
                // The email is trimmed but the password is used exactly as typed.
                email = registerCard.Email.Trim();
                password = registerCard.Password;
                authMode = registerCard.AuthenticationMode;
            }
            else
            {
                email = loginCard.Email.Trim();
                password = loginCard.Password;
                authMode = loginCard.AuthenticationMode;
            }

            // A saved server index that is out of range falls back to 0 before it indexes
            // AvailableServers. For example, -1, or 5 with three servers, both become 0.
            if (SoulcraftArenaSettings.Instance.LastSelectedServerIndex < 0 ||
                SoulcraftArenaSettings.Instance.LastSelectedServerIndex >= NetworkHelper.AvailableServers.Length)
            {
                SoulcraftArenaSettings.Instance.LastSelectedServerIndex = 0;
            }

            SoulcraftArenaSettings.Instance.Save();
            NetworkHelper.SoulcraftArenaLobbyServerAddress = NetworkHelper.AvailableServers[SoulcraftArenaSettings.Instance.LastSelectedServerIndex];
            // The lock stays active until the worker thread releases it on an error path, or
            // UpdateControl releases it after success.
            scene.ActivateWaitLock();

            // A background thread keeps the UI updating during network calls and does not keep the
            // process alive on exit.
            new Thread(()=>
                {
                    NetworkErrorData error = null;

                    if (IsRegistrationMode)
                    {
                        // Refused registrations release the lock and show a message without
                        // contacting the server.
                        if (!registerCard.TermsAccepted)
                        {
                            scene.DeactivateWaitLock();
                            scene.ShowMessageBox(Localization.Get("messageheader_info"), Localization.Get("messagetext_accept_terms"), UI.Scenes.Popups.Menu.MessageBoxPopup.MessageButton.OK);
                            return;
                        }

                        error = Authenticator.Instance.Register(email, password, authMode);

                        if (!error.IsError)
                        { 
                            int chosenServerIndex = registerCard.SelectedServerIndex;

                            // A negative index means automatic choice. Each server is pinged and
                            // the strictly lowest result wins, so pings of 80, 40, 40 pick index
                            // 1. If no ping is below long.MaxValue, index 0 stays.
                            if (chosenServerIndex < 0)
                            {
                                // Server Position is Auto - Check Pings to find best suited one automatically:
                                chosenServerIndex = 0;
                                long bestPing = long.MaxValue;

                                for (int i = 0; i < NetworkHelper.AvailableServers.Length; i++)
                                {
                                    long ping = NetworkHelper.Ping(NetworkHelper.AvailableServers[i].Item1);

                                    if (ping < bestPing)
                                    {
                                        bestPing = ping;
                                        chosenServerIndex = i;
                                    }
                                }
                            }

                            SoulcraftArenaSettings.Instance.LastSelectedServerIndex = chosenServerIndex;
                            SoulcraftArenaSettings.Instance.Save();
                            NetworkHelper.SoulcraftArenaLobbyServerAddress = NetworkHelper.AvailableServers[chosenServerIndex];
                        }
                        else
                        {
                            scene.DeactivateWaitLock();
                            scene.ShowMessageBox(Localization.Get("messageheader_info"),
                                error != null &&  error.StatusCode == (short)NetworkErrorData.NetworkError.ALREADY_IN_USE ?
                                Localization.Get("messagetext_email_already_taken") :
                                AuthHelper.GetLocalizedError(error), UI.Scenes.Popups.Menu.MessageBoxPopup.MessageButton.OK);
                            return;
                        }
                    }

                    // A successful registration falls through to sign in with the same
                    // credentials.
                    error = Authenticator.Instance.SignIn(email, password, authMode);

                    if (!error.IsError)
                    {
                        // The cached character settings are reset after every successful sign-in.
                        SoulcraftArenaSettings.Instance.ResetCharacter();
                    }
                    else
                    {
                        // Invalid Login - Wipe Cache Userdata
                        if (error.StatusCode == (short)NetworkErrorData.NetworkError.INVALID_CREDENTIALS)
                        {
                            loginCard.WipeUserInformations(false, true);
                            registerCard.WipeUserInformations(false, true);
                        }
                        scene.DeactivateWaitLock();
                        scene.ShowMessageBox(Localization.Get("messageheader_info"), AuthHelper.GetLocalizedError(error), UI.Scenes.Popups.Menu.MessageBoxPopup.MessageButton.OK);
                        return;
                    }
                    // Only reached on success; UpdateControl picks the flag up.
                    registrationLoginFinished = true;
                }){IsBackground = true}.Start();

          
        }


        private void DownloadTerms()
        {
            // The state is set before the thread starts, so a second Button2Clicked does not start
            // another download.
            termsState = TermsState.Donwloading;

            new Thread(() =>
                {
                    try
                    {
                        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(TermsUrl);
                        using (HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse())
                        {
                            // Text is stored only for an OK status with a positive ContentLength;
                            // other responses change neither field.
                            if (webResponse.StatusCode == HttpStatusCode.OK && webResponse.ContentLength > 0)
                            {
                                using(StreamReader stream = new StreamReader(webResponse.GetResponseStream()))
                                {
                                    TermsText = stream.ReadToEnd();
                                    termsState = TermsState.Succeded;
                                }
                            }
                        }
                    }
                    catch (Exception) 
                    { 
                        // Any exception marks the download as failed and puts a readable message
                        // in TermsText, which UpdateControl then adds to the terms card like
                        // normal text.
                        termsState = TermsState.Failed;
                        TermsText = "Error while trying to load the terms. Please check your internet connection and try again.";
                    }
                }){IsBackground = true}.Start();
           
        }

        private void RequestPasswordReset()
        {
            // Password reset is handled on a website opened through Program.OpenWebsite, not
            // inside the game.
            Program.OpenWebsite("https://www.account-portal.example/game/mbresetpassword.aspx");
        }
    }
}
