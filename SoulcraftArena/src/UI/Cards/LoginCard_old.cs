/*
 * Lets a user enter an email, a password and a lobby server and, in register mode, a nickname and
 * acceptance of the terms, by touch or by joystick. AssignReferences must run first: it binds the
 * named children, fills their defaults and builds JoystickSwitchableControls. The order of that
 * array matches the SelectedAccountControl values, so an enum value cast to int indexes its
 * control. Clicks and joystick moves both set CurrentActiveSetting and then call
 * UpdateSelectedControl, which marks one control active and raises SettingChanged.
 * ChangeActiveSetting acts on the current control by opening the keyboard, moving to the next
 * server or toggling the terms. The server choice is kept in selectedServerIndex over
 * NetworkHelper.AvailableServers.
 */
using System;

using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Helpers;



namespace SoulcraftArena.UI.Cards
{
    /// <summary>
    /// Basic login credentials card.
    /// </summary>
    [UICache]
    public class LoginCard_old : Panel
    {
        /// <summary>
        /// Delegate of the event fired when the setting that should be edited gets changed.
        /// </summary>
        /// <param name="currentSetting"></param>
        public delegate void ActiveSettingChanged(SelectedAccountControl currentSetting);

        /// <summary>
        /// Gets or sets the currently selected control of the card.
        /// </summary>
        public SelectedAccountControl CurrentActiveSetting { get; set; }

        /// <summary>
        /// Event fired when the setting that should be edited gets changed.
        /// </summary>
        public ActiveSettingChanged SettingChanged;


        /// <summary>
        /// All switchable controls of this card.
        /// </summary>
        public BaseControl[] JoystickSwitchableControls;

        /// <summary>
        /// Backing field for UseRegisterMode, false by default, so the card starts in login mode.
        /// </summary>
        private bool useRegisterMode = false;
        /// <summary>
        /// Switch between Register and Login mode.
        /// </summary>
        public bool UseRegisterMode
        {
            // The field is stored before UpdateCardMode runs because that method reads the mode
            // back through both the property and the field.
            set 
            {
                this.useRegisterMode = value;
                this.UpdateCardMode();
            }
            get
            {
                return this.useRegisterMode;
            }
        }

        /// <summary>
        /// Gets the EMail label.
        /// </summary>
        public Label EmailLabel;

        /// <summary>
        /// Gets the EMail address.
        /// </summary>
        public TextBox EmailTextBox;

        /// <summary>
        /// Gets the password label.
        /// </summary>
        public Label PasswordLabel;

        /// <summary>
        /// Gets the password.
        /// </summary>
        public TextBox PasswordTextBox;


        /// <summary>
        /// Gets the server.
        /// </summary>
        public TextBox ServerTextBox;

    
        /// <summary>
        /// Gets the nickname.
        /// </summary>
        public TextBox NicknameTextBox;

        /// <summary>
        /// Gets the nickname label.
        /// </summary>
        public Label NicknameLabel;

        /// <summary>
        /// Gets the server label.
        /// </summary>
        private Label ServerLabel;

        private Label titleLabel;

        /// <summary>
        /// Index into NetworkHelper.AvailableServers, starting at 0; only SelectLastServer and
        /// SelectNextServer change it.
        /// </summary>
        private int selectedServerIndex = 0;

        private CheckBox termsCheckbox;

        private Label termsAcceptLabel;

        /// <summary>
        /// The parameterless constructor passes false to the main constructor.
        /// </summary>
        public LoginCard_old() : this(false){}
        public LoginCard_old(bool constructFromContent): base(constructFromContent)
        {
            this.contentName = "WelvoFenLoginCard";
        }

