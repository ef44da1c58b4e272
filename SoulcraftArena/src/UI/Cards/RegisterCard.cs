/*
 * Registration form built on the authentication card. UpdateCardDesign shows the server picker and
 * terms checkbox, shows the email and password fields only in username/password mode, and
 * preselects the last server from settings. Activating the server text box cycles through
 * NetworkHelper.AvailableServers and wraps at the end.
 */
using Delta.UserInterface.Base; // BaseElement
using Delta.UserInterface.Controls; // Label
using Delta.UserInterface.I18n; // Localization
using Delta.UserInterface.Menu;
using Delta.Utilities.Authentication; // Authentication
using Delta.Utilities.Helpers.Preloading; // UICacheAttribute
using SoulcraftArena.Helpers; // NetworkHelper

namespace SoulcraftArena.UI.Cards
{
	using Authentication = Delta.Utilities.Authentication.Authentication;
	[UICache]
    public class RegisterCard : AuthenticationCard
	{
		/// <summary>
		/// -1 means no server chosen yet.
		/// </summary>
		private int selectedServerIndex;

		public int SelectedServerIndex
		{
			get
			{
				return selectedServerIndex;
			}
		}

		public bool TermsAccepted
		{
			get
			{
				// Reports false until the checkbox has been assigned.
				return termsAcceptedCheckbox != null && termsAcceptedCheckbox.IsChecked;
			}
		}

		public RegisterCard() : this(false) { }

		public RegisterCard(bool constructFromContent) : base(constructFromContent)
		{
			selectedServerIndex = -1;
		}

		private void SelectNextServer()
		{
			// The modulo wraps around. With three servers, index 2 goes to 0, and from -1 the
			// first press gives 0. An empty server list makes the modulo divide by zero and throw.
			selectedServerIndex = (selectedServerIndex + 1) % NetworkHelper.AvailableServers.Length;
			serverTextBox.Text = Localization.Get(NetworkHelper.AvailableServers[selectedServerIndex].Item2);
		}

		protected override void UpdateCardDesign()
		{
			base.UpdateCardDesign();
			titleLabel.Text = Localization.Get("card_title_register");
			serverLabel.Visible = true;
			serverLabel.Text = Localization.Get("select_server");
			serverTextBox.Visible = true;
			serverTextBox.Text = "";
			termsAcceptedLabel.Visible = true;
			termsAcceptedLabel.Text = Localization.Get("account_accept_terms");
			termsAcceptedCheckbox.Visible = true;
			if (AuthenticationMode == Authentication.AuthenticationMode.UsernamePassword)
			{
				emailLabel.Visible = true;
				emailLabel.Text = Localization.Get("account_email");
				emailTextBox.Visible = true;
				passwordLabel.Visible = true;
				passwordLabel.Text = Localization.Get("account_password");
				passwordTextBox.Visible = true;
				showPasswordLabel.Visible = true;
				showPasswordLabel.Text = Localization.Get("account_password_show");
				showPasswordCheckbox.Visible = true;
			}
			// The field keeps the stored value as is, while the display clamps a negative value to
			// 0. So -1 shows server 0 even though SelectedServerIndex still reports -1.
			selectedServerIndex = SoulcraftArenaSettings.Instance.LastSelectedServerIndex;
			serverTextBox.Text = Localization.Get(NetworkHelper.AvailableServers[selectedServerIndex < 0 ? 0 : selectedServerIndex].Item2);
			// Focus is set after the visibility changes above, so the first control picked is one
			// that is actually shown.
			SelectFirstControl();
		}

		public override void ActivateSelectedControl()
		{
			// The base activation runs first, and only the server box gets extra behaviour here.
			base.ActivateSelectedControl();
			BaseControl control = GetSelectedControl();
			if (control == null)
			{
				return;
			}
			if (control == serverTextBox)
			{
				SelectNextServer();
			}
		}

		public override void AssignReferences()
		{
			base.AssignReferences();
			// Caps the typed length of the email and password. The server box only limits how many
			// characters are visible.
			emailTextBox.LimitedCharacterCount = 48;
			emailTextBox.Text = "";

			passwordTextBox.Text = "";
			passwordTextBox.UsePassword = true;
			passwordTextBox.LimitedCharacterCount = 20;

			serverTextBox.Text = "";
			serverTextBox.UsePassword = false;
			serverTextBox.LimitedVisibleCharacterCount = 48;
		}
	}
}
