using System;
using Delta.Engine;
using Delta.UserInterface;
using Delta.UserInterface.Controls;
using Delta.UserInterface.Scene;
using Delta.Utilities.Authentication;
using Delta.Utilities.Helpers;
using Delta.Utilities.Helpers.Preloading;

namespace SoulcraftArena.UI.Cards
{
	using Authentication = Delta.Utilities.Authentication.Authentication;
	/// <summary>
	/// This card is shown before the user is logged in.
	/// Allows to define authentication data before pressing on the login button and allows to change authentication mode by
	/// an explicit button.
	/// </summary>
	[UICache]
	public abstract class AuthenticationCard : BaseGamepadCard
	{
		/// <summary>
		/// Gets or sets the authentication mode.
		/// </summary>
		public Authentication.AuthenticationMode AuthenticationMode { get; set; }

		/// <summary>
		/// Gets the entered email.
		/// </summary>
		public string Email
		{
			get
			{
				if (emailTextBox == null)
				{
					return "";
				}

				if (AuthenticationMode == Authentication.AuthenticationMode.UsernamePassword)
				{
					// The email is lowercased so that case differences do not change the login
					// identity. In any mode other than UsernamePassword, both email and password come back
					// empty.
					return emailTextBox.Text.ToLower();
				}

				return "";
			}
		}

		/// <summary>
		/// Gets the entered password.
		/// </summary>
		public string Password
		{
			get
			{
				if (passwordTextBox == null)
				{
					return "";
				}

				if (AuthenticationMode == Authentication.AuthenticationMode.UsernamePassword)
				{
					return passwordTextBox.Text;
				}

				return "";
			}
		}

        /// <summary>
        /// Controls the transparency of the card.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                // The design is rebuilt only on a hidden-to-visible transition, so controls the
                // user has revealed since are not reset while the card stays shown.
                if (value && !base.Visible)
                {
					UpdateCardDesign();
                }
                base.Visible = value;
            }
        }

		#region UI References
		protected Label titleLabel;

		protected Label emailLabel;
		protected TextBox emailTextBox;

		protected Label passwordLabel;
		protected TextBox passwordTextBox;

		protected Label serverLabel;
		protected TextBox serverTextBox;

		protected Label showPasswordLabel;
		protected CheckBox showPasswordCheckbox;

		protected CheckBox termsAcceptedCheckbox;
		protected Label termsAcceptedLabel;
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationCard" /> class.
		/// </summary>
		protected AuthenticationCard() : this(false)
		{
			// Nothing to do.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthenticationCard" /> class.
		/// </summary>
		/// <param name="constructFromContent">If set to true the card will be constructed from content.</param>
		protected AuthenticationCard(bool constructFromContent) : base(constructFromContent)
		{
			contentName = "WelvoFenLoginCard";
            // Stays null until AssignReferences fills it. Gamepad selection calls made before then
            // would dereference null.
            gamepadSwitchableControls = null;
            selectedControlIndex = 0;
		}

		/// <summary>
		/// Updates the terms states.
		/// </summary>
		protected override void UpdateControl()
		{
			base.UpdateControl();

			// Updates the password box only when it disagrees with the checkbox, meaning masking
			// is on while "show" is checked or the reverse. This avoids setting UsePassword every
			// frame.
			if (!IsInEditor && passwordTextBox.Visible && showPasswordCheckbox.Visible && passwordTextBox.UsePassword == showPasswordCheckbox.IsChecked)
			{
				passwordTextBox.UsePassword = !showPasswordCheckbox.IsChecked;
			}
		}

        public override void ActivateSelectedControl()
        {
            base.ActivateSelectedControl();

            BaseControl selectedControl = GetSelectedControl();
            TextBox selectedTextBox = selectedControl as TextBox;
            if (selectedTextBox != null)
            {
                // The server box never opens the on-screen keyboard from gamepad activation.
                // Activating it only moves the selection.
                if (selectedTextBox != serverTextBox)
                {
                    Program.RootScene.ShowKeyboard(selectedTextBox);
                }
                return;
            }

            CheckBox selectedCheckbox = selectedControl as CheckBox;
            if (selectedCheckbox != null)
            {
                selectedCheckbox.IsChecked = !selectedCheckbox.IsChecked;
            }
        }

		/// <summary>
		/// Updates the card design for the user.
		/// </summary>
		protected virtual void UpdateCardDesign()
		{
			// The base design shows only the title. Derived cards turn on the fields their
			// authentication mode needs, after this call.
			titleLabel.Visible = true;
			emailLabel.Visible = false;
			emailTextBox.Visible = false;
			passwordLabel.Visible = false;
			passwordTextBox.Visible = false;
			serverLabel.Visible = false;
			serverTextBox.Visible = false;
            serverTextBox.UsePassword = false;
            showPasswordLabel.Visible = false;
			showPasswordCheckbox.Visible = false;
			termsAcceptedLabel.Visible = false;
			termsAcceptedCheckbox.Visible = false;
		}

		/// <summary>
		/// Completly resets email and password.
		/// </summary>
		/// <param name="email">If email shall be erased.</param>
		/// <param name="password">If password shall be erased.</param>
		public virtual void WipeUserInformations(bool email, bool password)
		{
			if (email)
			{
				emailTextBox.Text = "";
			}

			if (password)
			{
				passwordTextBox.Text = "";
			}
		}

		/// <summary>
		/// Assigns references and sets up the switchable controls.
		/// </summary>
		public override void AssignReferences()
		{
			base.AssignReferences();

			titleLabel = GetChild<Label>("DescriptionLabel", true);

			emailLabel = GetChild<Label>("EmailLabel", true);
			emailTextBox = GetChild<TextBox>("EmailTextBox", true);
            emailTextBox.Released += OnControlClicked;

			passwordLabel = GetChild<Label>("PasswordLabel", true);
			passwordTextBox = GetChild<TextBox>("PasswordTextBox", true);
            passwordTextBox.Released += OnControlClicked;

            // The layout's nickname slots are reused for the server field.
            serverLabel = GetChild<Label>("NicknameLabel", true);
			serverTextBox = GetChild<TextBox>("NicknameTextBox", true);
            serverTextBox.Released += OnControlClicked;

			showPasswordLabel = GetChild<Label>("ShowPasswordLabel", true);
			showPasswordCheckbox = GetChild<CheckBox>("ShowPasswordCheckBox", true);
            showPasswordCheckbox.Released += OnControlClicked;
            showPasswordCheckbox.GetChild<Label>("Label", true).HandleInput = false; // Delegate all input to the parenting checkbox

			termsAcceptedLabel = GetChild<Label>("AcceptLabel", true);
			termsAcceptedCheckbox = GetChild<CheckBox>("TermsCheckBox", true);
            termsAcceptedCheckbox.Released += OnControlClicked;
            termsAcceptedCheckbox.GetChild<Label>("Label", true).HandleInput = false; // Delegate all input to the parenting checkbox

            // Setup switchable controls for gamepad/keyboard support
            gamepadSwitchableControls = new BaseControl[] { emailTextBox, passwordTextBox, showPasswordCheckbox, serverTextBox, termsAcceptedCheckbox };
            SelectFirstControl();
		}
	}
}