        public override void AssignReferences()
        {
            base.AssignReferences();

            // Every lookup below passes true to GetChild, and each field it sets is used later
            // without a null check.
            this.titleLabel = this.GetChild<Label>("DescriptionLabel", true);

            this.EmailLabel = this.GetChild<Label>("EmailLabel", true);
            this.EmailTextBox = this.GetChild<TextBox>("EmailTextBox", true);
            this.EmailTextBox.Text = "";

            // This only caps how many characters are shown; unlike the nickname box, no input
            // limit is set here.
            this.EmailTextBox.LimitedVisibleCharacterCount = 48;

            this.EmailTextBox.Released += this.OnElementClicked;

            this.PasswordLabel = this.GetChild<Label>("PasswordLabel", true);
            this.PasswordTextBox = this.GetChild<TextBox>("PasswordTextBox", true);
            this.PasswordTextBox.Text = "";
            this.PasswordTextBox.Released += this.OnElementClicked;

            // The child named "RepeatPasswordTextBox1" serves as the server field, and its label
            // is given the select-server text.
            this.ServerTextBox = this.GetChild<TextBox>("RepeatPasswordTextBox1", true);
            // The box starts with Item2 of the current lobby address, the shown text;
            // SelectLastServer matches servers on Item1 instead.
            this.ServerTextBox.Text = Helpers.NetworkHelper.SoulcraftArenaLobbyServerAddress.Item2;
            // Turned off so the server text is shown plainly rather than masked.
            this.ServerTextBox.UsePassword = false;
            this.ServerTextBox.LimitedVisibleCharacterCount = 48;
            this.ServerTextBox.Released += this.OnElementClicked;
            this.ServerLabel = this.GetChild<Label>("RepeatPasswordLabel", true);
            this.ServerLabel.Text = Localization.Get("select_server");

            this.NicknameLabel = this.GetChild<Label>("NicknameLabel", true);
            this.NicknameTextBox = this.GetChild<TextBox>("NicknameTextBox", true);
            this.NicknameTextBox.Text = "";

            // The visible limit and the input limit are both 14, so the whole nickname always fits
            // in view.
            this.NicknameTextBox.LimitedVisibleCharacterCount = 14;
            this.NicknameTextBox.LimitedCharacterCount = 14; // Enable Input limiting

            this.NicknameTextBox.Released += this.OnElementClicked;

            // This only records the setting; no control is marked active until
            // UpdateSelectedControl runs, for example through the UseRegisterMode setter.
            this.CurrentActiveSetting = SelectedAccountControl.EMail;

            this.termsCheckbox = this.GetChild<CheckBox>("TermsCheckBox", true);
            // Input over the checkbox caption is not handled by the inner label.
            this.termsCheckbox.GetChild<Label>("Label", true).HandleInput = false;
            this.termsAcceptLabel = this.GetChild<Label>("AcceptLabel", true);

            // The order must stay EMail, Password, Server, NickName, AcceptTerms to match the
            // enum, because the controls are looked up by (int)CurrentActiveSetting.
            this.JoystickSwitchableControls = new BaseControl[] {
                this.EmailTextBox, this.PasswordTextBox, this.ServerTextBox, this.NicknameTextBox, this.termsCheckbox
            };

        }

        /// <summary>
        /// Event fired when a user has clicked a given element.
        /// </summary>
        /// <param name="sender">Element that has been clicked.</param>
        private void OnElementClicked(BaseControl sender)
        {
            // Each check compares the sender by reference, so at most one branch runs for a click.
            if (sender == this.EmailTextBox)
            {
                this.CurrentActiveSetting = SelectedAccountControl.EMail;
                this.UpdateSelectedControl();
                Program.RootScene.ShowKeyboard(this.EmailTextBox);
            }

            if (sender == this.PasswordTextBox)
            {
                this.CurrentActiveSetting = SelectedAccountControl.Password;
                this.UpdateSelectedControl();
                Program.RootScene.ShowKeyboard(this.PasswordTextBox);

            }


            // Clicking the server box opens no keyboard; because Server has just been made
            // current, ChangeActiveSetting moves to the next server.
            if (sender == this.ServerTextBox)
            {
                this.CurrentActiveSetting = SelectedAccountControl.Server;
                this.UpdateSelectedControl();
                this.ChangeActiveSetting();
                
            }

            if (sender == this.NicknameTextBox)
            {
                this.CurrentActiveSetting = SelectedAccountControl.NickName;
                this.UpdateSelectedControl();
                Program.RootScene.ShowKeyboard(this.NicknameTextBox);
            }
        }

        /// <summary>
        /// Sets the decription and checkboxes according to the current card mode.
        /// </summary>
        private void UpdateCardMode()
        {
            // The setter can run before AssignReferences, so the nickname controls are only
            // toggled once they are bound.
            if (this.NicknameTextBox != null)
            {
                this.NicknameTextBox.Visible = this.UseRegisterMode;
                this.NicknameLabel.Visible = this.UseRegisterMode;
            }
            this.titleLabel.Text = this.useRegisterMode ? 
                Localization.Get("card_title_register") : 
                Localization.Get("card_title_login");
            // Selection returns to the email field because the last reachable setting differs
            // between the modes: Server in login mode and AcceptTerms in register mode.
            this.CurrentActiveSetting = SelectedAccountControl.EMail;

            this.termsCheckbox.Visible = this.UseRegisterMode;
            this.termsAcceptLabel.Visible = this.UseRegisterMode;

            this.UpdateSelectedControl();
        }

        /// <summary>
        /// Finds the server whose Item1 equals the lobby address's Item1 and shows its Item2. If no
        /// entry matches, the previous index is kept.
        /// </summary>
        public void SelectLastServer()
        {
            for (int i = 0; i < NetworkHelper.AvailableServers.Length; i++)
            {
                if (NetworkHelper.AvailableServers[i].Item1 == NetworkHelper.SoulcraftArenaLobbyServerAddress.Item1)
                {
                    this.selectedServerIndex = i;
                    break;
                }
            }
            this.ServerTextBox.Text = NetworkHelper.AvailableServers[this.selectedServerIndex].Item2;
        }

