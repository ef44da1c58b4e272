/*
 * Login variant of the authentication card: it sets the localized title and, in username/password
 * mode, shows and labels the email and password fields and the show-password toggle, then selects
 * the first control.
 */
using Delta;
using Delta.UserInterface.Controls;
using Delta.UserInterface.I18n;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.Authentication;
using Delta.Utilities.Authentication;
using Delta.UserInterface;
namespace SoulcraftArena.UI.Cards
{
    [UICache]
    public class LoginCard : AuthenticationCard
    {
        #region Constructors

        public LoginCard() : this(false)
        {
        }

        public LoginCard(bool constructFromContent) : base(constructFromContent)
        {
        }

        #endregion


        /// <summary>
        /// Pre-fills the email box; does nothing until references are assigned and the box exists.
        /// </summary>
        public void SetUsername(string username)
        {
            if (emailTextBox != null)
                emailTextBox.Text = username;
        }


        #region Management

        protected override void UpdateCardDesign()
        {
            base.UpdateCardDesign();

            titleLabel.Text = Localization.Get("card_title_login");

            // Only the username/password mode changes field visibility; other modes keep whatever
            // the base design set.
            switch (AuthenticationMode)
            {
                case Delta.Utilities.Authentication.Authentication.AuthenticationMode.UsernamePassword:
                    emailLabel.Visible = true;
                    emailLabel.Text = Localization.Get("account_email");
                    emailTextBox.Visible = true;

                    passwordLabel.Visible = true;
                    passwordLabel.Text = Localization.Get("account_password");
                    passwordTextBox.Visible = true;
                    showPasswordLabel.Visible = true;
                    showPasswordLabel.Text = Localization.Get("account_password_show");
                    showPasswordCheckbox.Visible = true;

                    break;

            }

            SelectFirstControl();

        }

        public override void AssignReferences()
        {
            base.AssignReferences();
            // Email input is capped at 48 characters, both fields start empty and the password is
            // masked.
            emailTextBox.LimitedCharacterCount = 48;
            emailTextBox.Text = "";
            passwordTextBox.Text = "";
            passwordTextBox.UsePassword = true;
        }

        #endregion
    }
}