        public void SelectNextServer()
        {
            // The index wraps to the start: with three servers, index 2 becomes (2 + 1) % 3 = 0.
            this.selectedServerIndex = (this.selectedServerIndex + 1) % NetworkHelper.AvailableServers.Length;
            this.ServerTextBox.Text = NetworkHelper.AvailableServers[this.selectedServerIndex].Item2;
        }

        public int GetSelectedServerIndex()
        {
            return this.selectedServerIndex;
        }

        /// <summary>
        /// Change the selected element when using joystick.
        /// </summary>
        /// <param name="direction"></param>
        public void ChangeSelection(Point direction)
        {
            // Y of -1 moves up and Y of 1 moves down; any other value leaves the setting unchanged
            // but still refreshes the selection.
            if (direction.Y == -1)
            {
                if (this.CurrentActiveSetting > SelectedAccountControl.EMail)
                {
                    this.CurrentActiveSetting--;
                }
            }
            else if (direction.Y == 1)
            {
                // Login mode stops at Server, so the hidden nickname and terms controls can't be
                // reached; for example, pressing down on Server (2) keeps 2. Register mode goes on
                // to AcceptTerms (4).
                if (this.CurrentActiveSetting < ((this.useRegisterMode)?SelectedAccountControl.AcceptTerms:SelectedAccountControl.Server))
                {
                    this.CurrentActiveSetting++;
                }
            }
            this.UpdateSelectedControl();
        }

        public void ChangeActiveSetting()
        {
            // The text-box cases open the keyboard for the control at the enum's array index, and
            // only do so when that control is a TextBox.
            switch (this.CurrentActiveSetting)
            {
                case SelectedAccountControl.EMail:
                    if (this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] is TextBox)
                    {
                        Program.RootScene.ShowKeyboard(this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] as TextBox);
                    }
                    break;
                case SelectedAccountControl.Password:
                    if (this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] is TextBox)
                    {
                        Program.RootScene.ShowKeyboard(this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] as TextBox);
                    }
                    break;
                case SelectedAccountControl.Server:
                    this.SelectNextServer();
                    break;
                case SelectedAccountControl.NickName:
                    if (this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] is TextBox)
                    {
                        Program.RootScene.ShowKeyboard(this.JoystickSwitchableControls[(int)this.CurrentActiveSetting] as TextBox);
                    }
                    break;
                // Toggles the checkbox directly; ChangeSelection only reaches this setting in
                // register mode.
                case SelectedAccountControl.AcceptTerms:
                    this.termsCheckbox.IsChecked = !this.termsCheckbox.IsChecked;
                    break;

            }
        }

        public void ChangeSecondarySetting()
        {
            // Only Password has a secondary action; every other setting does nothing.
            switch (this.CurrentActiveSetting)
            {
                case SelectedAccountControl.Password:
                    string userString = "";
                    // The username query is added only when an email has been typed; otherwise the
                    // page opens without one.
                    if (this.EmailTextBox != null && !this.EmailTextBox.Text.Equals(""))
                    {
                        // The email is escaped for use in a URL, so "a b@x" becomes "a%20b%40x".
                        userString = "?username=" + Uri.EscapeDataString(this.EmailTextBox.Text);
                    }
                    // Opens the password-reset web page, with the escaped username appended when
                    // there is one.
                    Program.OpenWebsite("http://game-portal.example/game/resetpassword.aspx" + userString);
                    break;
            }
        }

        /// <summary>
        /// Select the current active Control and update GUI
        /// </summary>
        private void UpdateSelectedControl()
        {
            // Every control is cleared first so that exactly one stays active after the next line.
            foreach (BaseControl control in this.JoystickSwitchableControls)
            {
                control.Active = false;
            }

            this.JoystickSwitchableControls[(int)this.CurrentActiveSetting].Active = true;

            // Listeners are told about the new setting after the active flags have been updated.
            if (this.SettingChanged != null)
                this.SettingChanged(this.CurrentActiveSetting);
        }




        /// <summary>
        /// Enum referencing a control on the login card.
        /// </summary>
        public enum SelectedAccountControl
        {
            /// <summary>
            /// EMail Control
            /// </summary>
            EMail,
            /// <summary>
            /// Password Control
            /// </summary>
            Password,
            /// <summary>
            /// Control to switch servers.
            /// </summary>
            Server,
            /// <summary>
            /// Control to set Nickname.
            /// </summary>
            NickName,
            /// <summary>
            /// Control to accept terms and conditions.
            /// </summary>
            AcceptTerms
        }

        /// <summary>
        /// Returns false while the checkbox is not yet bound, and otherwise returns its checked
        /// state.
        /// </summary>
        public bool TermsAccepted
        {
            get { return this.termsCheckbox != null && this.termsCheckbox.IsChecked; }
        }




    }
}
